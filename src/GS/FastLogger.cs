/*
 * Opaque 208-byte native type containing a nested 1064-byte native type; layout attributes set
 * both sizes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace GS
{
    [StructLayout(LayoutKind.Sequential, Size = 0xd0)]
    [NativeCppClass]
    internal struct FastLogger
    {
        private long storage;

        [StructLayout(LayoutKind.Sequential, Size = 0x428)]
        [NativeCppClass]
        [CLSCompliant(false)]
        public struct LogComposer
        {
            private long storage;
        }
    }
}
