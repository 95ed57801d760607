using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFText
{
    /// <summary>
    /// Host object: slots 0 int GetRunCount(), 1 IRun* GetRun(int index), 2 int GetTabCount(), 3
    /// ITab* GetTab(int index).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct IParagraph
    {
        private long storage;
    }
}
