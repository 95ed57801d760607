using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Argument block of OnDragEnter: word 0 ushort* url (the link or the file name), byte 8
    /// isFile.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct DragEnterArg
    {
        private long storage;
    }
}
