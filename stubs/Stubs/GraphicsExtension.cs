// Stand-in for Microsoft.Drawing.GraphicsExtension, the phone's drawing helper: the desktop
// Graphics draws an image with its transparency as it is.
using System.Drawing;

namespace Microsoft.Drawing
{
    public static class GraphicsExtension
    {
        public static void DrawImageTransparent(Graphics g, Image image, Rectangle destRect)
        {
            g.DrawImage(image, destRect);
        }
    }
}
