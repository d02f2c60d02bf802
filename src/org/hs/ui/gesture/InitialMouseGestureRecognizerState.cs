/*
 * Idle state of the gesture recognizer: moves and releases are ignored, a stray tick turns the
 * timer off, and a press moves to an in-tap-region state that records the point, the press time
 * and a tap count of one, then starts the timer.
 */
using System;

namespace org.hs.ui.gesture
{
    /// <summary>
    /// Defines the waiting state of the system, when no pointer has contacted the control
    /// </summary>
    class InitialMouseGestureRecognizerState:AbstractMouseGestureRecognizerState
    {

        public InitialMouseGestureRecognizerState() : base()
        {
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// A timer still running after the recognizer returns here is stopped on its first tick.
        /// </summary>
        public override void Tick(MouseGestureRecognizer recognizer)
        {
            recognizer.TimerEnabled = false;
        }

        public override void MouseMove(MouseGestureRecognizer recognizer, int x, int y)
        {
        }

        public override void  MouseUp(MouseGestureRecognizer recognizer, int x, int y)
        {
        }

        public override void  MouseDown(MouseGestureRecognizer recognizer, int x, int y)
        {
            // TickCount is in milliseconds, the same clock the other states use for their
            // timestamps.
            int time = Environment.TickCount;
            InTapRegionMouseGestureRecognizerState state = StateFactory.Instance.createInTapRegionState();
            state.X = x; state.Y = y; state.TapTime = time; state.TapCount = 1;

            recognizer.CurrentState = state;
            recognizer.TimerEnabled = true;
        }

    }
}
