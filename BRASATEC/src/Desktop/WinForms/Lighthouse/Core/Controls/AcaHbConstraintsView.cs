/*
 * Shows attribute labels in a checked list box where a check marks an attribute as constrained.
 * Initialize fills the list, Reset checks every item, and GetConstrainedAttributes reads back the
 * checked positions.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class AcaHbConstraintsView : UserControl
{
    public AcaHbConstraintsView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Appends items; an item is checked when its zero-based index is in constrainedAttributes, so
    /// labels A, B, C with {0, 2} check A and C.
    /// </summary>
    public void Initialize(IList<string> attributeLabels, IList<int> constrainedAttributes)
    {
        for (int a = 0; a < attributeLabels.Count; a++)
        {
            _attributesCheckedListBox.Items.Add(attributeLabels[a], constrainedAttributes.Contains(a));
        }
    }

    public void Reset()
    {
        for (int a = 0; a < _attributesCheckedListBox.Items.Count; a++)
        {
            _attributesCheckedListBox.SetItemChecked(a, true);
        }
    }

    /// <summary>
    /// Yields indices lazily, so checks are read when enumerated, not when called.
    /// </summary>
    public IEnumerable<int> GetConstrainedAttributes()
    {
        for (int a = 0; a < _attributesCheckedListBox.Items.Count; a++)
        {
            if (_attributesCheckedListBox.GetItemChecked(a))
            {
                yield return a;
            }
        }
    }
}
