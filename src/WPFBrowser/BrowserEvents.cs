/*
 * Each handler turns one CEFSharpBrowser event into one WrapperModule call on the parent wrapper.
 * Simple values go as separate arguments. Larger events are packed into an argument block on the
 * stack, filled by byte offset, so those offsets must stay in step with the block's native layout
 * given in its struct summary. Every string pointer comes from a marshal_context, so every call
 * that uses one is made inside that context's using block.
 */
using msclr.interop;
using DG_EmbeddedWPFControls;

namespace WPFBrowser
{
/////////////////////////////////////////////////////////////////////
///
/// The browser's events, reported to the host through its browser wrapper. Strings go out as
/// UTF-16 copies that live until the call returns; the host's answer cancels or handles the event.
/// Nothing is reported once SetDestroyedStatus has cleared the parent.
///

unsafe partial class BrowserEventHandler
{
    private void OnAddressChanged(object sender, string url)
    {
        // Checking before the marshal_context is created means no string is converted for a
        // destroyed browser.
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            // The converted URL belongs to the context and is released when the using block ends,
            // so a host that keeps it must copy it during the call.
            WrapperModule.OnBrowserAddressChanged(parent, context.marshal_as(url));
        }
    }

    private void OnAddressWillChange(object sender, CEFSharpBrowser.OnBeforeBrowseEventArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            // The host's bool becomes e.Cancel. A host that returns false leaves the browser free
            // to go to e.Url.
            e.Cancel = WrapperModule.OnBrowserBeforePopup(parent, context.marshal_as(e.Url));
        }
    }

    private void OnLoadingStateChange(object sender, CEFSharpBrowser.OnLoadingStateChangeArg e)
    {
        if (parent == null) return;
        // Only bytes 0, 1 and 2 of the 8-byte block are written: isLoading, canGoBack and
        // canGoForward, in LoadingStateChangeArg's order.
        LoadingStateChangeArg arg;
        bool* flags = (bool*)&arg;
        flags[0] = e.IsLoading;
        flags[1] = e.CanGoBack;
        flags[2] = e.CanGoForward;
        WrapperModule.OnLoadingStateChanged(parent, &arg);
    }

    private void BeforeDownload(object sender, CEFSharpBrowser.BeforeDownloadEventArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            BeforeDownloadArg arg;
            // Word 0 holds the URL pointer and word 1 the suggested file name, word 2 holds
            // TotalBytes, and the low 4 bytes of word 3 hold the Id. Both pointers belong to the
            // context, so the block is valid only inside this using block.
            long* words = (long*)&arg;
            words[0] = (long)context.marshal_as(e.Url);
            words[1] = (long)context.marshal_as(e.SuggestedFileName);
            words[2] = e.TotalBytes;
            *(int*)(words + 3) = e.Id;
            e.Cancel = WrapperModule.OnBeforeDownload(parent, &arg);
        }
    }

    private void OnDownloading(object sender, CEFSharpBrowser.DownloadEventArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            DownloadingArg arg;
            // Word 0 holds the URL and word 1 the full path, words 2 and 3 hold received and total
            // bytes, and word 4 holds two ints, Id then PercentComplete. For example, 512 of 2048
            // bytes with id 7 and 25 percent fills words 2 and 3 with 512 and 2048 and word 4 with
            // 7 and 25.
            long* words = (long*)&arg;
            words[0] = (long)context.marshal_as(e.Url);
            words[1] = (long)context.marshal_as(e.FullPath);
            words[2] = e.ReceivedBytes;
            words[3] = e.TotalBytes;
            ((int*)(words + 4))[0] = e.Id;
            ((int*)(words + 4))[1] = e.PercentComplete;
            e.Cancel = WrapperModule.OnDownloadUpdated(parent, &arg);
        }
    }

    private void OnPreKeyEvent(object sender, CEFSharpBrowser.OnPreKeyEventArg e)
    {
        if (parent == null) return;
        // The host's answer becomes e.Handled for the pre-key stage. OnKeyEvent passes the native
        // key code as well.
        e.Handled = WrapperModule.OnPreKeyEvent(parent, e.EventType, e.WindowsKeyCode, e.Modifiers, e.IsSystemKey);
    }

    private void OnKeyEvent(object sender, CEFSharpBrowser.OnKeyEventArg e)
    {
        if (parent == null) return;
        e.Handled = WrapperModule.OnKeyEvent(parent, e.EventType, e.WindowsKeyCode, e.NativeKeyCode, e.Modifiers, e.IsSystemKey);
    }

    private void OnContentHeightChanged(object sender, int pixelHeight)
    {
        if (parent == null) return;
        // The content height is passed unchanged, in pixels.
        WrapperModule.OnBrowserPixelHeight(parent, pixelHeight);
    }

    private void OnFinalFind(object sender, CEFSharpBrowser.OnFinalfindArg e)
    {
        if (parent == null) return;
        // The match count and the active match ordinal go as two separate ints.
        WrapperModule.OnBrowserCountChanged(parent, e.Count, e.ActiveMatchOrdinal);
    }

    private void OnHTMLSourceLoaded(object sender, CEFSharpBrowser.OnHTMLSourceLoadedArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            // Source and URL are converted in one context, so both pointers stay valid for the
            // whole call.
            WrapperModule.OnBrowserTitleChanged(parent, context.marshal_as(e.Source), context.marshal_as(e.Url));
        }
    }

    private void OnLoadError(object sender, CEFSharpBrowser.OnLoadErrorArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            // The error code is passed as a number, next to the converted URL.
            WrapperModule.OnLoadError(parent, e.ErrorCode, context.marshal_as(e.Url));
        }
    }

    /// <summary>
    /// The host accepts the drag with true; false cancels it.
    /// </summary>
    private void OnDragEnter(object sender, CEFSharpBrowser.OnDragEnterArg e)
    {
        if (parent == null) return;
        using (marshal_context context = new marshal_context())
        {
            // The URL pointer goes into word 0 and IsFile into byte 8 of the 16-byte block.
            // Because the result is inverted, a host answer of false sets e.Cancel to true.
            DragEnterArg arg;
            *(ushort**)&arg = context.marshal_as(e.Url);
            *((bool*)&arg + 8) = e.IsFile;
            e.Cancel = !WrapperModule.OnDragEnter(parent, &arg);
        }
    }
}
}
