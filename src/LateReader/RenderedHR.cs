/*
 * Horizontal rule that fills its bounds, truncated to whole pixels and shifted by the given
 * offsets.
 */
using System.Drawing;
namespace LateReader {
	public class RenderedHR : RenderedElement {
		public RectangleF Bounds { get; set;}
		public Brush Fg { get; set; }
		
		public void Draw(Graphics g, int xOffset, int yOffset) {
			g.FillRectangle(Fg, (int)Bounds.X + xOffset, (int)Bounds.Y + yOffset, (int)Bounds.Width, (int)Bounds.Height);
		}
	}
}
