/*
 * Content that can be scrolled to a position or by a delta, reporting its virtual size, visible
 * area and insets.
 */
using System.Drawing;

namespace org.hs.ui.physics
{
    public interface Scrollable
    {
        Size GetVirtualSize();
        Rectangle GetVisibleRectangle();
        Insets GetInsets();
        bool Scroll(int x, int y);
        bool ScrollRelative(int dx, int dy);
    }

}
