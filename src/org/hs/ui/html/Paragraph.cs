using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;

namespace org.hs.ui.html
{
    /// <summary>
    /// A block of text that is broken into display lines for a given font and width.
    /// </summary>
    public class Paragraph
    {
        private string fullParagraphString;
        public List<string> lines;
        public ParagraphType type { get; set; }

        public Paragraph(string fullParagraphString) : this(fullParagraphString, ParagraphType.NORMAL) { }

        public Paragraph(string fullParagraphString, ParagraphType type)
        {
            this.fullParagraphString = fullParagraphString;
            lines = new List<string>();
            this.type = type;
        }

        /// <summary>
        /// Replaces the lines of an earlier call, so a new layout does not duplicate them.
        /// </summary>
        public void GenerateLines(Graphics g, Font font, int lineWidth, StringBuilder tempBuilder)
        {
            // Preformatted text keeps its own line breaks: each source line is wrapped separately,
            // with no reflow across lines. A "\r\n" split yields an empty piece between the two
            // characters.
            if (type == ParagraphType.PRE)
            {
                List<string> tmplines = new List<string>();
                lines.Clear();
                foreach (string s in fullParagraphString.Split(new char[] { '\n', '\r' }))
                {
                    // GenerateLines clears tmplines, so each piece adds only its own lines.
                    GraphicsKit.GenerateLines(g, s, font, lineWidth, tmplines, false, tempBuilder);
                    lines.AddRange(tmplines);
                }
            }
            else GraphicsKit.GenerateLines(g, fullParagraphString, font, lineWidth, lines, true, tempBuilder);
        }
    }

}
