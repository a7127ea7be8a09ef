/*
 * Data node for a checkable tree, holding a name, an expanded flag, checkbox and checked flags
 * (both true for a new node) and an untyped ArrayList of children.
 */
using System.Collections;

namespace BRASATEC.ZaldeVia.Classes
{
    public class CheckTreeViewNode
    {
        public bool Expanded { get; set; }
        public string Name { get; set; } = "";
        public bool CheckBox { get; set; } = true;
        public bool Checked { get; set; } = true;
        public ArrayList Children { get; set; } = new ArrayList();
    }
}
