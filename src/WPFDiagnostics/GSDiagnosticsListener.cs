using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFDiagnostics
{
    /// <summary>
    /// Host object: word 0 points at its slot table, 0 Write(ushort* text), 1 WriteLine(ushort*
    /// text).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct GSDiagnosticsListener
    {
        private long storage;
    }
}
