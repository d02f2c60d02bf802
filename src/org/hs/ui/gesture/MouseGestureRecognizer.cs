/*
 * Turns a control's mouse events into tap, pan, flick and complex gesture events through a
 * swappable state object. FromControl subscribes to the control's MouseDown, MouseUp and MouseMove
 * and forwards each event's coordinates to CurrentState, which the state objects replace as a
 * gesture progresses. A WinForms timer drives the states' Tick for time-based decisions. States
 * raise the public events through the Fire methods, which, like the forwarding handlers, do
 * nothing while Enabled is false.
 */
using System;
using System.Windows.Forms;

namespace org.hs.ui.gesture
{
    /// <summary>
    /// Recognizes simple gestures like flick motion, pan etc. from mouse events signalled from the WinForms control containing this object.
    /// </summary>
    public class MouseGestureRecognizer
    {

        /// <summary>
        /// Thresholds read by the state objects; the constructor sets 30 pixels, 1000 ms, 70 ms and
        /// 0.06 pixels per millisecond.
        /// </summary>
        public int TapRegionRadius { get; set; }
        public int LongTapMillis { get; set; }

        public int InterTapMillis { get; set; }
        /// <summary>
        /// 0.06 pixels per millisecond is 60 pixels per second; the panning state passes it to
        /// FlickEvent.recognize.
        /// </summary>
        public float MinFlickVelocityPixelsPerMilliseconds { get; set; }
        

        public delegate void OnTapDelegate(TapEvent e);
        public delegate void OnPanDelegate(PanEvent e);
        public delegate void OnFlickDelegate(FlickEvent e);
        public delegate void OnComplexGestureDelegate(ComplexGestureEvent e);

        /* Fired when user taps */
        public event OnTapDelegate SingleTap;
        /* Fired when user taps consecutively */
        public event OnTapDelegate MultiTap;

        public event OnTapDelegate LongTap;

        public event OnPanDelegate Pan;

        public event OnFlickDelegate Flick;
        public event OnComplexGestureDelegate ComplexGesture;

        /// <summary>
        /// Re-raised for every press after the state handles it, even while disabled;
        /// KineticScroller uses it to stop a glide.
        /// </summary>
        public event MouseEventHandler MouseDown;

        /// <summary>
        /// Replaced by the state objects themselves as a gesture moves between states.
        /// </summary>
        internal MouseGestureRecognizerState CurrentState;
        private System.Windows.Forms.Timer timer;
        internal bool TimerEnabled
        {
            get
            {
                return timer.Enabled;
            }
            set
            {
                timer.Enabled = value;
            }
        }
        public bool Enabled { get; set; }

        /// <summary>
        /// Instances come from FromControl, which also wires the control's mouse events.
        /// </summary>
        protected MouseGestureRecognizer()
        {
            TapRegionRadius = 30;
            LongTapMillis = 1000;
            InterTapMillis = 70;
            MinFlickVelocityPixelsPerMilliseconds = 0.06f;
            // The interval is taken once from the initial InterTapMillis, 70 / 2 = 35 ms; later
            // changes to InterTapMillis do not change it.
            timer = new System.Windows.Forms.Timer();

            // Default timer tick interval is half an inter-tap interval
            timer.Interval = InterTapMillis / 2;
            timer.Tick += new EventHandler(timer_Tick);
            // Starts idle with the timer stopped; the states turn it on and off.
            CurrentState = StateFactory.Instance.createInitialState();
            timer.Enabled = false;
            Enabled = true;

        }
        #region Delegated functionality (firing events)
        /// <summary>
        /// A null event means no subscriber, so nothing is invoked.
        /// </summary>
        internal void FireSingleTapEvent(TapEvent e)
        {
            if (!Enabled) return;
            if (SingleTap != null) SingleTap(e);
        }

        internal void FireMultiTapEvent(TapEvent e)
        {
            if (!Enabled) return;
            if (MultiTap != null) MultiTap(e);
        }

        internal void FireLongTapEvent(TapEvent e)
        {
            if (!Enabled) return;
            if (LongTap != null) LongTap(e);
        }

        internal void FirePanEvent(PanEvent e)
        {
            if (!Enabled) return;
            if (Pan != null) Pan(e);
        }

        internal void FireFlickEvent(FlickEvent e)
        {
            if (!Enabled) return;
            if (Flick != null) Flick(e);
        }

        internal void FireComplexGestureEvent(ComplexGestureEvent e)
        {
            if (!Enabled) return;
            if (ComplexGesture != null) ComplexGesture(e);
        }
        #endregion

        /// <summary>
        /// The control's events keep the recognizer alive; nothing here unsubscribes them.
        /// </summary>
        public static MouseGestureRecognizer FromControl(Control control)
        {
            var g = new MouseGestureRecognizer();
            control.MouseDown += new MouseEventHandler(g.control_MouseDown);
            control.MouseUp += new MouseEventHandler(g.control_MouseUp);
            control.MouseMove += new MouseEventHandler(g.control_MouseMove);
            return g;
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            if(!Enabled) return;
            CurrentState.Tick(this); 
        }
        private void control_MouseMove(object sender, MouseEventArgs e)
        {
            if (!Enabled) return;
            CurrentState.MouseMove(this, e.X, e.Y);
        }
        private void control_MouseUp(object sender, MouseEventArgs e)
        {
            if (!Enabled) return;
            CurrentState.MouseUp(this, e.X, e.Y);
        }

        private void control_MouseDown(object sender, MouseEventArgs e)
        {
            // The state sees the press only while enabled, but subscribers to MouseDown always do.
            if(Enabled) CurrentState.MouseDown(this, e.X, e.Y);
            // Call the next event handler down the stack
            if (MouseDown != null) MouseDown(sender, e);
        }
    }
}
