using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security;
using msclr.interop;
using System.Windows.Interop;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using DG_EmbeddedWPFControls.HierarchicalTableView;

namespace WPFHierarchicalTableView
{
class FreezableCache
{
    public static FreezableCache Instance
    { 
	    get 
	    { 
		    return instance; 
	    }
    }
    /// <summary>
    /// Results are keyed by HICON value and pixel size.
    /// </summary>
    public unsafe BitmapSource GetBitmapSourceFromIcon(HICON__* hIcon, uint pixelWidth, uint pixelHeight)
    {
	    BitmapSource bitmap;
	    IntPtr iconHandle = new IntPtr(hIcon);
	    (IntPtr, uint, uint) key = (iconHandle, pixelWidth, pixelHeight);

	    // A placeholder is created first so the lookup below can treat "never made" and
	    // "collected" the same way.
	    if (!hiconToBitmap.ContainsKey(key))
	    {
		    hiconToBitmap[key] = new System.WeakReference<BitmapSource>(null);
	    }

	    ///
	    /// If the reference equals null it means that we haven't generated the bitmap 
	    /// for this icon yet, or it has been reclaimed.
	    ///
	    // Succeeds only while some visual still holds the bitmap; once collected it is rebuilt
	    // below.
	    if (hiconToBitmap[key].TryGetTarget(out bitmap))
	    {
		    return  bitmap;
	    }

        ///
        /// bitmap is null here
        ///

	    BitmapSizeOptions options = BitmapSizeOptions.FromWidthAndHeight(
						    (int)pixelWidth,
						    (int)pixelHeight);


	    // Takes the whole icon from the origin, e.g. 16x16 gives the rect (0,0,16,16).
	    Int32Rect sourceRect = new Int32Rect(
						    0,
						    0,
						    (int)pixelWidth,
						    (int)pixelHeight);



	    bitmap = Imaging.CreateBitmapSourceFromHIcon(iconHandle, sourceRect, options);
	    // Frozen so it can be shared between cells and threads without copies.
	    bitmap.Freeze();
	    // Only a weak reference is stored; the cache never keeps the bitmap alive by itself.
	    hiconToBitmap[key].SetTarget(bitmap);

	    return bitmap;
    }



    /// <summary>
    /// One frozen brush per color while any cell uses it; dictionary entries are never removed, so
    /// each distinct color keeps a small WeakReference.
    /// </summary>
    public SolidColorBrush GetSolidColorBrush(Color color)
    {
	    SolidColorBrush freezedBrush;

	    if (!solidBrushes.ContainsKey(color))
	    {
		    solidBrushes[color] = new System.WeakReference<SolidColorBrush>(null);
	    }

	    ///
	    /// If the reference equals null it means that we haven't generated the brush 
	    /// for this color yet, or it has been reclaimed.
	    ///
	    if (solidBrushes[color].TryGetTarget(out freezedBrush))
	    {
		    return freezedBrush;
	    }

        ///
        /// freezedBrush is null here
        ///

	    freezedBrush = new SolidColorBrush(color);
	    // A frozen brush cannot be modified, which is what makes it shareable across cells.
	    freezedBrush.Freeze();

	    solidBrushes[color].SetTarget(freezedBrush);

	    return freezedBrush;
    }

	    /// <summary>
	    /// Private so the static instance is the only cache.
	    /// </summary>
	    private FreezableCache(){}

	    ///
	    /// Important note: WeakReference must be used because otherwise WPF will instantiate an HBITMAP 
	    /// from every bitmap passed to the constructor during RefreshData call 
	    /// preventing GDI hangles from being reclaimed.
	    ///
	    private Dictionary<(IntPtr, uint, uint), System.WeakReference<BitmapSource>> hiconToBitmap = new Dictionary<(IntPtr, uint, uint), System.WeakReference<BitmapSource>>();

	    ///
	    /// Cache for non-mutable brushes
	    ///
	    /// Note: Shared non-mutable brushes should be WeakReferences because we don't want
	    /// keep many hundreds and thousands of brushes alive while we need them only when
	    /// repainting caption cells.
	    ///
	    private Dictionary<Color, System.WeakReference<SolidColorBrush>> solidBrushes = new Dictionary<Color, System.WeakReference<SolidColorBrush>>();

	    ///
	    /// Singleton
	    ///
	    private static FreezableCache instance = new FreezableCache();
}


///
/// DGNodeExtension from DG_EmbeddedWPFControls
///
unsafe class DGNodeExtension : DG_EmbeddedWPFControls.HierarchicalTableView.ITableNodeExtension
{
    /// <summary>
    /// Raw pointer, not owned; the native node wrapper must outlive this extension.
    /// </summary>
    private TableNodeWrapper* wrapperPtr;

    public DGNodeExtension(TableNodeWrapper* wrapper)
    {
	    wrapperPtr = wrapper;
    }

    public TableNodeWrapper* GetWrapper()
    {
	    return wrapperPtr;
    }
}

///
/// WPFCellProvider from DG_EmbeddedWPFControls
///
unsafe partial class WPFCellProvider: DG_EmbeddedWPFControls.ICellProvider
{
    private ITableViewDataBridge* dataBridge;

    private HashSet<TableNode> updatedNodes;

    public WPFCellProvider(ITableViewDataBridge* dataBridge)
    {
	    this.dataBridge = dataBridge;
	    updatedNodes = new HashSet<TableNode>();
    }

    /// <summary>
    /// Copies the set before clearing it because GetCellForNode may add nodes back to updatedNodes
    /// during the loop.
    /// </summary>
    public virtual void Reset()
    {
	    List<TableNode> tmpUpdatedNodes = new List<TableNode>(updatedNodes);

	    updatedNodes.Clear();


	    foreach(TableNode node in tmpUpdatedNodes)
	    {
		    GetCellForNode(node);
	    }

    }
    

    /// <summary>
    /// Removing an absent node is a no-op.
    /// </summary>
    public void RemoveNode(TableNode node)
    {
	    updatedNodes.Remove(node);
    }

    /// <summary>
    /// Records the node and asks the host for its cells (slot 1 of the data bridge); the host
    /// answers with SetCellParentNode and the SetCell functions.
    /// </summary>
    public virtual void GetCellForNode(TableNode node)
    {
	    updatedNodes.Add(node);
	    ((delegate* unmanaged[Cdecl]<ITableViewDataBridge*, TableNodeWrapper*, void>)(*(IntPtr**)dataBridge)[1])(dataBridge, ((DGNodeExtension)node.Extension).GetWrapper());
    }
}

///
/// WPFNodeProvider from DG_EmbeddedWPFControls
///
unsafe partial class WPFNodeProvider : DG_EmbeddedWPFControls.INodeProvider
{
    private ITableViewNotificationBridge* notiBridge;

    private ITableViewDataBridge* dataBridge;

    private TableNodeWrapper* virtualRoot;

    private HashSet<TableNode> updatedNodes;

    public WPFNodeProvider(ITableViewDataBridge* dataBridge)
    {
	    this.dataBridge = dataBridge;
	    updatedNodes = new HashSet<TableNode>();
    }

    public void SetNotificationBridge(ITableViewNotificationBridge* notiBridge)
    {
	    this.notiBridge = notiBridge;
    }

    /// <summary>
    /// The native node that the grid's root node stands for.
    /// </summary>
    public void SetVirtualRoot(TableNodeWrapper* virtualRoot)
    {
	    this.virtualRoot = virtualRoot;
    }

    /// <summary>
    /// Asks the host for the parent's children (slot 0 of the data bridge); the host answers with
    /// InsertTableNode and InsertChildNode. The parent is loaded after that.
    /// </summary>
    public virtual void GetChildrenForNode(TableNode parent)
    {
	    TableNodeWrapper* node = parent.IsRoot ? virtualRoot : ((DGNodeExtension)parent.Extension).GetWrapper();
	    ((delegate* unmanaged[Cdecl]<ITableViewDataBridge*, TableNodeWrapper*, void>)(*(IntPtr**)dataBridge)[0])(dataBridge, node);
	    parent.IsLoaded = true;
    }

    /// <summary>
    /// Recursive depth-first load; very deep trees grow the call stack by one frame per level.
    /// </summary>
    public virtual void GetDescendatsForNode(TableNode parent)
    {
	    GetChildrenForNode(parent);

	    foreach(TableNode childNode in parent.Children)
	    {
		    GetDescendatsForNode(childNode);
	    }
    }

    /// <summary>
    /// Intentionally empty; this provider keeps no state to reset.
    /// </summary>
    public virtual void Reset() { }

    public virtual void ResetNode(TableNode node) { }

}



}
