using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFPopup
{
    /// <summary>
    /// Argument block of the popup mouse callbacks: double x at 0, double y at 8, int button at 16.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct MouseEventArg
    {
        private long storage;
    }
}
