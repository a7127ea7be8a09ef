using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

namespace BRASATEC.ZaldeVia.Controls
{
	/// <summary>
	/// The check tree view under its older interface: the nodes are passed in and read back
	/// through an ArrayList of CheckTreeViewNode.
	/// </summary>
	public class brasatecCheckTreeView : CheckTreeView
	{
		public string HelpContextId { get; set; }

		public TreeView TreeView
		{
			get { return Controls.OfType<TreeView>().First(); }
		}

		public void SetCheckTreeViewNodes(ArrayList alNodes)
		{
			Initialize(alNodes.Cast<CheckTreeViewNode>());
		}

		public void GetCheckTreeViewNodes(ArrayList alNodes)
		{
			alNodes.AddRange(CheckTreeViewNodes.ToList());
		}
	}
}
