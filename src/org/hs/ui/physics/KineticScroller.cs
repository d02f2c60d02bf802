/*
 * Scrolls a Scrollable from gesture events: a pan moves the content by its vertical movement at
 * once, and a flick starts a timer-driven glide whose speed falls linearly until it stops. Init
 * subscribes to the recognizer's Pan, Flick and MouseDown events, and Finish unsubscribes and
 * drops both references, so Init must come before any gesture. A new press stops a running glide.
 */
using System;
using System.Windows.Forms;
using org.hs.ui.gesture;

namespace org.hs.ui.physics
{
    public class KineticScroller:AbstractScroller
    {
        /// <summary>
        /// Speed lost per millisecond in pixels per millisecond; a 0.5 px/ms flick glides for 1000
        /// ms.
        /// </summary>
        float kineticScrollDeceleration=0.0005f;
        /// <summary>
        /// Speed in pixels per millisecond; direction is +1 or -1 and carries the sign.
        /// </summary>
        float kineticScrollAbsVelocity;
        float kineticScrollDirection;
        long kineticScrollLastUpdateTime;
        Timer scrollTimer;
        private bool enabled;
        private Scrollable scrollable;
        private MouseGestureRecognizer gestureRecognizer;

        public KineticScroller()
            : base()
        {
            scrollTimer = new Timer();
            // Only the starting interval; each flick and tick sets a new one.
            scrollTimer.Interval = 50;
            scrollTimer.Enabled = false;
            scrollTimer.Tick += new System.EventHandler(this.scrollTimer_Tick);
         }
        override public bool Enabled {
            get
            {
                return enabled;
            }
            set
            {
                this.enabled = value;
            }
        }
        override public void Init(Scrollable scrollable, MouseGestureRecognizer gestureRecognizer)
        {
            this.enabled=true;
            this.scrollable = scrollable;
            this.gestureRecognizer = gestureRecognizer;
            this.gestureRecognizer.Pan += new MouseGestureRecognizer.OnPanDelegate(gestureRecognizer_Pan);
            this.gestureRecognizer.Flick += new MouseGestureRecognizer.OnFlickDelegate(gestureRecognizer_Flick);
            this.gestureRecognizer.MouseDown+=new MouseEventHandler(gestureRecognizer_MouseDown);
        }

        void gestureRecognizer_MouseDown(object sender, MouseEventArgs e)
        {
            scrollTimer.Enabled = false;
        }


        void gestureRecognizer_Flick(FlickEvent e)
        {
            if (!enabled) return;
            // A zero or negative velocity gives direction -1, and the absolute value is the
            // velocity times the direction.
            kineticScrollDirection = e.VerticalVelocity>0?1:-1;
            kineticScrollAbsVelocity = kineticScrollDirection * e.VerticalVelocity;
            kineticScrollLastUpdateTime = Environment.TickCount;
            scrollTimer.Interval = 10;
            scrollTimer.Enabled = true;
        }
        void gestureRecognizer_Pan(PanEvent e)
        {
            if (!enabled) return;
            // Negated so that dragging the pointer down moves the scroll offset up.
            scrollable.ScrollRelative(0, -e.VerticalMovement);
        }

        override public void Finish()
        {
            this.enabled = false;
            // A glide still running would tick on without its scrollable.
            scrollTimer.Enabled = false;
            gestureRecognizer.Pan -= new MouseGestureRecognizer.OnPanDelegate(gestureRecognizer_Pan);
            gestureRecognizer.Flick -= new MouseGestureRecognizer.OnFlickDelegate(gestureRecognizer_Flick);
            gestureRecognizer.MouseDown -= new MouseEventHandler(gestureRecognizer_MouseDown);
            scrollable = null;
            gestureRecognizer = null;
        }
        void scrollTimer_Tick(object sender, EventArgs e)
        {
            // dt is measured from the last tick, so the distance stays right when ticks arrive
            // late.
            long now = Environment.TickCount;
            long dt = now - kineticScrollLastUpdateTime;
            kineticScrollLastUpdateTime = now;

            // Example: 0.5 px/ms over a 10 ms tick scrolls 5 pixels, then the speed drops to
            // 0.495.
            bool wasScrolled = scrollable.ScrollRelative(0, -(int)(kineticScrollDirection * kineticScrollAbsVelocity * dt));
            kineticScrollAbsVelocity -= kineticScrollDeceleration * dt;
            // The next tick comes after about 1/(2v) ms, kept within 1 to 100; 0.5 px/ms gives 1
            // ms and 0.004 px/ms gives 125, capped at 100.
            scrollTimer.Interval=(int)Math.Max(1, Math.Min(100,1/kineticScrollAbsVelocity/2));
            // The glide ends when the offset was clamped at an edge or the speed is used up.
            if (wasScrolled || kineticScrollAbsVelocity<=0)
                scrollTimer.Enabled = false;
        }
    }
}
