using System;
using System.Collections.Generic;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;

namespace msclr.interop
{
/////////////////////////////////////////////////////////////////////
///
/// Class context_node_base
///

class context_node_base {

		public context_node_base() {}
		public static bool _Needs_Context = true;
	}
//////////////////////////////////////////////////////////////////////

	///
	/// Class marshal_context
	///

	class marshal_context : IDisposable
	{
		// internal representation of clean up list - you really shouldn't need to touch
		// this except in a marshal_as call, which will be defined to add its return value 
		// into this list for later cleanup
		internal readonly System.Collections.Generic.LinkedList<Object> _clean_up_list = new System.Collections.Generic.LinkedList<Object>();

		// constructs marshal_context
		public marshal_context(){}

		// clean up memory for nodes in the list
		private void CleanUpNodes() {
			// Walks every node once; entries that are not IDisposable are skipped, and the list is
			// not cleared, so a second Dispose disposes the same nodes again.
			System.Collections.Generic.LinkedList<Object>.Enumerator enumerator = _clean_up_list.GetEnumerator();
			if(enumerator.MoveNext()) {
				do {
					IDisposable dispose = enumerator.Current as IDisposable;
					if(dispose != null) dispose.Dispose();
				} while(enumerator.MoveNext());
			}
		}

		/// <summary>
		/// Nodes are cleaned up only on explicit Dispose; there is no finalizer, so an undisposed
		/// context leaves its holders to their own finalizers.
		/// </summary>
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			if(disposing) {
				CleanUpNodes();
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		// marshal_as to a native UTF-16 string: the copy lives until this context is disposed
		public unsafe ushort* marshal_as(System.String _from_object) {
			ushort* _to_object;
			_clean_up_list.AddLast(new UnicodeStringHolder(&_to_object, _from_object));
			return _to_object;
		}
	}
// END: marshal_context

	class UnicodeStringHolder: context_node_base, IDisposable
	{
		// assumes _from_object is not pinned
		public unsafe UnicodeStringHolder(ushort** _to_object, System.String _from_object) {
			// Allocates a NUL-terminated UTF-16 copy on the unmanaged heap; the caller's pointer
			// stays valid only until this holder is disposed or finalized.
			_ip = Marshal.StringToHGlobalUni(_from_object);
*_to_object = (ushort*)_ip.ToPointer();
		}

		// finalizer
		~UnicodeStringHolder() {
			// The finalizer also frees the buffer, so native memory is reclaimed even if Dispose
			// is never called.
			Dispose(false);
		}

		private void FreeHandle() {
			if(_ip != IntPtr.Zero) {Marshal.FreeHGlobal(_ip); _ip = IntPtr.Zero;}
		}

		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
			FreeHandle();
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private IntPtr _ip;
	}

	///
	/// Class AnsiStringHolder
	///

	partial class AnsiStringHolder: context_node_base, IDisposable
	{
		private unsafe sbyte* _ptr;

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}

}
