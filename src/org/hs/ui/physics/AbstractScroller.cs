/*
 * Abstract base for scrollers: an Enabled switch, Init binding a scrollable target and gesture
 * recognizer, and Finish.
 */
using System.Windows.Forms;

using org.hs.ui.gesture;

namespace org.hs.ui.physics
{
    public abstract class AbstractScroller : Scroller
    {
        public abstract bool Enabled
        {
            get;
            set;
        }

        public abstract void Init(Scrollable scrollable, MouseGestureRecognizer gestureRecognizer);
        public abstract void Finish();
    }
}
