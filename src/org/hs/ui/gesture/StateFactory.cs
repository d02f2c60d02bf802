namespace org.hs.ui.gesture
{
    /// <summary>
    /// This class abstracts out the creation of new states.
    /// </summary>
    class StateFactory
    {

        private static StateFactory instance = new StateFactory();

        public static StateFactory Instance { get { return instance; } }

        public AboveTapRegionMouseGestureRecognizerState createAboveTapRegionState()
        {
            return new AboveTapRegionMouseGestureRecognizerState();
        }

        public InTapRegionMouseGestureRecognizerState createInTapRegionState()
        {
            return new InTapRegionMouseGestureRecognizerState();
        }

        public PanningMouseGestureRecognizerState createPanningState()
        {
            return new PanningMouseGestureRecognizerState();
        }

        public PostZoomPanningMouseGestureRecognizerState createPostZoomPanningState()
        {
            return new PostZoomPanningMouseGestureRecognizerState();
        }

        public TouchingMouseGestureRecognizerState createTouchingState()
        {
            return new TouchingMouseGestureRecognizerState();
        }

        public AboveTapRegionMouseGestureRecognizerState createInitialState()
        {
            return createAboveTapRegionState();
        }

    }
}
