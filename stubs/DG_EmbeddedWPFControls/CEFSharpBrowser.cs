// Stand-in for the maker's DG_EmbeddedWPFControls.CEFSharpBrowser, a WPF control that embeds a
// CEF browser; it can't be had, and no browser is rebuilt here. It keeps CEF's rule of one start
// per process and holds the events that the real browser raises, with their arguments.
using System;
using System.Windows.Controls;

namespace DG_EmbeddedWPFControls
{
    public class CEFSharpBrowser : Control
    {
        private static bool cefStarted;

        public class OnBeforeBrowseEventArg
        {
            public string Url { get; set; }

            public bool Cancel { get; set; }
        }

        public class OnLoadingStateChangeArg
        {
            public bool IsLoading { get; set; }

            public bool CanGoBack { get; set; }

            public bool CanGoForward { get; set; }
        }

        public class BeforeDownloadEventArg
        {
            public string Url { get; set; }

            public string SuggestedFileName { get; set; }

            public long TotalBytes { get; set; }

            public int Id { get; set; }

            public bool Cancel { get; set; }
        }

        public class DownloadEventArg
        {
            public string Url { get; set; }

            public string FullPath { get; set; }

            public long ReceivedBytes { get; set; }

            public long TotalBytes { get; set; }

            public int Id { get; set; }

            public int PercentComplete { get; set; }

            public bool Cancel { get; set; }
        }

        public class OnPreKeyEventArg
        {
            public uint EventType { get; set; }

            public uint WindowsKeyCode { get; set; }

            public uint Modifiers { get; set; }

            public bool IsSystemKey { get; set; }

            public bool Handled { get; set; }
        }

        public class OnKeyEventArg : OnPreKeyEventArg
        {
            public uint NativeKeyCode { get; set; }
        }

        public class OnFinalfindArg
        {
            public int Count { get; set; }

            public int ActiveMatchOrdinal { get; set; }
        }

        public class OnHTMLSourceLoadedArg
        {
            public string Source { get; set; }

            public string Url { get; set; }
        }

        public class OnLoadErrorArg
        {
            public int ErrorCode { get; set; }

            public string Url { get; set; }
        }

        public class OnDragEnterArg
        {
            public string Url { get; set; }

            public bool IsFile { get; set; }

            public bool Cancel { get; set; }
        }

        public event EventHandler<string> WPFBrowserOnAddressChanged;

        public event EventHandler<OnBeforeBrowseEventArg> WPFBrowserOnAddressWillChange;

        public event EventHandler<OnLoadingStateChangeArg> WPFBrowserOnLoadingStateChange;

        public event EventHandler<BeforeDownloadEventArg> WPFBrowserBeforeDownloading;

        public event EventHandler<DownloadEventArg> WPFBrowserOnDownloading;

        public event EventHandler<OnPreKeyEventArg> WPFOnPreKeyEvent;

        public event EventHandler<OnKeyEventArg> WPFOnKeyEvent;

        public event EventHandler<int> WPFBrowserContentHeightChanged;

        public event EventHandler<OnFinalfindArg> WPFBrowserOnFinalFind;

        public event EventHandler<OnHTMLSourceLoadedArg> WPFBrowserHTMLSourceLoaded;

        public event EventHandler<OnLoadErrorArg> WPFBrowserOnLoadError;

        public event EventHandler<OnDragEnterArg> WPFBrowserOnDragEnter;

        /// <summary>
        /// CEF starts once per process: a second start, even after ShutdownCEF, is refused.
        /// </summary>
        public static void InitCEF(string cachePath, int dbPort, bool multithreadedMessageLoop, bool hasOwnEventHandling, bool disableDispatching)
        {
            if (cefStarted)
            {
                throw new InvalidOperationException("CEF can only be initialized once per process.");
            }
            cefStarted = true;
        }

        public static void ShutdownCEF()
        {
        }

        public static void DoMessageLoopWork()
        {
        }

        public void Destroy()
        {
        }
    }
}
