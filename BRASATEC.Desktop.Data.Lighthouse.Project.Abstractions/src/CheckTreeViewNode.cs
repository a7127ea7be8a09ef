/*
 * A checkable tree node holding a name, checkbox visibility, checked and expanded flags, and child
 * nodes; Clone copies the whole subtree recursively, so edits to the copy never reach the
 * original's nodes or child lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public class CheckTreeViewNode
    {
        public string Name { get; set; } = string.Empty;
        public bool CheckBox { get; set; } = true;
        public bool Checked { get; set; } = true;
        public bool Expanded { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new node can be walked or cloned without a null check.
        /// </summary>
        public List<CheckTreeViewNode> Children { get; set; } = new List<CheckTreeViewNode>();

        public CheckTreeViewNode Clone()
        {
            return new CheckTreeViewNode()
            {
                Name = Name,
                CheckBox = CheckBox,
                Checked = Checked,
                Expanded = Expanded,
                Children = Children.Select(child => child.Clone()).ToList()
            };
        }
    }
}
