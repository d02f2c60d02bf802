/*
 * State while the pointer is down and moving: each move is timestamped, appended to a point list,
 * and a pan event built from the whole list and TapCount is raised. On release it asks
 * FlickEvent.recognize whether the points form a flick, raises Flick if so, otherwise tries a
 * complex gesture, then returns the recognizer to the initial state.
 */
using System;
using System.Collections.Generic;

namespace org.hs.ui.gesture
{
    /// <summary>
    /// Defines the state of the system, after pointer contacted the control, and before its lifted.
    /// Detects and fires Flick, ComplexGesture events
    /// </summary>
    class PanningMouseGestureRecognizerState:AbstractMouseGestureRecognizerState
    {
        /// <summary>
        /// Set by whoever creates this state; it is passed into every pan and flick event.
        /// </summary>
        public int TapCount { get; set; }

        /// <summary>
        /// Grows with every move until Reset clears it.
        /// </summary>
        private List<PanEvent.TimedPoint> points;

        public PanningMouseGestureRecognizerState() : base()
        {
            this.points=new List<PanEvent.TimedPoint>();
        }

        public void AddPoint(int time, int x, int y)
        {
            PanEvent.TimedPoint point = new PanEvent.TimedPoint();
            point.Time = time; point.X = x; point.Y = y; 
            points.Add(point);
        }

        public override void  Reset()
        {
            points.Clear();

            TapCount = 0;
        }

        /// <summary>
        /// Ticks are ignored here, so no timed tap or long-tap decision is made once panning
        /// starts.
        /// </summary>
        public override void Tick(MouseGestureRecognizer recognizer)
        {
        }

        public override void MouseMove(MouseGestureRecognizer recognizer, int x, int y)
        {
            // TickCount gives millisecond timestamps, which flick recognition compares with the
            // minimum velocity.
            AddPoint(Environment.TickCount, x, y);
            recognizer.FirePanEvent(createPanEvent());
            ComplexGestureEvent complexGestureEvent = recognizeComplexGesture();
            if (complexGestureEvent != null)
            {
                recognizer.FireComplexGestureEvent(complexGestureEvent);return;
            }
        }

        private ComplexGestureEvent recognizeComplexGesture()
        {
            return null;
        }

        private PanEvent createPanEvent()
        {
            return new PanEvent(points, TapCount);
        }

        public override void MouseUp(MouseGestureRecognizer recognizer, int x, int y)
        {
            // Flick recognition uses the recognizer's minimum velocity in pixels per millisecond.
            FlickEvent flick = FlickEvent.recognize(points, TapCount, recognizer.MinFlickVelocityPixelsPerMilliseconds);
            if (flick != null)
            {
                recognizer.FireFlickEvent(flick);
            }
            else
            {
                ComplexGestureEvent complexGestureEvent = recognizeComplexGesture();
                if (complexGestureEvent != null)
                {
                    recognizer.FireComplexGestureEvent(complexGestureEvent);
                }

            }
            // back to initial state
            recognizer.CurrentState = StateFactory.Instance.createInitialState();

        }

        /// <summary>
        /// Presses while already panning are ignored.
        /// </summary>
        public override void MouseDown(MouseGestureRecognizer recognizer, int x, int y)
        {
        }

    }

}
