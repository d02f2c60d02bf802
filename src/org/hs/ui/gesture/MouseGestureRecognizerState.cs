namespace org.hs.ui.gesture
{
    /// <summary>
    /// For future extentions, to make this library a "true" touchscreen gesture library
    /// </summary>
    interface MouseGestureRecognizerState
    {
        void Tick(MouseGestureRecognizer recognizer);

        void MouseMove(MouseGestureRecognizer recognizer, int x, int y);

        void MouseUp(MouseGestureRecognizer recognizer, int x, int y);

        void MouseDown(MouseGestureRecognizer recognizer, int x, int y);

        void Reset();
    }
}
