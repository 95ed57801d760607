using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace msclr.interop
{
	partial class AnsiStringHolder
	{
		// assumes _from_object is not pinned
		public unsafe AnsiStringHolder(sbyte** _to_object, System.String _from_object) {
			// A NUL-terminated ANSI copy on the unmanaged heap, valid until this holder is disposed
			// or finalized.
			_ptr = (sbyte*)Marshal.StringToHGlobalAnsi(_from_object).ToPointer();
			*_to_object = _ptr;
		}

		// finalizer
		~AnsiStringHolder() {
			Dispose(false);
		}

		private unsafe void FreeHandle() {
			if(_ptr != null) {Marshal.FreeHGlobal(new IntPtr(_ptr)); _ptr = null;}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			FreeHandle();
		}
	}
}
