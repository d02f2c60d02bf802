/*
 * Gesture event with no data of its own, used by MouseGestureRecognizer's ComplexGesture event.
 */
namespace org.hs.ui.gesture
{
    public class ComplexGestureEvent : GestureEvent
    {
        public ComplexGestureEvent()
        {
        }
    }
}
