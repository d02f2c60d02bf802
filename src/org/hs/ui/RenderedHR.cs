namespace org.hs.ui {
    /// <summary>
    /// Stores coordinates for a rendered horizontal line element.
    /// </summary>
    public class RenderedHR : RenderedElement{

        /// <summary>
        /// The Bounds rectangle.
        /// </summary>
        public System.Drawing.RectangleF Bounds { get; set; }

        /// <summary>
        /// The brush to draw the hr.
        /// </summary>
        public System.Drawing.Brush Fg { get; set; }

        /// <summary>
        /// Draws the Element.
        /// </summary>
        /// <param name="g">The graphics context to draw into.</param>
        /// <param name="xOffset">The x offset for the drawing.</param>
        /// <param name="yOffset">The y offset for the drawing.</param>
        public void Draw(System.Drawing.Graphics g, int xOffset, int yOffset)  {
            // The bounds are truncated to whole pixels before the offsets are added.
            g.FillRectangle(Fg, (int)Bounds.X + xOffset, (int)Bounds.Y + yOffset, (int)Bounds.Width, (int)Bounds.Height);
        }
    }
}
