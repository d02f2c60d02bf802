using System.Xml.Serialization;
using System.IO;

namespace LateReader {
    /// <summary>
    /// Saves and restores late reader settings
    /// </summary>
    [System.Serializable]
    public class LateReaderSettings : System.ICloneable {
        private const string SETTINGS_FILE_NAME = "Settings.xml";

        private string lateReaderFolder;

        /// <summary>
        /// Gets or sets the type of the scrolling.
        /// </summary>
        public ScrollingTypeType ScrollingType { get; set; }
        /// <summary>
        /// Gets or sets the kinetic scrolling speed.
        /// </summary>
        public float KineticScrollingSpeed { get; set; }
        /// <summary>
        /// Gets or sets the kinetic scrolling deceleration.
        /// </summary>
        public float KineticScrollingDeceleration { get; set; }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        public org.hs.ui.html.FontSizeType FontSize { get; set; }

        /// <summary>
        /// Gets or sets the daylight mode font color.
        /// </summary>
        public string DayFontColor { get; set; }
        /// <summary>
        /// Gets or sets the daylight mode background color.
        /// </summary>
        public string DayBgColor { get; set; }
        /// <summary>
        /// Gets or sets the night mode font color.
        /// </summary>
        public string NightFontColor { get; set; }
        /// <summary>
        /// Gets or sets the night mode background color.
        /// </summary>
        public string NightBgColor { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the daylight color scheme is used.
        /// </summary>
        public bool IsDayColorsUsed { get; set; }

        /// <summary>
        /// Base URL of the read-it-later service's methods.
        /// </summary>
        public string ApiBaseURL { get; set; }
        /// <summary>
        /// Base URL of the service's page text method.
        /// </summary>
        public string ApiTextBaseURL { get; set; }

        /// <summary>
        /// Folder where all downloaded items are stored.
        /// </summary>
        public string DownloadsFolder { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [is download all page text during sync].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is download all page text during sync]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloadAllPageTextDuringSync { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [is download all archive page text during sync].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is download all archive page text during sync]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDownloadAllArchivePageTextDuringSync { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether timer based sync is enabled
        /// </summary>
        public bool IsEnableAutoSync { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether documents are downloadec automatically or not
        /// </summary>
        public bool IsAutoSyncDownloadsItems { get; set; }

        /// <summary>
        /// Gets or sets auto sync period in minutes.
        /// </summary>
        public int AutoSyncPeriodMinutes { get; set; }

        /// <summary>
        /// Read it later user account
        /// </summary>
        public User rilUser { get; set; }
        /// <summary>
        /// Facebook user account
        /// </summary>
        public User facebookUser { get; set; }
        /// <summary>
        /// Twitter user account
        /// </summary>
        public User twitterUser { get; set; }
        /// <summary>
        /// Email greeting message
        /// </summary>
        public string emailGreetingMessage { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LateReaderSettings"/> class.
        /// </summary>
        public LateReaderSettings() {
            // initialize default values
            this.ScrollingType = ScrollingTypeType.KINETIC_SCROLLING;
            this.KineticScrollingSpeed = 1.0f;
            // A small deceleration per step, so kinetic scrolling slows down gradually.
            this.KineticScrollingDeceleration = 0.0004f;

            this.FontSize = org.hs.ui.html.FontSizeType.NORMAL;

            this.DayFontColor = "#000000";
            this.DayBgColor = "#F0F4F0";
            this.NightFontColor = "#C0FCB8";
            this.NightBgColor = "#000000";
            this.IsDayColorsUsed = true;

            this.ApiBaseURL = "https://lb.readitlater.com/v2/";
            this.ApiTextBaseURL = "https://text.readitlaterlist.com/v2/";

            // Null leaves the downloads folder unset until the user chooses one.
            this.DownloadsFolder = null;
            this.IsDownloadAllPageTextDuringSync = false;
            this.IsDownloadAllArchivePageTextDuringSync = false;
            this.IsEnableAutoSync = false;
            this.IsAutoSyncDownloadsItems = false;
            // 360 minutes means an auto sync every six hours when auto sync is enabled.
            this.AutoSyncPeriodMinutes = 360;

            this.rilUser = null;
            this.facebookUser = null;
            this.twitterUser = null;

            this.emailGreetingMessage = null;
        }

        /// <summary>
        /// Construct from the late reader folder (used for restoring/saving)
        /// </summary>
        public static LateReaderSettings LoadFromFolder(string lateReaderFolder) {
            string settingsFile = System.IO.Path.Combine(lateReaderFolder, SETTINGS_FILE_NAME);
            LateReaderSettings settings;

            // With no settings file yet, the constructor defaults are used; the file is written
            // only by Save.
            if(!System.IO.File.Exists(settingsFile)) {
                settings = new LateReaderSettings();
            } else {
                System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(LateReaderSettings));
                System.IO.TextReader reader = new System.IO.StreamReader(settingsFile);
                System.Xml.XmlReaderSettings xmlSettings = new System.Xml.XmlReaderSettings();
                // DTD processing is refused while reading the settings file.
                xmlSettings.ProhibitDtd = true;
                System.Xml.XmlReader xmlReader = System.Xml.XmlReader.Create(reader, xmlSettings);
                try {
                    settings = (LateReaderSettings)ser.Deserialize(xmlReader);
                } finally {
                    xmlReader.Close();
                    reader.Close();
                }
            }
            // The folder is not serialized with the settings, so it is set after loading; Save
            // depends on it being set.
            settings.lateReaderFolder = lateReaderFolder;
            return settings;
        }

        /// <summary>Serialize this object to the settings file</summary>
        public void Save() {
            string settingsFile = System.IO.Path.Combine(this.lateReaderFolder, SETTINGS_FILE_NAME);
            System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(typeof(LateReaderSettings));
            // StreamWriter overwrites any existing settings file.
            System.IO.TextWriter writer = new System.IO.StreamWriter(settingsFile);

            ser.Serialize(writer, this);
            writer.Close();
        }

        #region Colors

        /// <summary>
        /// Converts a System.Drawing.Color to its hex form.
        /// </summary>
        /// <param name="color">The color.</param>
        /// <returns>Hex form of this color</returns>
        public static string ColorToHex(System.Drawing.Color color) {
            // Each channel becomes two uppercase hex digits; for example R=240, G=244, B=240 gives
            // "#F0F4F0". Alpha is dropped.
            return "#" + ToHex(color.R) + ToHex(color.G) + ToHex(color.B);
        }

        private static string ToHex(int value) {
            return string.Format("{0:X2}", value);
        }

        /// <summary>
        /// Converts a hex color value to a System.Drawing.Color value..
        /// </summary>
        /// <param name="hexColor">The hex color. i.e #000000</param>
        /// <returns>A System.Drawing.Color value.</returns>
        public static System.Drawing.Color HexToColor(string hexColor) {

            // Every '#' is removed, not only a leading one.
            if(hexColor.IndexOf('#') != -1) {
                hexColor = hexColor.Replace("#", "");
            }

            int red = 0, green = 0, blue = 0;

            // Only 6 or 3 digit forms are read; any other length gives black, and non-hex digits
            // make int.Parse throw.
            if(hexColor.Length == 6) {
                red = int.Parse(hexColor.Substring(0, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                green = int.Parse(hexColor.Substring(2, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
                blue = int.Parse(hexColor.Substring(4, 2), System.Globalization.NumberStyles.AllowHexSpecifier);
            } else if(hexColor.Length == 3) {
                // Short form doubles each digit, so "F0A" becomes FF, 00, AA.
                red = int.Parse(hexColor[0].ToString() + hexColor[0].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                green = int.Parse(hexColor[1].ToString() + hexColor[1].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
                blue = int.Parse(hexColor[2].ToString() + hexColor[2].ToString(), System.Globalization.NumberStyles.AllowHexSpecifier);
            }

            return System.Drawing.Color.FromArgb(red, green, blue);
        }

        #endregion

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone() {
            // Shallow copy: the clone shares the same User account objects with the original.
            return this.MemberwiseClone();
        }

        /// <summary>
        /// Gets the currently active font color.
        /// </summary>
        /// <returns>Font color currently in use</returns>
        public System.Drawing.Color GetActiveFontColor() {
            // Day or night colour pair is chosen by IsDayColorsUsed; a null colour string makes
            // HexToColor throw.
            string hexColor = this.IsDayColorsUsed ? this.DayFontColor : this.NightFontColor;
            return HexToColor(hexColor);
        }

        /// <summary>
        /// Gets the currently active bg color.
        /// </summary>
        /// <returns>Background color currently in use</returns>
        public System.Drawing.Color GetActiveBgColor() {
            string hexColor = this.IsDayColorsUsed ? this.DayBgColor : this.NightBgColor;
            return HexToColor(hexColor);
        }
    }
}
