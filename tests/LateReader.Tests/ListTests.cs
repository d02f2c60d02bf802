/*
 * Checks the reading-list side of the program in two ways. The window cases write a store with
 * Home.Store and run the program with a User32 script that opens the reading list, archive or
 * Currently Reading window. They drive its HList through reflection-invoked mouse, click and menu
 * handlers, then reload the store from disk to see what was saved. The other cases build HList,
 * RILReadingList, LateReaderDB and RILItem directly, with no window, to pin down row heights,
 * filtering, counts, read toggles and item identity. Items supplies the shared data, and Rows
 * reads the list's model in display order.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LateReader;
using org.hs.ui;
using StedySoft.SenseSDK;
using Xunit;

namespace LateReader.Tests
{
    /// <summary>Browsing, item actions, the archive, the counts and Currently Reading; and the list rules.</summary>
    public class ListTests
    {
        /// <summary>
        /// Three items in stored order 100, 300, 200: two unread and one read, each on its own
        /// site, with 300 alone tagged food. NewItem uses the id as both times, and the titles make
        /// case-insensitive title order (300, 100, 200) differ from id, time and site order (100,
        /// 200, 300).
        /// </summary>
        private static RILItem[] Items()
        {
            return new[]
            {
                Home.NewItem("100", "Banana", RILItemState.UNREAD, "", "a.org"),
                Home.NewItem("300", "apple pie", RILItemState.UNREAD, "food", "c.org"),
                Home.NewItem("200", "Cherry", RILItemState.READ, "", "b.org"),
            };
        }

        /// <summary>
        /// Returns the id of each row the model exposes, so the result reflects the current filter
        /// and sort.
        /// </summary>
        private static string[] Rows(HList list)
        {
            return Enumerable.Range(0, list.Model.GetRowCount()).Select(r => ((RILItem)list.Model.GetRowObject(r)).UniqueID).ToArray();
        }

        /// <summary>Lays the rows out, then presses the first one and drags away, which selects it.</summary>
        private static void SelectFirstRow(HList list)
        {
            list.DrawToBitmap(new System.Drawing.Bitmap(list.Width, list.Height), list.ClientRectangle);
            // A press at y 5 falls in the first row. In the context-menu case, a press and release
            // at one point is instead a tap, which there shows the offline message.
            User32.Mouse(list, "OnMouseDown", 10, 5);
            User32.Mouse(list, "OnMouseMove", 10, 100);
            User32.Mouse(list, "OnMouseUp", 10, 100);
        }

        [Fact]
        public void TheReadingListFiltersAndSortsItsRows()
        {
            using (new Home())
            {
                Home.Store(Items());
                LateReaderApp app = new LateReaderApp();
                Exception paint = null;
                User32 user = new User32()
                    .On<LateReaderMainForm>(f => app.ShowReadingList())
                    .On<ReadingListForm>(f =>
                    {
                        HList list = User32.Find<HList>(f, "senseListCtrl");
                        // The window opens on the New view: the two unread items, 300 before 100,
                        // with the read 200 hidden.
                        Assert.Equal(new[] { "300", "100" }, Rows(list));
                        Assert.Equal("Displaying 2 items", User32.Find<SenseProgressbar>(f, "statusBar").StatusText);
                        // Press invokes the link's OnClick; the Read link leaves only 200.
                        User32.Press(User32.Find<LinkLabel>(f, "lblRead"));
                        Assert.Equal(new[] { "200" }, Rows(list));
                        // Sorting is checked on the All view so all three rows move. For this
                        // data, indexes 1 and 3 give the same order, and index 2 gives the title
                        // order.
                        User32.Press(User32.Find<LinkLabel>(f, "lblAll"));
                        SenseComboControl sort = User32.Find<SenseComboControl>(f, "cmbSortType");
                        sort.SelectedIndex = 1;
                        Assert.Equal(new[] { "100", "200", "300" }, Rows(list));
                        sort.SelectedIndex = 2;
                        Assert.Equal(new[] { "300", "100", "200" }, Rows(list));
                        sort.SelectedIndex = 3;
                        Assert.Equal(new[] { "100", "200", "300" }, Rows(list));
                        // The filter matches 300 through its tag food regardless of case, and the
                        // status line follows the filtered count.
                        User32.Find<SenseTextboxControl>(f, "txtFilter").Text = "FOOD";
                        Assert.Equal(new[] { "300" }, Rows(list));
                        Assert.Equal("Displaying 1 items", User32.Find<SenseProgressbar>(f, "statusBar").StatusText);
                        SelectFirstRow(list);
                        Assert.True(list.GetVirtualSize().Height >= 55);

                        // Under New, the last row marked read leaves one row, and pressing that row still paints.
                        // The paint's error is checked after the run: one thrown inside this window leaves the run waiting.
                        User32.Find<SenseTextboxControl>(f, "txtFilter").Text = "";
                        // With the filter cleared, the New view holds 300 and 100. A press five
                        // pixels above the bottom of the virtual height lands in the last row,
                        // 100, and menu item 1 marks it read, so it leaves the view.
                        User32.Press(User32.Find<LinkLabel>(f, "lblNew"));
                        list.DrawToBitmap(new System.Drawing.Bitmap(list.Width, list.Height), list.ClientRectangle);
                        User32.Mouse(list, "OnMouseDown", 10, list.GetVirtualSize().Height - 5);
                        User32.Mouse(list, "OnMouseMove", 10, 300);
                        User32.Mouse(list, "OnMouseUp", 10, 300);
                        User32.Menu(list, 1).PerformClick();
                        Assert.Single(Rows(list));
                        SelectFirstRow(list);
                        paint = Record.Exception(() => list.DrawToBitmap(new System.Drawing.Bitmap(list.Width, list.Height), list.ClientRectangle));
                        // Closing returns to the main window, where the step Play queued closes
                        // the program.
                        f.Close();
                    });
                user.Play(app);
                Assert.Null(paint);
            }
        }

        [Fact]
        public void TheContextMenuMarksEditsAndQueuesTheItem()
        {
            using (new Home())
            {
                Home.Store(Items());
                LateReaderApp app = new LateReaderApp();
                User32 user = new User32();
                user.On<LateReaderMainForm>(f => app.ShowReadingList())
                    .On<ReadingListForm>(f =>
                    {
                        // On the All view the first row is 300, the item the first edit window
                        // shows.
                        HList list = User32.Find<HList>(f, "senseListCtrl");
                        User32.Press(User32.Find<LinkLabel>(f, "lblAll"));
                        SelectFirstRow(list);
                        // The labels are rebuilt on each popup, so item 1 reads Mark as unread
                        // once the item is read, and item 5 flips the same way after the page is
                        // marked for download.
                        Assert.Equal("Mark as read", User32.Menu(list, 1).Text);
                        User32.Menu(list, 1).PerformClick();
                        Assert.Equal("Mark as unread", User32.Menu(list, 1).Text);
                        Assert.Equal("Mark for download", User32.Menu(list, 5).Text);
                        User32.Menu(list, 5).PerformClick();
                        Assert.Equal("Unmark for download", User32.Menu(list, 5).Text);
                        // Item 0 opens the edit window. The EditItemForm step below runs while
                        // this step waits, because this window stays busy until the call returns.
                        User32.Menu(list, 0).PerformClick();
                        // Item 3, and then a tap on the first row, each show the offline message
                        // for this item; the two Message steps close them.
                        User32.Menu(list, 3).PerformClick();
                        User32.Mouse(list, "OnMouseDown", 10, 5);
                        User32.Mouse(list, "OnMouseUp", 10, 5);
                        // Pumps messages so the timer can run the queued Message steps while this
                        // step is still running.
                        User32.Until(() => user.Messages.Count == 2);
                        // The filter narrows the list to 200, whose edit window is accepted
                        // unchanged.
                        User32.Find<SenseTextboxControl>(f, "txtFilter").Text = "Cherry";
                        SelectFirstRow(list);
                        User32.Menu(list, 0).PerformClick();
                        f.Close();
                    })
                    .On<EditItemForm>(f =>
                    {
                        SensePanelTextboxItem url = User32.Find<SensePanelTextboxItem>(f, "URL");
                        Assert.Equal("http://c.org/p300", url.Text);
                        // The URL is shown but disabled; only the title is edited, and menu item 0
                        // accepts.
                        Assert.False(url.Enabled);
                        User32.Find<SensePanelTextboxItem>(f, "Title").Text = "Pie";
                        f.Menu.MenuItems[0].PerformClick();
                    })
                    .Message()
                    .Message()
                    .On<EditItemForm>(f =>
                    {
                        // Accepting with the title unchanged must not record a title update, as
                        // asserted after the run.
                        Assert.Equal("http://b.org/p200", User32.Find<SensePanelTextboxItem>(f, "URL").Text);
                        Assert.Equal("Cherry", User32.Find<SensePanelTextboxItem>(f, "Title").Text);
                        f.Menu.MenuItems[0].PerformClick();
                    });
                user.Play(app);
                Assert.StartsWith("Selected page text is not available offline", user.Messages[0]);
                Assert.Equal(user.Messages[0], user.Messages[1]);

                // The store is reloaded from disk, so the asserts see what the window saved. Item
                // 300 is renamed, read and marked for download in its less form, and it is entered
                // in readList and updateTitleList.
                LateReaderDB stored = LateReaderDB.LoadFromFolder(Home.Data);
                RILItem item = stored.ReadingList.ItemList.GetEnumerable().Cast<RILItem>().First(i => i.UniqueID == "300");
                Assert.Equal("Pie", item.Title);
                Assert.Equal(RILItemStateEx.READ, item.StateEx);
                Assert.True(item.PageMarkedForDownloadLess);
                Assert.True(stored.readList.Contains(item));
                Assert.True(stored.updateTitleList.Contains(item));
                RILItem second = stored.ReadingList.ItemList.GetEnumerable().Cast<RILItem>().First(i => i.UniqueID == "200");
                Assert.Equal("Cherry", second.Title);
                Assert.False(stored.updateTitleList.Contains(second));
            }
        }

        [Fact]
        public void MarkAsUnreadInTheArchiveMovesTheItemBackAsNew()
        {
            using (new Home())
            {
                // Item 400 goes only into the saved archive.
                Home.Store(Items(), Home.NewItem("400", "Old", RILItemState.READ));
                LateReaderApp app = new LateReaderApp();
                User32 user = new User32()
                    .On<LateReaderMainForm>(f =>
                    {
                        // Each Show call returns when its window closes. The first ReadingListForm
                        // step therefore closes the reading list, and only then does the archive
                        // open for the second step.
                        app.ShowReadingList();
                        app.ShowArchiveList();
                    })
                    .On<ReadingListForm>(f => f.Close())
                    .On<ReadingListForm>(f =>
                    {
                        Assert.Equal("Archive List", User32.Find<SenseHeaderControl>(f, "header").Text);
                        HList list = User32.Find<HList>(f, "senseListCtrl");
                        Assert.Equal(new[] { "400" }, Rows(list));
                        SelectFirstRow(list);
                        // In the archive the read item's menu offers Mark as unread, and using it
                        // removes 400 from the archive view.
                        Assert.Equal("Mark as unread", User32.Menu(list, 1).Text);
                        User32.Menu(list, 1).PerformClick();
                        Assert.Empty(Rows(list));
                        f.Close();
                    });
                user.Play(app);
                LateReaderDB stored = LateReaderDB.LoadFromFolder(Home.Data);
                // Set to the folder Store used when it saved the archive, before the archive is
                // loaded back.
                stored.DownloadsFolder = Home.Downloads;
                // Item 400 has left the archive and is back in the reading list as NEW, entered in
                // newList.
                Assert.Equal(0, stored.LoadArchive().ItemList.Size());
                RILItem back = stored.ReadingList.ItemList.GetEnumerable().Cast<RILItem>().Single(i => i.UniqueID == "400");
                Assert.Equal(RILItemStateEx.NEW, back.StateEx);
                Assert.True(stored.newList.Contains(back));
            }
        }

        [Fact]
        public void TheMainWindowCountsTheListsAndCurrentlyReadingReopensTheLastItem()
        {
            using (new Home())
            {
                RILItem[] items = Items();
                // db is kept so page text can be saved for an item while the program runs.
                LateReaderDB db = Home.Store(items, Home.NewItem("400", "Old", RILItemState.READ));
                LateReaderApp app = new LateReaderApp();
                User32 user = new User32()
                    .On<LateReaderMainForm>(f =>
                    {
                        User32.Activate(f);
                        SenseListControl list = User32.Find<SenseListControl>(f, "senseListCtrl");
                        // Three items give Total 3, the two unread New 2 and 200 Read 1. The
                        // archive holds only 400, and the Currently Reading entry is empty because
                        // nothing has been opened yet.
                        Assert.Equal("Total : 3,  New: 2, Read : 1, Downloaded : 0", list[0].SecondaryText);
                        Assert.Equal("Total : 1, Downloaded : 0", list[2].SecondaryText);
                        Assert.Equal("", list[1].SecondaryText);
                        // With no current item this shows the message that the Message step below
                        // closes.
                        app.ShowCurrentlyReading();
                        RILItem item = app.ReadingList.ItemList.Get(0);
                        // Page text is saved for the first stored item, 100 Banana, and flagged
                        // available in the same mode, false, that ShowPageText opens it in; the
                        // first CurrentlyReadingForm step closes that window.
                        db.SavePageText(item, false, new RILPageText { Text = "<p>Body</p>" });
                        item.SetPageTextAvailable(false, true);
                        app.ShowPageText(item, false);
                        // This reopens the last shown item, which the second CurrentlyReadingForm
                        // step checks by its Show Less label. After Activate, the main window
                        // names Banana as currently reading while the counts stay as before.
                        app.ShowCurrentlyReading();
                        User32.Activate(f);
                        Assert.Equal("Banana", list[1].SecondaryText);
                        Assert.StartsWith("Total : 3,  New: 2, Read : 1, Downloaded : 0", list[0].SecondaryText);
                        app.CloseApplication();
                    })
                    .Message()
                    .On<CurrentlyReadingForm>(f => f.Close())
                    .On<CurrentlyReadingForm>(f =>
                    {
                        Assert.Equal("Show Less", ShowMoreLessLabel(f));
                        f.Close();
                    });
                // Play is not used, because its extra main-window step would never run: this step
                // closes the program itself.
                using (user)
                    app.RunApplication();
                Assert.Null(user.Error);
                Assert.True(user.Done);
                Assert.Equal("You do not have a currently reading item!", user.Messages[0]);
            }
        }

        /// <summary>
        /// Pops up the HTML view's context menu and returns the label of item 2, which follows the
        /// mode the item was opened in.
        /// </summary>
        private static string ShowMoreLessLabel(CurrentlyReadingForm f)
        {
            org.hs.ui.html.SimpleHTMLControl text = User32.Find<org.hs.ui.html.SimpleHTMLControl>(f, "htmlDisplay");
            return User32.Menu(text, 2).Text;
        }

        /// <summary>
        /// One object serves as both model and renderer. Row i is the object i, heights come from
        /// Sizes, and every row drawn is logged in Drawn.
        /// </summary>
        private class Heights : AbstractHListModel, HListItemRenderer
        {
            /// <summary>
            /// Unselected heights sum to 40 + 40 + 300 + 40 = 420.
            /// </summary>
            public readonly int[] Sizes = { 40, 40, 300, 40 };
            public readonly System.Collections.Generic.List<int> Drawn = new System.Collections.Generic.List<int>();

            public override int GetRowCount() { return Sizes.Length; }

            public override object GetRowObject(int row) { return row; }

            public void DrawItem(HList ownerList, System.Drawing.Graphics g, int row, object value, bool isSelected, int topLeftX, int topLeftY, int width, out int height)
            {
                Drawn.Add(row);
                height = Sizes[row];
            }

            /// <summary>A selected row is 10 pixels taller.</summary>
            public int CalculateItemHeight(HList ownerList, System.Drawing.Graphics g, int row, object value, bool isSelected, int width)
            {
                return Sizes[row] + (isSelected ? 10 : 0);
            }
        }

        [Fact]
        public void TheListKeepsItsRowHeightsInStepAndDrawsEveryRowInView()
        {
            Heights rows = new Heights();
            HList list = new HList { Size = new System.Drawing.Size(200, 100), Model = rows, Renderer = rows };
            list.DrawToBitmap(new System.Drawing.Bitmap(200, 100), list.ClientRectangle);
            Assert.Equal(420, list.GetVirtualSize().Height);
            // A press at y 5 selects row 0, which grows by 10 to 50, so the total becomes 430.
            User32.Mouse(list, "OnMouseDown", 10, 5);
            list.DrawToBitmap(new System.Drawing.Bitmap(200, 100), list.ClientRectangle);
            Assert.Equal(430, list.GetVirtualSize().Height);
            // Rows 1 and 3 grow to 50 and 60, and each change is announced so the list measures
            // them again: 50 selected + 50 + 300 + 60 = 460.
            rows.Sizes[1] = 50;
            rows.Sizes[3] = 60;
            rows.FireRowsChanged(1, 1);
            rows.FireRowsChanged(3, 1);
            list.DrawToBitmap(new System.Drawing.Bitmap(200, 100), list.ClientRectangle);
            Assert.Equal(460, list.GetVirtualSize().Height);
            // Rows now span 0–50, 50–100, 100–400 and 400–460. A view from 250 to 350 lies wholly
            // inside row 2, which must still be drawn even though its top is above the view.
            list.Scroll(0, 250);
            rows.Drawn.Clear();
            list.DrawToBitmap(new System.Drawing.Bitmap(200, 100), list.ClientRectangle);
            Assert.Contains(2, rows.Drawn);
        }

        [Fact]
        public void TheFilteredViewFollowsStatusTextAndChangesToTheList()
        {
            RILReadingList list = new RILReadingList();
            foreach (RILItem i in Items()) list.ItemList.Add(i);
            // NOT_DEFINED lets every state through; NEW keeps only the unread pair.
            list.StatusFilter = RILItemStateEx.NOT_DEFINED;
            Assert.Equal(3, list.FilteredItemList.Count);
            list.StatusFilter = RILItemStateEx.NEW;
            Assert.Equal(2, list.FilteredItemList.Count);
            // The title-or-tag filter pie matches the title apple pie; null removes the filter.
            list.TitleTagFilter = "pie";
            Assert.Equal("300", list.FilteredItemList[0].UniqueID);
            Assert.Equal(1, list.FilteredItemList.Count);
            list.TitleTagFilter = null;
            Assert.Equal(2, list.FilteredItemList.Count);
            // An item added straight to ItemList does not reach the cached view until Dirty is
            // set.
            list.ItemList.Add(Home.NewItem("500", "New one", RILItemState.UNREAD));
            Assert.Equal(2, list.FilteredItemList.Count);
            list.FilteredItemList.Dirty = true;
            Assert.Equal(3, list.FilteredItemList.Count);

            int total = 0, read = 0, unread = 0, downloaded = 0;
            // Marking 100's less-mode text available makes it the one downloaded item: 4 total, 1
            // read (200), 3 unread.
            list.ItemList.Get(0).PageTextStateLess = RILPageTextState.AVAILABLE;
            list.GetCounts(ref total, ref read, ref unread, ref downloaded);
            Assert.Equal(new[] { 4, 1, 3, 1 }, new[] { total, read, unread, downloaded });

            RILReadingList archive = new RILReadingList { StatusFilter = RILItemStateEx.NOT_DEFINED };
            Assert.Equal(0, archive.FilteredItemList.Count);
            list.StatusFilter = RILItemStateEx.NOT_DEFINED;
            Assert.Equal(4, list.FilteredItemList.Count);
            // Moving read items takes 200 into the archive, and both views update without Dirty
            // being set.
            list.MoveReadItemsTo(archive);
            Assert.Equal(3, list.FilteredItemList.Count);
            Assert.Equal("200", archive.FilteredItemList[0].UniqueID);
        }

        [Fact]
        public void AReadToggleThatUndoesAnUnsyncedChangeCancelsIt()
        {
            LateReaderDB db = new LateReaderDB();
            RILItem item = Home.NewItem("1", "t", RILItemState.UNREAD);
            // Toggling an unread item records it in readList. Toggling it again removes that
            // record rather than adding a newList entry, and the state returns to NEW.
            db.ToggleReadMark(item);
            Assert.True(db.readList.Contains(item));
            Assert.Equal(RILItemStateEx.READ, item.StateEx);
            db.ToggleReadMark(item);
            Assert.Equal(0, db.readList.Size() + db.newList.Size());
            Assert.Equal(RILItemStateEx.NEW, item.StateEx);

            RILItem read = Home.NewItem("2", "t", RILItemState.READ);
            // A read item toggled becomes a newList entry.
            db.ToggleReadMark(read);
            Assert.True(db.newList.Contains(read));

            // The added item follows 2 in newList; after toggling it, newList still holds two
            // entries.
            db.AddNewItem("http://x.org/", "added here");
            RILItem added = db.newList.Get(1);
            Assert.True(db.newList.Contains(added));
            db.ToggleReadMark(added);
            Assert.Equal(2, db.newList.Size());
            // An item that is not in the given archive list is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => db.ToggleArchieveItemReadMark(new RILReadingList(), item));
        }

        [Fact]
        public void ItemsCompareByIdAndDeriveTheirStateAndSite()
        {
            RILItem a = Home.NewItem("1", "t", RILItemState.UNREAD);
            // Equality follows UniqueID alone, so a different title and state still compare equal,
            // while two items without an id do not.
            Assert.Equal(a, Home.NewItem("1", "other", RILItemState.READ));
            Assert.NotEqual(new RILItem(), new RILItem());
            Assert.Equal(RILItemStateEx.NEW, a.StateEx);
            Assert.Equal(RILItemStateEx.READ, Home.NewItem("2", "t", RILItemState.READ).StateEx);
            // The site drops the port and path, but the favicon URL keeps the scheme, host and
            // port.
            RILItem ported = new RILItem { URL = "http://example.org:8091/a/b.html?x=1" };
            Assert.Equal("example.org", ported.GetSite());
            Assert.Equal("http://example.org:8091/favicon.ico", ported.GetFaviconURL());
            // The second call clears the availability the first set for the same mode.
            ported.SetPageTextAvailable(true, true);
            ported.SetPageTextAvailable(true, false);
            Assert.False(ported.IsPageTextAvailable(true));
        }

        [Fact]
        public void TheStoreKeepsItsListsAndCurrentItemAcrossALoad()
        {
            using (new Home())
            {
                LateReaderDB db = Home.Store(Items());
                // Toggles 100 read, makes 300 (stored second) the current item in less mode, saves
                // and reloads; the item count, the read record, the current item and its mode all
                // survive.
                db.ToggleReadMark(db.ReadingList.ItemList.Get(0));
                db.CurrentlyReadingItem = db.ReadingList.ItemList.Get(1);
                db.CurrentlyReadingIsLessMode = true;
                db.Save();
                LateReaderDB stored = LateReaderDB.LoadFromFolder(Home.Data);
                Assert.Equal(3, stored.ReadingList.ItemList.Size());
                Assert.Equal("100", stored.readList.Get(0).UniqueID);
                Assert.Equal("300", stored.CurrentlyReadingItem.UniqueID);
                Assert.True(stored.CurrentlyReadingIsLessMode);
            }
        }
    }
}
