using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Drawing;
using StedySoft.SenseSDK;
using System.Diagnostics;
using System.Text;

namespace LateReader
{
    /// <summary>
    /// This is a custom SensePanelItem suitable for a reading list.
    /// The main deviation from the base SensePanelItem is:
    /// 1. Single tap advances to page
    /// 2. long tap pops up context menu.
    /// </summary>
    public class ReadingListSensePanelItem : BaseSenseListItemDelegator, IDisposable
    {
        #region Constants
        // threshold above which any movement is seen as a scroll as opposed to a tap
        private static int scrollThreshold = 10;
        // the largest time taken between a stylus down and a stylus up for it to be a
        // normal tap.
        private static int normalTapTimeThreshold = 300;
        // anything longer than this is a "long tap." We use this to determine when to pop up a dialog.
        private static int longTapTimeThreshold = normalTapTimeThreshold + 20;
        // the margin between outside and image on left of item
        private static int sideMargin = 10;
        // the margin between outside and image on top of item.
        private static int verticalMargin = 10;
        // between two and three is usually pretty good.
        private static int maxLines = 3;
        // distance between lines.
        private static float lineSpacing = 1.25f;
        #endregion

        #region Variables
        // the item that this item represents
        private RILItem rilItem; 
        // a pointer to the ReadingList form for ease in callback.
        private ReadingListForm readingListForm;
        // private since we "subclass" it but don't want to interfere with the exposed API sans SenseSDK
        private SensePanelItem item;

        // allows us to determine if a long tap has occurred when the timer ticks and we need to show the dialog.
        private int lastTapX = -1, lastTapY = -1;
        // allows us to determine when a non-tap "movement" has occurred.
        private int lastTapTime = -1;
        // how much time to wait before determining that a long tap has occurred.
        private System.Windows.Forms.Timer popupTimer;
        
        // we have a different fonts, pens, and brushes at work in this sucker...
        private static Font font = StedySoft.SenseSDK.DrawingCE.SenseAPIs.SenseFont.Panel.PrimaryFont;
        /// <summary>
        /// These brushes and pens are static, so every list item shares them and none of them
        /// disposes them.
        /// </summary>
        private static Brush brush = new SolidBrush(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Large);
        private static Pen pen = new Pen(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);
        private static Pen dashedPen = new Pen(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);

        private static Font secondaryFont = StedySoft.SenseSDK.DrawingCE.SenseAPIs.SenseFont.Panel.SecondaryFont;
        /// <summary>
        /// The marker font is built once from the secondary font's name and size, so it is the bold
        /// form of that font.
        /// </summary>
        private static Font textMarkerFont = new Font(secondaryFont.Name, secondaryFont.Size, FontStyle.Bold);
        private static Brush secondaryBrush = new SolidBrush(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);

        private static Brush textAvailableBrush = new SolidBrush(Color.Blue);
        private static Brush textErrorDownloadingBrush = new SolidBrush(Color.Red);
        private static Brush textMarkedForDownloadBrush = new SolidBrush(Color.Gray);

        // how tall to make a line
        private static float fontHeight = -1, secondaryFontHeight = -1;
        // how wide & high image is
        private static int imageSize = 24;

        private static string textMarker = "T";
        private static SizeF textMarkerSize;
        private static int textMarkerXOffset;
        private static int textMarkerYOffset;
        
        // minimum height this element should every be.
        private static int minHeight;

        // the context menu we show when we get a long tap.
        public ContextMenu popup { get; set; }
        public Control popupOwner { get; set; }


        #region dirty state variables
        private StringBuilder builder = new StringBuilder(); // prevent excessive strings
        private List<string> renderLines = new List<string>(); // the lines.
        private bool dirty = true; // when we get a change in the text, make this dirty, regenerate renderLines.
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// The constructor is private and items are made through Create, so each item owns a fresh
        /// panel item to wrap.
        /// </summary>
        private ReadingListSensePanelItem(RILItem rilItem, ReadingListForm readingListForm, SensePanelItem panelItem)
            : base(panelItem)
        {
            this.rilItem = rilItem;
            this.readingListForm = readingListForm;
            this.item = panelItem;
            popupTimer = new Timer();
            popupTimer.Enabled = false;
            // The timer fires 20 ms after the 300 ms tap window closes, so a press held still
            // longer than that opens the popup. A shorter press is either cancelled by mouse up or
            // counted as a tap.
            popupTimer.Interval = longTapTimeThreshold;
            popupTimer.Tick += new EventHandler(popupTimer_Tick);
        }

        public static ReadingListSensePanelItem Create(RILItem rilItem, ReadingListForm readingListForm)
        {
            SensePanelItem panelItem = new SensePanelItem();   // if you create ReadingListSensePanelItem there, you wouldn't have access to any private variable defined in ReadingListForm.

            return new ReadingListSensePanelItem(rilItem, readingListForm, panelItem);
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// public override OnMouseDown
        /// on mouse down, we remember where and when the tap started and notify the reading list form.
        /// we haven't determined yet whether this is a tap or a scroll/slide... so we begin popupTimer
        /// so that we can determine whether a long tap occured.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="cancelScroll"></param>
        public override void OnMouseDown(int x, int y, ref bool cancelScroll)
        {
            Debug.WriteLine("OnMouseDown");
            lastTapX = x; lastTapY = y;
            lastTapTime = Environment.TickCount;
            if (readingListForm != null)
            {
                // The form is notified on every press, before anyone knows whether this is a tap,
                // a scroll or a long press.
                readingListForm.senseListCtrl_MouseDown(this, null);
            }
            popupTimer.Enabled = true;
        }

        void popupTimer_Tick(object sender, EventArgs e)
        {
            Debug.WriteLine("item.popupTimer_Tick");
            // The timer is stopped first so the popup opens only once for each press.
            popupTimer.Enabled = false;
            // The popup is placed at the point where the press started; both the popup and its
            // owner must already be set.
            popup.Show(popupOwner, new Point(lastTapX, lastTapY));
        }

        public override void OnMouseMove(int x, int y)
        {
            // Moving more than 10 px from the press point on either axis counts as a scroll, which
            // cancels any pending long-press popup.
            if (Math.Abs(x - lastTapX) > scrollThreshold || Math.Abs(y - lastTapY) > scrollThreshold)
            {
                this.popupTimer.Enabled = false;
            }
        }

        public override void OnMouseUp(int x, int y)
        {
            Debug.WriteLine("item.OnMouseUp");
            popupTimer.Enabled = false;
            // A tap must stay within 10 px of the press point on both axes and last no more than
            // 300 ms. Both limits are inclusive, so a move of exactly 10 px still counts as a tap.
            if (Math.Abs(x - lastTapX) <= scrollThreshold
                && Math.Abs(y - lastTapY) <= scrollThreshold
                && Environment.TickCount - lastTapTime <= normalTapTimeThreshold)
            { // if we're within the bounds, it's been less than the tap threshold, and it wasn't a scroll, go back to their location.
                readingListForm.ReadingList_OnItemClicked(this);
            }
        }
        #endregion

        #region Delegator Methods
        public void Dispose()
        {
            popupTimer.Tick -= new EventHandler(popupTimer_Tick);
            popupTimer.Dispose();
            item.Dispose();
        }

        public bool ButtonAnimation
        {
            get { return item.ButtonAnimation; }
            // Changing any display property marks the item dirty, so the next render wraps the
            // lines again and works out the height again.
            set { item.ButtonAnimation = value; dirty = true; }
        }

        public bool Enabled
        {
            get { return item.Enabled; }
            set { item.Enabled = value; dirty = true; }
        }

        public Microsoft.Drawing.IImage IThumbnail
        {
            get { return item.IThumbnail; }
            set { item.IThumbnail = value; dirty = true; }
        }

        public string PrimaryText
        {
            get { return item.PrimaryText; }
            set { item.PrimaryText = value; dirty = true; }
        }

        public string SecondaryText
        {
            get { return item.SecondaryText; }
            set { item.SecondaryText = value; dirty = true; }
        }

        public bool ShowSeparator
        {
            get { return item.ShowSeparator; }
            set { item.ShowSeparator = value; dirty = true; }
        }

        public Image Thumbnail
        {
            get { return item.Thumbnail; }
            set { item.Thumbnail = value; dirty = true; }
        }

        public event StedySoft.SenseSDK.SensePanelItem.ClickEventHandler OnClick;

        public event StedySoft.SenseSDK.SenseListControl.RequestActionHandler RequestAction;

        public event StedySoft.SenseSDK.SenseListControl.RequestParentHandler RequestParent;
        #endregion
        #region private methods
        /// <summary>
        /// if this item has been updated, create new list of string that will be lines before being rendered to
        /// screen. Determine the lines, their size, whether we need to go into two lines, where the image goes, etc.
        /// </summary>
        /// <param name="g"></param>
        private void CheckDirty(Graphics g)
        {
            if (dirty)
            {
                // generates the screen lines.
                GraphicsKit.GenerateLines(g, PrimaryText, font,
                    ClientRectangle.Width - 3 * sideMargin - imageSize,
                    renderLines, true, maxLines, builder);
                // The measurements are static and shared by all items; -1 means nothing has been
                // measured yet, so the first dirty render of any item fills them in.
                if (fontHeight == -1)
                {
                    // we only have to do this once... and it's a relatively expensive call when called multiple times in a render.
                    dashedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    SizeF size = g.MeasureString(" ", font);
                    fontHeight = size.Height;
                    secondaryFontHeight = g.MeasureString(" ", secondaryFont).Height;
                    textMarkerSize = g.MeasureString(textMarker, textMarkerFont);
                    // This centres the marker under the 24 px image: a 10 px wide marker starts 7
                    // px in. The marker sits 5 px below the image.
                    textMarkerXOffset = (int)Math.Round((imageSize - textMarkerSize.Width) / 2);
                    textMarkerYOffset = imageSize + 5;
                    // The minimum height keeps the image and the marker inside the row even when
                    // the text takes less room; both start below the top margin.
                    minHeight = (int)Math.Round(verticalMargin + textMarkerYOffset + textMarkerSize.Height);
                }
            }
            dirty = false;
        }
        #endregion

        #region OnRender
        /// <summary>
        /// RENDERING is complicated for this sucker...
        /// we draw 
        /// 1. image
        /// 2. single-letter "the text is avaliable" message
        /// 3. the title lines
        /// 4. the secondary line
        /// 5. the ending dashed line.
        /// </summary>
        /// <param name="g"></param>
        public override void OnRender(Graphics g)
        {
            // The dirty flag is saved before CheckDirty clears it, so the height is reset only on
            // the render that wrapped the lines again.
            bool oldDirty = dirty;
            CheckDirty(g);
            float x = ClientRectangle.X + sideMargin;
            float y = ClientRectangle.Y + verticalMargin;
            g.DrawImageTransparent(Thumbnail, new Rectangle((int)x, (int)y, imageSize, imageSize));
            // No marker is drawn when the state is NULL. Any state other than available or marked
            // for download is shown in the error colour.
            if (rilItem.PageTextStateLess != RILPageTextState.NULL)
            {
                Brush b = rilItem.PageTextStateLess == RILPageTextState.AVAILABLE ? textAvailableBrush :
                    rilItem.PageTextStateLess == RILPageTextState.MARKED_FOR_DOWNLOAD ? textMarkedForDownloadBrush :
                    textErrorDownloadingBrush;
                g.DrawString(textMarker, textMarkerFont, b, textMarkerXOffset + x,textMarkerYOffset + y);
            }
            x += imageSize + sideMargin;


            // render lines.
            foreach (string line in renderLines)
            {
                g.DrawString(line, font, brush, x, y);
                // Each line moves down by 1.25 times the font height, so three lines of a 16 px
                // font take 60 px.
                y += fontHeight * lineSpacing;
            }

            // render secondary
            g.DrawString(SecondaryText, secondaryFont, secondaryBrush, x, y);
            y += secondaryFontHeight + verticalMargin;

            if (oldDirty)
            {
                Height = Math.Max(minHeight, (int)y - ClientRectangle.Y);
            }

            // The separator is drawn at the bottom of the item, using the height set on this
            // render or an earlier one.
            g.DrawLine(dashedPen, ClientRectangle.X, ClientRectangle.Y + Height, ClientRectangle.X + ClientRectangle.Width, ClientRectangle.Y + Height);
        }
        #endregion
    }
}
