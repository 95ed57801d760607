/*
 * Checks the text adapters over host rich-text and simple-text objects. Each host object is a set
 * of delegate slots returning pointers, counts, doubles or bytes. A rich text lists paragraphs, a
 * paragraph lists runs and tab stops, and a run gives its text and an ext style. The ext style
 * gives a font, and the font gives a face name, a size and a style with bold and italic flags. The
 * tests read everything back through the adapters and check that repeated getters return the same
 * adapter object. Dispose frees every host object and string made during the test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DG_EmbeddedWPFControls;
using NativeHost;
using Xunit;

namespace WPFWrapper.Tests
{
    public unsafe class TextTests : IDisposable
    {
        /// <summary>
        /// Both lists keep native memory alive until Dispose, since the adapters read through these
        /// pointers while the test runs.
        /// </summary>
        private readonly List<HostObject> objects = new List<HostObject>();
        private readonly List<IntPtr> strings = new List<IntPtr>();

        public void Dispose()
        {
            objects.ForEach(o => o.Dispose());
            strings.ForEach(Marshal.FreeHGlobal);
        }

        private IntPtr Object(params Delegate[] slots)
        {
            HostObject o = new HostObject(1, slots);
            objects.Add(o);
            return o.Address;
        }

        private IntPtr String(string text)
        {
            // Copies the text into a null-terminated UTF-16 buffer that Dispose frees.
            IntPtr s = Marshal.StringToHGlobalUni(text);
            strings.Add(s);
            return s;
        }

        private IntPtr Font(string faceName, double size, bool bold, bool italic)
        {
            // The style object's first slot reports bold and the second italic, each as 1 or 0.
            IntPtr styles = Object(new ByteResult(self => (byte)(bold ? 1 : 0)), new ByteResult(self => (byte)(italic ? 1 : 0)));
            IntPtr name = String(faceName);
            // The font's slots are, in order, the face name pointer, the size and the style
            // object.
            return Object(new PointerResult(self => name), new DoubleResult(self => size), new PointerResult(self => styles));
        }

        private IntPtr Run(string text, IntPtr font)
        {
            IntPtr extStyle = Object(new PointerResult(self => font));
            IntPtr s = String(text);
            return Object(new PointerResult(self => s), new PointerResult(self => extStyle));
        }

        private IntPtr List(IntPtr[] items)
        {
            // The list's slots are a count and then an item getter. The getter does no range
            // check, so readers must stay below the count.
            return Object(new IntResult(self => items.Length), new IndexResult((self, index) => items[index]));
        }

        private IntPtr Paragraph(IntPtr[] runs, params double[] tabs)
        {
            // Each tab stop is an object whose only slot returns its position.
            IntPtr[] tabObjects = tabs.Select(position => Object(new DoubleResult(self => position))).ToArray();
            // The paragraph's slots are the run count, run at index, tab count and tab at index.
            return Object(new IntResult(self => runs.Length), new IndexResult((self, index) => runs[index]),
                new IntResult(self => tabObjects.Length), new IndexResult((self, index) => tabObjects[index]));
        }

        private static string Describe(IFont font)
        {
            // For example, a 12-point bold Arial font gives "Arial 12 bold", since a whole double
            // prints without decimals.
            return font.GetFaceName() + " " + font.GetSize() + (font.GetStyle().IsBold() ? " bold" : "") + (font.GetStyle().IsItalic() ? " italic" : "");
        }

        [Fact]
        public void RichTextAdaptersReturnWhatTheHostGave()
        {
            IntPtr bold = Font("Arial", 12, true, false);
            IntPtr italic = Font("Times New Roman", 9.5, false, true);
            IntPtr richText = List(new[]
            {
                Paragraph(new[] { Run("Name\t", bold), Run("Value", italic) }, 72.5),
                Paragraph(new[] { Run("Second", italic) }),
            });
            IRichText text = WrapperModule.CreateRichTextAdapter((WPFText.IRichText*)richText);
            List<string> read = new List<string>();
            for (int p = 0; p < text.GetParagraphCount(); p++)
            {
                IParagraph paragraph = text.GetParagraph(p);
                for (int r = 0; r < paragraph.GetRunCount(); r++)
                {
                    IRun run = paragraph.GetRun(r);
                    read.Add(p + ": " + run.GetText() + " / " + Describe(run.GetExtStyle().GetFont()));
                    // Getting the same part twice must return the same adapter object.
                    Assert.Same(run.GetExtStyle(), run.GetExtStyle());
                    Assert.Same(run.GetExtStyle().GetFont(), run.GetExtStyle().GetFont());
                    Assert.Same(run.GetExtStyle().GetFont().GetStyle(), run.GetExtStyle().GetFont().GetStyle());
                }
                for (int t = 0; t < paragraph.GetTabCount(); t++)
                {
                    read.Add(p + ": tab " + paragraph.GetTab(t).GetPosition());
                }
            }
            // Each paragraph's runs are read before its tabs. The second paragraph has no tabs, so
            // it adds only its run.
            Assert.Equal(new[] { "0: Name\t / Arial 12 bold", "0: Value / Times New Roman 9.5 italic", "0: tab 72.5", "1: Second / Times New Roman 9.5 italic" }, read);
        }

        [Fact]
        public void SimpleTextAdapterReturnsItsTextAndFont()
        {
            IntPtr font = Font("Segoe UI", 11, true, true);
            IntPtr s = String("Label");
            // The simple text's slots are the text pointer and then the font.
            ISimpleText text = WrapperModule.CreateSimpleTextAdapter((WPFText.ISimpleText*)Object(new PointerResult(self => s), new PointerResult(self => font)));
            Assert.Equal("Label", text.GetText());
            // A font built bold and italic gives both flags in the description.
            Assert.Equal("Segoe UI 11 bold italic", Describe(text.GetFont()));
            Assert.Same(text.GetFont(), text.GetFont());
        }
    }
}
