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
	    jsVal = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = source.jsVal;
    }

    public unsafe JSValue(ushort* stringValue) 
    {
	    jsVal = new DG_EmbeddedWPFControls.JSValue();	
	    DG_EmbeddedWPFControls.JSValue jsValue = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = jsValue;
	    jsValue.SetStringValue(new string((char*)stringValue));

    }

    public JSValue(double doubleValue) 
    {
	    jsVal = new DG_EmbeddedWPFControls.JSValue();
	    DG_EmbeddedWPFControls.JSValue jsValue = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = jsValue;
	    jsValue.SetDoubleValue(doubleValue);

    }

    public JSValue(uint uintValue) 
    {

	    jsVal = new DG_EmbeddedWPFControls.JSValue();
	    DG_EmbeddedWPFControls.JSValue jsValue = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = jsValue;
	    jsValue.SetUIntValue(uintValue);
    }

    public JSValue(int intValue)
    {
	    jsVal = new DG_EmbeddedWPFControls.JSValue();
	    DG_EmbeddedWPFControls.JSValue jsValue = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = jsValue;
	    jsValue.SetIntValue(intValue);
    }

    public JSValue([MarshalAs(UnmanagedType.U1)] bool boolValue) 
    {
	    jsVal = new DG_EmbeddedWPFControls.JSValue();
	    DG_EmbeddedWPFControls.JSValue jsValue = new DG_EmbeddedWPFControls.JSValue();
	    jsVal = jsValue;
	    jsValue.SetBoolValue(boolValue);
    }

    public JSValue() {}

    public JSValue op_Assign(JSValue op) 
    {
	    if((object)this != (object)op) jsVal=op.jsVal;
	    return this;
    }
            
    public DG_EmbeddedWPFControls.JSValue.ValueType GetValueType() 
    {
	    DG_EmbeddedWPFControls.JSValue.ValueType retValue;
	    retValue = this.jsVal.GetValueType();
	    return retValue;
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
	    parent = null;
	    source = null;
	    browser = null;
    	
	    parent = wrapper;
	    DG_EmbeddedWPFControls.CEFSharpBrowser cefSharpBrowser = new DG_EmbeddedWPFControls.CEFSharpBrowser();
	    browser = cefSharpBrowser;
    	
    	
	    cefSharpBrowser.WPFBrowserOnAddressChanged += 
		    new System.EventHandler<System.String>(OnAddressChanged);
    	
	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserOnAddressWillChange +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnBeforeBrowseEventArg>(OnAddressWillChange);
		    
	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserOnLoadingStateChange += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnLoadingStateChangeArg>(OnLoadingStateChange);
	

	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserBeforeDownloading += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.BeforeDownloadEventArg>(BeforeDownload);
		    
	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserOnDownloading += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.DownloadEventArg>(OnDownloading);
    

	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFOnPreKeyEvent += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnPreKeyEventArg>(OnPreKeyEvent);
    	
    	
	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFOnKeyEvent += 
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnKeyEventArg>(OnKeyEvent);

	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserContentHeightChanged +=
		    new System.EventHandler<int>(OnContentHeightChanged);

	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserOnFinalFind +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnFinalfindArg>(OnFinalFind);

	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserHTMLSourceLoaded +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnHTMLSourceLoadedArg>(OnHTMLSourceLoaded);


	    cefSharpBrowser = browser;
	    cefSharpBrowser.WPFBrowserOnLoadError +=
		    new System.EventHandler<DG_EmbeddedWPFControls.CEFSharpBrowser.OnLoadErrorArg>(OnLoadError);

        cefSharpBrowser = browser;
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
