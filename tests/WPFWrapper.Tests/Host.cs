using System;
using System.Reflection;
using System.Runtime.InteropServices;
using NativeHost;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace WPFWrapper.Tests
{
    public delegate void PointerSlot(IntPtr self, IntPtr arg);
    public delegate void VoidSlot(IntPtr self);
    public delegate IntPtr PointerResult(IntPtr self);
    public delegate IntPtr IndexResult(IntPtr self, int index);
    public delegate int IntResult(IntPtr self);
    public delegate double DoubleResult(IntPtr self);
    public delegate byte ByteResult(IntPtr self);

    /// <summary>
    /// The host's side of the tests: its memory functions, installed first as the host does.
    /// </summary>
    internal static unsafe class Host
    {
        private static readonly HostObject memory = HostObject.MemoryFunctions();

        public static void Start()
        {
            WrapperModule.InitializeMemoryFunctions((WPFMemory.MemoryFunctions*)memory.Table);
        }

        /// <summary>
        /// Raises an event of a stand-in control as the control itself would.
        /// </summary>
        public static void Raise(object control, Type declaring, string name, object arg)
        {
            Delegate handlers = (Delegate)declaring.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
            handlers?.DynamicInvoke(control, arg);
        }
    }
}
