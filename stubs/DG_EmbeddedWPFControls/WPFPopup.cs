// Stand-in for the maker's DG_EmbeddedWPFControls popups (WPFPopup, TooltipPopup and their mouse
// argument), which can't be had. Plain classes free of WPF, so that they load under Mono: they
// hold the events that the real popups raise on mouse input, animation and closing.
using System;

namespace DG_EmbeddedWPFControls
{
    public class WPFMouseEventArg
    {
        public double X { get; set; }

        public double Y { get; set; }

        public int Button { get; set; }
    }

    public class WPFPopup
    {
        public event EventHandler<WPFMouseEventArg> WPFPopupOnMouseClick;

        public event EventHandler<WPFMouseEventArg> WPFPopupOnMouseUp;

        public event EventHandler<WPFMouseEventArg> WPFPopupOnMouseMove;

        public event EventHandler<WPFMouseEventArg> WPFPopupOnMouseLeave;

        public event EventHandler<int> WPFPopupAnimationCompleted;

        public event EventHandler<int> WPFPopupClosed;
    }

    public class TooltipPopup : WPFPopup
    {
    }
}
