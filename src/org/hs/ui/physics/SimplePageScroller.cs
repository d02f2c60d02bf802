/*
 * Pages a Scrollable by taps: a single tap in the top third of the visible area scrolls back one
 * page, one in the bottom third scrolls forward, and the middle third does nothing. Init
 * subscribes to SingleTap, and Finish unsubscribes and drops the references.
 */
using org.hs.ui.gesture;

namespace org.hs.ui.physics
{
    public class SimplePageScroller : AbstractScroller
    {
        private bool enabled;
        override public bool Enabled
        {
            get
            {
                return enabled;
            }
            set
            {
                enabled = value;
            }
        }


        private Scrollable scrollable;
        private MouseGestureRecognizer gestureRecognizer;

        override public void Init(Scrollable scrollable, MouseGestureRecognizer gestureRecognizer)
        {
            this.enabled = true;
            this.scrollable = scrollable;
            this.gestureRecognizer = gestureRecognizer;
            gestureRecognizer.SingleTap += new MouseGestureRecognizer.OnTapDelegate(gestureRecognizer_SingleTap);
        }

        override public void Finish()
        {
            this.enabled = false;
            gestureRecognizer.SingleTap -= new MouseGestureRecognizer.OnTapDelegate(gestureRecognizer_SingleTap);
            this.scrollable = null;
            this.gestureRecognizer = null;
        }


        private void gestureRecognizer_SingleTap(TapEvent e)
        {
            if (!enabled) return;
            // Example: a visible height of 300 sends y below 100 back and y above 200 forward; 100
            // to 200 does nothing.
            if (e.Y < scrollable.GetVisibleRectangle().Height / 3) GotoPrevPage();
            else if (e.Y > 2*scrollable.GetVisibleRectangle().Height / 3) GotoNextPage();
        }

        /// <summary>
        /// Example: a 320-pixel view with top and bottom insets of 10 pages by 300 pixels.
        /// </summary>
        private int GetPageHeight()
        {
            Insets insets=scrollable.GetInsets();
            int pageHeight = scrollable.GetVisibleRectangle().Height - insets.Top - insets.Bottom;
            return pageHeight;
        }

        private void GotoNextPage()
        {
            scrollable.ScrollRelative(0, GetPageHeight());
        }

        private void GotoPrevPage()
        {
            scrollable.ScrollRelative(0, -GetPageHeight());

        }

    }
}
