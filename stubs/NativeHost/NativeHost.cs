// Stand-in for the native desktop host, which can't be had: it builds in unmanaged memory the
// native objects that the host hands to the wrapper. Compiled into the tests and the example.
using System;
using System.Runtime.InteropServices;

namespace NativeHost
{
    public delegate IntPtr AllocateFunction(long size);

    public delegate void FreeFunction(IntPtr block);

    /// <summary>
    /// A native object: word 0 points at a table with one function pointer per slot delegate (no
    /// table without slots), the other words start zeroed. The delegates live as long as it does.
    /// </summary>
    public sealed unsafe class HostObject : IDisposable
    {
        private readonly Delegate[] slots;

        public HostObject(int words, params Delegate[] slots)
        {
            this.slots = slots;
            Address = Marshal.AllocHGlobal(8 * Math.Max(words, 1));
            for (int i = 0; i < Math.Max(words, 1); i++)
            {
                ((long*)Address)[i] = 0;
            }
            if (slots.Length > 0)
            {
                Table = Marshal.AllocHGlobal(IntPtr.Size * slots.Length);
                for (int i = 0; i < slots.Length; i++)
                {
                    ((IntPtr*)Table)[i] = Marshal.GetFunctionPointerForDelegate(slots[i]);
                }
                *(IntPtr*)Address = Table;
            }
        }

        public IntPtr Address { get; private set; }

        public IntPtr Table { get; private set; }

        /// <summary>
        /// A plain table of the host's memory functions: word 0 allocate, word 1 free.
        /// </summary>
        public static HostObject MemoryFunctions()
        {
            return new HostObject(1, new AllocateFunction(size => Marshal.AllocHGlobal(new IntPtr(size))), new FreeFunction(Marshal.FreeHGlobal));
        }

        public void Dispose()
        {
            Marshal.FreeHGlobal(Address);
            if (Table != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(Table);
            }
            Address = Table = IntPtr.Zero;
            GC.KeepAlive(slots);
        }
    }
}
