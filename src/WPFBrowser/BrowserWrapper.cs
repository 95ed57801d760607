using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFBrowser
{
    /// <summary>
    /// Opaque 16-byte native wrapper; the size must match the native type. Word 0 points at its
    /// slot table (0 OnBrowserAddressChanged, 1 OnBrowserBeforePopup, 2 OnLoadingStateChanged,
    /// 3 OnBeforeDownload, 4 OnDownloadUpdated, 5 OnPreKeyEvent, 6 OnKeyEvent,
    /// 7 OnBrowserPixelHeight, 8 OnBrowserCountChanged, 9 OnBrowserTitleChanged, 10 OnLoadError,
    /// 11 OnDragEnter); word 1 is a BrowserImpl* whose word is the handle of the
    /// BrowserEventHandler.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct BrowserWrapper
    {
        private long storage;
    }
}
