using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WPFTeRichTextBox
{
    /// <summary>
    /// Native rich text box wrapper; InitializeRichTextWrapper clears word 0.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct RichTextBoxWrapper
    {
        private long storage;
    }
}
