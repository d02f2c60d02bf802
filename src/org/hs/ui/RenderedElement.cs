/*
 * Clipboard format and memory allocation flag enums, plus an interface for elements that have
 * float bounds and draw themselves shifted by an integer offset.
 */
using System.Drawing;

namespace org.hs.ui
{
    internal enum ClipboardFormats : uint
    {
        Text = 1,
        Bitmap = 2,
        SymbolicLink = 4,
        Dif = 5,
        Tiff = 6,
        OemText = 7,
        Dib = 8,
        Palette = 9,
        PenData = 10,
        Riff = 11,
        WaveAudio = 12,
        UnicodeText = 13
    }

    public enum MemoryAllocFlags : uint
    {
        Fixed = 0,
        ZeroInit = 0x0040,
        /// <summary>
        /// Equals 0x0040, since Fixed is zero.
        /// </summary>
        LPtr = Fixed | ZeroInit
    }

    public interface RenderedElement
    {
        RectangleF Bounds { get; set; }

        void Draw(Graphics g, int xOffset, int yOffset);
    }
}
