/*
 * Tests sync started from the Reading List screen against a local service provided by Home. Sync
 * must send local changes, then store the returned list, site icons and page texts marked for
 * download. It also tests the layers under it: RILAPI's reading of the Status header, a failed
 * connection, GetAll with a since value, RILReadingList.Merge, LateReaderDB.SetUpToDateReadingList
 * and the JSON upload payloads of RILItemList. The screen tests start sync with menu entry 1 and
 * wait on User32.UntilSynced before checking results.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using LateReader;
using StedySoft.SenseSDK;
using Xunit;

namespace LateReader.Tests
{
    /// <summary>Sync from the Reading List screen, and the service calls and merge rules it rests on.</summary>
    public class SyncTests
    {
        /// <summary>
        /// The first item whose URL ends with the given suffix, or null when none does.
        /// </summary>
        private static RILItem Item(RILReadingList list, string url)
        {
            return list.ItemList.GetEnumerable().Cast<RILItem>().FirstOrDefault(i => i.URL.EndsWith(url));
        }

        private static void SyncAndWait(LateReaderApp app, Form screen)
        {
            // Entry 1 starts sync and reads "Stop Sync" while it runs; UntilSynced blocks until it
            // is done.
            screen.Menu.MenuItems[1].PerformClick();
            Assert.Equal("Stop Sync", screen.Menu.MenuItems[1].Text);
            User32.UntilSynced(app);
        }

        [Fact]
        public void SyncSendsLocalChangesAndStoresTheListIconsAndMarkedTexts()
        {
            using (Home home = new Home())
            {
                home.Add("a", "A");
                home.Add("b", "B");
                home.Add("c", "C");
                LateReaderApp app = new LateReaderApp();
                User32 user = new User32()
                    .On<LateReaderMainForm>(f => app.ShowReadingList())
                    .On<ReadingListForm>(f =>
                    {
                        // The first sync pulls in the three pages added to the service.
                        SyncAndWait(app, f);
                        Assert.Equal(3, app.ReadingList.ItemList.Size());
                        // Three kinds of local change are made: a download mark on a, a read mark
                        // on b, and a title and tags edit on c through the EditItemForm handler.
                        app.ToggleMarkForDownload(Item(app.ReadingList, "a"));
                        app.ToggleReadMark(Item(app.ReadingList, "b"));
                        app.ShowEditItemForm(Item(app.ReadingList, "c"));
                        SyncAndWait(app, f);
                        Assert.Equal("Sync", f.Menu.MenuItems[1].Text);
                        f.Close();
                    })
                    .On<EditItemForm>(f =>
                    {
                        User32.Find<SensePanelTextboxItem>(f, "Title").Text = "A \"2\"";
                        User32.Find<SensePanelTextboxItem>(f, "Tags").Text = "t1";
                        // Entry 0 saves the edit, which the second sync then sends.
                        f.Menu.MenuItems[0].PerformClick();
                    });
                user.Play(app);

                string service = home.List();
                // The service stores the edited title with its quotes HTML-escaped, along with the
                // new tags.
                Assert.Contains("<title>A &quot;2&quot;</title><tags>t1</tags>", service);
                Assert.Contains("b</url><title>B</title><tags></tags><time_added>", service);
                // b reaches the service with state 1, and after the sync it has left the reading
                // list (two items remain) and sits in the archive.
                Assert.Contains("<state>1</state>", service);

                RILItem a = Item(app.ReadingList, "a");
                Assert.Equal(2, app.ReadingList.ItemList.Size());
                Assert.Equal("A \"2\"", Item(app.ReadingList, "c").Title);
                Assert.NotNull(Item(app.LoadArchieveList(), "b"));
                // The site icon is stored under the host name, and a's marked text is stored in
                // both less and more forms, after which its mark is cleared.
                Assert.True(File.Exists(Path.Combine(Home.Downloads, "127.0.0.1.favicon.ico")));
                Assert.True(File.Exists(Path.Combine(Home.Downloads, a.UniqueID + "_less.xml")));
                Assert.True(File.Exists(Path.Combine(Home.Downloads, a.UniqueID + "_more.xml")));
                Assert.False(a.PageMarkedForDownloadLess);

                LateReaderDB stored = LateReaderDB.LoadFromFolder(Home.Data);
                // Nothing is left pending in the stored database once the changes are sent.
                Assert.Equal(0, stored.readList.Size() + stored.updateTitleList.Size() + stored.updateTagsList.Size());
            }
        }

        [Fact]
        public void ARefusedSyncShowsTheServiceErrorAndSyncCanBeStopped()
        {
            using (new Home())
            {
                LateReaderSettings settings = LateReaderSettings.LoadFromFolder(Home.Folder);
                // A wrong password makes the service refuse the sync.
                settings.rilUser.Password = "wrong";
                settings.Save();
                LateReaderApp app = new LateReaderApp();
                string error = null;
                new User32()
                    .On<LateReaderMainForm>(f => app.ShowReadingList())
                    .On<ReadingListForm>(f =>
                    {
                        SyncAndWait(app, f);
                        Assert.Equal("Sync", f.Menu.MenuItems[1].Text);
                        // The service's reason is read from the status bar after the failed sync
                        // returns the entry to "Sync".
                        error = User32.Find<org.hs.ui.SenseProgressbar>(f, "statusBar").StatusErrorText;
                        // Start, then stop at once: the entry stays disabled until the stopped
                        // sync ends, then comes back enabled as "Sync".
                        f.Menu.MenuItems[1].PerformClick();
                        f.Menu.MenuItems[1].PerformClick();
                        Assert.False(f.Menu.MenuItems[1].Enabled);
                        User32.UntilSynced(app);
                        Assert.True(f.Menu.MenuItems[1].Enabled);
                        Assert.Equal("Sync", f.Menu.MenuItems[1].Text);
                        f.Close();
                    })
                    .Play(app);
                Assert.Equal("Username and/or password is incorrect", error);
            }
        }

        [Fact]
        public void TheStatusBarPaintsItsWholeWidthAfterAResize()
        {
            org.hs.ui.SenseProgressbar bar = new org.hs.ui.SenseProgressbar { Size = new System.Drawing.Size(100, 20) };
            // Painting at 100 pixels wide first, then resizing, checks that x 150, beyond the old
            // width, is painted with the list background colour.
            bar.DrawToBitmap(new System.Drawing.Bitmap(100, 20), bar.ClientRectangle);
            bar.Size = new System.Drawing.Size(200, 20);
            using (System.Drawing.Bitmap b = new System.Drawing.Bitmap(200, 20))
            {
                bar.DrawToBitmap(b, bar.ClientRectangle);
                Assert.Equal(StedySoft.SenseSDK.DrawingCE.SenseColors.List_Background.ToArgb(), b.GetPixel(150, 10).ToArgb());
            }
        }

        /// <summary>
        /// Exposes the protected ProcessResponseHeader. Both URLs point at port 1 on the loopback
        /// address, where the authenticate test expects nothing to answer.
        /// </summary>
        private class Api : RILAPI
        {
            public Api() : base("k", "http://127.0.0.1:1/", "http://127.0.0.1:1/")
            {
            }

            public RILResponse Read(string status)
            {
                // A Status line plus an X-Error reason, as a response would carry them.
                WebHeaderCollection headers = new WebHeaderCollection();
                headers["Status"] = status;
                headers["X-Error"] = "why";
                RILResponse response = new RILResponse();
                ProcessResponseHeader(headers, ref response);
                return response;
            }
        }

        [Theory]
        [InlineData("200 OK", RILResponseStatusType.SUCCESS, null)]
        [InlineData("400 Invalid request", RILResponseStatusType.INVALID, "why")]
        [InlineData("401 Invalid credentials", RILResponseStatusType.INCORRECT_USERNAME_PASSWORD, "why")]
        [InlineData("403 Rate limit exceeded", RILResponseStatusType.RATE_LIMIT_EXCEEDED, "why")]
        [InlineData("503 Down for maintenance", RILResponseStatusType.SYNC_SERVER_DOWN_FOR_MAINTENANCE, "why")]
        [InlineData("418 Teapot", RILResponseStatusType.UNKNOWN, null)]
        public void TheStatusHeaderGivesTheOutcomeAndOnlyRefusalsKeepTheirReason(string status, RILResponseStatusType type, string detail)
        {
            RILResponse response = new Api().Read(status);
            Assert.Equal(type, response.Status);
            Assert.Equal(detail, response.StatusErrorDetail);
            Assert.Equal(type == RILResponseStatusType.SUCCESS, response.IsSuccessfull());
        }

        [Fact]
        public void NothingListeningIsALocalErrorAndLeavesTheApiUnauthenticated()
        {
            Api api = new Api();
            // Nothing accepts the connection, so the outcome is LOCAL_ERROR with LocalError set,
            // and the API stays unauthenticated.
            RILResponse response = api.Authenticate("u", "p");
            Assert.Equal(RILResponseStatusType.LOCAL_ERROR, response.Status);
            Assert.NotNull(response.LocalError);
            Assert.False(api.IsAuthenticated());
        }

        [Fact]
        public void GetReadsTheListAndAnUnchangedListSinceTheLastTime()
        {
            using (Home home = new Home())
            {
                home.Add("a", "A & B");
                // Marks a read on the service, so the list must return it with both State and
                // StateEx READ.
                home.Call("send", "username=u&password=p&read=" + WebUtility.UrlEncode("{ \"0\":{\"url\":\"" + home.Site.URL + "a\" } }"));
                RILAPI api = RILAPI.Create("k", home.Service.BaseURL, home.Service.BaseURL);
                Assert.True(api.Authenticate("u", "p").IsSuccessfull());
                // "0" asks for the full list; the returned Since is used for the second call.
                RILReadingList list = (RILReadingList)api.GetAll("0").Value;
                Assert.Equal(RILReadingListStatus.NORMAL, list.Status);
                RILItem item = list.ItemList.Get(0);
                Assert.Equal("A & B", item.Title);
                Assert.Equal(RILItemState.READ, item.State);
                Assert.Equal(RILItemStateEx.READ, item.StateEx);

                // Asking again with that Since gives NOT_CHANGED and no items.
                RILReadingList later = (RILReadingList)api.GetAll(list.Since).Value;
                Assert.Equal(RILReadingListStatus.NOT_CHANGED, later.Status);
                Assert.Equal(0, later.ItemList.Size());
            }
        }

        [Fact]
        public void MergeReplacesItemsWithTheSameIdAndTakesTheNewSince()
        {
            RILReadingList list = new RILReadingList { Since = "1" };
            list.ItemList.Add(Home.NewItem("1", "old", RILItemState.UNREAD));
            RILReadingList other = new RILReadingList { Since = "2" };
            other.ItemList.Add(Home.NewItem("1", "new", RILItemState.UNREAD));
            other.ItemList.Add(Home.NewItem("2", "two", RILItemState.UNREAD));
            // Item 1 is replaced in place, so its new title sits at index 0; item 2 is added,
            // Since becomes "2" and the filtered list follows.
            list.Merge(other);
            Assert.Equal(2, list.ItemList.Size());
            Assert.Equal("new", list.ItemList.Get(0).Title);
            Assert.Equal("2", list.Since);
            Assert.Equal(2, list.FilteredItemList.Count);
        }

        [Fact]
        public void AnUpToDateListClearsPendingChangesArchivesReadItemsAndIsSaved()
        {
            using (new Home())
            {
                Directory.CreateDirectory(Home.Downloads);
                LateReaderDB db = LateReaderDB.LoadFromFolder(Home.Data);
                db.DownloadsFolder = Home.Downloads;
                db.readList.Add(Home.NewItem("1", "one", RILItemState.READ));
                db.updateTitleList.Add(Home.NewItem("2", "two", RILItemState.UNREAD));
                RILItemList sentNew, sentRead, sentTitles, sentTags;
                // The changes are taken as the ones being sent; the tags change is added after
                // this, so it was not sent.
                db.GetChangesSinceLastSync(out sentNew, out sentRead, out sentTitles, out sentTags);
                db.updateTagsList.Add(Home.NewItem("2", "two", RILItemState.UNREAD));
                RILReadingList fresh = new RILReadingList { Since = "5" };
                fresh.ItemList.Add(Home.NewItem("1", "one", RILItemState.READ));
                fresh.ItemList.Add(Home.NewItem("2", "two", RILItemState.UNREAD));
                // Only what was sent is cleared: read and title changes go, but the later tags
                // change for 2 stays. Read item 1 moves to the archive, the list keeps only 2, and
                // Since becomes "5", all saved to the folder.
                db.SetUpToDateReadingList(fresh);

                LateReaderDB stored = LateReaderDB.LoadFromFolder(Home.Data);
                Assert.Equal(0, stored.readList.Size() + stored.updateTitleList.Size());
                Assert.Equal("2", stored.updateTagsList.Get(0).UniqueID);
                Assert.Equal("2", stored.ReadingList.ItemList.Get(0).UniqueID);
                Assert.Equal(1, stored.ReadingList.ItemList.Size());
                // The reloaded instance is pointed at the downloads folder again before
                // LoadArchive reads from it.
                stored.DownloadsFolder = Home.Downloads;
                Assert.Equal("1", stored.LoadArchive().ItemList.Get(0).UniqueID);
                Assert.Equal("5", stored.ReadingList.Since);
            }
        }

        [Fact]
        public void UploadPayloadsCarryTheFieldsOfEachList()
        {
            RILItemList list = new RILItemList();
            list.Add(new RILItem { URL = "u0", Title = "t0", Tags = "g0" });
            list.Add(new RILItem { URL = "u1", Title = "t1", Tags = "g1" });
            // Items are keyed by their index as a string. New items send url and title, read marks
            // only url, title updates the same fields as new items, and tag updates url and tags.
            Assert.Equal("{ \"0\":{\"url\":\"u0\", \"title\":\"t0\" }, \"1\":{\"url\":\"u1\", \"title\":\"t1\" } }", list.toNewJSONString());
            Assert.Equal("{ \"0\":{\"url\":\"u0\" }, \"1\":{\"url\":\"u1\" } }", list.toReadJSONString());
            Assert.Equal(list.toNewJSONString(), list.toUpdateTitleJSONString());
            Assert.Equal("{ \"0\":{\"url\":\"u0\", \"tags\":\"g0\" }, \"1\":{\"url\":\"u1\", \"tags\":\"g1\" } }", list.toUpdateTagsJSONString());
            RILItemList quoted = new RILItemList();
            quoted.Add(new RILItem { URL = "u", Title = "say \"hi\" \\o/" });
            // Quotes and backslashes in a title are escaped with a backslash.
            Assert.Equal("{ \"0\":{\"url\":\"u\", \"title\":\"say \\\"hi\\\" \\\\o/\" } }", quoted.toNewJSONString());
        }
    }
}
