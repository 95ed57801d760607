using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GS
{
    /// <summary>
    /// Native string; word 0 points at its NUL-terminated UTF-16 text (read by
    /// WrapperModule.ConvertUniString).
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct UniString
    {
        private long storage;
    }
}
