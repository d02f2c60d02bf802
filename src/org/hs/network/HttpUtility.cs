namespace org.hs.network
{
    /// <summary>
    /// URL and HTML encoding helpers, handed on to the framework's own.
    /// </summary>
    public class HttpUtility
    {
        /// <summary>
        /// Encodes a query value, every non-ASCII character as %uXXXX.
        /// </summary>
        public static string UrlEncodeUnicode(string s)
        {
            return System.Web.HttpUtility.UrlEncodeUnicode(s);
        }

        /// <summary>
        /// Decodes named and numeric HTML entities.
        /// </summary>
        public static string HtmlDecode(string s)
        {
            return System.Net.WebUtility.HtmlDecode(s);
        }
    }
}
