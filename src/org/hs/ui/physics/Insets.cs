/*
 * Fixed margins for four sides. They are set once through the constructor, in the order top, left,
 * bottom, right, and can only be read afterwards.
 */
namespace org.hs.ui.physics
{
    public class Insets
    {
        private int top;
        private int left;
        private int bottom;
        private int right;

        public Insets(int top, int left, int bottom, int right)
        {
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
        }

        public int Top
        {
            get { return this.top; }
        }

        public int Bottom
        {
            get { return this.bottom; }
        }

        public int Left
        {
            get { return this.left; }
        }

        public int Right
        {
            get { return this.right; }
        }
    }
}
