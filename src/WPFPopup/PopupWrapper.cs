using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFPopup
{
    /// <summary>
    /// Native popup wrapper: word 0 points at its slot table (0 OnPopupMouseDown, 1
    /// OnPopupMouseUp, 2 OnPopupMouseMove, 3 OnPopupMouseLeave, 4 OnPopupShown, 5 OnPopupHidden),
    /// word 1 is the handle word of its PopupEventHandler.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct PopupWrapper
    {
        private long storage;
    }
}
