/*
 * Nests inside ExportJobForm a TreeNode subclass whose ToString returns only the node's Text. Any
 * code that turns the node into a string therefore gets just its label.
 */
using System.Windows.Forms;

using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public partial class ExportJobForm : System.Windows.Forms.Form
{
    #region Inner Classes

    internal class TextTreeNode : TreeNode
    {
        #region Class Overrides

        /// <summary>
        /// Replaces the base class's default string form with the bare label.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }

        #endregion
    }

    #endregion
}
