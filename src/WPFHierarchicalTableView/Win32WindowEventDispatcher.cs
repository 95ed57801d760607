/*
 * Filters window messages for a WPF-hosted hierarchical data grid through a hook on its
 * HwndSource. Attach installs the hook and Dispose removes it. In between, the hook answers
 * dialog-code queries and raises CancelMode. It forwards focus changes to the parent window as
 * custom messages and routes DPI and vertical-scroll messages to the grid.
 */
using System;
using System.Windows.Threading;
using System.Windows.Interop;
using WPFBrowser;
using System.Windows.Automation;
using System.Windows;
using System.Windows.Media;

namespace WPFHierarchicalTableView
{
    class Win32WindowEventDispatcher: IDisposable
    {
        private const int WM_SETFOCUS = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;
        private const int WM_CANCELMODE = 0x001F;
        private const int WM_GETDLGCODE = 0x0087;
        private const int WM_VSCROLL = 0x0115;
        /// <summary>
        /// Values from 0x8000 fall in the range Win32 leaves to applications, so this message and
        /// the two focus messages below are private to this program.
        /// </summary>
        private const int WM_WPF_DPI_CHANGED = 0x8502;
        private const int DLGC_WANTALLKEYS = 0x0004;

        private HwndSource source = null;

        public event EventHandler CancelMode;

        public Win32WindowEventDispatcher()
        {
        }

        private void Detach()
        {
            if (source != null)
                source.RemoveHook(ChildHwndSourceHook);

            source = null;
        }

	    /// <summary>
	    /// Replaces the field without calling Detach, so a hook on an earlier source stays
	    /// installed; a null argument only clears the field.
	    /// </summary>
	    public void Attach(System.Windows.Interop.HwndSource _source)
        {
            source = _source;
            if (_source != null)
                _source.AddHook(ChildHwndSourceHook);
        }

        unsafe private IntPtr ChildHwndSourceHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_GETDLGCODE)
            {
                // Returning all-keys tells the dialog manager to pass Tab, arrows and Enter to the
                // grid instead of using them for navigation.
                handled = true;
                return new IntPtr(DLGC_WANTALLKEYS);
            }
            else if (msg == WM_CANCELMODE)
            {
                if (CancelMode != null)
                    CancelMode(this, new EventArgs());
            }
            else if (msg == WM_KILLFOCUS)
            {
                const uint WM_WPF_KILL_FOCUS = 0x8506;
                IntPtr parentHwnd = WrapperModule.GetParent(hwnd);
                WrapperModule.SendMessageW(parentHwnd, WM_WPF_KILL_FOCUS, IntPtr.Zero, IntPtr.Zero);
            }
            else if (msg == WM_SETFOCUS)
            {
                const uint WM_WPF_SET_FOCUS = 0x8505;
                // The parent is notified before the grid takes focus. RootVisual must be a
                // HierarchicalDataGrid, or the cast yields null and the call throws.
                IntPtr parentHwnd = WrapperModule.GetParent(hwnd);
                WrapperModule.SendMessageW(parentHwnd, WM_WPF_SET_FOCUS, IntPtr.Zero, IntPtr.Zero);
                (source.RootVisual as DG_EmbeddedWPFControls.HierarchicalDataGrid).Focus();
            }
            else if (msg == WM_WPF_DPI_CHANGED)
            {
                DG_EmbeddedWPFControls.HierarchicalDataGrid tableView = source.RootVisual as DG_EmbeddedWPFControls.HierarchicalDataGrid;
                Matrix transformToDevice = source.CompositionTarget.TransformToDevice;
                // M11 is the horizontal device scale, so a scale of 1.5 gives 144.
                uint screenDpi = (uint)(transformToDevice.M11 * 96.0f);
                tableView.HandleDPIChange((uint)lParam.ToInt32(), screenDpi);
                handled = true;
            }
            else if (msg == WM_VSCROLL)
            {
                (source.RootVisual as DG_EmbeddedWPFControls.HierarchicalDataGrid).HandleScrollMessage((uint)(wParam.ToInt64() & 0xffff));
                // Only the low word of wParam, the scroll request code, reaches the grid; for
                // example, 0x00050001 passes 1.
                handled = true;
            }

            // Messages not marked handled, including focus and cancel-mode messages, continue on
            // to WPF's own processing.
            return IntPtr.Zero;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                Detach(); 
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
