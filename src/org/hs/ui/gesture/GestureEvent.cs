namespace org.hs.ui.gesture {
    /// <summary>
    /// Represents an event for a gesture.
    /// This is the base class to provide better type specificy in
    /// the callbacks.
    /// </summary>
    public class GestureEvent {

        /// <summary>
        /// This class carries no data. Subclasses exist so that callbacks can be typed per gesture.
        /// </summary>
        public GestureEvent() { }

    }
    
    /// <summary>
    /// Represents a singletap event.
    /// You can pass the tapped coordinates as a parameter.
    /// </summary>
    public class TapEvent :GestureEvent {
        
        /// <summary>
        /// The X-position of the Tap.
        /// </summary>
        public int X { get; set; }
        
        /// <summary>
        /// The Y-position of the Tap.
        /// </summary>
        public int Y { get; set; }
        
        /// <summary>
        /// Time of the tap.
        /// </summary>
        public int TapTime { get; set; }
        
        /// <summary>
        /// Number of taps.
        /// </summary>
        public int TapCount { get; set; }


        /// <summary>
        /// A TapCount of 1 is fired as a single tap and anything higher as a multi-tap.
        /// </summary>
        public TapEvent(int x, int y, int tapTime, int tapCount) {
            this.X = x;
            this.Y = y;
            this.TapTime = tapTime;
            this.TapCount = tapCount;
        }
    }
}
