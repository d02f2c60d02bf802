/*
 * Runs the whole program through LateReaderApp.RunApplication while a User32 script acts on
 * whichever window is visible on top: the main window, the login or signup window and message
 * boxes. Home gives each case a fresh settings folder and a loopback service. With no argument,
 * Home also signs up user u and saves it, so the program skips the first-run login. A run ends
 * either through CloseApplication in a main-window step or through the login's cancel, and the
 * asserts read what the steps collected once RunApplication has returned.
 */
using System.IO;
using System.Linq;
using LateReader;
using StedySoft.SenseSDK;
using Xunit;

namespace LateReader.Tests
{
    /// <summary>Start, first-run login or signup, exit: the program as Program.Main runs it.</summary>
    public class AppTests
    {
        [Fact]
        public void StartShowsTheMainWindowWithItsThreeEntriesAndCounts()
        {
            using (new Home())
            {
                LateReaderApp app = new LateReaderApp();
                SenseListControl list = null;
                string[] entries = null;
                // The step runs once the main window is on top. Activate raises the form's
                // OnActivated as focus would, and the entries and counts are read after it.
                using (User32 user = new User32().On<LateReaderMainForm>(f =>
                {
                    User32.Activate(f);
                    list = User32.Find<SenseListControl>(f, "senseListCtrl");
                    entries = Enumerable.Range(0, list.Count).Select(i => list[i].PrimaryText).ToArray();
                    app.CloseApplication();
                }))
                    app.RunApplication();
                Assert.Equal(new[] { "Reading List", "Currently Reading", "Read Archieve" }, entries);
                // With an empty store every count is zero; StartsWith leaves the rest of each line
                // unchecked.
                Assert.StartsWith("Total : 0,  New: 0", list[0].SecondaryText);
                Assert.StartsWith("Total : 0, Downloaded : 0", list[2].SecondaryText);
            }
        }

        /// <summary>
        /// Fills the login/signup window and submits it with its second menu item. A null pass2
        /// means a plain login with the signup box off, and any other value a signup with the box
        /// on. The assert checks that the second password box is shown just when signup is on.
        /// </summary>
        private static void Login(LoginSignupForm f, string name, string pass, string pass2)
        {
            User32.Find<SenseCheckboxControl>(f, "chkSignup").Status = pass2 == null ? ItemStatus.Off : ItemStatus.On;
            Assert.Equal(pass2 != null, User32.Find<SenseTextboxControl>(f, "txtPass2").Visible);
            User32.Find<SenseTextboxControl>(f, "txtUsername").Text = name;
            User32.Find<SenseTextboxControl>(f, "txtPass1").Text = pass;
            // A login leaves the second box empty rather than null.
            User32.Find<SenseTextboxControl>(f, "txtPass2").Text = pass2 ?? "";
            f.Menu.MenuItems[1].PerformClick();
        }

        [Fact]
        public void FirstRunRefusesBadLoginsThenSignsUpAndSyncs()
        {
            // false leaves no user in the settings, so the main window starts the first-run login.
            using (Home home = new Home(false))
            {
                // The service is called directly to create user old with one item, a page on the
                // loopback site, so the correct login later has something to sync.
                home.Call("signup", "username=old&password=pw");
                home.Call("add", "username=old&password=pw&url=" + home.Site.URL + "x");
                LateReaderApp app = new LateReaderApp();
                // Each Message step closes one box and keeps its text, so Messages[0] to [4]
                // follow the steps in order: the first-run notice, a wrong password, mismatched
                // signup passwords, a signup as the existing old, and the sync notice after the
                // correct login.
                User32 user = new User32().On<LateReaderMainForm>(User32.Activate).Message()
                    .On<LoginSignupForm>(f => Login(f, "old", "wrong", null)).Message()
                    .On<LoginSignupForm>(f => Login(f, "new", "a", "b")).Message()
                    .On<LoginSignupForm>(f => Login(f, "old", "x", "x")).Message()
                    .On<LoginSignupForm>(f => Login(f, "old", "pw", null)).Message()
                    .On<LateReaderMainForm>(f =>
                    {
                        User32.UntilSynced(app);
                        app.CloseApplication();
                    });
                using (user)
                    app.RunApplication();
                // Error stays null unless a step threw, and Done holds only when every queued step
                // ran.
                Assert.Null(user.Error);
                Assert.True(user.Done);
                Assert.StartsWith("It looks like this is the first time", user.Messages[0]);
                Assert.Equal("Login error : Username and/or password are incorrect", user.Messages[1]);
                Assert.Equal("Passwords do not match!", user.Messages[2]);
                Assert.Equal("Signup error : A user with this username already exists", user.Messages[3]);
                Assert.StartsWith("Now LateReader will sync", user.Messages[4]);
                // The successful login is saved to the settings, and the item added for old
                // reached the reading list.
                Assert.Equal("old", LateReaderSettings.LoadFromFolder(Home.Folder).rilUser.Username);
                Assert.Equal(home.Site.URL + "x", app.ReadingList.ItemList.Get(0).URL);
            }
        }

        [Fact]
        public void CancelOnTheFirstRunLoginEndsTheProgram()
        {
            using (new Home(false))
            {
                LateReaderApp app = new LateReaderApp();
                string masks = null;
                using (User32 user = new User32().On<LateReaderMainForm>(User32.Activate).Message()
                    .On<LoginSignupForm>(f =>
                    {
                        // Both password boxes' mask characters are joined into one string, so "**"
                        // means each hides its text.
                        masks = "" + User32.Find<SenseTextboxControl>(f, "txtPass1").PasswordChar + User32.Find<SenseTextboxControl>(f, "txtPass2").PasswordChar;
                        // The first menu item cancels. No main-window step follows, so the cancel
                        // alone has to end the run.
                        f.Menu.MenuItems[0].PerformClick();
                    }))
                    app.RunApplication();
                Assert.Null(LateReaderSettings.LoadFromFolder(Home.Folder).rilUser);
                Assert.Equal("**", masks);
            }
        }

        [Fact]
        public void ExitEndsTheProgramWhileASyncRuns()
        {
            using (new Home())
            {
                LateReaderApp app = new LateReaderApp();
                using (new User32().On<LateReaderMainForm>(f =>
                {
                    // A sync is started and the program closed at once, so the exit happens while
                    // the worker runs.
                    app.Sync();
                    app.CloseApplication();
                }))
                    app.RunApplication();
                // After the run returns, messages are pumped for up to ten seconds; if the sync
                // never stops, IsSyncing stays true and the assert fails.
                User32.Until(() => !app.IsSyncing);
                Assert.False(app.IsSyncing);
            }
        }
    }
}
