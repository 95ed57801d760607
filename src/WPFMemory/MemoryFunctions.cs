using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFMemory
{
    /// <summary>
    /// The host's memory functions, a plain table: word 0 allocate(long size) -> void*, word 1
    /// free(void* block). The wrapper takes its own native blocks from it.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct MemoryFunctions
    {
        private long storage;
    }
}
