using System.Drawing;
namespace LateReader {
	/// <summary>
	/// Something laid out once and drawn later at a given offset.
	/// </summary>
	public interface RenderedElement {
		void Draw(Graphics g, int xOffset, int yOffset);
	}
}
