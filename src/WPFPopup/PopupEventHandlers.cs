/*
 * Popup mouse, animation-completed and closed events become WrapperModule calls on the native
 * parent wrapper, for both the popup and the tooltip handler. Mouse events are first copied into a
 * stack MouseEventArg by the shared ToMouseEventArg, so its offsets are the one place to keep in
 * step with the native block. The int passed with the animation and close events is not forwarded.
 */
using DG_EmbeddedWPFControls;

namespace WPFPopup
{
///////////////////////////////////////////////////////////////////////
///
/// The popup's events, reported to the host through its popup wrapper. Nothing is reported once
/// SetDestroyedStatus has cleared the parent.
///

unsafe partial class PopupEventHandler
{
    /// <summary>
    /// Copies the event into the native argument block (x at 0, y at 8, button at 16).
    /// </summary>
    internal static MouseEventArg ToMouseEventArg(WPFMouseEventArg e)
    {
        // For X 10.5, Y 20 and button 1, bytes 0 to 7 hold 10.5, bytes 8 to 15 hold 20, and bytes
        // 16 to 19 hold 1. The last 4 bytes of the 24-byte block are not written.
        MouseEventArg arg;
        *(double*)&arg = e.X;
        ((double*)&arg)[1] = e.Y;
        *(int*)((double*)&arg + 2) = e.Button;
        return arg;
    }

    private void WPFPopup_MouseDown(object sender, WPFMouseEventArg e)
    {
        // The block lives in this stack frame, so the pointer handed to WrapperModule is valid
        // only during that call.
        MouseEventArg arg = ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseDown(parent, &arg);
    }

    private void WPFPopup_MouseUp(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseUp(parent, &arg);
    }

    private void WPFPopup_MouseMove(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseMove(parent, &arg);
    }

    private void WPFPopup_MouseLeave(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseLeave(parent, &arg);
    }

    private void WPFPopup_AnimationCompleted(object sender, int e)
    {
        // A completed animation is reported to the host as the popup being shown.
        if (parent != null) WrapperModule.OnPopupShown(parent);
    }

    private void WPFPopup_Closed(object sender, int e)
    {
        // Closing is reported as OnPopupHidden, with no argument beyond the parent.
        if (parent != null) WrapperModule.OnPopupHidden(parent);
    }
}

///
/// The tooltip's wrapper is laid out as a popup wrapper and is passed as one.
///
unsafe partial class TooltipPopupEventHandler
{
    private void WPFPopup_MouseDown(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = PopupEventHandler.ToMouseEventArg(e);
        // The cast relies on the tooltip wrapper sharing PopupWrapper's 16-byte layout. Changing
        // the word order of either struct breaks every call made here.
        if (parent != null) WrapperModule.OnPopupMouseDown((PopupWrapper*)parent, &arg);
    }

    private void WPFPopup_MouseUp(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = PopupEventHandler.ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseUp((PopupWrapper*)parent, &arg);
    }

    private void WPFPopup_MouseMove(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = PopupEventHandler.ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseMove((PopupWrapper*)parent, &arg);
    }

    private void WPFPopup_MouseLeave(object sender, WPFMouseEventArg e)
    {
        MouseEventArg arg = PopupEventHandler.ToMouseEventArg(e);
        if (parent != null) WrapperModule.OnPopupMouseLeave((PopupWrapper*)parent, &arg);
    }

    private void WPFPopup_AnimationCompleted(object sender, int e)
    {
        // As with the popup, a completed animation is reported as shown and the int is dropped.
        if (parent != null) WrapperModule.OnPopupShown((PopupWrapper*)parent);
    }

    private void WPFPopup_Closed(object sender, int e)
    {
        if (parent != null) WrapperModule.OnPopupHidden((PopupWrapper*)parent);
    }
}
}
