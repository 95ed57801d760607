/*
 * Forwards trace output to a native diagnostics listener. Write and WriteLine copy the message
 * into a native UTF-16 string, then call the first or second function pointer in the table stored
 * at the start of the native object, passing the object itself first.
 */
using System;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr.interop;
using System.Diagnostics;
using System.Windows.Interop;
using System.Windows;

namespace WPFDiagnostics
{
///////////////////////////////////////////////////////////////////////
///
/// Strucure for transfering data from native GSDiagnostics struct to 
/// managed GSTraceListener class.
///


unsafe partial class GSTraceListener: TraceListener
{
    /// <summary>
    /// Must point to a live native listener for as long as trace output can reach this object.
    /// </summary>
    private GSDiagnosticsListener* mGSDiagnosticsListener;
    
    public GSTraceListener(GSDiagnosticsListener* diagnosticsListener)
    {
        mGSDiagnosticsListener = diagnosticsListener;
    }

    /// <summary>
    /// Slot 0 of the native listener.
    /// </summary>
    public override void Write(string message)
    {
        // Disposing the context at the end of the block frees the copied string, so the pointer is
        // valid only during the native call.
        using (marshal_context context = new marshal_context())
        {
            ((delegate* unmanaged[Cdecl]<GSDiagnosticsListener*, ushort*, void>)(*(IntPtr**)mGSDiagnosticsListener)[0])(mGSDiagnosticsListener, context.marshal_as(message));
        }
    }

    /// <summary>
    /// Slot 1 of the native listener.
    /// </summary>
    public override void WriteLine(string message)
    {
        using (marshal_context context = new marshal_context())
        {
            ((delegate* unmanaged[Cdecl]<GSDiagnosticsListener*, ushort*, void>)(*(IntPtr**)mGSDiagnosticsListener)[1])(mGSDiagnosticsListener, context.marshal_as(message));
        }
    }
}

}
