using System;

namespace org.hs.ui.gesture {
    /// <summary>
    /// Used by AbstractMouseGestureRecognizer
    /// </summary>
    /// <see cref="MouseGestureRecognizer"/>
    internal abstract class AbstractMouseGestureRecognizerState : MouseGestureRecognizerState {

        public abstract void Tick(MouseGestureRecognizer recognizer);

        public abstract void MouseMove(MouseGestureRecognizer recognizer, int x, int y);

        public abstract void MouseUp(MouseGestureRecognizer recognizer, int x, int y);

        public abstract void MouseDown(MouseGestureRecognizer recognizer, int x, int y);

        public abstract void Reset();

        /// <summary>
        /// Compares squared distances so no square root is needed. A point exactly on the radius
        /// still counts as a tap.
        /// </summary>
        protected bool isWithinTapDistance(MouseGestureRecognizer recognizer, int x1, int y1, int x2, int y2) {
            int xDelta = x1 - x2;
            int yDelta = y1 - y2;
            return xDelta * xDelta + yDelta * yDelta <= (recognizer.TapRegionRadius  * recognizer.TapRegionRadius);
        }
    }

    /// <summary>
    /// Used by AbstractMouseGestureRecognizer
    /// </summary>
    /// <see cref="MouseGestureRecognizer"/>
    internal class AboveTapRegionMouseGestureRecognizerState : AbstractMouseGestureRecognizerState {
        
        /// <summary>
        /// This is the state after the finger lifts, waiting to see whether another tap follows
        /// within InterTapMillis.
        /// </summary>
        public InTapRegionMouseGestureRecognizerState RelatedInTapRegionState { get; set; }

        public int MouseUpTime { get; set; }

        public override void Reset() {
            RelatedInTapRegionState = null;
        }

        public override void Tick(MouseGestureRecognizer recognizer) {
            // The unchecked int subtraction still gives the elapsed milliseconds when
            // Environment.TickCount wraps.
            if ((Environment.TickCount - MouseUpTime) < recognizer.InterTapMillis) {
                return;
            }

            //this is the last tap (maybe multitap), so really fire the events and go back to initial state
            recognizer.CurrentState = StateFactory.Instance.createInitialState();
            if (RelatedInTapRegionState.TapCount == 1) {
                recognizer.FireSingleTapEvent(RelatedInTapRegionState.CreateTapEvent());
            } else {
                recognizer.FireMultiTapEvent(RelatedInTapRegionState.CreateTapEvent());
            }

        }
        public override void MouseMove(MouseGestureRecognizer recognizer, int x, int y) {
        }
        public override void MouseUp(MouseGestureRecognizer recognizer, int x, int y) {
            // nop
        }
        public override void MouseDown(MouseGestureRecognizer recognizer, int x, int y) {
            // A press near the first tap's position continues the sequence. The count goes up and
            // the in-region state resumes with a new TapTime.
            if (isWithinTapDistance(recognizer, RelatedInTapRegionState.X, RelatedInTapRegionState.Y, x, y)) {
                RelatedInTapRegionState.TapCount = RelatedInTapRegionState.TapCount + 1;
                RelatedInTapRegionState.TapTime = Environment.TickCount;
                recognizer.CurrentState = RelatedInTapRegionState;
            } else {
                // A press farther away ends the pending sequence: its tap fires, and the press
                // starts a new one. The event is taken first, since the new press resets the
                // shared in-region state.
                TapEvent tap = RelatedInTapRegionState.CreateTapEvent();
                bool isSingleTap = RelatedInTapRegionState.TapCount == 1;
                recognizer.CurrentState = StateFactory.Instance.createInitialState();
                recognizer.CurrentState.MouseDown(recognizer, x, y);
                if (isSingleTap) {
                    recognizer.FireSingleTapEvent(tap);
                } else {
                    recognizer.FireMultiTapEvent(tap);
                }
            }
        }
    }
    
  
}
