/*
 * Lays out parsed document text into positioned elements and draws them in a scrollable view. The
 * DocumentText setter parses into the Document, and it, Title and DisplayFontSize mark the layout
 * stale and call Invalidate. On the next Render, a stale layout is rebuilt by RenderDocument. It
 * places the title lines, a horizontal rule and then each paragraph into
 * renderedPageText.wordList, records the virtual size and resets scrolling to the top. Each Render
 * then draws only the elements whose top edge falls inside the visible band, shifted by the scroll
 * offset.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text;
using org.hs.ui.physics;

namespace org.hs.ui.html
{
	public class SimpleHTMLControl : org.hs.ui.ScrollableControl {
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The same builder is passed to every GenerateLines call during layout, for the title and
		/// for each paragraph.
		/// </summary>
		private StringBuilder reusedLineBuilder;
		private Document document;
		private string documentText;
		private string title;
		/// <summary>
		/// Elements are added with non-decreasing y. Render depends on that order to stop at the
		/// first element below the view.
		/// </summary>
		private RenderedPageText renderedPageText;
		private FontSizeType displayFontSize;
		/// <summary>
		/// While false, Render reuses the existing element list. It is cleared only after
		/// RenderDocument has rebuilt the list.
		/// </summary>
		private bool virtualSizeInvalid;
		/// <summary>
		/// Every laid-out word draws with this brush, so a colour change needs no new layout.
		/// </summary>
		private SolidBrush textBrush = new SolidBrush(Color.Black);

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// SimpleHTMLControl
			//
			this.ResumeLayout(false);

		}
		#endregion
                /// <summary>
                /// Parsing happens at once in the setter, while layout waits for the next paint.
                /// While this is null, RenderDocument lays nothing out.
                /// </summary>
                public string DocumentText {
                    get { return documentText; }
                    set {
                        documentText = value;
                        document.Parse(documentText);
                        virtualSizeInvalid = true;
                        Invalidate();
                    }
                }
                public string Title {
                    get { return title; }
                    set {
                        title = value;
                        virtualSizeInvalid = true;
                        Invalidate();
                    }
                }
                /// <summary>
                /// Shown as a header paragraph when the parsed document has no paragraphs.
                /// </summary>
                public string EmptyPageMessage { get; set; }
                /// <summary>
                /// Only a real change triggers relayout. Assigning the current value does nothing.
                /// </summary>
                public FontSizeType DisplayFontSize { get { return displayFontSize; } set { if (value != displayFontSize) { displayFontSize = value; virtualSizeInvalid = true; Invalidate(); } } }
                public int TopBottomMargin { get; set; }
                public int SideMargin { get; set; }
                public string Site { get; set; }
                public bool IsLessMode { get; set; }
		/// <summary>
		/// Multiplier on each line advance, so 1.5 spaces lines half again as far apart.
		/// </summary>
		public float LineSpacing { get; set; }

		/// <summary>
		/// Defaults are black text on white, a gray scrollbar, 20-pixel margins and single spacing.
		/// </summary>
		public SimpleHTMLControl() {
                    document = new Document();
                    renderedPageText = new RenderedPageText();
                    SetColors(Color.Black, Color.White);
                    ScrollbarColor = Color.Gray;
                    TopBottomMargin = 20;
                    SideMargin = 20;
                    LineSpacing = 1.0f;
                    reusedLineBuilder = new StringBuilder();
                    InitializeComponent();
		}
                /// <summary>
                /// Stays at zero size until the first layout has run.
                /// </summary>
                Size virtualSize;
                public override Size GetVirtualSize() {
                    return virtualSize;
                }

                public override Insets GetInsets() {
                    return new Insets(TopBottomMargin, SideMargin, TopBottomMargin, SideMargin);
                }

                /// <summary>
                /// Sets the text and background colours and redraws.
                /// </summary>
                public void SetColors(Color foreground, Color background) {
                    ForeColor = foreground;
                    textBrush.Color = foreground;
                    BgColor = background;
                }

                /// <summary>
                /// Offsets the control's font size by a fixed number of points. For example, a
                /// 9-point font gives 5 for TINY, 7 for SMALL, 11 for LARGE and 13 for HUGE.
                /// </summary>
                private float GetFontSize() {
                    float baseSize = Font.Size;
                    switch (displayFontSize) {
                    case FontSizeType.TINY:
                        return baseSize - 4.0f;
                    case FontSizeType.SMALL:
                        return baseSize - 2.0f;
                    case FontSizeType.LARGE:
                        return baseSize + 2.0f;
                    case FontSizeType.HUGE:
                        return baseSize + 4.0f;
                    default:
                        return baseSize;
                    }
                }
                /// <summary>
                /// Each line moves y down before it is placed, so the first line lands one spacing
                /// below the margin. For example, with a margin of 20, title line height 18 and
                /// spacing 1, one title line sits at 38. The rule then goes at 74 and body text
                /// starts after 110.
                /// </summary>
                protected void RenderDocument(Graphics g, Rectangle drawableBounds) {
                    // The list is rebuilt from scratch on each layout, so no stale elements
                    // survive a content or font change.
                    renderedPageText.wordList.Clear();
                    int width = drawableBounds.Width;
                    int height = drawableBounds.Height;
                    Brush lightGrayBrush = new SolidBrush(Color.LightGray);
                    Brush urlBrush = new SolidBrush(Color.Blue);
                    Font font = new Font(Font.Name, GetFontSize(), FontStyle.Regular);

                    Font headerFont = new Font(font.Name, font.Size + 1, FontStyle.Bold);
                    Font titleFont = new Font(font.Name, font.Size + 4, FontStyle.Regular);
                    Font preFont = new Font(FontFamily.GenericMonospace, font.Size - 1, FontStyle.Regular);

                    // We base some dimensions off the lineheight. 
                    SizeF size;

                    size = g.MeasureString(" ", font);
                    int lineheight = (int)size.Height;

                    Pen pen = new Pen(ForeColor);


                    // Returning here leaves wordList empty and virtualSize unchanged from the
                    // previous layout.
                    if (DocumentText == null) return;

                    // Only the width is used below: the drawable width minus both side margins.
                    Rectangle contentsBounds = new Rectangle(this.TopBottomMargin, this.SideMargin, 
                                                             drawableBounds.Width - 2 * this.SideMargin, 
                                                             drawableBounds.Height - 2 * this.TopBottomMargin);

                    int y = TopBottomMargin;
                    int x = SideMargin;

                    Paragraph titleParagraph = new Paragraph(Title);
                    titleParagraph.GenerateLines(g, titleFont, contentsBounds.Width, reusedLineBuilder);


                    size = g.MeasureString(" ", titleFont);
                    float titleFontLineHeight = size.Height;
                    for (int i = 0; i < titleParagraph.lines.Count; i++) {
                        string s = titleParagraph.lines[i];
                        x = SideMargin;
                        y += (int)(this.LineSpacing * titleFontLineHeight);
                        renderedPageText.wordList.Add(RenderedWord.Create(s, titleFont, textBrush, x, y));
                    }

                    y += 2 * (int)(this.LineSpacing * titleFontLineHeight);
                    RenderedHR hr = new RenderedHR();
                    hr.Fg = lightGrayBrush;
                    // The rule is one sixth of a title line tall, so an 18-pixel title line gives
                    // a 3-pixel rule.
                    hr.Bounds = new Rectangle(x, y, contentsBounds.Width, (int)(titleFontLineHeight / 6.0f));
                    renderedPageText.wordList.Add(hr);

                    y += 2 * (int)(this.LineSpacing * titleFontLineHeight);

                    // The placeholder is added to the document itself, so later layouts reuse it
                    // until the next parse.
                    if (document.paragraphs.Count == 0) {
                        document.paragraphs.Add(new Paragraph(EmptyPageMessage, ParagraphType.HEADER));
                    }


                    foreach (Paragraph paragraph in document.paragraphs) {
                        int extraLineSpace = 0;
                        Font currentFont;
                        int leftX = this.SideMargin;
                        int wrapWidth = contentsBounds.Width;
                        // PRE text uses a monospace font one point smaller, starting at twice the
                        // side margin. Headers get one body line of extra space above.
                        if (paragraph.type == ParagraphType.PRE) {
                            currentFont = preFont;
                            leftX = this.SideMargin * 2;
                            wrapWidth = contentsBounds.Width; // it's the whole width anyway...
                        } else if (paragraph.type == ParagraphType.HEADER) {
                            currentFont = headerFont;
                            leftX = this.SideMargin;
                            extraLineSpace = lineheight;
                            wrapWidth = contentsBounds.Width;
                        } else {
                            currentFont = font;
                            leftX = this.SideMargin;
                            wrapWidth = contentsBounds.Width;
                        }

                        paragraph.GenerateLines(g, currentFont, contentsBounds.Width, reusedLineBuilder);

                        size = g.MeasureString(" ", currentFont);
                        int currentLineHeight = (int)size.Height;

                        y += extraLineSpace;

                        for (int lineNumber = 0; lineNumber < paragraph.lines.Count; lineNumber++) {
                            string s = paragraph.lines[lineNumber];
                            x = leftX;
                            // Every paragraph type advances by the body font's line height.
                            // currentLineHeight only sets the gap after the paragraph.
                            y += (int)(this.LineSpacing * lineheight);
                            // The last line of a paragraph and all PRE lines are placed as one
                            // unjustified element. The other lines are spread across the content
                            // width by GraphicsKit.
                            if (lineNumber == paragraph.lines.Count - 1 || paragraph.type == ParagraphType.PRE) {
                                renderedPageText.wordList.Add(RenderedWord.Create(s, currentFont, textBrush, x, y));
                            } else {
                                GraphicsKit.GetRenderedWordsJustified(g, s, currentFont, textBrush, x, y, contentsBounds.Width, renderedPageText.wordList);
                            }
                        }
                        x = 2*this.SideMargin;
                        // Half a line of the paragraph's own font separates paragraphs.
                        y += (int)(0.5f * this.LineSpacing * currentLineHeight);
                    }
                    // Adds 100 pixels below the last line so the final text can scroll clear of
                    // the bottom edge.
                    virtualSize = new Size(drawableBounds.Width, y + 100);
                }



                public override void Render(Graphics g, Rectangle drawableBounds) {
                    
                if (virtualSizeInvalid) {
                    // The wait cursor covers only the rebuild. Later paints that reuse the layout
                    // do not show it.
                    Cursor.Current = Cursors.WaitCursor;
                    RenderDocument(g, drawableBounds);
                    // Resize of change virual size might leave us in a very scrolled position
                    visibleRectangle.Y = drawableBounds.Y = 0;
                    virtualSizeInvalid = false;
                    Cursor.Current = Cursors.Default;
                }

                    // both of these are to make smoother scrolling
                        int fuzzyMargin = 5;
                        // Only an element's top edge is tested. The 5-pixel margin still draws a
                        // line whose top is just above the view. For example, height 300 and
                        // scroll offset 100 give the band 95 to 405.
                        int topCutoff = drawableBounds.Y - fuzzyMargin;
                        int bottomCutoff = drawableBounds.Y+drawableBounds.Height + fuzzyMargin;

                // Because elements are in ascending y order, the first one past the bottom cutoff
                // ends the loop.
                foreach (RenderedElement element in renderedPageText.wordList) {
                        RectangleF b = element.Bounds;
                        if (b.Y < topCutoff) continue;
                        if (element.Bounds.Y > bottomCutoff) break;

                        // Subtracting the scroll offset maps document coordinates onto the visible
                        // area.
                        element.Draw(g, 0, -drawableBounds.Y);
                }
	}
    }
}
