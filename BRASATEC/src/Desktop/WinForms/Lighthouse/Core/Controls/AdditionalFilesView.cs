/*
 * Shows the output options offered by an ISupportAdditionalOutputFiles as a checklist and writes
 * the user's choices back to it. Initialize fills the list from AvailableOutputOptions and checks
 * each entry from SelectedOutputOptions under the same key. Save walks the list and stores each
 * check state under the item's ID, so it relies on the items that Initialize added.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class AdditionalFilesView: UserControl
{
    public AdditionalFilesView()
    {
        InitializeComponent();
        // Makes the list show each item's Description text instead of the item's type name.
        _optionsCheckedListBox.DisplayMember = "Description";
    }

    private class ListBoxItem
    {
        public string? ID { get; set; }
        public string? Description { get; set; }
    }

    public void Initialize(ISupportAdditionalOutputFiles additionalOutputFiles)
    {
        _headerTextLabel.Text = additionalOutputFiles.UserInterfaceHeaderText;
        _optionsCheckedListBox.Items.Clear();
        foreach (var key in additionalOutputFiles.AvailableOutputOptions.Keys)
        {
            var item = new ListBoxItem()
            {
                ID = key,
                Description = additionalOutputFiles.AvailableOutputOptions[key]
            };
            
            // The second argument sets the starting check state, so choices already stored in
            // SelectedOutputOptions appear checked.
            _optionsCheckedListBox.Items.Add(item, additionalOutputFiles.SelectedOutputOptions[key]);
        }
    }
    
    public int GetSelectedOptionCount()
    {
        return _optionsCheckedListBox.CheckedIndices.Count;
    } 
    
    public void ResetOptions()
    {
        for (var index = 0; index < _optionsCheckedListBox.Items.Count; index++)
        {
            _optionsCheckedListBox.SetItemChecked(index, false);
        }
    }

    public void Save(ISupportAdditionalOutputFiles additionalOutputFiles)
    {
        for (var index = 0; index < _optionsCheckedListBox.Items.Count; index++)
        {
            var item = _optionsCheckedListBox.Items[index] as ListBoxItem;
            additionalOutputFiles.SelectedOutputOptions[item!.ID!] = _optionsCheckedListBox.GetItemChecked(index);
        }
    }
}
