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
    /// Raw pointer to the native listener; the managed side neither owns nor frees it, so the
    /// native object must outlive this listener.
    /// </summary>
    private GSDiagnosticsListener* mGSDiagnosticsListener;
    
    public GSTraceListener(GSDiagnosticsListener* diagnosticsListener)
    {
        mGSDiagnosticsListener = diagnosticsListener;
    }
}

}
