using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms;
using System;
namespace LateReader {
	/// <summary>
	/// Base for controls that paint tall content into an off-screen bitmap and scroll it vertically
	/// by drag or swipe; subclasses supply the painting and the content size.
	/// </summary>
	public abstract class ScrollableControl : System.Windows.Forms.Control {
		private int scrollBarW = 5;
		private int scrollBarMargin = 2;
		
		private int lastTapX = -1;
		private int lastTapY = -1;
		private long lastTapMillis;
		private long lastMoveMillis;
		private int scrollThreshold = 20;
		
		private float kineticScrollAbsVelocity;
		private float kineticScrollDirection;
		private float kineticScrollDeceleration = 0.0004f;
		private long kineticScrollLastUpdateTime;
		
		/// <summary>
		/// Offset from the drag in progress; it is folded into afterMouseUpScrollOffsetY on mouse
		/// up. The visible offset is the sum of the two.
		/// </summary>
		private int inMouseMoveScrollOffsetY;
		private int afterMouseUpScrollOffsetY;
		
		private Image offScreenImage;
		private Graphics offScreenGraphics;
		
		public int ScrollOffsetY {
			// Offsets are zero or negative: content moves up as the user scrolls down.
			get {return inMouseMoveScrollOffsetY + afterMouseUpScrollOffsetY;}
			set {
				inMouseMoveScrollOffsetY = 0;
				afterMouseUpScrollOffsetY = value;
				// Setting an offset also cancels any drag in progress and clamps to the valid
				// range.
				EnsureScrollOffsetInValidRange();
				Invalidate();
			}
		}
		
		protected ScrollableControl() {
			InitializeComponent();
		}
		
		private void InitializeComponent() {
			scrollTimer = new System.Windows.Forms.Timer();
			scrollTimer.Enabled = false;
			SuspendLayout();
			// 
			// scrollTimer
			// 
			this.scrollTimer.Interval = 50;
			this.scrollTimer.Tick += new System.EventHandler(this.scrollTimer_Tick);
			// 
			// ScrollableControl
			// 
			this.Location = new System.Drawing.Point(0, 0);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ScrollableControl_MouseUp);
			this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ScrollableControl_MouseDown);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ScrollableControl_MouseMove);
			ResumeLayout(false);
		}
		
		protected override void OnPaintBackground(PaintEventArgs e) {
			// overriding this empty method prevents flickering on screen updates
		}
		
		protected override void OnPaint(PaintEventArgs e) {
			Graphics g = e.Graphics;
			
			if (offScreenImage == null || offScreenImage.Width != Bounds.Width || offScreenImage.Height != Bounds.Height) {
				// The bitmap is made again whenever the control's size has changed since it was made.
				if (offScreenImage != null) {
					offScreenGraphics.Dispose();
					offScreenImage.Dispose();
				}
				offScreenImage = new Bitmap(Bounds.Width, Bounds.Height);
				offScreenGraphics = Graphics.FromImage(offScreenImage);
			}
			
			Graphics offScreenG = offScreenGraphics;
			
			Brush bgBrush = new SolidBrush(this.BackColor);
			Brush fgBrush = new SolidBrush(Color.Gray);
			
			Rectangle drawableBounds = GetDrawableBounds();
			offScreenG.FillRectangle(bgBrush, 0, 0, Bounds.Width, Bounds.Height);
			OnPaintOnOffScreenGraphics(offScreenG, drawableBounds);
			// The scroll bar is drawn after the content so it covers anything the subclass painted
			// under it.
			DrawScrollbar(offScreenG, bgBrush, fgBrush, scrollBarW, scrollBarMargin, drawableBounds.Size);
			g.DrawImage(offScreenImage, 0, 0);
			bgBrush.Dispose();
			fgBrush.Dispose();
			base.OnPaint(e);
		}
		
		protected Rectangle GetDrawableBounds() {
			Rectangle myBounds = Bounds;
			// The off-screen bitmap starts at the control's own origin, not at its location in the
			// parent. Width leaves room for the bar plus a margin on each side, e.g. 5 + 2*2 = 9 pixels.
			return new Rectangle(0, 0,
			                     Bounds.Width - (scrollBarW + 2*scrollBarMargin), Bounds.Height);
		}
		
		protected abstract void OnPaintOnOffScreenGraphics(Graphics g, Rectangle drawableBounds);
		
		private void DrawScrollbar(Graphics g, System.Drawing.Brush bgBrush, System.Drawing.Brush fgBrush,
		                           int scrollBarW, int scrollBarMargin, Size displayableSize) {
			Rectangle b = Bounds;
			int x = b.Width - scrollBarW - scrollBarMargin;
			g.FillRectangle(bgBrush, x - scrollBarMargin,
			                0, scrollBarW + 2*scrollBarMargin, Bounds.Height);
			SizeF contentSize = GetVirtualComponentSize();
			// Returning here still leaves the bar area filled with background, covering content
			// drawn there.
			if (contentSize.Height <= displayableSize.Height) {
				// no scroll bar needed
				return;
			}
			// Bar length and position scale by visible/content height, e.g. 400 of 1600 pixels
			// gives a 100 pixel bar that moves 1 pixel per 4 scrolled.
			float heightFraction = displayableSize.Height / contentSize.Height;
			int scrollBarHeight = (int)(heightFraction * displayableSize.Height);
			int scrollBarOffsetY = (int)(heightFraction * -ScrollOffsetY);
			g.FillRectangle(fgBrush, x, scrollBarOffsetY, scrollBarW, scrollBarHeight);
		}
		
		protected abstract SizeF GetVirtualComponentSize();
		
		private void ScrollableControl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
			lastTapX = e.X;
			lastTapY = e.Y;
			lastTapMillis = Environment.TickCount;
			// A new touch stops any kinetic scroll still running.
			this.scrollTimer.Enabled = false;
		}

		void ScrollableControl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
			int deltaY = e.Y - lastTapY;
			// Moves within 20 pixels of the tap point are ignored so a tap is not taken as a drag.
			if (Math.Abs(deltaY) > scrollThreshold) {
				lastMoveMillis = Environment.TickCount;
				// The drag offset is the total distance from the tap point, not the step since the
				// last move.
				inMouseMoveScrollOffsetY = deltaY;
				Refresh();
			}
		}
		
		private void ScrollableControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			long currentTimeMillis = Environment.TickCount;
			
			bool wasDragging = inMouseMoveScrollOffsetY != 0;
			if (wasDragging) {
				// Velocity in pixels per millisecond, averaged over the whole gesture from mouse
				// down; the sign is split off so the timer can decay a positive magnitude.
				kineticScrollAbsVelocity = (float)inMouseMoveScrollOffsetY / (currentTimeMillis - lastTapMillis);
				kineticScrollDirection = 1.0f;
				if (inMouseMoveScrollOffsetY < 0) {
					kineticScrollAbsVelocity = -kineticScrollAbsVelocity;
					kineticScrollDirection = -1.0f;
				}
			}
			
			afterMouseUpScrollOffsetY += inMouseMoveScrollOffsetY;
			
			inMouseMoveScrollOffsetY = 0;
			EnsureScrollOffsetInValidRange();
			Refresh(); // refreshes also the moving of the scroll bar
			
			// mouse up following a swipe gesture starts kinetic scroll timer
			if (currentTimeMillis - lastMoveMillis < 70) {
				kineticScrollLastUpdateTime = currentTimeMillis;
				// the refresh rate of view is determined by how fast the scrolling is.
				// the refresh rate should be such that motion is smooth, but skipping
				// whole lines of text is acceptable.
				scrollTimer.Interval = Math.Max(1, (int) (1.0f/kineticScrollAbsVelocity) / 2);
				scrollTimer.Enabled = true;
			}
		}
		
		/// Returns true if changes were made to the scroll offset, to keep scrolling in valid range.
		private bool EnsureScrollOffsetInValidRange() {
			SizeF contentSize = GetVirtualComponentSize();
			Size drawableSize = GetDrawableBounds().Size;
			// content can't scroll at all
			if (contentSize.Height <= drawableSize.Height) {
				afterMouseUpScrollOffsetY = 0;
				return true;
			}
			// scrolling up when nothing is there to scroll
			if (afterMouseUpScrollOffsetY > 0) {
				afterMouseUpScrollOffsetY = 0;
				return true;
			}
			// scrolling down too far
			int maxScrollValue = (int) Math.Max(contentSize.Height - drawableSize.Height, 0);
			if (-afterMouseUpScrollOffsetY > maxScrollValue) {
				afterMouseUpScrollOffsetY = -maxScrollValue;
				return true;
			}
			return false;
		}

		private void scrollTimer_Tick(object sender, EventArgs e) {
			long currentTimeMillis = Environment.TickCount;
			// Elapsed time is measured rather than taken from the interval, since timer ticks
			// arrive late.
			long elapsedMillis = currentTimeMillis - kineticScrollLastUpdateTime;
			kineticScrollLastUpdateTime = currentTimeMillis;
			
			afterMouseUpScrollOffsetY += (int) (kineticScrollDirection * kineticScrollAbsVelocity * elapsedMillis);
			kineticScrollAbsVelocity -= kineticScrollDeceleration*elapsedMillis;
			
			try {
				// Hitting either end of the content stops the glide, as does the velocity reaching
				// zero; at 0.0004 px/ms² a 1 px/ms swipe lasts 2.5 s.
				if (EnsureScrollOffsetInValidRange() || kineticScrollAbsVelocity <= 0) {
					scrollTimer.Enabled = false;
				}
			} catch (Exception ex) {
				scrollTimer.Enabled = false;
			}
			
			// The final frame is painted before returning so the view shows the clamped position.
			if (!scrollTimer.Enabled) {
				Refresh();
				return;
			}
			
			// the smaller absVelocity is (indicating a slower scroll) the longer should
			// the refresh interval be
			scrollTimer.Interval = Math.Max(1, (int) (1.0f/kineticScrollAbsVelocity) / 2);
			
			scrollTimer.Enabled = true;
			
			Refresh();
		}
		
		private System.Windows.Forms.Timer scrollTimer;
	}
}
