/*
 * Exports a project's printout as text, PDF or HTML into a "Print Study" folder inside the project
 * folder. The constructor checks the option that matches the project's saved print method. Each
 * option setter first stores the current tree's check states under the previously loaded method,
 * then loads the nodes for the new method. Both save and cancel write the tree states and the
 * chosen method to the project file. Save then prints, running text on the calling thread and
 * graphical formats on a worker task, and reports progress through a temporary progress view
 * model.
 */
using Alphaleonis.Win32.Filesystem;
using Prism.Commands;
using Prism.Mvvm;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Progress;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using File = Alphaleonis.Win32.Filesystem.File;
using Path = Alphaleonis.Win32.Filesystem.Path;
using AldeTix.Wcf.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public class ExportProjectWindowViewModel : BindableBase, IDataErrorInfo
{
    #region Construction

    private readonly ILighthouseProject _lighthouseProject;

    /// <summary>
    /// Constructor for use by XAML designer
    /// </summary>
    private ExportProjectWindowViewModel()
    {
        // Save can run only while Error is null or empty. ObservesProperty re-queries this
        // whenever Error raises PropertyChanged. The indexer returns null for every name, so the
        // command stays enabled.
        CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, () => string.IsNullOrEmpty(Error));
        CloseWindowSaveCommand.ObservesProperty(() => Error);

        CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
    }

    public ExportProjectWindowViewModel(ILighthouseProject lighthouseProject) : this()
    {
        _lighthouseProject = lighthouseProject;

        // Setting a flag runs its setter, which loads the tree. Nothing is saved first, because
        // _lastLoadedPrintSurveyMethod is still null. If PrintMethod matches none of these cases,
        // no option is checked and TreeNodes stays null.
        switch (lighthouseProject.PrintSettings.PrintMethod)
        {
            case PrintSurveyMethod.Text:
                IsTextChecked = true;
                break;
            case PrintSurveyMethod.Pdf:
                IsPdfChecked = true;
                break;
            case PrintSurveyMethod.Html:
                IsHtmlChecked = true;
                break;
        }
    }

    #endregion

    #region Validation

    /// <summary>
    /// Returns null for every property name, including the empty name that Error passes, so no
    /// validation error is ever reported.
    /// </summary>
    public string this[string propertyName]
    {
        get
        {
            return null;
        }
    }

    #region IDataErrorInfo Members

    public string Error
    {
        get { return this[string.Empty]; }
    }

    #endregion

    #endregion

    #region Bindable Properties

    private bool _isBusy;
    /// <summary>
    /// Indicates whether the view model is currently printing.
    /// </summary>
    public bool IsBusy
    {
        get { return _isBusy; }
        set { SetProperty(ref _isBusy, value); }
    }

    private ProgressViewModel _progressViewModel;
    public ProgressViewModel ProgressVM
    {
        get { return _progressViewModel; }
        set { SetProperty(ref _progressViewModel, value); }
    }

    private bool _isTextChecked;
    public bool IsTextChecked
    {
        get { return _isTextChecked; }
        set
        {
            // SetProperty returns true only when the value actually changed. The extra check means
            // only the option becoming checked acts; clearing the previous option does nothing.
            // SaveTreeView runs before LoadTreeView, so the old states are stored under the old
            // method and not the new one.
            if (SetProperty(ref _isTextChecked, value) && _isTextChecked)
            {
                if (_lastLoadedPrintSurveyMethod != null)
                {
                    SaveTreeView();
                }
                LoadTreeView(PrintSurveyMethod.Text);
            }
        }
    }

    private bool _isPdfChecked;
    public bool IsPdfChecked
    {
        get { return _isPdfChecked; }
        set
        {
            if (SetProperty(ref _isPdfChecked, value) && _isPdfChecked)
            {
                if (_lastLoadedPrintSurveyMethod != null)
                {
                    SaveTreeView();
                }
                LoadTreeView(PrintSurveyMethod.Pdf);
            }
        }
    }

    private bool _isHtmlChecked;
    public bool IsHtmlChecked
    {
        get { return _isHtmlChecked; }
        set
        {
            if (SetProperty(ref _isHtmlChecked, value) && _isHtmlChecked)
            {
                if (_lastLoadedPrintSurveyMethod != null)
                {
                    SaveTreeView();
                }
                LoadTreeView(PrintSurveyMethod.Html);
            }
        }
    }

    private ObservableCollection<CheckTreeViewNode> _treeNodes;
    public ObservableCollection<CheckTreeViewNode> TreeNodes
    {
        get { return _treeNodes; }
        private set { SetProperty(ref _treeNodes, value); }
    }

    /// <summary>
    /// The print survey method selected prior to the call to LoadTreeView()
    /// </summary>
    private PrintSurveyMethod? _lastLoadedPrintSurveyMethod;

    #endregion

    #region CloseWindowSaveCommand

    public DelegateCommand CloseWindowSaveCommand { get; }
    private async void CloseWindowSaveExecute()
    {
        try
        {
            // The tree states and the selected method are persisted before printing starts, so
            // they are kept even if printing throws.
            SaveTreeView();
            Save();

            PrintSurveyMethod printMethod = GetPrintMethod();

            var exportPath = Path.Combine(_lighthouseProject.GetProjectFolder(true), "Print Study");
            Directory.CreateDirectory(exportPath);
            string exportFile = null;

            ProgressVM = new ProgressViewModel();
            // The progress view model is disposed when this block exits, including when it exits
            // by an exception.
            await using (ProgressVM)
            {
                IsBusy = true;
                ProgressVM.Progress.Report(double.NaN, "Printing, please wait...");
                if (printMethod == PrintSurveyMethod.Text)
                {
                    exportFile = Path.Combine(exportPath, _lighthouseProject.GetProjectLabel() + ".txt");
                    var writer = new PrintToTextFile();
                    writer.StartPrint(exportFile, _lighthouseProject.GetProjectLabel());
                    var dictionary = new Dictionary<string, object>
                    {
                        { nameof(ILighthouseProject), _lighthouseProject }
                    };
                    Hashtable warnings = new Hashtable();
                    // Text output is written synchronously through the writer. The dictionary
                    // passes the project to the print code under the interface's name as its key.
                    _lighthouseProject.PrintToFile(writer, dictionary, false, ref warnings);
                    writer.EndPrint();
                }
                else
                {
                    // ConfigureAwait(false) lets the code after this await resume off the UI
                    // thread. This is why the finally block marshals its property resets through
                    // InvokeIfRequired.
                    await Task.Run(() => exportFile = _lighthouseProject.PrintGraphical(printMethod, exportPath, ProgressVM.Progress))
                                .ConfigureAwait(false);
                }


                // If no file exists at exportFile, for example when the graphical print returned
                // no path, the user is not offered to open it.
                if (File.Exists(exportFile))
                {
                    if (LighthouseApplicationSingleton.Instance.DialogService.Present("The file saved successfully.  Would you like to open it?", "Save successful", UserInteractionOption.YesNo, UserInteractionIcon.Information) == UserInteractionResult.Yes)
                        System.Diagnostics.Process.Start(exportFile);
                }
            }
        }
        catch (OperationCanceledException)
        {
            // do nothing
        }
        catch (Exception ex)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present("The following error occurred while printing: " + ex.Message, "Lighthouse Studio");
        }
        finally
        {
            // Runs on every exit, whether success, cancellation or error, so the busy state and
            // the progress view are always cleared on the window's thread.
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.InvokeIfRequired(() =>
            {
                IsBusy = false;
                ProgressVM = null;
            });
        }
    }
    #endregion

    #region CloseWindowCancelCommand

    public DelegateCommand CloseWindowCancelCommand { get; }
    /// <summary>
    /// Cancel still persists the tree states and the selected method, and only then closes the
    /// window with a false dialog result.
    /// </summary>
    private void CloseWindowCancelExecute()
    {
        SaveTreeView();
        Save();

        if (LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow != null)
        {
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
            LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
        }
    }
    #endregion

    #region Helper Methods

    /// <summary>
    /// Checks Text, then Pdf, then Html, and returns the first option that is set. It throws when
    /// none is set, which happens if the constructor matched no case. Inside CloseWindowSaveExecute
    /// that exception becomes an error dialog, but in CloseWindowCancelExecute it is not caught.
    /// </summary>
    private PrintSurveyMethod GetPrintMethod()
    {
        if (IsTextChecked)
        {
            return PrintSurveyMethod.Text;
        }
        if (IsPdfChecked)
        {
            return PrintSurveyMethod.Pdf;
        }
        if (IsHtmlChecked)
        {
            return PrintSurveyMethod.Html;
        }
        throw new InvalidOperationException("No print method selected");
    }

    private void LoadTreeView(PrintSurveyMethod printMethod)
    {
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.InvokeIfRequired(() =>
        {
            // Assigns a new collection instead of changing the old one, so views bound to
            // TreeNodes are notified through PropertyChanged. Recording the method here is what
            // lets the next SaveTreeView know which method these nodes belong to.
            TreeNodes = new ObservableCollection<CheckTreeViewNode>(_lighthouseProject.GetTreeViewNodes(printMethod));
            _lastLoadedPrintSurveyMethod = printMethod;
        });
    }

    /// <summary>
    /// This method is meant to preserve the node check states for the current print survey method
    /// </summary>
    private void SaveTreeView()
    {
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.InvokeIfRequired(() =>
        {
            // Does nothing when the tree is empty or no method has been loaded yet. It stores
            // clones, so the project does not keep the node instances that are being displayed.
            if (TreeNodes.Any()
                && _lastLoadedPrintSurveyMethod != null)
            {
                List<CheckTreeViewNode> clone = TreeNodes.Select((n) => n.Clone()).ToList();
                _lighthouseProject.SetTreeViewNodes(clone, _lastLoadedPrintSurveyMethod.Value);
            }
        });
    }

    private bool Save()
    {
        // The selected method is written into the project settings before the file save, so the
        // study file records it.
        _lighthouseProject.PrintSettings.PrintMethod = GetPrintMethod();

        bool success = false;

        var fileManager = new StudyFile(LighthouseApplicationSingleton.Instance.Version);
        // Returns true only when StudyFile.Save reports success for the project's file path.
        if (fileManager.Save(_lighthouseProject.ProjectFilePath, _lighthouseProject))
        {
            success = true;
        }
        return success;
    }

    #endregion
}
