/*
 * Checks that a stored page opens on the reading screen, and that its keys, menus and updates work
 * there. Also tests the pieces under it: HTML parsing into paragraphs, line wrapping and
 * justification, scrolling limits and scrollers, and tap, long-tap and flick recognition. The
 * screen test registers one handler per form type with User32, and Play runs the app, which calls
 * each handler as its form appears. The helpers Draw, Key, Text and Flick drive controls directly
 * through reflection or simulated mouse calls, without real input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using LateReader;
using org.hs.ui;
using org.hs.ui.gesture;
using org.hs.ui.html;
using Xunit;

namespace LateReader.Tests
{
    /// <summary>Reading a text, and the parsing, layout, scrolling and gestures under it.</summary>
    public class ReadingTests
    {
        /// <summary>
        /// A header with an entity, a paragraph long enough to make the text taller than the
        /// control, a pre block with a double space, a leading space and a break, and a closing
        /// paragraph.
        /// </summary>
        private const string Page = "<h1>Head &amp; more</h1><p>One two three four five six seven eight nine ten eleven twelve thirteen fourteen fifteen sixteen seventeen eighteen nineteen twenty.</p>" +
            "<pre>a  b\n  c</pre><p>Last</p>";

        /// <summary>
        /// Paints into a throwaway bitmap; the tests call it before reading GetVirtualSize, so the
        /// size they read follows a paint.
        /// </summary>
        private static void Draw(Control c)
        {
            using (Bitmap b = new Bitmap(c.Width, c.Height))
                c.DrawToBitmap(b, c.ClientRectangle);
        }

        /// <summary>
        /// OnKeyDown is protected, so it is called by reflection; the control handles the key
        /// without focus or a message loop.
        /// </summary>
        private static void Key(Control c, Keys key)
        {
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new KeyEventArgs(key) });
        }

        [Fact]
        public void AStoredTextShowsAndItsMenuKeysAndUpdateWork()
        {
            using (Home home = new Home())
            {
                home.Add("a", "A");
                // The stored title holds an entity, and the screen must show it decoded as "Title
                // & more".
                RILItem item = Home.NewItem("1", "Title &amp; more", RILItemState.UNREAD);
                item.URL = home.Site.URL + "a";
                LateReaderDB db = Home.Store(new[] { item });
                db.SavePageText(item, true, new RILPageText { Text = Page });
                LateReaderApp app = new LateReaderApp();
                SimpleHTMLControl text = null;
                User32 user = new User32();
                user.On<LateReaderMainForm>(f => app.ShowPageText(app.ReadingList.ItemList.Get(0)))
                    .On<CurrentlyReadingForm>(f =>
                    {
                        text = User32.Find<SimpleHTMLControl>(f, "htmlDisplay");
                        Assert.Equal("Title & more", text.Title);
                        Draw(text);
                        int normal = text.GetVirtualSize().Height;
                        Assert.True(normal > text.Height);

                        Key(text, Keys.Down);
                        // Down moves one control height, but no further than the bottom: with
                        // height 200 and virtual height 300, Y becomes min(200, 100) = 100.
                        Assert.Equal(Math.Min(text.Height, normal - text.Height), text.GetVisibleRectangle().Y);
                        Key(text, Keys.Up);
                        Assert.Equal(0, text.GetVisibleRectangle().Y);
                        Key(text, Keys.Down);
                        // Menu entry 9 returns to the top even after a Down.
                        User32.Menu(text, 9).PerformClick();
                        Assert.Equal(0, text.GetVisibleRectangle().Y);

                        // Font size submenu: entry 2 starts checked, and clicking entry 4 checks
                        // it; the settings asserted after Play show this is HUGE.
                        Assert.True(User32.Menu(text, 1).MenuItems[2].Checked);
                        User32.Menu(text, 1).MenuItems[4].PerformClick();
                        Assert.True(User32.Menu(text, 1).MenuItems[4].Checked);
                        Draw(text);
                        Assert.True(text.GetVirtualSize().Height > normal);

                        // The night/day entry toggles its own label, and night colours give a
                        // black background.
                        Assert.Equal("Use night colors", User32.Menu(text, 0).Text);
                        User32.Menu(text, 0).PerformClick();
                        Assert.Equal(LateReaderSettings.HexToColor("#000000"), text.BgColor);
                        Assert.Equal("Use day colors", User32.Menu(text, 0).Text);

                        Assert.Equal("Show More", User32.Menu(text, 2).Text);
                        // With no "more" text stored, Show More raises a message; Until waits for
                        // it before going on.
                        User32.Menu(text, 2).PerformClick();
                        User32.Until(() => user.Messages.Count == 1);
                        User32.Menu(text, 5).PerformClick();
                        // After menu entry 5, the shown text is no longer Page but text that
                        // mentions the site's path /a.
                        Assert.Contains("Text of /a", text.DocumentText);
                        User32.Menu(text, 8).PerformClick();
                    })
                    .Message();
                user.Play(app);
                Assert.StartsWith("Selected page text is not available offline", user.Messages[0]);
                // The font size and colour choices made on the reading screen must have been
                // written to the stored settings.
                LateReaderSettings s = LateReaderSettings.LoadFromFolder(Home.Folder);
                Assert.Equal(FontSizeType.HUGE, s.FontSize);
                Assert.False(s.IsDayColorsUsed);
            }
        }

        [Fact]
        public void ParseSplitsParagraphsAtBlockTagsAndDecodesEntities()
        {
            Document d = new Document();
            // Block tags h2, p, pre, div and br each end a paragraph; inline b is dropped, and
            // loose text between blocks ("tail") becomes its own paragraph. Named and numeric
            // entities are decoded, and pre keeps its newline and leading space.
            d.Parse("<h2>A &amp; B</h2><p>x <b>y</b> z</p>tail<pre>a\n b</pre><div>d &#233;</div><br>after br<p>q</p>");
            Assert.Equal(new[] { "A & B", "x y z", "tail", "a\n b", "d \u00e9", "after br", "q" },
                d.paragraphs.ConvertAll(p => Text(p)).ToArray());
            Assert.Equal(new[] { ParagraphType.HEADER, ParagraphType.NORMAL, ParagraphType.NORMAL, ParagraphType.PRE, ParagraphType.NORMAL, ParagraphType.NORMAL, ParagraphType.NORMAL },
                d.paragraphs.ConvertAll(p => p.type).ToArray());
            // A double-encoded &amp;lt; is decoded only once. A br inside h1 splits the header,
            // and the part after the br is still a header.
            d.Parse("<h1>a<br>b</h1>x &amp;lt; y");
            Assert.Equal(new[] { "a", "b", "x &lt; y" }, d.paragraphs.ConvertAll(p => Text(p)).ToArray());
            Assert.Equal(ParagraphType.HEADER, d.paragraphs[1].type);
            // Parse replaces the earlier paragraphs rather than adding to them.
            d.Parse("<p>only</p>");
            Assert.Single(d.paragraphs);
        }

        private static string Text(Paragraph p)
        {
            // The paragraph text is in a private field, so it is read by reflection.
            return (string)typeof(Paragraph).GetField("fullParagraphString", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(p);
        }

        [Fact]
        public void LinesWrapToTheWidthAndPreformattedTextKeepsItsBreaks()
        {
            using (Bitmap b = new Bitmap(10, 10))
            using (Graphics g = Graphics.FromImage(b))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f))
            {
                // Room for exactly two "word " pieces plus one pixel, so at most two words fit on
                // a line.
                int width = 2 * ((int)g.MeasureString("word", font).Width + (int)g.MeasureString(" ", font).Width) + 1;
                // Runs of spaces and the newline both act as a single space here, so five words at
                // two per line give 2, 2 and 1, each line ending in a space.
                List<string> lines = GraphicsKit.GenerateLines(g, "word   word word\nword word", font, width, null, true, new StringBuilder());
                Assert.Equal(new[] { "word word ", "word word ", "word " }, lines.ToArray());
                // Six words would fill three lines, but the overload given 2 returns only 2.
                Assert.Equal(2, GraphicsKit.GenerateLines(g, "word word word word word word", font, width, null, true, 2, null).Count);

                Paragraph pre = new Paragraph("a  b\nc", ParagraphType.PRE);
                // Generating twice must not duplicate lines, and a PRE paragraph keeps its double
                // space and splits at its newline.
                pre.GenerateLines(g, font, 1000, new StringBuilder());
                pre.GenerateLines(g, font, 1000, new StringBuilder());
                Assert.Equal(new[] { "a  b ", "c " }, pre.lines.ToArray());

                List<RenderedElement> words = new List<RenderedElement>();
                // Justified across 300 pixels from x 10, the first word starts at 10 and the last
                // word ends at 310.
                GraphicsKit.GetRenderedWordsJustified(g, "aa bb cc", font, Brushes.Black, 10, 0, 300, words);
                Assert.Equal(3, words.Count);
                Assert.Equal(10, words[0].Bounds.X);
                Assert.Equal(310 - g.MeasureString("cc", font).Width, words[2].Bounds.X, 1);
                words.Clear();
                // A lone word has nothing to spread against, so it stays at the left edge.
                GraphicsKit.GetRenderedWordsJustified(g, "single", font, Brushes.Black, 10, 0, 300, words);
                Assert.Equal(10, words[0].Bounds.X);
            }
        }

        [Fact]
        public void TheTextGrowsWithTheFontSizeAndScrollingStaysInsideIt()
        {
            SimpleHTMLControl text = new SimpleHTMLControl { Size = new Size(240, 200) };
            Form form = new Form();
            form.Controls.Add(text);
            form.Show();
            text.DocumentText = Page;
            text.Title = "T";
            text.EmptyPageMessage = "empty";
            Draw(text);
            int tiny = text.GetVirtualSize().Height;
            text.DisplayFontSize = FontSizeType.HUGE;
            Draw(text);
            Assert.True(text.GetVirtualSize().Height > tiny);

            // Scroll returns true when the request passed an edge and was clamped: -50 from the
            // top and 100000 both were, and 10 was not.
            Assert.True(text.Scroll(0, -50));
            Assert.Equal(0, text.GetVisibleRectangle().Y);
            Assert.False(text.Scroll(0, 10));
            Assert.True(text.Scroll(0, 100000));
            Assert.Equal(text.GetVirtualSize().Height - text.Height, text.GetVisibleRectangle().Y);

            text.Scroll(0, 0);
            text.Scroller = new org.hs.ui.physics.SimplePageScroller();
            // With the page scroller, a tap near the bottom (y 190 of 200) pages down by the
            // height minus both margins; Until waits because the move is not immediate.
            User32.Mouse(text, "OnMouseDown", 5, 190);
            User32.Mouse(text, "OnMouseUp", 5, 190);
            User32.Until(() => text.GetVisibleRectangle().Y != 0);
            Assert.Equal(200 - 2 * text.TopBottomMargin, text.GetVisibleRectangle().Y);
            // Once the scroller is disabled, the same tap leaves the position unchanged.
            text.Scroller.Enabled = false;
            User32.Mouse(text, "OnMouseDown", 5, 190);
            User32.Mouse(text, "OnMouseUp", 5, 190);
            User32.Wait(300);
            Assert.Equal(200 - 2 * text.TopBottomMargin, text.GetVisibleRectangle().Y);

            // A flick through the kinetic scroller must run without failing; the wait lets any
            // motion it started finish.
            text.Scroller = new org.hs.ui.physics.KineticScroller();
            Flick(text);
            text.Scroller = new org.hs.ui.physics.SimplePageScroller();
            User32.Wait(300);

            // Emptying the text returns to the top, and the control still lays out more than 100
            // pixels of height.
            text.DocumentText = "";
            Draw(text);
            Assert.Equal(0, text.GetVisibleRectangle().Y);
            Assert.True(text.GetVirtualSize().Height > 100);
            form.Close();
        }

        [Fact]
        public void TheGestureRecognizerTellsTapLongTapAndFlick()
        {
            Control c = new Control();
            MouseGestureRecognizer r = MouseGestureRecognizer.FromControl(c);
            List<string> seen = new List<string>();
            r.SingleTap += e => seen.Add("tap " + e.X);
            r.LongTap += e => seen.Add("long");
            r.Flick += e => seen.Add(e.VerticalVelocity > 0 ? "flick down" : "flick up");

            // A press and release that moves only one pixel is a tap, and the tap reports the
            // press point X of 5, not 6.
            User32.Mouse(c, "OnMouseDown", 5, 5);
            User32.Mouse(c, "OnMouseUp", 6, 5);
            User32.Until(() => seen.Count == 1);
            // Holding the button without releasing fires LongTap after a while, so Until waits for
            // it.
            User32.Mouse(c, "OnMouseDown", 5, 5);
            User32.Until(() => seen.Count == 2);
            User32.Mouse(c, "OnMouseUp", 5, 5);
            Flick(c);
            Assert.Equal(new[] { "tap 5", "long", "flick down" }, seen.ToArray());
        }

        private static void Flick(Control c)
        {
            User32.Mouse(c, "OnMouseDown", 5, 10);
            for (int y = 50; y <= 250; y += 100)
            {
                System.Threading.Thread.Sleep(20);
                User32.Mouse(c, "OnMouseMove", 5, y);
            }
            User32.Mouse(c, "OnMouseUp", 5, 250);
        }
    }
}
