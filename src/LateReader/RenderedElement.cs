/*
 * Common shape for laid-out items: a bounding box and offset-aware drawing.
 */
using System.Drawing;

namespace LateReader
{
    public interface RenderedElement
    {
        RectangleF Bounds { get; set; }
        void Draw(Graphics g, int xOffset, int yOffset);
    }
}
