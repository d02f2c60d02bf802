/*
 * Base control that draws a subclass's content through an off-screen bitmap, with a thin vertical
 * scrollbar along the right edge. Subclasses supply Render, GetVirtualSize and GetInsets;
 * visibleRectangle holds the vertical scroll offset, which Scroll and ScrollRelative set, clamp
 * into the content range and repaint. A MouseGestureRecognizer attached in the constructor feeds
 * the current Scroller, which calls back into ScrollRelative, and a long tap opens PopupMenu at
 * the tap point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using org.hs.ui.physics;
using org.hs.ui.gesture;

namespace org.hs.ui
{
    public abstract class ScrollableControl : Control,Scrollable
    {

        public abstract void Render(Graphics g, Rectangle renderRect);

        public abstract Size GetVirtualSize();

        public ContextMenu PopupMenu { get; set; }

        /// <summary>
        /// Sized to the client area and recreated, together with offScreenGraphics, when that size
        /// changes.
        /// </summary>
        private Bitmap offScreenImage;
        private Color bgColor;

        public Color BgColor
        {
            get { return bgColor; }
            set
            {
                bgColor = value;
                Invalidate();
            }
        }
        private Color scrollbarColor;

        public Color ScrollbarColor
        {
            get { return scrollbarColor; }
            set
            {
                scrollbarColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// A 3-pixel bar with a 1-pixel margin on each side reserves 5 pixels at the right that
        /// Render does not get.
        /// </summary>
        private int scrollBarW = 3;
        private int scrollBarMargin = 1;

        /// <summary>
        /// X and Y are the scroll offset in content coordinates, and Width and Height are the
        /// viewport; it stays empty until the first paint.
        /// </summary>
        protected Rectangle visibleRectangle;
        private Graphics offScreenGraphics;
        protected MouseGestureRecognizer mouseGestureRecognizer;

        private Scroller scroller { get; set; }

        /// <summary>
        /// The old scroller is finished before the new one is initialised, so only one scroller
        /// reacts to gestures; null leaves gestures with no scrolling.
        /// </summary>
        public Scroller Scroller
        {
            get { return scroller; }
            set
            {
                if (scroller != null) scroller.Finish();
                scroller = value;
                if (scroller != null) scroller.Init(this, mouseGestureRecognizer);
            }
        }


        /// <summary>
        /// The recognizer must exist before the Scroller setter runs, because Init subscribes to
        /// its events.
        /// </summary>
        protected ScrollableControl()
            : base()
        {
            mouseGestureRecognizer = MouseGestureRecognizer.FromControl(this);
            Scroller = new KineticScroller();
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            mouseGestureRecognizer.LongTap +=new MouseGestureRecognizer.OnTapDelegate(mouseGestureRecognizer_LongTap);
            mouseGestureRecognizer.SingleTap += new org.hs.ui.gesture.MouseGestureRecognizer.OnTapDelegate(mouseGestureRecognizer_Tap);
            SuspendLayout();
            //
            // ScrollableControl
            //
            this.Location = new Point(0, 0);
            this.MouseDown += new MouseEventHandler(ScrollableControl_MouseDown); 
            ResumeLayout(false);

        }



        /// <summary>
        /// The buffered paint covers the whole client area, so skipping the background erase avoids
        /// drawing twice.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Do nothing
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Rectangle Rect = ClientRectangle;

            // On first paint the offset starts at the client origin; the buffer branch below then
            // sets its size, since no buffer exists yet.
            if (visibleRectangle.IsEmpty) visibleRectangle = new Rectangle(Rect.X, Rect.Y, 0, 0);



            // if necessary (re-)create off-screen buffer
            if (offScreenImage == null ||
                offScreenImage.Width != Rect.Width ||
                offScreenImage.Height != Rect.Height)
            {
                // The buffer is rebuilt only when the client size changes, and the visible width
                // and height are recomputed along with it. The old buffer is released.
                if (offScreenImage != null)
                {
                    offScreenGraphics.Dispose();
                    offScreenImage.Dispose();
                }
                offScreenImage = new Bitmap(Rect.Width, Rect.Height);
                offScreenGraphics = Graphics.FromImage(offScreenImage);
                // Example: a 240x320 client area gives a 235x320 visible rectangle.
                visibleRectangle.Width = Rect.Width - (scrollBarW + 2*scrollBarMargin);
                visibleRectangle.Height = Rect.Height;
            }

            Graphics g = e.Graphics;

            // fill background
            using (Brush bgBrush = new SolidBrush(BgColor))
            using (Brush fgBrush = new SolidBrush(ScrollbarColor))
            {
                offScreenGraphics.FillRectangle(bgBrush, Rect);
                // Render receives the visible rectangle, whose X and Y are the scroll offset
                // rather than screen coordinates.
                Render(offScreenGraphics, visibleRectangle);
                DrawScrollbar(offScreenGraphics, bgBrush, fgBrush, scrollBarW, scrollBarMargin, visibleRectangle.Size);
            }

            // double-buffering
            g.DrawImage(offScreenImage, 0, 0);

            base.OnPaint(e);
        }

        /// <summary>
        /// Clears the bar's strip, then draws the thumb only when the content is taller than the
        /// view. Example: view 320, content 1280 gives scale 0.25, an 80-pixel thumb, and an offset
        /// of 640 draws it at 160.
        /// </summary>
        private void DrawScrollbar(Graphics g,Brush bgBrush, Brush fgBrush, int scrollBarW, int scrollBarMargin, Size displayableSize)
        {
            int x = Bounds.Width - scrollBarW - scrollBarMargin;
            g.FillRectangle(bgBrush, x - scrollBarMargin, 0, scrollBarW + 2 * scrollBarMargin, Bounds.Height);
            Size virtualSize = GetVirtualSize();
            if (virtualSize.Height <= displayableSize.Height) return;

            float scale = (float)displayableSize.Height / virtualSize.Height;
            int displayedSizeInVirtualCoords = (int)(scale * displayableSize.Height);
            int offsetInVirtualCoords = (int)(scale * visibleRectangle.Y);
            g.FillRectangle(fgBrush, x, offsetInVirtualCoords, scrollBarW, displayedSizeInVirtualCoords);
        }

        /// <summary>
        /// Long taps open PopupMenu at the tap point; with no menu set they do nothing.
        /// </summary>
        private void mouseGestureRecognizer_LongTap(TapEvent e)
        {
            var p = new Point(e.X, e.Y);
            if (PopupMenu != null) PopupMenu.Show(this, p);
        }

        /// <summary>
        /// Pages by the full visible height, ignoring insets, unlike SimplePageScroller.
        /// </summary>
        public void GotoNextPage()
        {
            ScrollRelative(0, visibleRectangle.Height);
        }

        public void GotoPrevPage()
        {
            ScrollRelative(0, -visibleRectangle.Height);

        }

        private void mouseGestureRecognizer_Tap(TapEvent e)
        {
        }

        /// <summary>
        /// Up and Down reach KeyDown, as on the phone, instead of moving the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            return keyData == Keys.Up || keyData == Keys.Down || base.IsInputKey(keyData);
        }

        private void ScrollableControl_MouseDown(object sender, MouseEventArgs e)
        {
            // Taking focus on press lets the key handling from IsInputKey receive Up and Down.
            if (!Focused) Focus();
        }

        public Rectangle GetVisibleRectangle()
        {
            return visibleRectangle;
        }

        /// <summary>
        /// Returns true when the offset had to be clamped, not whether it moved, and always
        /// repaints.
        /// </summary>
        public bool Scroll(int x, int y)
        {
            visibleRectangle.X = x;
            visibleRectangle.Y = y;
            bool changed = EnsureScrollOffsetInValidRange();
            Invalidate();
            return changed;
        }
        
        public bool ScrollRelative(int dx, int dy)
        {
            return Scroll(visibleRectangle.X + dx, visibleRectangle.Y + dy);
        }

        public abstract Insets GetInsets();

        /// <summary>
        /// Only Y is clamped; X is kept as given. Example: content 1000, view 320 gives maxY 680,
        /// so Y 700 becomes 680 and returns true.
        /// </summary>
        private bool EnsureScrollOffsetInValidRange()
        {
            Size virtualSize = GetVirtualSize();
            // Content that fits the view pins Y at 0 and reports true even if Y was already 0,
            // which stops a kinetic glide at once.
            if (virtualSize.Height <= visibleRectangle.Height)
            {
                visibleRectangle.Y = 0;
                return true;
            }
            if (visibleRectangle.Y < 0)
            {
                visibleRectangle.Y = 0;
                return true;
            }
            int maxY = Math.Max(virtualSize.Height - visibleRectangle.Height, 0);
            if (visibleRectangle.Y > maxY)
            {
                visibleRectangle.Y = maxY;
                return true;
            }
            return false;
        }

    }
}
