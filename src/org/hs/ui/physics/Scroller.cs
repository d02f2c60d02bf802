/*
 * Scrolling behaviour that can be turned on or off, set up with Init and ended with Finish.
 */
using org.hs.ui.gesture;

namespace org.hs.ui.physics
{
    public interface Scroller
    {
        bool Enabled
        {
            get;
            set;
        }

        void Init(Scrollable scrollable, MouseGestureRecognizer gestureRecognizer);

        void Finish();
    }
}
