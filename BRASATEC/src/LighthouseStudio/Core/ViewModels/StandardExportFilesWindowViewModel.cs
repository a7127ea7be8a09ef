/*
 * Backs a dialog that picks which standard export files to produce and where SPSS variable labels
 * come from. The public constructor unpacks the flag enums of an ExportStandard into separate
 * boolean properties, the view toggles those properties, and SaveToModel packs them back into flag
 * values. The OK command is enabled only while at least one of the four file types is checked.
 * Both OK and Cancel just set DialogResult on the current window and close it. Construct from a
 * model, show the dialog, then write back with SaveToModel.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

/// <summary>
/// Edits the standard export options as independent flags. SaveToModel writes them back into the
/// ExportStandard passed by the caller.
/// </summary>
internal class StandardExportFilesWindowViewModel : BindableBase
{
    /// <summary>
    /// One backing field per bindable property. SetProperty in each setter updates the field and
    /// raises PropertyChanged only when the new value differs.
    /// </summary>
    private bool _exportCsv;
    private bool _exportCsvLabels;
    private bool _exportExcel;
    private bool _exportSpss;
    private bool _exportSpssFixedWidths;
    private bool _exportSpssStripHtml;
    private bool _useHeader1;
    private bool _useHeader2;
    private bool _useQuestion;
    private bool _useAdditional;
    private bool _exportTab;
    private bool _exportTabFixedWidths;
    /// <summary>
    /// Stays null until the OK command's enable check first runs. After that it holds either the
    /// message or an empty string.
    /// </summary>
    private string _errorText;

    #region Construction / Serialization

    /// <summary>
    /// Constructor for use by XAML designer
    /// </summary>
    private StandardExportFilesWindowViewModel()
    {
        // Only the four file-type properties are observed, so toggling a sub-option such as CSV
        // labels or a label source never re-queries whether OK is enabled.
        CloseWindowOkCommand = new DelegateCommand(CloseWindowOkExecute, CloseWindowOkCanExecute)
            .ObservesProperty(() => ExportCsv)
            .ObservesProperty(() => ExportExcel)
            .ObservesProperty(() => ExportSpss)
            .ObservesProperty(() => ExportTab);
        CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
    }

    /// <summary>
    /// Calls the private constructor first so the commands and their property observers exist
    /// before the properties below are assigned. Each assignment is a straight copy, and nothing
    /// here checks the combination.
    /// </summary>
    public StandardExportFilesWindowViewModel(ExportStandard export) : this()
    {
        // HasFlag is true only when every bit of the tested flag is present in ExportFileTypes.
        // Each file type is tested on its own.
        ExportCsv = export.ExportFileTypes.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Csv);
        ExportCsvLabels = export.CSVExportLabels;
        // Either Excel flag turns the single Excel box on.
        ExportExcel = export.ExportFileTypes.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Excel2007) || export.ExportFileTypes.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Excel);
        ExportSpss = export.ExportFileTypes.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Spss);
        ExportSpssFixedWidths = export.SPSSFixedWidths;
        ExportSpssStripHtml = export.StripHtmlFromLabels;
        // The four label sources are decoded independently, so any combination of them, including
        // none, can come back checked.
        UseHeader1 = export.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header1);
        UseHeader2 = export.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header2);
        UseQuestion = export.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Question);
        UseAdditional = export.SPSSVariableLabelSource.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Additional);
        ExportTab = export.ExportFileTypes.HasFlag(global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Tab);
        ExportTabFixedWidths = export.TabFixedWidths;
    }

    /// <summary>
    /// Rebuilds both flag values starting from None rather than editing the existing ones, so any
    /// bit the dialog has no box for is cleared on save.
    /// </summary>
    public void SaveToModel(ref ExportStandard export)
    {
        // Example: a model holding Csv and Excel loads with both boxes checked, and saving it
        // unchanged produces Csv plus Excel2007.
        global::LighthouseStudio.Core.Abstractions.ExportFileTypes exportFileTypes = global::LighthouseStudio.Core.Abstractions.ExportFileTypes.None;
        if (ExportCsv)
        {
            exportFileTypes |= global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Csv;
        }
        if (ExportExcel)
        {
            // Saving always writes Excel2007. A model that had only the older Excel flag is
            // converted once the dialog is confirmed.
            exportFileTypes |= global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Excel2007;
        }
        if (ExportSpss)
        {
            exportFileTypes |= global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Spss;
        }
        if (ExportTab)
        {
            exportFileTypes |= global::LighthouseStudio.Core.Abstractions.ExportFileTypes.Tab;
        }
        export.ExportFileTypes = exportFileTypes;

        // Label sources are combined flags. For example, Header1 plus Question are both set, and
        // None remains only when nothing is checked.
        global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources variableNameSource = global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.None;
        if (UseHeader1)
        {
            variableNameSource |= global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header1;
        }
        if (UseHeader2)
        {
            variableNameSource |= global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Header2;
        }
        if (UseQuestion)
        {
            variableNameSource |= global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Question;
        }
        if (UseAdditional)
        {
            variableNameSource |= global::LighthouseStudio.Core.Abstractions.ExportVariableLabelSources.Additional;
        }
        export.SPSSVariableLabelSource = variableNameSource;
        // The remaining options are copied back one to one, to the same model fields the
        // constructor read them from.
        export.CSVExportLabels = ExportCsvLabels;
        export.SPSSFixedWidths = ExportSpssFixedWidths;
        // The SPSS strip-HTML box is stored in the general StripHtmlFromLabels setting, not in an
        // SPSS-specific field.
        export.StripHtmlFromLabels = ExportSpssStripHtml;
        export.TabFixedWidths = ExportTabFixedWidths;
    }
    #endregion

    #region Bindable Properties

    public bool ExportCsv
    {
        get { return _exportCsv; }
        set { SetProperty(ref _exportCsv, value); }
    }

    public bool ExportCsvLabels
    {
        get { return _exportCsvLabels; }
        set { SetProperty(ref _exportCsvLabels, value); }
    }

    public bool ExportExcel
    {
        get { return _exportExcel; }
        set { SetProperty(ref _exportExcel, value); }
    }

    public bool ExportSpss
    {
        get { return _exportSpss; }
        set { SetProperty(ref _exportSpss, value); }
    }

    public bool ExportSpssFixedWidths
    {
        get { return _exportSpssFixedWidths; }
        set { SetProperty(ref _exportSpssFixedWidths, value); }
    }

    public bool ExportSpssStripHtml
    {
        get { return _exportSpssStripHtml; }
        set { SetProperty(ref _exportSpssStripHtml, value); }
    }

    public bool UseHeader1
    {
        get { return _useHeader1; }
        set { SetProperty(ref _useHeader1, value); }
    }

    public bool UseHeader2
    {
        get { return _useHeader2; }
        set { SetProperty(ref _useHeader2, value); }
    }

    public bool UseQuestion
    {
        get { return _useQuestion; }
        set { SetProperty(ref _useQuestion, value); }
    }

    public bool UseAdditional
    {
        get { return _useAdditional; }
        set { SetProperty(ref _useAdditional, value); }
    }

    public bool ExportTab
    {
        get { return _exportTab; }
        set { SetProperty(ref _exportTab, value); }
    }

    public bool ExportTabFixedWidths
    {
        get { return _exportTabFixedWidths; }
        set { SetProperty(ref _exportTabFixedWidths, value); }
    }

    /// <summary>
    /// Only CloseWindowOkCanExecute assigns this within the class, since the setter is private.
    /// </summary>
    public string ErrorText
    {
        get { return _errorText; }
        private set { SetProperty(ref _errorText, value); }
    }
    #endregion


    #region CloseWindowOkCommand

    /// <summary>
    /// Created once in the private constructor, which every public construction runs through.
    /// </summary>
    public DelegateCommand CloseWindowOkCommand { get; }
    /// <summary>
    /// The enable check also sets ErrorText as a side effect. It is re-evaluated whenever one of
    /// the file type properties changes.
    /// </summary>
    private bool CloseWindowOkCanExecute()
    {
        // The sub-options (labels, fixed widths, HTML stripping, label sources) do not count; at
        // least one file type is required.
        if (!ExportCsv
            && !ExportExcel
            && !ExportSpss
            && !ExportTab)
        {
            // Returning false disables the bound OK button until a file type is checked again.
            ErrorText = "Please choose at least one file type to export.";
            return false;
        }
        // An empty string, not null, clears the message once a file type is selected.
        ErrorText = string.Empty;
        return true;
    }
    private void CloseWindowOkExecute()
    {
        // Sets DialogResult to true without saving; the caller is expected to call SaveToModel
        // afterwards.
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }
    #endregion

    #region CloseWindowCancelCommand

    public DelegateCommand CloseWindowCancelCommand { get; }
    /// <summary>
    /// Cancel only closes with a false result. This view model writes to the ExportStandard nowhere
    /// except SaveToModel, so cancelling leaves the model unchanged.
    /// </summary>
    private void CloseWindowCancelExecute()
    {
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }
    #endregion
}
