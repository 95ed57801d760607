using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFPopup
{
    /// <summary>
    /// Native tooltip wrapper, laid out as a PopupWrapper so that it can be passed as one: word 0
    /// its slot table, word 1 the handle word of its TooltipPopupEventHandler.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    internal struct TooltipPopupWrapper
    {
        private long storage;
    }
}
