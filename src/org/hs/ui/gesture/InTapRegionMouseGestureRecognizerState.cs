/*
 * State of the gesture recognizer while the pointer is held down near the point it first touched.
 * Tick turns a hold longer than LongTapMillis into a long tap and goes back to the initial state.
 * A move beyond tap distance hands over to the panning state, whose first point is the original
 * touch, and a release hands over to the above-tap-region state, which keeps a reference back to
 * this one.
 */
using System;

namespace org.hs.ui.gesture
{
    class InTapRegionMouseGestureRecognizerState : AbstractMouseGestureRecognizerState
    {
        public int X { set; get; }
        public int Y { set; get; }
        public int TapTime { set; get; }
        public int TapCount { set; get; }

        /// <summary>
        /// Only the count is cleared; X, Y and TapTime keep their old values until the caller sets
        /// them.
        /// </summary>
        public override void Reset() {
            TapCount = 0;
        }

        public override void Tick(MouseGestureRecognizer recognizer) {
            int now = Environment.TickCount;

            // With TapTime 1000, LongTapMillis 500 and now 1600, the gap of 600 is not below 500,
            // so a long tap fires.
            if (now - TapTime < recognizer.LongTapMillis)
            {
                return; // do nothing
            }
            else
            {
                // The state is switched before the event fires, so handlers see the recognizer
                // already in its initial state.
                recognizer.CurrentState = StateFactory.Instance.createInitialState();
                recognizer.FireLongTapEvent(CreateTapEvent());
            }
        }

        public override void MouseMove(MouseGestureRecognizer recognizer, int x, int y) {
            if (isWithinTapDistance(recognizer, X, Y, x, y))
            {
                return; // do nothing
            }

            PanningMouseGestureRecognizerState nextState = StateFactory.Instance.createPanningState();
            nextState.TapCount = TapCount;

            nextState.AddPoint(TapTime, X, Y);
            recognizer.CurrentState = nextState;
        }

        public override void MouseUp(MouseGestureRecognizer recognizer, int x, int y) {
            int now = Environment.TickCount;

            AboveTapRegionMouseGestureRecognizerState nextState = StateFactory.Instance.createAboveTapRegionState();
            nextState.RelatedInTapRegionState = this;
            nextState.MouseUpTime = now;
            recognizer.CurrentState = nextState;
        }

        public override void MouseDown(MouseGestureRecognizer recognizer, int x, int y) {
            // nothing
        }

        internal TapEvent CreateTapEvent()
        {
            return new TapEvent(X, Y, TapTime, TapCount);
        }
    }
}
