/*
 * Draws each reading-list row as a framed favicon, a status marker under it, up to three wrapped
 * title lines and the site name. It also measures that layout so the list can size rows before
 * drawing them. DrawItem and CalculateItemHeight use the same wrapping width, margins and line
 * spacing, and must stay in step, or rows are drawn taller or shorter than the height reserved for
 * them. Fonts, pens, brushes, marker images and measured font heights are static and shared by all
 * instances. Favicons are cached per instance by site, and the scratch line list and StringBuilder
 * are reused under a lock on the renderer.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Text;

using org.hs.ui;

namespace LateReader {
    /// <summary>
    /// Renders the Reading List in HList.
    /// </summary>
    public class ReadingListRowRenderer : HListItemRenderer {

        private static int sideMargin = 10;
        private static int verticalMargin = 10;
        /// <summary>
        /// Titles wrap to at most three lines; GenerateLines drops any text beyond that.
        /// </summary>
        private static int maxLines = 3;
        /// <summary>
        /// Each title line moves y down by 1.25 times the measured height of a space in the primary
        /// font.
        /// </summary>
        private static float lineSpacing = 1.25f;
        private static Font font = StedySoft.SenseSDK.DrawingCE.SenseAPIs.SenseFont.Panel.PrimaryFont;
        private static Brush brush = new SolidBrush(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Large);
        private static Brush panelBGBrush = new SolidBrush(StedySoft.SenseSDK.DrawingCE.SenseColors.List_Background);
        private static Pen blackPen = new Pen(Color.Black);
        private static Pen grayPen = new Pen(Color.Gray);
        private static Pen pen = new Pen(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);
        private static Pen dashedPen = new Pen(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);
        private static Font secondaryFont = StedySoft.SenseSDK.DrawingCE.SenseAPIs.SenseFont.Panel.SecondaryFont;
        private static Brush secondaryBrush = new SolidBrush(StedySoft.SenseSDK.DrawingCE.SenseColors.Panel_Small);
        /// <summary>
        /// -1 means "not yet measured"; CheckDirty replaces it with a real height using the first
        /// Graphics it is given.
        /// </summary>
        private static float fontHeight = -1;
        private static float secondaryFontHeight = -1;
        private static int imageSize = 20;

        /// <summary>
        /// Keyed by item.GetSite(), so items from the same site share one favicon and
        /// lateReader.GetFavicon runs once per site until UpdateFavicon replaces the entry.
        /// </summary>
        private Dictionary<string, Image> faviconCache;
        /// <summary>
        /// Scratch buffers that every GenerateLines call refills; the lock in DrawItem and
        /// CalculateItemHeight keeps two rows from using them at the same time.
        /// </summary>
        private List<string> renderLines = new List<string>();
        private StringBuilder builder = new StringBuilder();
        private static int minHeight;
        private static Image imgMarkedForDownload;
        private static Image imgMarkedForRedownload;
        private static Image imgTextAvailable;
        private static Image imgTextDownloadError;
        private static Image imgTextDownloadErrorRedownload;

        private LateReaderApp lateReader;

        private bool dirty = true;

        public ReadingListRowRenderer(LateReaderApp lateReader) {
            this.lateReader = lateReader;
            this.faviconCache = new Dictionary<string,Image>();

            // The marker images are static, so only the first renderer loads them and later
            // instances reuse those images.
            if (imgMarkedForDownload == null) {
                imgMarkedForDownload = lateReader.LoadImageResource("marked_for_download.gif");
                imgMarkedForRedownload = lateReader.LoadImageResource("marked_for_redownload.gif");
                imgTextAvailable = lateReader.LoadImageResource("text_available.gif");
                imgTextDownloadError = lateReader.LoadImageResource("text_download_error.gif");
                imgTextDownloadErrorRedownload = lateReader.LoadImageResource("text_error_redownload.gif");
            }
        }

        private Image GetFavicon(RILItem item) {
            string key = item.GetSite();
            Image icon;
            if (!faviconCache.TryGetValue(key, out icon)) {
                icon = lateReader.GetFavicon(item);
                this.faviconCache[key] = icon;
            }
            return icon;
        }

        /// <summary>
        /// fontHeight is static and starts at -1, so the measuring runs once per process. The
        /// instance dirty flag alone does not cause a second measurement. minHeight = 10 + 20 + 5 +
        /// 20 = 55, which covers the icon, a 5 px gap and the status marker.
        /// </summary>
        private void CheckDirty(Graphics g) {
            if (dirty && fontHeight == -1) {
                dashedPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                fontHeight = g.MeasureString(" ", font).Height;
                secondaryFontHeight = g.MeasureString(" ", secondaryFont).Height;
                minHeight = verticalMargin + imageSize + 5 + imageSize;
            }
            
            dirty = false;
        }

        public void DrawItem(HList ownerList, Graphics g, int row, object value, bool isSelected, int topLeftX, int topLeftY, int width, out int height) {
            lock (this) {
                CheckDirty(g);
                RILItem item = (RILItem) value;
                // A title that is empty or only whitespace is replaced by the URL.
                string text = item.Title.Trim().Length == 0 ? item.URL : item.Title;


                // The text width leaves room for the left margin, the icon, the gap after it and a
                // right margin: at width 240 that is 240 - 30 - 20 = 190 px.
                GraphicsKit.GenerateLines(g, text, font, width - 3 * sideMargin - imageSize, 
                    renderLines, true, maxLines, builder);

                float x = topLeftX + sideMargin;
                float y = topLeftY + verticalMargin;

                // Two gray outlines offset by 1 and 2 px form a shadow. The background fill then
                // covers their inner part, the favicon is drawn with transparency on top, and the
                // black frame goes on last.
                g.DrawRectangle(grayPen, (int)x + 1, (int)y + 1, imageSize, imageSize);
                g.DrawRectangle(grayPen, (int)x + 2, (int)y + 2, imageSize, imageSize);
                g.FillRectangle(panelBGBrush, (int)x, (int)y, imageSize, imageSize);

                Microsoft.Drawing.GraphicsExtension.DrawImageTransparent(g, 
                    GetFavicon(item), new Rectangle((int)x, (int)y, imageSize, imageSize));
                g.DrawRectangle(blackPen, (int)x, (int)y, imageSize, imageSize);

                // Only AVAILABLE, NOT_AVAILABLE and DOWNLOAD_ERROR get a marker, and
                // NOT_AVAILABLE gets one only when the item is marked for download.
                Image img = null;
                if (item.PageTextStateLess == RILPageTextState.AVAILABLE) {
                    if (item.PageMarkedForDownloadLess) {
                        img = imgMarkedForRedownload;
                    } else {
                        img = imgTextAvailable;
                    }
                } else if (item.PageTextStateLess == RILPageTextState.NOT_AVAILABLE) {
                    if (item.PageMarkedForDownloadLess) {
                        img = imgMarkedForDownload;
                    }
                } else if (item.PageTextStateLess == RILPageTextState.DOWNLOAD_ERROR) {
                    if (item.PageMarkedForDownloadLess) {
                        img = imgTextDownloadErrorRedownload;
                    } else {
                        img = imgTextDownloadError;
                    }
                }

                if (img != null) {
                    // The marker sits 5 px below the icon, the same gap that is counted in
                    // minHeight.
                    g.DrawImage(img, (int)x, (int)(imageSize + 5 + y));
                }

                // Text starts one margin to the right of the icon: x = topLeftX + 10 + 20 + 10.
                x += imageSize + sideMargin;

                foreach (string line in renderLines) {
                    g.DrawString(line, font, brush, x, y);
                    // With a 16 px space height, three lines move y by 3 × 20 = 60 px.
                    y += fontHeight * lineSpacing;
                }

                g.DrawString(item.GetSite(), secondaryFont, secondaryBrush, x, y);

                y += secondaryFontHeight + verticalMargin;

                // The minimum keeps the icon and marker inside the row: one 16 px line plus a 14
                // px site line gives 10 + 20 + 14 + 10 = 54, which is raised to 55. The dashed
                // separator is drawn at the row's bottom edge.
                height = Math.Max(minHeight, ((int)y) - topLeftY);
                g.DrawLine(dashedPen, topLeftX, topLeftY + height, topLeftX + width, topLeftY + height);
            }
        }

        /// <summary>
        /// Repeats DrawItem's layout arithmetic from y = 0 without drawing, so the result matches
        /// the height DrawItem reports for the same item and width.
        /// </summary>
        public int CalculateItemHeight(HList ownerList, Graphics g, int row, object value, bool isSelected, int width) {
            lock (this) {
                CheckDirty(g);
                
                RILItem item = (RILItem)value;
                string text = item.Title.Trim().Length == 0 ? item.URL : item.Title;
                int lineWidth = width - 3 * sideMargin - imageSize;

                GraphicsKit.GenerateLines(g, text, font, lineWidth, renderLines, true, maxLines, builder);

                float y = verticalMargin;
                foreach (string line in renderLines)
                    y += fontHeight * lineSpacing;

                y += secondaryFontHeight + verticalMargin;

                return Math.Max(minHeight, ((int)y));
            }
        }


        public void UpdateFavicon(RILItem item) {
            // Replaces the cached favicon for the item's site, so every later row from that site
            // draws the new image.
            faviconCache[item.GetSite()] = lateReader.GetFavicon(item);

        }
    }
}
