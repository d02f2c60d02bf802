using System;

namespace org.hs.ui.gesture
{
    public class GestureEvent
    {

        private readonly Object source;

        public GestureEvent()
        {
            source = MouseGestureRecognizer.Instance;
        }


    }
}
