namespace org.hs.ui.html
{
	using System.Drawing;
	using System.Collections.Generic;
    using System.Runtime.CompilerServices;

	// Bounds and text contained within a rendering unit.
    public class RenderedPageText
	{
        public RectangleF Bounds { get; set; }

		// list of words on the page in reading order.
		public List<RenderedElement> wordList;
        public List<RenderedElement> WordList
        {
            get { return wordList; }
        }

        /// <summary>
        /// The list starts empty and is never null after construction.
        /// </summary>
        public RenderedPageText()
        {
            wordList = new List<RenderedElement>();
        }
	}
}
