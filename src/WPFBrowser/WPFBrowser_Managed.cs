using System;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr.interop;
using System.Windows.Interop;
using System.Windows.Input;
using System.Windows;
using msclr;
using System.Reflection;
using System.IO;

namespace WPFBrowser
{
/////////////////////////////////////////////////////////////////////
///
/// Initialization for CefSharp subprocess
///

#region CEF.Sharp Subprocess initialization

partial class AssemblyResolver
{
    public AssemblyResolver()
	{}

    /// <summary>
    /// The folder CEF beside the wrapper's own assembly file.
    /// </summary>
    private static String GetCefPath()
    {
        return System.IO.Path.Combine(System.IO.Path.GetDirectoryName(typeof(AssemblyResolver).Assembly.Location), "CEF");
    }

    public static Assembly MyResolveEventHandler(Object sender, ResolveEventArgs args)
    {
        String requestedName = args.Name;
        if (requestedName.Contains(".resources"))
        {
            return null;
        }
        AppDomain domain = AppDomain.CurrentDomain;
        for (int index = 0; index < domain.GetAssemblies().Length; index++)
        {
            Assembly loaded = domain.GetAssemblies()[index];
            if (loaded != null)
            {
                if (loaded.FullName == args.Name)
                {
                    return loaded;
                }
            }
        }
        String assemblyName = args.Name.Split(new char[] { ',' })[0];
        String assemblyPath = System.IO.Path.Combine(GetCefPath(), assemblyName + ".dll");
        try
        {
            return Assembly.LoadFrom(assemblyPath);
        }
        catch (Exception)
        {
            return null;
        }
    }
}


#endregion

//////////////////////////////////////////////////////////////////////



/////////////////////////////////////////////////////////////////////

///
/// Marshaling functionality
///

/*#####################################################################
#   Marshals a JSValue struct from the native C++ code to a C++/CLI   #
#   managed object and back.                                          #
#                                                                     #
#   Name: JSValue                                                     #
#                                                                     #
#   Description:                                                      #
#   This class wraps a DG_EmbeddedWPFControls.JSValue struct, which   #
#   comes from the managed C# code of the CEF WPF project. This       #
#   wrapper can be used to pass the value returned by the C# code     #
#   back to native C++.                                               #
#####################################################################*/


#region JSValue Marshaling

class JSValue
{
	public DG_EmbeddedWPFControls.JSValue jsVal = new DG_EmbeddedWPFControls.JSValue();

    public JSValue(JSValue source) 
    {
	    jsVal = source.jsVal;
    }

    public unsafe JSValue(ushort* stringValue) 
    {
	    jsVal.SetStringValue(new string((char*)stringValue));

    }

    public JSValue(double doubleValue) 
    {
	    jsVal.SetDoubleValue(doubleValue);

    }

    public JSValue(uint uintValue) 
    {

	    jsVal.SetUIntValue(uintValue);
    }

    public JSValue(int intValue)
    {
	    jsVal.SetIntValue(intValue);
    }

    public JSValue([MarshalAs(UnmanagedType.U1)] bool boolValue) 
    {
	    jsVal.SetBoolValue(boolValue);
    }

    public JSValue() {}

    public JSValue op_Assign(JSValue op) 
    {
	    if(this != op) jsVal=op.jsVal;
	    return this;
    }
            
    public DG_EmbeddedWPFControls.JSValue.ValueType GetValueType() 
    {
	    return this.jsVal.GetValueType();
    }

    public DG_EmbeddedWPFControls.JSValue GetObject()
    {
	    return jsVal;
    }

}
#endregion

//////////////////////////////////////////////////////////////////////



/////////////////////////////////////////////////////////////////////
///
/// Class BrowserHwndSource
///

class BrowserHwndSource: System.Windows.Interop.HwndSource
{
    public BrowserHwndSource(ref System.Windows.Interop.HwndSourceParameters parameters): base(parameters)
    {}

    public void FocusWrappedControl()
    {
        System.Windows.Input.TraversalRequest traversalRequest = new System.Windows.Input.TraversalRequest(System.Windows.Input.FocusNavigationDirection.First);

        this.TabIntoCore(traversalRequest);
    }
}
//////////////////////////////////////////////////////////////////////



/////////////////////////////////////////////////////////////////////
///
/// Class BrowserEventHandler. This class is used as an event handler for
/// an embedded browser. 
///

unsafe partial class BrowserEventHandler
{
    private BrowserWrapper* parent;

    public BrowserHwndSource source;
    
    public DG_EmbeddedWPFControls.CEFSharpBrowser browser;

    
    public BrowserEventHandler(BrowserWrapper* wrapper)
    {
	    parent = wrapper;
	    DG_EmbeddedWPFControls.CEFSharpBrowser cefSharpBrowser = new DG_EmbeddedWPFControls.CEFSharpBrowser();
	    browser = cefSharpBrowser;
    	
    	
	    cefSharpBrowser.WPFBrowserOnAddressChanged += 
		    new System.EventHandler<System.String>(OnAddressChanged);
    	
	    cefSharpBrowser.WPFBrowserOnAddressWillChange +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnBeforeBrowseEventArg>(OnAddressWillChange);
		    
	    cefSharpBrowser.WPFBrowserOnLoadingStateChange += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnLoadingStateChangeArg>(OnLoadingStateChange);
	

	    cefSharpBrowser.WPFBrowserBeforeDownloading += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.BeforeDownloadEventArg>(BeforeDownload);
		    
	    cefSharpBrowser.WPFBrowserOnDownloading += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.DownloadEventArg>(OnDownloading);
    

	    cefSharpBrowser.WPFOnPreKeyEvent += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnPreKeyEventArg>(OnPreKeyEvent);
    	
    	
	    cefSharpBrowser.WPFOnKeyEvent += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnKeyEventArg>(OnKeyEvent);

	    cefSharpBrowser.WPFBrowserContentHeightChanged +=
		    new System.EventHandler<int>(OnContentHeightChanged);

	    cefSharpBrowser.WPFBrowserOnFinalFind +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnFinalfindArg>(OnFinalFind);

	    cefSharpBrowser.WPFBrowserHTMLSourceLoaded +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnHTMLSourceLoadedArg>(OnHTMLSourceLoaded);


	    cefSharpBrowser.WPFBrowserOnLoadError +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnLoadErrorArg>(OnLoadError);

        cefSharpBrowser.WPFBrowserOnDragEnter +=
            new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnDragEnterArg>(OnDragEnter);

            
    }

    public void SetDestroyedStatus()
    {
	    this.browser.Destroy();
	    browser = null;
	    parent= null;
	    source = null;
    }
}
//////////////////////////////////////////////////////////////////////



}    // namespace WPFBrowser
