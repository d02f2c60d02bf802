/*
 * Pairs a bounds rectangle with a list of rendered elements that starts empty; the property
 * returns the same list as the public field.
 */
using System.Collections.Generic;
using System.Drawing;

namespace LateReader
{
    public class RenderedPageText
    {
        public List<RenderedElement> wordList;

        public RectangleF Bounds { get; set; }
        public List<RenderedElement> WordList { get { return wordList; } }
        public RenderedPageText()
        {
            wordList = new List<RenderedElement>();
        }
    }
}
