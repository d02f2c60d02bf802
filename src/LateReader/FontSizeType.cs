/*
 * Five font size steps whose values rise by one, from TINY (0) to HUGE (4).
 */
using Htmlparser;
using Htmlparser.Sharp;
using StedySoft.SenseSDK.DrawingCE;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace LateReader
{
    public enum FontSizeType
    {
        TINY = 0,
        SMALL = 1,
        NORMAL = 2,
        LARGE = 3,
        HUGE = 4
    }
}
