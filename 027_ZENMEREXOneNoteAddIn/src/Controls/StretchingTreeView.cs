/*
 * Tree view that wraps items in StretchingTreeViewItem containers, using any item already of that
 * type as its own container.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENMEREX.OneNote.AddIn.Controls
{
    internal class StretchingTreeView : TreeView
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new StretchingTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is StretchingTreeViewItem;
        }
    }
}
