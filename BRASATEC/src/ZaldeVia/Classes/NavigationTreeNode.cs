/*
 * A WinForms tree node carrying a status, a help context id, a panel page and callbacks for
 * navigation update, verify, click, save and reset; the node only stores these, and the code that
 * builds the tree assigns and invokes them.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Forms;

    using BRASATEC.Desktop.WinForms.Core;

    [ExcludeFromCodeCoverage]
    public class NavigationTreeNode : TreeNode
    {
        public string Status { get; set; }

        public string HelpContextId { get; set; }
        public MultiPanelPage PanelPage { get; set; }
        public Action<NavigationTreeNode> NavigationUpdate { get; set; }
        public Func<bool> Verify;
        public Action<NavigationTreeNode> Clicked { get; set; }
        public Action Save;
        public Action Reset { get; set; }
    }
}
