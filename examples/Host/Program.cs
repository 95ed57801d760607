// A short host: it does the native host's part with the stand-in under stubs/NativeHost and
// prints only what comes back from the wrapper. Nothing WPF is called, since Mono has no WPF.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using DG_EmbeddedWPFControls;
using NativeHost;
using WPFHierarchicalTableView;

internal static unsafe class Program
{
    /// <summary>
    /// Slot shapes for host objects. Each slot takes the object's own address first, as the table
    /// view events pass the bridge first.
    /// </summary>
    private delegate void PointerSlot(IntPtr self, IntPtr arg);
    private delegate IntPtr PointerResult(IntPtr self);
    private delegate IntPtr IndexResult(IntPtr self, int index);
    private delegate int IntResult(IntPtr self);
    private delegate double DoubleResult(IntPtr self);
    private delegate byte ByteResult(IntPtr self);

    /// <summary>
    /// These keep every host object made here, including the memory table, referenced until Main
    /// ends.
    /// </summary>
    private static readonly List<HostObject> objects = new List<HostObject>();
    /// <summary>
    /// This maps each node wrapper's address to its label, which is the only way the data bridge
    /// and PrintTree can tell nodes apart.
    /// </summary>
    private static readonly Dictionary<IntPtr, string> names = new Dictionary<IntPtr, string>();

    /// <summary>
    /// The slots are given in slot-table order. The returned address is cast to whichever native
    /// wrapper pointer type the call needs.
    /// </summary>
    private static IntPtr Object(int words, params Delegate[] slots)
    {
        HostObject o = new HostObject(words, slots);
        objects.Add(o);
        return o.Address;
    }

    private static void Main()
    {
        // Diagnostics: memory functions first, then the host's own listener.
        HostObject memory = HostObject.MemoryFunctions();
        objects.Add(memory);
        // The wrapper takes its own native blocks from this table, so it is installed before any
        // call that could need one.
        WrapperModule.InitializeMemoryFunctions((WPFMemory.MemoryFunctions*)memory.Table);
        // The object has one word and two slots, Write then WriteLine as GSDiagnosticsListener
        // orders them. Each slot reads its text as a NUL-terminated UTF-16 string.
        WrapperModule.SetTraceListener((WPFDiagnostics.GSDiagnosticsListener*)Object(1,
            new PointerSlot((self, text) => Console.Write("[host listener] " + Marshal.PtrToStringUni(text))),
            new PointerSlot((self, text) => Console.WriteLine("[host listener] " + Marshal.PtrToStringUni(text)))));
        // Any output this reaches through the registered listener is printed with the "[host
        // listener]" prefix.
        Trace.WriteLine("traced through the wrapper");

        // Table view: the host answers the node provider's requests for children.
        Dictionary<string, string[]> tree = new Dictionary<string, string[]>
        {
            { "root", new[] { "Documents", "Pictures" } }, { "Documents", new[] { "report.txt", "notes.txt" } },
            { "Pictures", new[] { "holiday.png" } }, { "report.txt", new string[0] }, { "notes.txt", new string[0] }, { "holiday.png", new string[0] },
        };
        // The object has six words, one per handle word of TableViewWrapper, and no slots.
        IntPtr tableView = Object(6);
        // Each call makes a one-word node wrapper, records its label and registers it with the
        // view. Later reads of word 0 as a TableNodeHandle pointer rely on that registration.
        Func<string, IntPtr> node = name =>
        {
            IntPtr wrapper = Object(1);
            names[wrapper] = name;
            WrapperModule.InsertTableNode((TableViewWrapper*)tableView, (TableNodeWrapper*)wrapper);
            return wrapper;
        };
        // Slot 0 answers LoadChildren by creating and inserting a wrapper for each child of the
        // parent's label. Slot 1 answers LoadCells with nothing, so no cells are set.
        IntPtr bridge = Object(1,
            new PointerSlot((self, parent) =>
            {
                // A parent that was not made by node throws KeyNotFoundException. Leaves map to
                // empty arrays, so asking for a leaf's children inserts nothing.
                foreach (string child in tree[names[parent]])
                {
                    WrapperModule.InsertChildNode((TableNodeWrapper*)node(child), (TableNodeWrapper*)parent, -1);
                }
            }),
            new PointerSlot((self, cellsOf) => { }));
        IntPtr root = node("root");
        WPFNodeProvider provider = new WPFNodeProvider((ITableViewDataBridge*)bridge);
        provider.SetVirtualRoot((TableNodeWrapper*)root);
        // The root's TableNode is reached through the root wrapper's word 0. The tree printed next
        // holds whatever children the bridge inserted in answer.
        provider.GetDescendatsForNode(WrapperModule.GetTableNode(*(TableNodeHandle**)root));
        PrintTree((TableNodeWrapper*)root, 0);

        // Rich text: one paragraph with a bold run, a tab and an italic run.
        Func<string, double, bool, bool, IntPtr> font = (face, size, bold, italic) =>
        {
            // IsBold and IsItalic are answered as byte 1 or 0 and read back through GetStyle.
            IntPtr styles = Object(1, new ByteResult(self => (byte)(bold ? 1 : 0)), new ByteResult(self => (byte)(italic ? 1 : 0)));
            // This unmanaged copy is not freed here, so the face name slot can still return it
            // whenever it is read.
            IntPtr faceName = Marshal.StringToHGlobalUni(face);
            // The slots are face name, size and style object, in that order.
            return Object(1, new PointerResult(self => faceName), new DoubleResult(self => size), new PointerResult(self => styles));
        };
        Func<string, IntPtr, IntPtr> run = (text, runFont) =>
        {
            // The extended style's only slot returns the run's font. The run's slots are text,
            // then extended style.
            IntPtr extStyle = Object(1, new PointerResult(self => runFont));
            IntPtr runText = Marshal.StringToHGlobalUni(text);
            return Object(1, new PointerResult(self => runText), new PointerResult(self => extStyle));
        };
        // The first run is "Total:\t" in Arial 12 bold. The second is "42 items" in Georgia 10.5
        // italic.
        IntPtr[] runs = { run("Total:\t", font("Arial", 12, true, false)), run("42 items", font("Georgia", 10.5, false, true)) };
        IntPtr tab = Object(1, new DoubleResult(self => 96));
        // The slots are run count, run at index, tab count 1, and tab at index, which returns the
        // same tab for any index.
        IntPtr paragraph = Object(1, new IntResult(self => runs.Length), new IndexResult((self, i) => runs[i]), new IntResult(self => 1), new IndexResult((self, i) => tab));
        IntPtr richText = Object(1, new IntResult(self => 1), new IndexResult((self, i) => paragraph));
        IRichText content = WrapperModule.CreateRichTextAdapter((WPFText.IRichText*)richText);
        for (int p = 0; p < content.GetParagraphCount(); p++)
        {
            IParagraph read = content.GetParagraph(p);
            for (int r = 0; r < read.GetRunCount(); r++)
            {
                IFont runFont = read.GetRun(r).GetExtStyle().GetFont();
                // The tab is replaced with a backslash and t so it shows as text. The first line
                // printed is run "Total:\t": Arial 12 bold.
                Console.WriteLine("run \"{0}\": {1} {2}{3}{4}", read.GetRun(r).GetText().Replace("\t", "\\t"), runFont.GetFaceName(), runFont.GetSize(),
                    runFont.GetStyle().IsBold() ? " bold" : "", runFont.GetStyle().IsItalic() ? " italic" : "");
            }
            for (int t = 0; t < read.GetTabCount(); t++)
            {
                // With the single tab above, this prints "tab at 96".
                Console.WriteLine("tab at {0}", read.GetTab(t).GetPosition());
            }
        }
    }

    private static void PrintTree(TableNodeWrapper* wrapper, int depth)
    {
        // Each level indents two more spaces. With the tree fully loaded this prints "root (2
        // children)", then "  Documents (2 children)" and so on.
        Console.WriteLine("{0}{1} ({2} children)", new string(' ', 2 * depth), names[(IntPtr)wrapper], WrapperModule.GetChildCount(wrapper));
        foreach (var child in WrapperModule.GetTableNode(*(TableNodeHandle**)wrapper).Children)
        {
            // Each child's wrapper must have been made by node, or the names lookup throws
            // KeyNotFoundException.
            PrintTree(((DGNodeExtension)child.Extension).GetWrapper(), depth + 1);
        }
    }
}
