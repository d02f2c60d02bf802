/*
 * Drives the Settings screen through the app and checks what it writes to the stored settings
 * file. It also tests the rules underneath: the form's round trip of settings, hex colour
 * conversion and the defaults used when no file exists. In the screen tests, each Click on a
 * "more" item opens a sub-screen, and the On<Form> handlers take those sub-screens in the order
 * they are clicked. Menu entry 0 stores the changes and entry 1 drops them.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using LateReader;
using org.hs.ui.html;
using StedySoft.SenseSDK;
using Xunit;

namespace LateReader.Tests
{
    /// <summary>The Settings screen and the settings rules it rests on.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Finds a control by name on the given form.
        /// </summary>
        private static T Item<T>(Form f, string name) where T : Control
        {
            return User32.Find<T>(f, name);
        }

        [Fact]
        public void SettingsShowTheStoredValuesAndOkStoresTheChanges()
        {
            using (new Home())
            {
                // SMALL is stored first, so the screen showing SMALL proves it reads the stored
                // value and does not fall back to NORMAL.
                LateReaderSettings stored = LateReaderSettings.LoadFromFolder(Home.Folder);
                stored.FontSize = FontSizeType.SMALL;
                stored.Save();
                LateReaderApp app = new LateReaderApp();
                ItemStatus autoSyncDownloads = ItemStatus.On;
                User32 user = new User32()
                    .On<LateReaderMainForm>(f => app.ShowSettingsForm())
                    .On<SettingsForm>(f =>
                    {
                        // Reading, then Sync, then Sharing; the next three On<Form> handlers match
                        // this order.
                        User32.Click(Item<SensePanelMoreItem>(f, "Reading Settings"));
                        User32.Click(Item<SensePanelMoreItem>(f, "Sync Settings"));
                        User32.Click(Item<SensePanelMoreItem>(f, "Sharing Settings"));
                        f.Menu.MenuItems[0].PerformClick();
                    })
                    .On<Form>(f =>
                    {
                        Assert.Equal(FontSizeType.SMALL, Item<SensePanelComboItem>(f, "Font size").SelectedValue);
                        Assert.Equal("#F0F4F0", Item<SensePanelTextboxItem>(f, "Day background color").Text);
                        SensePanelOnOffItem kinetic = Item<SensePanelOnOffItem>(f, "Kinetic scrolling");
                        Assert.Equal(ItemStatus.On, kinetic.Status);
                        // The scrolling choices exclude each other: turning on page-by-page turns
                        // kinetic off.
                        User32.Click(Item<SensePanelOnOffItem>(f, "Page by page scrolling"));
                        Assert.Equal(ItemStatus.Off, kinetic.Status);
                        Item<SensePanelComboItem>(f, "Font size").SelectedValue = FontSizeType.HUGE;
                        // The short three-digit form is stored exactly as typed, as the later
                        // check for "#123" shows.
                        Item<SensePanelTextboxItem>(f, "Night font color").Text = "#123";
                        f.Close();
                    })
                    .On<Form>(f =>
                    {
                        SensePanelOnOffItem archive = Item<SensePanelOnOffItem>(f, "Download archive during sync");
                        // Archive download stays disabled until "Download all during sync" is
                        // turned on.
                        Assert.False(archive.Enabled);
                        Assert.False(Item<SensePanelOnOffItem>(f, "Enable automatic sync").Enabled);
                        // Kept so it can be checked after Play that this switch showed Off.
                        autoSyncDownloads = Item<SensePanelOnOffItem>(f, "Auto sync downloads items").Status;
                        User32.Click(Item<SensePanelOnOffItem>(f, "Download all during sync"));
                        Assert.True(archive.Enabled);
                        User32.Click(archive);
                        f.Close();
                    })
                    .On<Form>(f =>
                    {
                        // The Facebook test button starts disabled before any Facebook name is
                        // entered.
                        Assert.False(Item<SensePanelButtonItem>(f, "Facebook test").Enabled);
                        Item<SensePanelTextboxItem>(f, "Facebook username").Text = "fb";
                        Item<SensePanelTextboxItem>(f, "Facebook password").Text = "pw";
                        // A Twitter password with no Twitter username leaves twitterUser null
                        // after saving.
                        Item<SensePanelTextboxItem>(f, "Twitter password").Text = "ignored";
                        f.Close();
                    });
                user.Play(app);

                LateReaderSettings s = LateReaderSettings.LoadFromFolder(Home.Folder);
                Assert.Equal(ScrollingTypeType.PAGE_BY_PAGE_SCROLLING, s.ScrollingType);
                Assert.Equal(FontSizeType.HUGE, s.FontSize);
                Assert.Equal("#123", s.NightFontColor);
                Assert.True(s.IsDownloadAllPageTextDuringSync);
                Assert.True(s.IsDownloadAllArchivePageTextDuringSync);
                Assert.Equal("fb", s.facebookUser.Username);
                Assert.Null(s.twitterUser);
                // 360 is the period in minutes stored when the sync screen did not change it.
                Assert.Equal(360, s.AutoSyncPeriodMinutes);
                Assert.Equal(ItemStatus.Off, autoSyncDownloads);
                // The running app takes the new scrolling type and font size without reloading.
                Assert.Equal(ScrollingTypeType.PAGE_BY_PAGE_SCROLLING, app.Settings.ScrollingType);
                Assert.Equal(FontSizeType.HUGE, app.DisplayFontSize);
            }
        }

        [Fact]
        public void CancelLeavesTheSettingsAsTheyWere()
        {
            using (new Home())
            {
                // The file text is read before, so Cancel can be checked to leave it identical.
                string before = File.ReadAllText(Path.Combine(Home.Folder, "Settings.xml"));
                LateReaderApp app = new LateReaderApp();
                new User32()
                    .On<LateReaderMainForm>(f => app.ShowSettingsForm())
                    .On<SettingsForm>(f =>
                    {
                        User32.Click(Item<SensePanelMoreItem>(f, "Reading Settings"));
                        f.Menu.MenuItems[1].PerformClick();
                    })
                    .On<Form>(f =>
                    {
                        // A change made in the sub-screen must be dropped, because Cancel was
                        // chosen on the main Settings screen.
                        User32.Click(Item<SensePanelOnOffItem>(f, "Page by page scrolling"));
                        f.Close();
                    })
                    .Play(app);
                Assert.Equal(before, File.ReadAllText(Path.Combine(Home.Folder, "Settings.xml")));
                Assert.Equal(ScrollingTypeType.KINETIC_SCROLLING, app.Settings.ScrollingType);
            }
        }

        [Fact]
        public void TheAutoSyncSwitchKeepsWhetherItDownloadsItems()
        {
            using (new Home())
            {
                SettingsForm form = new SettingsForm(new LateReaderApp());
                LateReaderSettings s = new LateReaderSettings { IsAutoSyncDownloadsItems = true, AutoSyncPeriodMinutes = 180 };
                // Settings are pushed into the form's controls and read back into a fresh object;
                // the downloads flag and the 180-minute period must both survive.
                form.SetGUIFromSettings(s);
                LateReaderSettings read = new LateReaderSettings();
                form.GetSettingsFromGUI(read);
                Assert.True(read.IsAutoSyncDownloadsItems);
                Assert.Equal(180, read.AutoSyncPeriodMinutes);
                // The same form is reused with the flag off, so the earlier true value must not
                // stay in the controls.
                s.IsAutoSyncDownloadsItems = false;
                form.SetGUIFromSettings(s);
                form.GetSettingsFromGUI(read);
                Assert.False(read.IsAutoSyncDownloadsItems);
            }
        }

        [Fact]
        public void ColoursConvertBetweenHexAndColor()
        {
            Assert.Equal(Color.FromArgb(0x12, 0x34, 0x56), LateReaderSettings.HexToColor("#123456"));
            // Three digits expand by doubling each one: F0A gives FF, 00, AA; the leading # is
            // optional.
            Assert.Equal(Color.FromArgb(0xFF, 0x00, 0xAA), LateReaderSettings.HexToColor("F0A"));
            // Four digits is neither form and gives black rather than an error.
            Assert.Equal(Color.FromArgb(0, 0, 0), LateReaderSettings.HexToColor("#1234"));
            // Non-hex digits throw a FormatException.
            Assert.Throws<System.FormatException>(() => LateReaderSettings.HexToColor("#GG0000"));
            // Colours are written back with a # and upper-case hex.
            Assert.Equal("#F0F4F0", LateReaderSettings.ColorToHex(Color.FromArgb(240, 244, 240)));
            LateReaderSettings s = new LateReaderSettings { IsDayColorsUsed = false };
            // With day colours off, the night font colour C0FCB8 and a black background are used.
            Assert.Equal(Color.FromArgb(0xC0, 0xFC, 0xB8), s.GetActiveFontColor());
            Assert.Equal(Color.FromArgb(0, 0, 0), s.GetActiveBgColor());
        }

        [Fact]
        public void WithNoFileTheDefaultsLoadPointingAtTheService()
        {
            // With no stored file, loading gives the defaults and must not create the file.
            Home.Clear();
            LateReaderSettings s = LateReaderSettings.LoadFromFolder(Home.Folder);
            Assert.Null(s.rilUser);
            Assert.Equal(FontSizeType.NORMAL, s.FontSize);
            Assert.Equal(ScrollingTypeType.KINETIC_SCROLLING, s.ScrollingType);
            Assert.Equal("https://lb.readitlater.com/v2/", s.ApiBaseURL);
            Assert.False(File.Exists(Path.Combine(Home.Folder, "Settings.xml")));
        }
    }
}
