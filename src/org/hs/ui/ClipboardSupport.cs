/*
 * Wraps the Windows CE clipboard functions in Coredll.dll to store and read Unicode text.
 * SetClipboardText copies the string into a LocalAlloc block and hands that block to
 * SetClipboardData, while GetClipboardText copies the clipboard's Unicode block into a managed
 * string. Both open the clipboard with no owner window and close it before returning.
 */
using System;

using System.Runtime.InteropServices;

namespace org.hs.ui
{
    public class ClipboardSupport
    {
        /// <summary>
        /// Lets callers pass the MemoryAllocFlags enum; the value is cast to int for the native
        /// LocalAlloc.
        /// </summary>
        private static IntPtr LocalAlloc(MemoryAllocFlags uFlags, int uBytes)
        {
            return LocalAllocCE((int)uFlags, uBytes);
        }

        /// <summary>
        /// Allocates two bytes per UTF-16 char plus one char for the terminator, so "word" needs (4
        /// + 1) * 2 = 10 bytes. Marshal.Copy writes only the 4 chars, and ZeroInit leaves the last
        /// two bytes zero, which gives the null terminator.
        /// </summary>
        private static IntPtr StringToPointer(string val)
        {
            // if null return a null pointer
            if (val == null)
                return IntPtr.Zero;

            // allocate memory for the string
            IntPtr ptr = LocalAlloc(
                            MemoryAllocFlags.ZeroInit,
                            (val.Length + 1) * 2);

            // A zero pointer means the allocation failed; it becomes an OutOfMemoryException
            // before anything is written.
            if (ptr == IntPtr.Zero)
                throw new OutOfMemoryException();

            // convert the string to a LPTSTR
            System.Runtime.InteropServices.Marshal.Copy(
                val.ToCharArray(), 0, ptr, val.Length);

            // return the pointer
            return ptr;
        }


        #region Copy and Paste

        /// <summary>
        /// Sets the clipboard text.
        /// </summary>
        /// <param name="text">The text.</param>
        public static void SetClipboardText(string text)
        {
		    IntPtr memPtr = IntPtr.Zero;
		    IntPtr hWnd = IntPtr.Zero;

		    // The clipboard must be open before EmptyClipboard and SetClipboardData. The text
		    // block is built before the clipboard is emptied, and after SetClipboardData this code
		    // does not free that block.
		    OpenClipboard(hWnd);
		    memPtr = StringToPointer(text);
		    EmptyClipboard();
		    SetClipboardData((uint)ClipboardFormats.UnicodeText, memPtr);
		    CloseClipboard();
        }

        /// <summary>
        /// Reveals the clipboard text.
        /// </summary>
        /// <returns></returns>
        public static string GetClipboardText()
        {
		    IntPtr hWnd = IntPtr.Zero;
		    OpenClipboard(hWnd);

		    // The pointer refers to the clipboard's own memory, so the string is copied out before
		    // CloseClipboard. If no Unicode text is present, the pointer is zero and
		    // PtrToStringUni returns null.
		    IntPtr ptr = GetClipboardData((uint)ClipboardFormats.UnicodeText);
		    string retVal = Marshal.PtrToStringUni(ptr);

		    CloseClipboard();
		    return retVal;
        }

        /// <summary>
        /// Determines whether [is clipboard text available].
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if [is clipboard text available]; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsClipboardTextAvailable()
        {
		    // Checks the format without opening the clipboard.
		    return IsClipboardFormatAvailable((uint)ClipboardFormats.UnicodeText);
        }

        #endregion


        #region Win32 interop

        [DllImport("Coredll.dll")]
        private static extern bool OpenClipboard(IntPtr hWndNewOwner);

        [DllImport("Coredll.dll")]
        private static extern bool CloseClipboard();

        [DllImport("Coredll.dll")]
        private static extern bool EmptyClipboard();

        [DllImport("Coredll.dll")]
        private static extern bool IsClipboardFormatAvailable(uint uFormat);

        [DllImport("Coredll.dll")]
        private static extern IntPtr GetClipboardData(uint uFormat);

        [DllImport("Coredll.dll")]
        private static extern IntPtr SetClipboardData(uint uFormat, IntPtr hMem);

        /// <summary>
        /// Imported under another managed name so the private wrapper above can keep the LocalAlloc
        /// name and take an enum. SetLastError lets Marshal.GetLastWin32Error report why an
        /// allocation failed.
        /// </summary>
        [DllImport("coredll", EntryPoint = "LocalAlloc", SetLastError = true)]
        private static extern IntPtr LocalAllocCE(int uFlags, int uBytes);

        #endregion
    }
}
