/*
 * One positioned word that draws itself later at its bounds plus an offset.
 */
using System.Drawing;
namespace LateReader {
	public class RenderedWord : RenderedElement {
		public RectangleF Bounds { get; set;}
		public string word { get; set; }
		public Font Font { get; set; }
		public Brush Fg { get; set; }
		
		public void Draw(Graphics g, int xOffset, int yOffset) {
			g.DrawString(word, Font, Fg, Bounds.X + xOffset, Bounds.Y + yOffset);
		}
		
		/// <summary>
		/// The bounds get zero size and only the position is kept, so they don't describe the
		/// word's extent.
		/// </summary>
		public static RenderedWord Create(string word, Font font, Brush brush, float x, float y) {
			RenderedWord rv = new RenderedWord();
			rv.word = word;
			rv.Font = font;
			rv.Fg = brush;
			rv.Bounds = new RectangleF(x, y, 0, 0);
			return rv; 
		}
	}
}
