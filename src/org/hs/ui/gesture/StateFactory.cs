/*
 * A lazily created singleton that holds one instance of each recognizer state. Each create method
 * resets and returns that same object, not a new one, so a state obtained earlier is the same
 * object later handed out for that kind. Fields that Reset does not clear keep their values, so
 * callers set whatever the new state needs right after getting it.
 */
namespace org.hs.ui.gesture
{
    /// <summary>
    /// Factory that hands out shared state instances, resetting each before use.
    /// </summary>
    class StateFactory
    {
        private static StateFactory instance;
        private InitialMouseGestureRecognizerState initial = new InitialMouseGestureRecognizerState();
        private InTapRegionMouseGestureRecognizerState inTapRegion = new InTapRegionMouseGestureRecognizerState();
        private AboveTapRegionMouseGestureRecognizerState aboveTapRegion = new AboveTapRegionMouseGestureRecognizerState();
        private PanningMouseGestureRecognizerState panning = new PanningMouseGestureRecognizerState();

        /// <summary>
        /// Protected, so other classes get the factory through Instance.
        /// </summary>
        protected StateFactory() { }

        public InitialMouseGestureRecognizerState createInitialState()
        {
            initial.Reset();
            return initial;
        }

        public InTapRegionMouseGestureRecognizerState createInTapRegionState()
        {
            inTapRegion.Reset();
            return inTapRegion;
        }

        public AboveTapRegionMouseGestureRecognizerState createAboveTapRegionState()
        {
            aboveTapRegion.Reset();
            return aboveTapRegion;
        }

        public PanningMouseGestureRecognizerState createPanningState()
        {
            panning.Reset();
            return panning;
        }

        public static StateFactory Instance
        {
            get
            {
                // Created on first access and reused afterwards.
                if (instance == null)
                {
                    instance = new StateFactory();
                }
                return instance;
            }
        }
    }
}
