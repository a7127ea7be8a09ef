/*
 * Shows one child page at a time. Setting SelectedPage hides every other child control, and the
 * child collection comes from MultiPanelPageCollection.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Components
{
	[Designer(typeof(MultiPanelDesigner))]
	public class MultiPanel : Panel
	{
		private MultiPanelPage pageSelected;

		public MultiPanelPage SelectedPage
		{
			set
			{
				pageSelected = value;
				// A null page is stored, but every child keeps its current visibility.
				if(pageSelected != null)
				{
					foreach(Control control in this.Controls)
					{
						control.Visible = (control == pageSelected);
					}
				}
			}
			get
			{
				return pageSelected;
			}
		}

		protected override ControlCollection CreateControlsInstance()
		{
			return new MultiPanelPageCollection(this);
		}
	}
}
