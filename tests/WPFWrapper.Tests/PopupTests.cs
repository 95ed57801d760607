/*
 * Checks that popup and tooltip events raised by the managed control reach the host wrapper's six
 * slots and stop once the wrapper is destroyed. The slots receive, in order, mouse down, up, move
 * and leave, then shown and hidden. Creation stores a GCHandle to an event handler in the
 * wrapper's second 8-byte word. The test follows that handle to the control and raises the
 * control's private events by reflection.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using DG_EmbeddedWPFControls;
using Popup = DG_EmbeddedWPFControls.WPFPopup;
using NativeHost;
using Xunit;

namespace WPFWrapper.Tests
{
    public unsafe class PopupTests
    {
        /// <summary>
        /// Each test gets a fresh instance under xUnit, so this log starts empty.
        /// </summary>
        private readonly List<string> reached = new List<string>();

        /// <summary>
        /// A popup wrapper whose six slots record what reaches the host.
        /// </summary>
        private HostObject NewWrapper()
        {
            // Declared before the slot lambdas so each mouse slot can check that it was called
            // with the wrapper's own address.
            HostObject wrapper = null;
            PointerSlot Mouse(string name) => (self, arg) =>
            {
                Assert.Equal(wrapper.Address, self);
                MouseEventArg(arg, out double x, out double y, out int button);
                reached.Add(name + " " + x + "," + y + " " + button);
            };
            VoidSlot Show(string name) => self => reached.Add(name);
            // The slot order matches the event order in RaiseAll, which is what lets the log line
            // up with All.
            wrapper = new HostObject(2, Mouse("down"), Mouse("up"), Mouse("move"), Mouse("leave"), Show("shown"), Show("hidden"));
            return wrapper;
        }

        /// <summary>
        /// The argument holds X as a double at offset 0, Y as a double at offset 8, and Button as
        /// an int at offset 16.
        /// </summary>
        private static void MouseEventArg(IntPtr arg, out double x, out double y, out int button)
        {
            x = *(double*)arg;
            y = ((double*)arg)[1];
            button = *(int*)((double*)arg + 2);
        }

        private static void RaiseAll(Popup popup)
        {
            WPFMouseEventArg e = new WPFMouseEventArg { X = 12.5, Y = 40, Button = 2 };
            // The mouse-click event is expected to arrive at the "down" slot.
            foreach (string name in new[] { "WPFPopupOnMouseClick", "WPFPopupOnMouseUp", "WPFPopupOnMouseMove", "WPFPopupOnMouseLeave" })
            {
                Host.Raise(popup, typeof(Popup), name, e);
            }
            // Animation completed maps to the "shown" slot and closed to the "hidden" slot.
            Host.Raise(popup, typeof(Popup), "WPFPopupAnimationCompleted", 0);
            Host.Raise(popup, typeof(Popup), "WPFPopupClosed", 0);
        }

        private static readonly string[] All = { "down 12.5,40 2", "up 12.5,40 2", "move 12.5,40 2", "leave 12.5,40 2", "shown", "hidden" };

        [Fact]
        public void PopupEventsReachTheHostUntilDestroyed()
        {
            using (HostObject wrapper = NewWrapper())
            {
                WPFPopup.PopupWrapper* popup = (WPFPopup.PopupWrapper*)wrapper.Address;
                WrapperModule.OnPopupCreated(popup);
                // The second 8-byte word of the wrapper holds the GCHandle as an integer.
                WPFPopup.PopupEventHandler handler = (WPFPopup.PopupEventHandler)GCHandle.FromIntPtr(new IntPtr(((long*)popup)[1])).Target;
                Popup control = handler.popup;
                RaiseAll(control);
                Assert.Equal(All, reached);
                WrapperModule.OnPopupDestroyed(popup);
                // Destruction clears that word to zero.
                Assert.Equal(0, ((long*)popup)[1]);
                // Raising the same events again must add nothing, so the count stays at six.
                RaiseAll(control);
                Assert.Equal(6, reached.Count);
            }
        }

        [Fact]
        public void TooltipEventsReachTheHostAsAPopupUntilDestroyed()
        {
            using (HostObject wrapper = NewWrapper())
            {
                WPFPopup.TooltipPopupWrapper* tooltip = (WPFPopup.TooltipPopupWrapper*)wrapper.Address;
                WrapperModule.OnTooltipCreated(tooltip);
                // The tooltip wrapper uses the same layout, with its handler handle in the second
                // word.
                TooltipPopup control = ((WPFPopup.TooltipPopupEventHandler)GCHandle.FromIntPtr(new IntPtr(((long*)tooltip)[1])).Target).popup;
                RaiseAll(control);
                Assert.Equal(All, reached);
                WrapperModule.OnTooltipDestroyed(tooltip);
                RaiseAll(control);
                Assert.Equal(6, reached.Count);
            }
        }
    }
}
