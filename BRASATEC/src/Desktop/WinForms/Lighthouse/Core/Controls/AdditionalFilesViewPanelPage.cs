/*
 * Hosts an AdditionalFilesView as a MultiPanelPage, with the view filling the page, and passes
 * Initialize, GetSelectedOptionCount, ResetOptions and Save straight through to it.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public partial class AdditionalFilesViewPanelPage: MultiPanelPage
{
    private readonly AdditionalFilesView _additionalFilesView;

    public AdditionalFilesViewPanelPage()
    {
        InitializeComponent();

        // Fill docking makes the view take the page's whole area and resize with it.
        _additionalFilesView = new AdditionalFilesView()
        {
            Dock = DockStyle.Fill,
        };
        
        Controls.Add(_additionalFilesView);
    }

    public void Initialize(ISupportAdditionalOutputFiles additionalOutputFiles)
    {
        _additionalFilesView?.Initialize(additionalOutputFiles);
    }
    
    /// <summary>
    /// Returns how many entries are checked right now, which can differ from what was last saved.
    /// </summary>
    public int GetSelectedOptionCount()
    {
        return _additionalFilesView.GetSelectedOptionCount();
    } 
    
    public void ResetOptions()
    {
        _additionalFilesView?.ResetOptions();
    }

    public void Save(ISupportAdditionalOutputFiles additionalOutputFiles)
    {
        _additionalFilesView?.Save(additionalOutputFiles);
    }
}
