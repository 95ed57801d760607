/*
 * Links a native host with managed WPF controls through static entry points that take raw pointers
 * to host-side wrapper structs. Managed objects such as browser and popup handlers, table views,
 * nodes and cells are kept alive by GCHandles whose values are stored in words of those structs,
 * or in blocks from the host's allocator. Later calls read a word back to reach the object, and
 * the matching destroyed call frees the handle. Browser and popup events go the other way, through
 * Cdecl function pointers in a table that word 0 of the wrapper points at. SetMemoryFunctions must
 * run before anything that allocates: a browser, a table node, a cell or the default diagnostics
 * listener.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

internal static unsafe partial class WrapperModule
{
  #region Window messages

  private const int WM_SETFOCUS = 0x0007;
  private const int WM_KILLFOCUS = 0x0008;
  private const int WM_NCHITTEST = 0x0084;
  private const int WM_GETDLGCODE = 0x0087;
  private const int WM_DPICHANGED = 0x02E0;
  /// <summary>
  /// WindowProcHook returns this for WM_GETDLGCODE, so the hosted control asks for every key
  /// instead of letting dialog navigation take them.
  /// </summary>
  private const int DLGC_WANTALLKEYS = 0x0004;
  private const int HTCLIENT = 1;
  private const int WS_CHILD = 0x40000000;
  private const int WS_VISIBLE = 0x10000000;
  /// <summary>
  /// Private message codes that WindowProcHook sends synchronously to the parent window when the
  /// hosted child window gains or loses focus; the wParam and lParam are always zero.
  /// </summary>
  private const uint NotifyParentFocusGained = 0x8505;
  private const uint NotifyParentFocusLost = 0x8506;

  [DllImport("user32.dll", SetLastError = true)]
  internal static extern IntPtr GetParent(IntPtr hWnd);

  [DllImport("user32.dll", SetLastError = true)]
  internal static extern IntPtr SendMessageW(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

  #endregion // Window messages

  #region Dispatcher

  /// <summary>
  /// ComponentDispatcher keeps modal state per thread, so each push must be matched by
  /// PopModalDispatcher on the same thread.
  /// </summary>
  internal static void PushModalDispatcher()
  {
    ComponentDispatcher.PushModal();
  }

  internal static void PopModalDispatcher()
  {
    ComponentDispatcher.PopModal();
  }

  /// <summary>
  /// Lets WPF code that listens for ComponentDispatcher idle run when the host's own loop has
  /// nothing to do.
  /// </summary>
  internal static void RaiseIdleDispatcher()
  {
    ComponentDispatcher.RaiseIdle();
  }

  /// <summary>
  /// Added to every browser HwndSource by OnBrowserCreated. Three messages are claimed.
  /// WM_GETDLGCODE wants all keys. WM_NCHITTEST makes the whole window client area. WM_DPICHANGED
  /// is marked handled with a zero result, so WPF's own handling of it does not run. The focus
  /// messages are not marked handled: the parent is told first, and WPF still processes them.
  /// </summary>
  internal static IntPtr WindowProcHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
  {
    if (msg == WM_GETDLGCODE)
    {
      handled = true;
      return new IntPtr(DLGC_WANTALLKEYS);
    }
    if (msg == WM_NCHITTEST)
    {
      handled = true;
      return new IntPtr(HTCLIENT);
    }
    if (msg == WM_KILLFOCUS)
    {
      // The notification goes to whatever GetParent returns for the hosted window, which is the
      // parent passed to OnBrowserCreated.
      SendMessageW(GetParent(hwnd), NotifyParentFocusLost, IntPtr.Zero, IntPtr.Zero);
    }
    else if (msg == WM_SETFOCUS)
    {
      SendMessageW(GetParent(hwnd), NotifyParentFocusGained, IntPtr.Zero, IntPtr.Zero);
    }
    else if (msg == WM_DPICHANGED)
    {
      handled = true;
    }
    return IntPtr.Zero;
  }

  #endregion // Dispatcher

  #region Browser

  /// <summary>
  /// Guards CEF start and stop so that InitCEF runs once per successful start and ShutdownCEF runs
  /// only after a successful start.
  /// </summary>
  private static bool cefInitialized;

  /// <summary>
  /// Each call adds another subscription, so this should run once per AppDomain.
  /// </summary>
  internal static void RegisterAssemblyResolver()
  {
    AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(WPFBrowser.AssemblyResolver.MyResolveEventHandler);
  }

  internal static void InitializeCef(ushort* cacheFolderPath, int dbPort, bool multithreadedMessageLoop, bool hasOwnEventHandling, bool disableDispatching)
  {
    // The flag is set only after InitCEF succeeds, so a failed start can be tried again. The
    // exception is only written to the console.
    if (!cefInitialized)
    {
      try
      {
        // cacheFolderPath is read as a null-terminated UTF-16 string.
        DG_EmbeddedWPFControls.CEFSharpBrowser.InitCEF(new string((char*)cacheFolderPath), dbPort, multithreadedMessageLoop, hasOwnEventHandling, disableDispatching);
        cefInitialized = true;
      }
      catch (Exception e)
      {
        Console.WriteLine(e.Message);
      }
    }
  }

  internal static void ShutdownCef()
  {
    if (cefInitialized)
    {
      // The flag is cleared before ShutdownCEF runs. If that call throws, a later ShutdownCef does
      // nothing, and InitializeCef will call InitCEF again.
      cefInitialized = false;
      DG_EmbeddedWPFControls.CEFSharpBrowser.ShutdownCEF();
    }
  }

  /// <summary>
  /// Passed straight through; the host calls it from its own loop.
  /// </summary>
  internal static void DoCefMessageLoopWork()
  {
    DG_EmbeddedWPFControls.CEFSharpBrowser.DoMessageLoopWork();
  }

  /// <summary>
  /// A JS value wrapper is its 8-byte handle in word 0.
  /// </summary>
  internal static void InitializeJsValue(long handle, WPFBrowser.JSValueWrapper* value)
  {
    *(long*)value = handle;
  }

  /// <summary>
  /// The array's first 8 bytes are copied into the value, so the value and the array share one
  /// handle; ConvertObjectValue does the same for objects.
  /// </summary>
  internal static void ConvertArrayValue(WPFBrowser.JSValueWrapper* value, WPFBrowser.JSArrayWrapper* arrayValue)
  {
    InitializeJsValue(*(long*)arrayValue, value);
  }

  internal static void ConvertObjectValue(WPFBrowser.JSValueWrapper* value, WPFBrowser.JSObjectWrapper* objectValue)
  {
    InitializeJsValue(*(long*)objectValue, value);
  }

  /// <summary>
  /// Word 1 of the browser wrapper becomes a BrowserImpl holding the handle of the new
  /// BrowserEventHandler, whose browser is hosted in a visible child window of parent.
  /// </summary>
  internal static void OnBrowserCreated(WPFBrowser.BrowserWrapper* browser, HWND__* parent)
  {
    // The handler is made first because its handle is what the new BrowserImpl block stores.
    WPFBrowser.BrowserEventHandler handler = new WPFBrowser.BrowserEventHandler(browser);
    ((long**)browser)[1] = StoreHandle((long*)Allocate(sizeof(WPFBrowser.BrowserImpl)), handler);
    // The block is allocated with the host's allocate function, so SetMemoryFunctions must already
    // have run.
    HwndSourceParameters parameters = new HwndSourceParameters("BrowserHwndSource");
    parameters.ParentWindow = new IntPtr(parent);
    // WS_CHILD embeds the HwndSource window inside parent, and WS_VISIBLE shows it at once without
    // a separate show call.
    parameters.WindowStyle = WS_CHILD | WS_VISIBLE;
    // The source is kept on the handler, because OnBrowserFocused and OnBrowserDestroyed reach it
    // only through the handle in word 1.
    handler.source = new WPFBrowser.BrowserHwndSource(ref parameters);
    handler.source.RootVisual = handler.browser;
    handler.source.AddHook(WindowProcHook);
  }

  /// <summary>
  /// Word 1 points at the BrowserImpl block, and its first 8 bytes hold the handler's GCHandle;
  /// hence the double dereference. This is valid only between OnBrowserCreated and
  /// OnBrowserDestroyed.
  /// </summary>
  internal static void OnBrowserFocused(WPFBrowser.BrowserWrapper* browser)
  {
    ((WPFBrowser.BrowserEventHandler)GCHandle.FromIntPtr(new IntPtr(*((long**)browser)[1])).Target).source.FocusWrappedControl();
  }

  internal static void OnBrowserDestroyed(WPFBrowser.BrowserWrapper* browser)
  {
    // The steps run in this order. The handle is freed to get the handler back. The handler is
    // marked destroyed before its source is disposed. The block goes back to the host's free
    // function. Word 1 is cleared last.
    long* impl = ((long**)browser)[1];
    WPFBrowser.BrowserEventHandler handler = (WPFBrowser.BrowserEventHandler)FreeHandle(impl);
    WPFBrowser.BrowserHwndSource source = handler.source;
    handler.SetDestroyedStatus();
    source.Dispose();
    Free(impl);
    ((long**)browser)[1] = null;
  }

  /// <summary>
  /// Word 0 of the browser wrapper points at a table of Cdecl callbacks: 0 address, 1 popup, 2
  /// loading state, 3 before download, 4 download update, 5 pre-key, 6 key, 7 pixel height, 8
  /// count, 9 title, 10 load error, 11 drag enter. Each On method calls its slot with the wrapper
  /// as first argument.
  /// </summary>
  internal static void OnBrowserAddressChanged(WPFBrowser.BrowserWrapper* browser, ushort* url)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, ushort*, void>)(*(IntPtr**)browser)[0])(browser, url);
  }

  internal static bool OnBrowserBeforePopup(WPFBrowser.BrowserWrapper* browser, ushort* url)
  {
    // Callbacks return a byte, and any nonzero value counts as true.
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, ushort*, byte>)(*(IntPtr**)browser)[1])(browser, url) != 0;
  }

  internal static void OnLoadingStateChanged(WPFBrowser.BrowserWrapper* browser, WPFBrowser.LoadingStateChangeArg* arg)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, WPFBrowser.LoadingStateChangeArg*, void>)(*(IntPtr**)browser)[2])(browser, arg);
  }

  internal static bool OnBeforeDownload(WPFBrowser.BrowserWrapper* browser, WPFBrowser.BeforeDownloadArg* arg)
  {
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, WPFBrowser.BeforeDownloadArg*, byte>)(*(IntPtr**)browser)[3])(browser, arg) != 0;
  }

  internal static bool OnDownloadUpdated(WPFBrowser.BrowserWrapper* browser, WPFBrowser.DownloadingArg* arg)
  {
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, WPFBrowser.DownloadingArg*, byte>)(*(IntPtr**)browser)[4])(browser, arg) != 0;
  }

  internal static bool OnPreKeyEvent(WPFBrowser.BrowserWrapper* browser, uint eventType, uint wKeyCode, uint modifiers, bool isSystemKey)
  {
    // The bool is passed as a byte of 1 or 0 to match the byte the callback takes.
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, uint, uint, uint, byte, byte>)(*(IntPtr**)browser)[5])(browser, eventType, wKeyCode, modifiers, (byte)(isSystemKey ? 1 : 0)) != 0;
  }

  internal static bool OnKeyEvent(WPFBrowser.BrowserWrapper* browser, uint eventType, uint wKeyCode, uint nativeKeyCode, uint modifiers, bool isSystemKey)
  {
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, uint, uint, uint, uint, byte, byte>)(*(IntPtr**)browser)[6])(browser, eventType, wKeyCode, nativeKeyCode, modifiers, (byte)(isSystemKey ? 1 : 0)) != 0;
  }

  internal static void OnBrowserPixelHeight(WPFBrowser.BrowserWrapper* browser, int pixelHeight)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, int, void>)(*(IntPtr**)browser)[7])(browser, pixelHeight);
  }

  internal static void OnBrowserCountChanged(WPFBrowser.BrowserWrapper* browser, int inCount, int ordinal)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, int, int, void>)(*(IntPtr**)browser)[8])(browser, inCount, ordinal);
  }

  internal static void OnBrowserTitleChanged(WPFBrowser.BrowserWrapper* browser, ushort* source, ushort* url)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, ushort*, ushort*, void>)(*(IntPtr**)browser)[9])(browser, source, url);
  }

  internal static void OnLoadError(WPFBrowser.BrowserWrapper* browser, int errorCode, ushort* url)
  {
    ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, int, ushort*, void>)(*(IntPtr**)browser)[10])(browser, errorCode, url);
  }

  internal static bool OnDragEnter(WPFBrowser.BrowserWrapper* browser, WPFBrowser.DragEnterArg* arg)
  {
    return ((delegate* unmanaged[Cdecl]<WPFBrowser.BrowserWrapper*, WPFBrowser.DragEnterArg*, byte>)(*(IntPtr**)browser)[11])(browser, arg) != 0;
  }

  internal static void OnJsBindCallback(WPFBrowser.BrowserWrapper* browser, WPFBrowser.JSBindCallbackArg* arg)
  {
  }

  #endregion // Browser

  #region Diagnostics

  /// <summary>
  /// A null listener is replaced by the wrapper's own default listener, which writes to standard
  /// error.
  /// </summary>
  internal static void SetTraceListener(WPFDiagnostics.GSDiagnosticsListener* diagnosticsListener)
  {
    if (diagnosticsListener == null)
    {
      diagnosticsListener = (WPFDiagnostics.GSDiagnosticsListener*)GetDefaultDiagnosticsListener();
    }
    // Clearing first removes every other listener, including the default one that Trace starts
    // with. After this call only the GSTraceListener receives output.
    Trace.Listeners.Clear();
    Trace.Listeners.Add(new WPFDiagnostics.GSTraceListener(diagnosticsListener));
  }

  internal static void ClearTraceListeners()
  {
    Trace.Listeners.Clear();
  }

  internal static void DebugAssertCondition(bool condition)
  {
    DG_Diagnostics.UnitTestOnly.DebugAssert(condition);
  }

  internal static void TraceAssertCondition(bool condition)
  {
    DG_Diagnostics.UnitTestOnly.TraceAssert(condition);
  }

  /// <summary>
  /// The memory functions are set first because SetTraceListener(null) builds the default listener
  /// with Allocate.
  /// </summary>
  internal static void InitializeMemoryFunctions(WPFMemory.MemoryFunctions* memoryFunctions)
  {
    SetMemoryFunctions(memoryFunctions);
    SetTraceListener(null);
  }

  internal static void ResetTraceListeners()
  {
    ClearTraceListeners();
  }

  private delegate void DiagnosticsSlot(WPFDiagnostics.GSDiagnosticsListener* listener, ushort* text);

  /// <summary>
  /// The delegates sit in static fields so they stay reachable while the native listener may call
  /// the function pointers made from them; a marshalled pointer alone does not keep its delegate
  /// alive.
  /// </summary>
  private static DiagnosticsSlot defaultWrite;

  private static DiagnosticsSlot defaultWriteLine;

  /// <summary>
  /// Built once by GetDefaultDiagnosticsListener, then reused by every SetTraceListener(null).
  /// </summary>
  private static void* defaultDiagnosticsListener;

  /// <summary>
  /// The wrapper's own listener, made once from the installed allocate function: word 0 points at
  /// words 1 and 2, its Write and WriteLine slots, which write to the standard error stream.
  /// </summary>
  private static void* GetDefaultDiagnosticsListener()
  {
    if (defaultDiagnosticsListener == null)
    {
      // The listener argument is ignored, and the text is read as a null-terminated UTF-16 string.
      defaultWrite = (listener, text) => Console.Error.Write(new string((char*)text));
      defaultWriteLine = (listener, text) => Console.Error.WriteLine(new string((char*)text));
      IntPtr* words = (IntPtr*)Allocate(3 * sizeof(IntPtr));
      // Word 0 points at the next word, so the block reads as an object whose first word points at
      // its own table of two slots.
      words[0] = (IntPtr)(words + 1);
      words[1] = Marshal.GetFunctionPointerForDelegate(defaultWrite);
      words[2] = Marshal.GetFunctionPointerForDelegate(defaultWriteLine);
      defaultDiagnosticsListener = words;
    }
    return defaultDiagnosticsListener;
  }

  #endregion // Diagnostics

  #region Memory

  /// <summary>
  /// A host table of two Cdecl pointers: slot 0 allocates a byte count given as a long, and slot 1
  /// frees a block. It stays null until SetMemoryFunctions, and Allocate and Free dereference it
  /// without a check.
  /// </summary>
  private static WPFMemory.MemoryFunctions* memoryFunctions;

  internal static void SetMemoryFunctions(WPFMemory.MemoryFunctions* functions)
  {
    memoryFunctions = functions;
  }

  private static void* Allocate(long size)
  {
    return ((delegate* unmanaged[Cdecl]<long, void*>)((IntPtr*)memoryFunctions)[0])(size);
  }

  private static void Free(void* block)
  {
    ((delegate* unmanaged[Cdecl]<void*, void>)((IntPtr*)memoryFunctions)[1])(block);
  }

  /// <summary>
  /// Makes word a handle word of target: its 8 bytes hold GCHandle.ToIntPtr of a new handle.
  /// </summary>
  private static long* StoreHandle(long* word, object target)
  {
    *word = GCHandle.ToIntPtr(GCHandle.Alloc(target)).ToInt64();
    // Returning the same pointer lets a caller allocate, fill and store the word in one
    // expression. GCHandle.Alloc makes a normal handle, which keeps target alive until FreeHandle.
    return word;
  }

  /// <summary>
  /// Frees the handle that word holds and clears the word; returns the handle's target.
  /// </summary>
  private static object FreeHandle(long* word)
  {
    // The word must hold a value from StoreHandle. A word that is already zero makes
    // GCHandle.FromIntPtr throw InvalidOperationException.
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*word));
    // Target is read before Free, because the handle can't be used after it is freed.
    object target = handle.Target;
    handle.Free();
    *word = 0;
    return target;
  }

  #endregion // Memory

  #region Popup

  /// <summary>
  /// Word 1 of the popup wrapper becomes the handle word of its new PopupEventHandler.
  /// </summary>
  internal static void OnPopupCreated(WPFPopup.PopupWrapper* popup)
  {
    // Adding 1 to a long pointer moves 8 bytes, so this is word 1. Word 0 stays the popup's
    // callback table.
    StoreHandle((long*)popup + 1, new WPFPopup.PopupEventHandler(popup));
  }

  internal static void OnPopupDestroyed(WPFPopup.PopupWrapper* popup)
  {
    ((WPFPopup.PopupEventHandler)FreeHandle((long*)popup + 1)).SetDestroyedStatus();
  }

  /// <summary>
  /// Popup callback slots are 0 mouse down, 1 mouse up, 2 mouse move, 3 mouse leave, 4 shown and 5
  /// hidden.
  /// </summary>
  internal static void OnPopupMouseDown(WPFPopup.PopupWrapper* popup, WPFPopup.MouseEventArg* arg)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, WPFPopup.MouseEventArg*, void>)(*(IntPtr**)popup)[0])(popup, arg);
  }

  internal static void OnPopupMouseUp(WPFPopup.PopupWrapper* popup, WPFPopup.MouseEventArg* arg)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, WPFPopup.MouseEventArg*, void>)(*(IntPtr**)popup)[1])(popup, arg);
  }

  internal static void OnPopupMouseMove(WPFPopup.PopupWrapper* popup, WPFPopup.MouseEventArg* arg)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, WPFPopup.MouseEventArg*, void>)(*(IntPtr**)popup)[2])(popup, arg);
  }

  internal static void OnPopupMouseWheel(WPFPopup.PopupWrapper* popup, WPFPopup.MouseEventArg* arg)
  {
  }

  internal static void OnPopupMouseLeave(WPFPopup.PopupWrapper* popup, WPFPopup.MouseEventArg* arg)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, WPFPopup.MouseEventArg*, void>)(*(IntPtr**)popup)[3])(popup, arg);
  }

  internal static void OnPopupShown(WPFPopup.PopupWrapper* popup)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, void>)(*(IntPtr**)popup)[4])(popup);
  }

  internal static void OnPopupHidden(WPFPopup.PopupWrapper* popup)
  {
    ((delegate* unmanaged[Cdecl]<WPFPopup.PopupWrapper*, void>)(*(IntPtr**)popup)[5])(popup);
  }

  internal static void OnTooltipCreated(WPFPopup.TooltipPopupWrapper* popup)
  {
    // Tooltips use the same layout as popups, with the handler's handle in word 1.
    StoreHandle((long*)popup + 1, new WPFPopup.TooltipPopupEventHandler(popup));
  }

  internal static void OnTooltipDestroyed(WPFPopup.TooltipPopupWrapper* popup)
  {
    ((WPFPopup.TooltipPopupEventHandler)FreeHandle((long*)popup + 1)).SetDestroyedStatus();
  }

  #endregion // Popup

  #region Rich text

  internal static WPFTeRichTextBox.RichTextBoxWrapper* InitializeRichTextWrapper(WPFTeRichTextBox.RichTextBoxWrapper* wrapper, WPFText.IRichText* richText)
  {
    *(long*)wrapper = 0L;
    return wrapper;
  }

  internal static void OnRichTextBoxCreated(WPFTeRichTextBox.RichTextBoxWrapper* wrapper)
  {
  }

  internal static void OnRichTextBoxResized(WPFTeRichTextBox.RichTextBoxWrapper* wrapper, int width, int height)
  {
  }

  internal static void OnRichTextBoxScrolled(WPFTeRichTextBox.RichTextBoxWrapper* wrapper, int dx, int dy)
  {
  }

  internal static DG_EmbeddedWPFControls.IRichText CreateRichTextAdapter(WPFText.IRichText* richText)
  {
    return new WPFTextManaged.WPFRichText(richText);
  }

  internal static DG_EmbeddedWPFControls.ISimpleText CreateSimpleTextAdapter(WPFText.ISimpleText* simpleText)
  {
    return new WPFTextManaged.WPFSimpleText(simpleText);
  }

  /// <summary>
  /// On input *width is the width to measure within, and zero or less means unbounded
  /// (double.MaxValue). On output both pointers hold the measured size. For example, *width = 0
  /// measures on one unbounded line and writes back that line's width. Note the order of the
  /// pointers: height, then width.
  /// </summary>
  internal static void MeasureSimpleText(WPFText.ISimpleText* simpleText, double* height, double* width)
  {
    DG_EmbeddedWPFControls.SimpleText text = new DG_EmbeddedWPFControls.SimpleText(CreateSimpleTextAdapter(simpleText));
    double availableWidth = *width;
    text.Measure(availableWidth <= 0d ? double.MaxValue : availableWidth);
    *width = text.GetWidth();
    *height = text.GetHeight();
  }

  /// <summary>
  /// Works like MeasureSimpleText, but lays the rich text out in an RTextBox.
  /// </summary>
  internal static void MeasureRichText(WPFText.IRichText* richText, double* height, double* width)
  {
    DG_EmbeddedWPFControls.IRichText content = new WPFTextManaged.WPFRichText(richText);
    DG_EmbeddedWPFControls.RTextBox textBox = new DG_EmbeddedWPFControls.RTextBox();
    textBox.SetContent(content);
    double availableWidth = *width;
    textBox.Measure(availableWidth <= 0d ? double.MaxValue : availableWidth);
    *width = textBox.GetWidth();
    *height = textBox.GetHeight();
  }

  #endregion // Rich text

  #region Table view event results

  /// <summary>
  /// These three setters write the flag into the first byte of the result struct and return the
  /// same pointer.
  /// </summary>
  internal static WPFHierarchicalTableView.ClickEventResultWrapper* SetClickEventHandled(WPFHierarchicalTableView.ClickEventResultWrapper* result, bool isHandled)
  {
    *(bool*)result = isHandled;
    return result;
  }

  internal static WPFHierarchicalTableView.ContextMenuRequestedEventResultWrapper* SetContextMenuHandled(WPFHierarchicalTableView.ContextMenuRequestedEventResultWrapper* result, bool isHandled)
  {
    *(bool*)result = isHandled;
    return result;
  }

  internal static WPFHierarchicalTableView.ToolTipRequestedEventResultWrapper* SetToolTipUpdated(WPFHierarchicalTableView.ToolTipRequestedEventResultWrapper* result, bool toolTipUpdated)
  {
    *(bool*)result = toolTipUpdated;
    return result;
  }

  #endregion // Table view event results

  #region Table view

  /// <summary>
  /// Hosts a table view in a visible child window of parent: the providers ask the host's data
  /// bridge, the grid shows the tree under root, and its events reach the notification bridge.
  /// The table view wrapper keeps the handles of what is made here.
  /// </summary>
  internal static void OnTableViewCreated(WPFHierarchicalTableView.TableViewWrapper* tableView, WPFHierarchicalTableView.ITableViewDataBridge* dataBridge, WPFHierarchicalTableView.ITableViewNotificationBridge* notificationBridge, WPFHierarchicalTableView.TableNodeWrapper* root, HWND__* parent)
  {
    // Both providers read through the same dataBridge; only the node provider also gets the
    // notification bridge.
    WPFHierarchicalTableView.WPFNodeProvider nodeProvider = new WPFHierarchicalTableView.WPFNodeProvider(dataBridge);
    nodeProvider.SetNotificationBridge(notificationBridge);
    nodeProvider.SetVirtualRoot(root);
    WPFHierarchicalTableView.WPFCellProvider cellProvider = new WPFHierarchicalTableView.WPFCellProvider(dataBridge);
    // Must come before the grid is built: the grid takes the root's TableNode, found through the
    // handle block that AddTableNode stores in the root wrapper's word 0.
    AddTableNode(tableView, root);
    DG_EmbeddedWPFControls.HierarchicalDataGrid grid = new DG_EmbeddedWPFControls.HierarchicalDataGrid(nodeProvider, cellProvider, GetTableNode(*(TableNodeHandle**)root));
    WPFHierarchicalTableView.TableViewEventHandler handler = new WPFHierarchicalTableView.TableViewEventHandler(notificationBridge, grid);
    HwndSourceParameters parameters = new HwndSourceParameters("TableView");
    parameters.ParentWindow = new IntPtr(parent);
    parameters.WindowStyle = WS_CHILD | WS_VISIBLE;
    HwndSource source = new HwndSource(parameters);
    source.RootVisual = grid;
    // The dispatcher attaches to the new source and passes its CancelMode event on to the grid.
    WPFHierarchicalTableView.Win32WindowEventDispatcher dispatcher = new WPFHierarchicalTableView.Win32WindowEventDispatcher();
    dispatcher.Attach(source);
    dispatcher.CancelMode += grid.CancelMode;
    // Table view wrapper layout: word 0 grid, 1 node provider, 2 cell provider, 3 event handler, 4
    // HwndSource, 5 dispatcher. OnTableViewDestroyed depends on these positions.
    long* words = (long*)tableView;
    StoreHandle(words, grid);
    StoreHandle(words + 1, nodeProvider);
    StoreHandle(words + 2, cellProvider);
    StoreHandle(words + 3, handler);
    StoreHandle(words + 4, source);
    StoreHandle(words + 5, dispatcher);
  }

  internal static void OnTableViewDestroyed(WPFHierarchicalTableView.TableViewWrapper* tableView)
  {
    // The handler is marked destroyed first, so it is flagged before anything is torn down. The
    // dispatcher is disposed before the source it is attached to. Freeing the last three handles
    // only lets those objects be collected.
    long* words = (long*)tableView;
    ((WPFHierarchicalTableView.TableViewEventHandler)FreeHandle(words + 3)).SetDestroyedStatus();
    ((WPFHierarchicalTableView.Win32WindowEventDispatcher)FreeHandle(words + 5)).Dispose();
    ((HwndSource)FreeHandle(words + 4)).Dispose();
    FreeHandle(words);
    FreeHandle(words + 1);
    FreeHandle(words + 2);
  }

  #endregion // Table view

  #region Table nodes

  internal static void InsertTableNode(WPFHierarchicalTableView.TableViewWrapper* tableViewWrapper, WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    AddTableNode(tableViewWrapper, node);
  }

  /// <summary>
  /// Makes the node's TableNode, carrying a DGNodeExtension of the wrapper so that the providers
  /// find the native node again, and stores in the wrapper's word 0 a TableNodePrivate that holds
  /// its handle.
  /// </summary>
  internal static void AddTableNode(WPFHierarchicalTableView.TableViewWrapper* tableView, WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    // A new TableNode is made on every call, so adding the same wrapper twice replaces its word 0
    // with a fresh node and block.
    DG_EmbeddedWPFControls.HierarchicalTableView.TableNode tableNode = new DG_EmbeddedWPFControls.HierarchicalTableView.TableNode();
    tableNode.Extension = new WPFHierarchicalTableView.DGNodeExtension(node);
    *(long**)node = StoreHandle((long*)Allocate(sizeof(WPFHierarchicalTableView.TableNodePrivate)), tableNode);
  }

  /// <summary>
  /// nodeHandle points at a block whose first 8 bytes hold a GCHandle value made by StoreHandle.
  /// </summary>
  [SecuritySafeCritical]
  internal static DG_EmbeddedWPFControls.HierarchicalTableView.TableNode GetTableNode(TableNodeHandle* nodeHandle)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)nodeHandle));
    return (DG_EmbeddedWPFControls.HierarchicalTableView.TableNode)handle.Target;
  }

  internal static DG_EmbeddedWPFControls.HierarchicalTableView.TableNode GetNodeFromPrivate(WPFHierarchicalTableView.TableNodePrivate* nodePrivate)
  {
    // A TableNodePrivate begins with the handle word, so it can be read as a TableNodeHandle.
    return GetTableNode((TableNodeHandle*)nodePrivate);
  }

  internal static WPFHierarchicalTableView.TableNodePrivate* GetTableNodePrivate(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    return *(WPFHierarchicalTableView.TableNodePrivate**)node;
  }

  internal static void InsertChildNode(WPFHierarchicalTableView.TableNodeWrapper* node, WPFHierarchicalTableView.TableNodeWrapper* parent, int index)
  {
    // Both wrappers must already have been through AddTableNode.
    DG_EmbeddedWPFControls.HierarchicalTableView.TableNode child = GetTableNode(*(TableNodeHandle**)node);
    DG_EmbeddedWPFControls.HierarchicalTableView.TableNode parentNode = GetTableNode(*(TableNodeHandle**)parent);
    // Parent is assigned only when it differs.
    if ((object)child.Parent != (object)parentNode)
    {
      child.Parent = parentNode;
    }
    // An index of -1 means append after the last existing child; a child already here moves there.
    if (index == -1)
    {
      // Remove does nothing if the child is not yet in the list. For example, children [A, B, C]
      // with B and -1 become [A, C], then index 2 gives [A, C, B].
      parentNode.Children.Remove(child);
      index = parentNode.Children.Count;
    }
    else
    {
      // A child already at the index is left alone. Otherwise index counts positions after the
      // removal. For example, [A, B, C] with B at 0 becomes [A, C], then [B, A, C]. An index above
      // the count makes Insert throw ArgumentOutOfRangeException.
      if (parentNode.Children.IndexOf(child) == index)
      {
        return;
      }
      parentNode.Children.Remove(child);
    }
    parentNode.Children.Insert(index, child);
  }

  internal static void RemoveChildNode(WPFHierarchicalTableView.TableNodeWrapper* node, WPFHierarchicalTableView.TableNodeWrapper* child)
  {
    // Nothing happens if child is not in the node's list.
    GetTableNode(*(TableNodeHandle**)node).Children.Remove(GetTableNode(*(TableNodeHandle**)child));
  }

  internal static int GetChildCount(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    return GetTableNode(*(TableNodeHandle**)node).Children.Count;
  }

  internal static void ResetChildren(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    // A new empty collection replaces the old one rather than clearing it, so anything still
    // holding the old collection keeps the old children.
    GetTableNode(*(TableNodeHandle**)node).Children = new System.Collections.ObjectModel.ObservableCollection<DG_EmbeddedWPFControls.HierarchicalTableView.TableNode>();
  }

  internal static void SetHasChild(WPFHierarchicalTableView.TableNodeWrapper* node, bool hasChild)
  {
    GetTableNode(*(TableNodeHandle**)node).HasChild = hasChild;
  }

  internal static void SilentExpandNode(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    GetTableNode(*(TableNodeHandle**)node).SilentExpand();
  }

  internal static void SilentCollapseNode(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    GetTableNode(*(TableNodeHandle**)node).SilentCollapse();
  }

  internal static bool IsExpandedAndVisible(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    return GetTableNode(*(TableNodeHandle**)node).IsExpandedAndVisible;
  }

  internal static void EnableNode(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    GetTableNode(*(TableNodeHandle**)node).IsEnabled = true;
  }

  internal static void DisableNode(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    GetTableNode(*(TableNodeHandle**)node).IsEnabled = false;
  }

  internal static bool IsNodeDisabled(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    // Reports the inverse of IsEnabled, which EnableNode and DisableNode set.
    return !GetTableNode(*(TableNodeHandle**)node).IsEnabled;
  }

  internal static bool IsNodeLoaded(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    return GetTableNode(*(TableNodeHandle**)node).IsLoaded;
  }

  internal static bool IsNodeRoot(WPFHierarchicalTableView.TableNodeWrapper* node)
  {
    return GetTableNode(*(TableNodeHandle**)node).IsRoot;
  }

  #endregion // Table nodes

  #region Table cells

  /// <summary>
  /// Works like GetTableNode: the first 8 bytes of the block are the cell's GCHandle value.
  /// </summary>
  [SecuritySafeCritical]
  internal static DG_EmbeddedWPFControls.HierarchicalTableView.TableCell GetTableCell(TableCellHandle* cellHandle)
  {
    GCHandle handle = GCHandle.FromIntPtr(new IntPtr(*(long*)cellHandle));
    return (DG_EmbeddedWPFControls.HierarchicalTableView.TableCell)handle.Target;
  }

  /// <summary>
  /// Makes a TableCell among the cells of the node that nodePrivate stands for, and stores in the
  /// cell wrapper's word 0 a handle word of it.
  /// </summary>
  internal static void InitializeCellPrivate(WPFHierarchicalTableView.TableCellWrapper* cell, WPFHierarchicalTableView.TableNodePrivate* nodePrivate)
  {
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = new DG_EmbeddedWPFControls.HierarchicalTableView.TableCell();
    // The cell joins the node's Cells before its handle is stored. Each call adds a further cell,
    // so calling twice for one wrapper leaves two cells on the node.
    GetNodeFromPrivate(nodePrivate).Cells.Add(tableCell);
    *(long**)cell = StoreHandle((long*)Allocate(sizeof(TableCellHandle)), tableCell);
  }

  internal static string ConvertUniString(GS.UniString* text)
  {
    // The UniString's first word points at the characters, which are read as a null-terminated
    // UTF-16 string.
    return new string(*(char**)text);
  }

  internal static WPFHierarchicalTableView.TableCellWrapper* SetCellParentNode(WPFHierarchicalTableView.TableCellWrapper* cell, WPFHierarchicalTableView.TableNodeWrapper* parent)
  {
    // The parent wrapper's word 0 must already hold its TableNodePrivate from AddTableNode.
    InitializeCellPrivate(cell, GetTableNodePrivate(parent));
    return cell;
  }

  internal static void SetCellText(WPFHierarchicalTableView.TableCellWrapper* cell, GS.UniString* text)
  {
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    tableCell.Text = ConvertUniString(text);
  }

  internal static void SetCellIcon(WPFHierarchicalTableView.TableCellWrapper* cell, int index, HICON__* hIcon, uint widthIn96Dpi, uint heightIn96Dpi, uint pixelWidth, uint pixelHeight)
  {
    BitmapSource bitmapSource = null;
    // A null icon still fills the slot, with a null bitmap.
    if (hIcon != null)
    {
      bitmapSource = WPFHierarchicalTableView.FreezableCache.Instance.GetBitmapSourceFromIcon(hIcon, pixelWidth, pixelHeight);
    }
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    DG_EmbeddedWPFControls.HierarchicalTableView.IconSource iconSource = new DG_EmbeddedWPFControls.HierarchicalTableView.IconSource(bitmapSource, (int)widthIn96Dpi, (int)heightIn96Dpi);
    // An index past the end appends instead of leaving gaps. For example, with 2 icons, index 5 is
    // added at position 2.
    if (index < tableCell.Icons.Count)
    {
      tableCell.Icons[index] = iconSource;
    }
    else
    {
      tableCell.Icons.Add(iconSource);
    }
  }

  internal static void RemoveCellIconsFrom(WPFHierarchicalTableView.TableCellWrapper* cell, int startIndex)
  {
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    // Removes from the end down to startIndex. With 4 icons and startIndex 1, it removes 3, 2 and
    // 1 and leaves one icon. A startIndex at or past the count removes nothing. A negative
    // startIndex makes RemoveAt(-1) throw ArgumentOutOfRangeException.
    for (int i = tableCell.Icons.Count - 1; i >= startIndex; i--)
    {
      tableCell.Icons.RemoveAt(i);
    }
  }

  internal static void SetCellBackgroundColor(WPFHierarchicalTableView.TableCellWrapper* cell, byte alpha, byte red, byte green, byte blue)
  {
    Color color = Color.FromArgb(alpha, red, green, blue);
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    // Brushes come from the shared FreezableCache rather than being made for each cell.
    tableCell.CustomBackgroundColor = WPFHierarchicalTableView.FreezableCache.Instance.GetSolidColorBrush(color);
  }

  internal static void ClearCellBackgroundColor(WPFHierarchicalTableView.TableCellWrapper* cell)
  {
    // A null value removes the custom background brush from the cell.
    GetTableCell(*(TableCellHandle**)cell).CustomBackgroundColor = null;
  }

  internal static void SetCellForegroundColor(WPFHierarchicalTableView.TableCellWrapper* cell, byte alpha, byte red, byte green, byte blue)
  {
    Color color = Color.FromArgb(alpha, red, green, blue);
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    tableCell.CustomForegroundColor = WPFHierarchicalTableView.FreezableCache.Instance.GetSolidColorBrush(color);
  }

  internal static void ClearCellForegroundColor(WPFHierarchicalTableView.TableCellWrapper* cell)
  {
    GetTableCell(*(TableCellHandle**)cell).CustomForegroundColor = null;
  }

  internal static void SetCellFont(WPFHierarchicalTableView.TableCellWrapper* cell, GS.UniString* faceName, double fontHeight, int weight, bool isItalic, bool isUnderline)
  {
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    tableCell.FontFamily = new FontFamily(ConvertUniString(faceName));
    // fontHeight is used directly as the WPF FontSize.
    tableCell.FontSize = fontHeight;
    tableCell.FontStyle = isItalic ? FontStyles.Italic : FontStyles.Normal;
    tableCell.TextDecorations = isUnderline ? TextDecorations.Underline : null;
    // Only the exact values 100 to 900 in steps of 100 map to named weights. Any other value, such
    // as 0 or 450, gives Normal.
    switch (weight)
    {
      case 100:
        tableCell.FontWeight = FontWeights.Thin;
        break;
      case 200:
        tableCell.FontWeight = FontWeights.ExtraLight;
        break;
      case 300:
        tableCell.FontWeight = FontWeights.Light;
        break;
      case 400:
        tableCell.FontWeight = FontWeights.Normal;
        break;
      case 500:
        tableCell.FontWeight = FontWeights.Medium;
        break;
      case 600:
        tableCell.FontWeight = FontWeights.SemiBold;
        break;
      case 700:
        tableCell.FontWeight = FontWeights.Bold;
        break;
      case 800:
        tableCell.FontWeight = FontWeights.ExtraBold;
        break;
      case 900:
        tableCell.FontWeight = FontWeights.Heavy;
        break;
      default:
        tableCell.FontWeight = FontWeights.Normal;
        break;
    }
  }

  internal static void SetCellToolTip(WPFHierarchicalTableView.TableCellWrapper* cell, GS.UniString* text)
  {
    DG_EmbeddedWPFControls.HierarchicalTableView.TableCell tableCell = GetTableCell(*(TableCellHandle**)cell);
    tableCell.ToolTipText = ConvertUniString(text);
  }

  #endregion // Table cells
}
