namespace org.hs.ui.html
{
    public enum ParagraphType
    {
        NORMAL = 0,
        HEADER = 1,
        PRE = 2
    }

    /// <summary>
    /// Value minus 2 gives the size step, e.g. HUGE 4 gives +2.
    /// </summary>
    public enum FontSizeType
    {
        /// <summary>
        /// size -2
        /// </summary>
        TINY = 0,

        /// <summary>
        /// size -1
        /// </summary>
        SMALL = 1,

        /// <summary>
        /// size normal
        /// </summary>
        NORMAL = 2,

        /// <summary>
        /// size +1
        /// </summary>
        LARGE = 3,

        /// <summary>
        /// size +2
        /// </summary>
        HUGE = 4
    }
}
