using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Core
{
    /// <summary>
    /// One page of a MultiPanel; its Text names the page in the designer.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [ToolboxItem(false)]
    public class MultiPanelPage : Panel
    {
        [Browsable(true)]
        [EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get { return base.Text; }
            set { base.Text = value; }
        }
    }

    /// <summary>
    /// The MultiPanel's control collection; the panel exposes it as Pages.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MultiPanelPageCollection : Control.ControlCollection
    {
        public MultiPanelPageCollection(MultiPanel owner)
          : base(owner)
        {
        }
    }
}
