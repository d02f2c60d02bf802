/*
 * A gesture event that holds its own copy of a pan's timed points and its tap count, with the last
 * step's movement worked out from the final two points.
 */
using System.Collections.Generic;

namespace org.hs.ui.gesture
{
    public class PanEvent : GestureEvent
    {
        public List<TimedPoint> Points { set; get; }
        public int TapCount { set; get; }

        public int VerticalMovement
        {
            get
            {
                int size = Points.Count;
                // Needs at least two points; if the last Y is 120 and the one before is 100, this
                // gives 20.
                return Points[size - 1].Y - Points[size - 2].Y;
            }
        }

        public int HorizontalMovement
        {
            get
            {
                int size = Points.Count;
                return Points[size - 1].X - Points[size - 2].X;
            }
        }

        public PanEvent(List<TimedPoint> points, int tapCount):base(){
            // Copying means later changes to the caller's list do not alter this event.
            Points = new List<TimedPoint>();
            Points.AddRange(points);
            TapCount = tapCount;
        }

        public struct TimedPoint
        {
            public int Time;
            public int X;
            public int Y;
        }
    }
}
