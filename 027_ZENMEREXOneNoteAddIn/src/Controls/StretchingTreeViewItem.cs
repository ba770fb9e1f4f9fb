/*
 * Tree view item that, when loaded, removes the middle column if its first visual child is a Grid
 * with exactly three columns, so the last column moves to index 1; other layouts are left alone.
 * Child items are generated as this same type, so every nested level gets the change.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZENMEREX.OneNote.AddIn.Controls
{
    internal class StretchingTreeViewItem:TreeViewItem
    {
        public StretchingTreeViewItem()
        {
            Loaded += StretchingTreeViewItem_Loaded;
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new StretchingTreeViewItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is StretchingTreeViewItem;
        }

        private void StretchingTreeViewItem_Loaded(object sender, RoutedEventArgs e)
        {
            if (VisualChildrenCount > 0)
            {
                var g = GetVisualChild(0) as Grid;
                if (g != null && g.ColumnDefinitions.Count == 3)
                {
                    g.ColumnDefinitions.RemoveAt(1);
                }
            }
        }
    }
}
