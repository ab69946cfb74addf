using System.Collections.Generic;

namespace SilverlightBI.Library
{
    public partial class ReportTreeItem
    {
        /// <summary>The display names from the top folder under the root down to this item, joined by "/"
        /// (the item's own name when it has no parent).</summary>
        public string FullDisplayName
        {
            get
            {
                var names = new List<string>();
                for (var item = this; item != null && (item == this || item.Parent != null); item = item.Parent)
                    names.Insert(0, item.DisplayName);
                return string.Join("/", names);
            }
        }

        /// <summary>Whether the item is below the given one in the tree (its child, its child's child, ...).</summary>
        public bool IsDescendantOf(ReportTreeItem ancestor)
        {
            if (ancestor == null)
                return false;
            for (var item = Parent; item != null; item = item.Parent)
                if (item == ancestor)
                    return true;
            return false;
        }
    }
}
