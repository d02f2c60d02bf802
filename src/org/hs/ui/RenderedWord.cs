/*
 * Holds one word together with the font, brush and position needed to draw it later; GraphicsKit's
 * justified layout produces these through Create.
 */
namespace org.hs.ui {
    /// <summary>
    /// Stores coordinates for a rendered word
    /// </summary>
    public class RenderedWord : RenderedElement{

        public RenderedWord() {
        }

        public System.Drawing.RectangleF Bounds { get; set; }

        public System.Drawing.Brush Fg { get; set; }

        public System.Drawing.Font Font { get; set; }

        public string word { get; set; }


        public void Draw(System.Drawing.Graphics g, int xOffset, int yOffset)  {
            g.DrawString(word, Font, Fg, Bounds.X + xOffset, Bounds.Y + yOffset);
        }


        /// <summary>
        /// Width and height stay 0, because only the top-left corner is stored; Draw uses just X
        /// and Y plus the offsets.
        /// </summary>
        public static RenderedWord Create(string word, System.Drawing.Font font, System.Drawing.Brush brush, float x, float y) {
            RenderedWord rw = new RenderedWord();
            rw.word = word;
            rw.Font = font;
            rw.Fg = brush;
            rw.Bounds = new System.Drawing.RectangleF(x, y, 0, 0);
            return rw;
        }

    }
}
