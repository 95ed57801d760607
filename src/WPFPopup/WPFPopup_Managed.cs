/*
 * Each handler creates its own WPF control, a WPFPopup or a TooltipPopup, and keeps the native
 * wrapper pointer it was given. It wires the control's click, mouse-up, move, leave,
 * animation-completed and closed events to its own handler methods. SetDestroyedStatus clears the
 * wrapper pointer and the control reference.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr.interop;
using System.Windows.Interop;
using System.Windows;

namespace WPFPopup
{
///////////////////////////////////////////////////////////////////////
///
/// Class PopupEventHandler - WPF Popup Event Handler
///


unsafe partial class PopupEventHandler
{
    private PopupWrapper* parent;

    /// <summary>
    /// Public so that holders of this handler can reach the control created in the constructor; it
    /// is null after SetDestroyedStatus.
    /// </summary>
    public DG_EmbeddedWPFControls.WPFPopup popup;

    public PopupEventHandler(PopupWrapper* wrapper)
    {
	    parent=wrapper;
	    DG_EmbeddedWPFControls.WPFPopup wpfPopup = new DG_EmbeddedWPFControls.WPFPopup();
	    popup=wpfPopup;
	    // Clicks are routed to the handler named WPFPopup_MouseDown; there is no separate
	    // mouse-down subscription.
	    wpfPopup.WPFPopupOnMouseClick += 
		    new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseDown);
	    wpfPopup.WPFPopupOnMouseUp += 
		    new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseUp);
	    wpfPopup.WPFPopupOnMouseMove += 
		    new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseMove);
	    wpfPopup.WPFPopupOnMouseLeave += 
		    new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseLeave);
	    // Animation-completed and closed events carry an int rather than a mouse argument.
	    wpfPopup.WPFPopupAnimationCompleted += 
		    new System.EventHandler<int>(WPFPopup_AnimationCompleted);
	    wpfPopup.WPFPopupClosed += 
		    new System.EventHandler<int>(WPFPopup_Closed);
    }

    /// <summary>
    /// Only drops references; the control itself is not closed or destroyed here.
    /// </summary>
    public void SetDestroyedStatus()
    {
	    parent = null;
	    popup = null;
    }
}

///////////////////////////////////////////////////////////////////////
///
/// Class TooltipPopupEventHandler - WPF Tooltip Popup Event Handler
///

unsafe partial class TooltipPopupEventHandler
{
    private TooltipPopupWrapper* parent;

    public DG_EmbeddedWPFControls.TooltipPopup popup;

    public TooltipPopupEventHandler(TooltipPopupWrapper* wrapper)
    {
        parent = wrapper;
        // Same wiring as PopupEventHandler, applied to a tooltip popup control.
        DG_EmbeddedWPFControls.TooltipPopup tooltipPopup = new DG_EmbeddedWPFControls.TooltipPopup();
        popup = tooltipPopup;
        tooltipPopup.WPFPopupOnMouseClick +=
            new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseDown);
        tooltipPopup.WPFPopupOnMouseUp +=
            new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseUp);
        tooltipPopup.WPFPopupOnMouseMove +=
            new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseMove);
        tooltipPopup.WPFPopupOnMouseLeave +=
            new System.EventHandler<DG_EmbeddedWPFControls.WPFMouseEventArg>(WPFPopup_MouseLeave);
        tooltipPopup.WPFPopupAnimationCompleted +=
            new System.EventHandler<int>(WPFPopup_AnimationCompleted);
        tooltipPopup.WPFPopupClosed +=
            new System.EventHandler<int>(WPFPopup_Closed);
    }

    public void SetDestroyedStatus()
    {
        // Clears both references, as in PopupEventHandler.
        parent = null;
        popup = null;
    }
}

}
