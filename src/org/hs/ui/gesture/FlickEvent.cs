/*
 * Represents a flick gesture by its horizontal and vertical velocity, in PanEvent.TimedPoint
 * position units per time unit. recognize judges only the last three sampled points. An axis
 * counts only when its middle point lies between the outer two, and a flick is reported when
 * either counted velocity reaches the threshold.
 */
using System;
using System.Collections.Generic;

namespace org.hs.ui.gesture
{
    public class FlickEvent : GestureEvent
    {
        public float VerticalVelocity { get; set; }
        public float HorizontalVelocity { get; set; }

        public FlickEvent(float horizontalVelocity, float verticalVelocity)
        {
            this.HorizontalVelocity = horizontalVelocity;
            this.VerticalVelocity = verticalVelocity;
        }

        internal static FlickEvent recognize(List<PanEvent.TimedPoint> points, int tapCount, float minFlickVelocity)
        {
            int numPoints = points.Count;
            if (numPoints < 3)
                return null;

            PanEvent.TimedPoint firstPoint = points[numPoints - 3];
            PanEvent.TimedPoint middlePoint = points[numPoints - 2];
            PanEvent.TimedPoint lastPoint = points[numPoints - 1];

            // The time span covers all three points; a span of zero becomes 1 so the division
            // cannot fail.
            int deltaT = lastPoint.Time - firstPoint.Time;
            if (deltaT == 0)
                deltaT = 1;

            float yVelocity = 0;
            // For Y values 100, 90 and 70 over 20 time units, the velocity is (70 - 100) / 20 =
            // -1.5. If the middle Y were 110, the Y velocity would stay 0.
            if ((middlePoint.Y <= firstPoint.Y && middlePoint.Y >= lastPoint.Y) ||
                (middlePoint.Y <= lastPoint.Y && middlePoint.Y >= firstPoint.Y))
            {
                yVelocity = (lastPoint.Y - firstPoint.Y) / (float)deltaT;
            }

            float xVelocity = 0;
            if ((middlePoint.X <= firstPoint.X && middlePoint.X >= lastPoint.X) ||
                (middlePoint.X <= lastPoint.X && middlePoint.X >= firstPoint.X))
            {
                xVelocity = (lastPoint.X - firstPoint.X) / (float)deltaT;
            }

            // Null means no flick; with a threshold of 1.0, the -1.5 above qualifies even when the
            // X velocity is 0.
            if (Math.Abs(yVelocity) < minFlickVelocity && Math.Abs(xVelocity) < minFlickVelocity)
                return null;

            return new FlickEvent(xVelocity, yVelocity);
        }
    }
}
