/*
 * A scroller in which every member, including both Enabled accessors, throws
 * NotSupportedException. Any code that calls Init, Finish or reads Enabled on it gets that
 * exception.
 */
using System;
using System.Windows.Forms;

using org.hs.ui.gesture;

namespace org.hs.ui.physics
{
    public class FlipPageScroller : AbstractScroller
    {
        #region AbstractScroller Members

        public override bool Enabled
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override void Init(Scrollable scrollable, MouseGestureRecognizer gestureRecognizer)
        {
            // It throws before using either argument, so nothing is attached to the scrollable or
            // the gesture recognizer.
            throw new NotSupportedException();
        }

        public override void Finish()
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
