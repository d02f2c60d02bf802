/*
 * A control that draws a thin three-band green progress bar with one line of status or error text
 * centred beneath it. Each paint is built in an offscreen bitmap and then copied to the screen in
 * one step. The three properties keep error and progress apart: setting progress or status clears
 * the error, and setting an error zeroes progress and clears the status. The Invoke methods run
 * the matching setter on the control's thread, so worker threads can report progress through them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using StedySoft.SenseSDK.DrawingCE;

namespace org.hs.ui
{
    public class SenseProgressbar : Control
    {
        private float progress;
        private string statusText;
        private string statusErrorText;

        /// <summary>
        /// Sized to the control's bounds; it and its Graphics are replaced together in OnPaint when
        /// the size changes.
        /// </summary>
        private Bitmap offScreenImage;
        private Graphics offScreenGraphics;

        public float Progress
        {
            get{ return progress;}
            // Clearing the error here lets the bar and status line show again once progress
            // resumes.
            set{ progress = value; statusErrorText = null; Invalidate(); }
        }

        public string StatusText
        {
            get{ return statusText;}
            set{ statusText = value; statusErrorText = null; Invalidate(); }
        }

        public string StatusErrorText
        {
            get{ return statusErrorText;}
            // Progress 0 fails the bar's drawing test in OnPaint, so only the error line is shown.
            set{ statusErrorText = value; progress = 0; statusText = null; Invalidate(); }
        }

        public SenseProgressbar()
        {
        }


        protected override void OnPaint(PaintEventArgs e)
        {
            // The buffer is made again whenever the control's size has changed since it was made.
            if (offScreenImage == null || offScreenImage.Width != this.Bounds.Width || offScreenImage.Height != this.Bounds.Height)
            {
                if (offScreenImage != null)
                {
                    // The Graphics is disposed before the bitmap it draws into.
                    offScreenGraphics.Dispose();
                    offScreenImage.Dispose();
                }
                offScreenImage = new Bitmap(this.Bounds.Width, this.Bounds.Height);
                offScreenGraphics = Graphics.FromImage(offScreenImage);
            }

            Graphics g2 = e.Graphics;
            Graphics g = offScreenGraphics;
            Rectangle cr = ClientRectangle;
            Pen borderPen = new Pen(Color.Black);
            int hBorder = 2;
            // For a 200 pixel wide client area this gives 196, leaving 2 pixels on each side.
            int actualWidth = cr.Width - 2 * hBorder;


            // Progress is treated as a fraction: 0.5 of 196 gives a 98 pixel fill.
            int realProgress = (int)(Progress * actualWidth);


            int thickness = 2;
            int thickness2 = 1;
            int thickness3 = 2;
            // The bar is 5 pixels tall: 2 of lime, 1 of lime green and 2 of green, stacked top to
            // bottom.
            int vBorder = thickness + thickness2 + thickness3;

            // Fill with background color

            using (SolidBrush brush = new SolidBrush(SenseColors.List_Background))
            {
                g.FillRectangle(brush, cr);
            }

            // The bar appears only strictly between 0 and 1, so at 0 or at 1 just the background
            // and text are drawn.
            if (this.Progress > 0 && this.Progress < 1)
            {
                
                // paint the border with client color
                using (SolidBrush brush = new SolidBrush(SenseColors.List_Background))
                {
                    g.FillRectangle(brush, hBorder, hBorder, actualWidth, vBorder);
                }
                using (SolidBrush brush = new SolidBrush(Color.Lime))
                using (SolidBrush brush2 = new SolidBrush(Color.LimeGreen))
                using (SolidBrush brush3 = new SolidBrush(Color.Green))
                {
                    g.FillRectangle(brush, hBorder, hBorder, realProgress, thickness);
                    g.FillRectangle(brush2, hBorder, hBorder + thickness, realProgress, thickness2);

                    g.FillRectangle(brush3, hBorder, hBorder + thickness + thickness2, realProgress, thickness3);
                }
                // The outline is drawn last so it sits over the coloured bands.
                g.DrawRectangle(borderPen, hBorder, hBorder, actualWidth, vBorder);
            }

            // An error wins over the status text and is shown in red with an "ERROR: " prefix.
            if (this.statusErrorText != null && statusErrorText.Length > 0)
            {
                using (Font statusFont = new Font(Font.Name, Font.Size - 2f, FontStyle.Regular))
                using (SolidBrush brush = new SolidBrush(Color.Red))
                {
                    // The height of a single space gives the height of one text line for the text
                    // rectangle.
                    SizeF stringSize = g.MeasureString(" ", statusFont);
                    int statusHeight = (int)stringSize.Height;

                    // The text row starts below the bar and a gap, at y = 2 + 5 + 2 = 9.
                    Rectangle statusRect = new Rectangle(hBorder, hBorder + vBorder + hBorder, actualWidth, statusHeight);
                    StringFormat statusStringFormat = new StringFormat();
                    statusStringFormat.Alignment = StringAlignment.Center;
                    statusStringFormat.LineAlignment = StringAlignment.Center;

                    g.DrawString("ERROR: " + statusErrorText, statusFont, brush, statusRect, statusStringFormat);
                }
            }
            else if (this.statusText != null && this.statusText.Length > 0)
            {
                using (Font statusFont = new Font(Font.Name, Font.Size - 2f, FontStyle.Regular))
                using (SolidBrush brush = new SolidBrush(SenseColors.Panel_Small_Disabled))
                {
                    int statusHeight = (int)g.MeasureString(" ", statusFont).Height;

                    Rectangle statusRect = new Rectangle(hBorder, hBorder + vBorder + hBorder, actualWidth, statusHeight);
                    StringFormat statusStringFormat = new StringFormat();
                    statusStringFormat.Alignment = StringAlignment.Center;
                    statusStringFormat.LineAlignment = StringAlignment.Center;

                    g.DrawString(statusText, statusFont, brush, statusRect, statusStringFormat);
                }
            }

            //Draw the offscreen to the screen
            g2.DrawImage(offScreenImage, 0, 0);
            // The buffer has already been copied to the screen, so the pen is no longer needed.
            borderPen.Dispose();

            base.OnPaint(e);
        }

        /// <summary>
        /// Left empty because OnPaint fills the whole client area in the buffer, so no separate
        /// erase is needed before the image is copied.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        public void SetStatusText(string text)
        {
            this.StatusText = text;
        }

        public void SetStatusErrorText(string errorText)
        {
            this.StatusErrorText = errorText;
        }

        public void SetProgress(float progress)
        {
            this.Progress = progress;
        }

        /// <summary>
        /// Delegate types that wrap the setters so they can be passed to Control.Invoke.
        /// </summary>
        private delegate void SetTextDelegate(string text);
        private delegate void SetFloatDelegate(float value);

        public void InvokeSetStatusErrorText(string error)
        {
            SetTextDelegate stub = new SetTextDelegate(SetStatusErrorText);
            // Invoke waits until the control's thread has run the setter.
            this.Invoke(stub, new object[] { error });
        }

        public void InvokeSetStatusText(string status)
        {
            SetTextDelegate stub = new SetTextDelegate(SetStatusText);
            this.Invoke(stub, new object[] { status });
        }

        public void InvokeSetProgress(float progress)
        {
            SetFloatDelegate stub = new SetFloatDelegate(SetProgress);
            this.Invoke(stub, new object[] { progress });
        }
    }
}
