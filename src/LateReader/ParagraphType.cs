/*
 * Three paragraph kinds: NORMAL (0), HEADER (1) and PRE (2).
 */
using Htmlparser;
using Htmlparser.Sharp;
using StedySoft.SenseSDK.DrawingCE;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace LateReader
{
    public enum ParagraphType
    {
        NORMAL = 0,
        HEADER = 1,
        PRE = 2
    }
}
