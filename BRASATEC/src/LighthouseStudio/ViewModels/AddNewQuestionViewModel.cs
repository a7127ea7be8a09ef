/*
 * Backs the dialog that adds a question to a project, either from a standard question type (tab 0)
 * or from a question library (tab 1). Two library manager view models share
 * AddToQuestionnaireCommand, and selection changes in either of them, or a tab change, re-check
 * whether the command can run. On the standard tab, running the command checks licensing, then
 * opens a second dialog to name the question and sets QuestionType and QuestionName. On the
 * library tab it records the chosen library and folder instead. After a successful choice the tab
 * is saved to application settings, restored on the next construction, and the current dialog
 * closes with a true result.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using BRASATEC.ZaldeVia.WPF.Windows;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Extensions.Core;
using BRASATEC.Desktop.Licensing;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.LighthouseStudio.ViewModels;

public class AddNewQuestionViewModel : BindableBase
{
    /// <summary>
    /// Tab positions compared against SelectedTabIndex; 0 is also the fallback when no tab has been
    /// saved yet.
    /// </summary>
    public const int NewQuestionTabIndex = 0;
    public const int LibraryQuestionTabIndex = 1;

    private int _selectedTabIndex;
    private string _questionName;
    private string _questionMask;
    private string _errorText;
    private readonly ILighthouseProject _lighthouseProject;

    public AddNewQuestionViewModel(ILighthouseProject lighthouseProject, QuestionType lastSelectedQuestionType)
    {
        _lighthouseProject = lighthouseProject;

        QuestionMask = "?{char:23:a-zA-Z0-9}";

        // Commands must exist before SelectedTabIndex is assigned below, because its setter calls
        // RaiseCanExecuteChanged on AddToQuestionnaireCommand; both child view models also receive
        // this command.
        AddToQuestionnaireCommand = new DelegateCommand(AddToQuestionnaire, CanAddToQuestionnaire);
        CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancel);

        LibraryManagerViewModel = new AllLibrariesLibraryManagerViewModel(_lighthouseProject, AddToQuestionnaireCommand, Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);
        // Selection changes in the child view models change what CanAddToQuestionnaire returns, so
        // these handlers re-query the command.
        LibraryManagerViewModel.PropertyChanged += LibraryManagerVM_PropertyChanged;
        StandardQuestionsViewModel = new StandardLibraryManagerViewModel(lastSelectedQuestionType, AddToQuestionnaireCommand, _lighthouseProject.CalvaVelManager, Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.LocalTestServer.PortNumber);
        StandardQuestionsViewModel.PropertyChanged += StandardQuestionsVM_PropertyChanged;

        // Restores the tab that AddToQuestionnaire saved last time; on first use the setting falls
        // back to NewQuestionTabIndex.
        var lastSelectedTab = Desktop.Data.Lighthouse.Application.Core.LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting("Application_Settings.LastSelectedNewQuestionTab", NewQuestionTabIndex);
        SelectedTabIndex = lastSelectedTab;
    }

    private void LibraryManagerVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "ActiveNode")
        {
            AddToQuestionnaireCommand.RaiseCanExecuteChanged();
        }
    }

    private void StandardQuestionsVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        if (e.PropertyName == "SelectedName")
        {
            AddToQuestionnaireCommand.RaiseCanExecuteChanged();
        }
    }

    private bool CanAddToQuestionnaire()
    {
        // Clears any earlier message on every evaluation before the active tab's checks run.
        ErrorText = string.Empty;

        //check if we can save.  This depends on whether it is a new question or library.
        if (SelectedTabIndex == 1)
        {
            //A folder must be open, and one of its children must be selected.
            if (LibraryManagerViewModel.CurrentParentNode?.Children == null || LibraryManagerViewModel.CurrentParentNode.Children.Any(v => v.IsSelected) == false)
            {
                return false;
            }

            //The selected node must not be a folder
            if (LibraryManagerViewModel.CurrentParentNode?.Children?.Any(v => v.IsSelected && v.NodeType == LibraryNodeType.Folder) == true)
            {
                return false;
            }
        }
        else
        {
            //if the standard questions view model is selected, only one question must be selected
            if (StandardQuestionsViewModel.CurrentParentNode != null &&
                StandardQuestionsViewModel.CurrentParentNode.Children.Map(v => true, v => (v as FolderNode)?.Children ?? new List<LibraryNode>()).Where(v => v.IsSelected).ToList() is { } children &&
                (children.Any() == false || children.First().NodeType == LibraryNodeType.Folder))
            {
                // Reached when a parent node is open and its selected nodes are empty or start
                // with a folder. Map's second selector supplies each FolderNode's children, or an
                // empty list, so nodes inside folders are also considered.
                return false;
            }
        }
        // Reached when the active tab's checks pass; on the standard tab this includes the case
        // where no parent node is open.
        return true;
    }

    private void CloseWindowCancel()
    {
        // Cancel closes the dialog service's current window with a false result and writes nothing
        // to settings.
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }

    private void AddToQuestionnaire()
    {
        if (SelectedTabIndex == NewQuestionTabIndex)
        {
            //get the exercise type
            QuestionType = ((StandardQuestionNode)StandardQuestionsViewModel.ActiveNode).QuestionType;

            // ShowMessageBoxIfPutInDemoMode fills {0} with an article and product abbreviation,
            // e.g. "an ACBC".
            const string demoModeToProfessionalMode =
                "Adding {0} exercise to the study will put the study in Demo Mode.\n\nTo return to professional mode, simply remove any unlicensed question types from the question list.";

            // QuestionType must already be set here, because the license check switches on it.
            ShowMessageBoxIfPutInDemoMode(demoModeToProfessionalMode);

            //ask for name
            var isExercise = QuestionType.IsConjointType();
            // Conjoint types are named as exercises and all others as questions; the same flag
            // picks the NameType used for the uniqueness lookup.
            var title = isExercise ? "Exercise Name" : "Question Name";

            //now determine the default name
            var defaultPartialMame = isExercise ? QuestionType.ToExerciseType().ToDescription() ?? "" : "Q1";
            // The name returned here, built from the exercise type's description or "Q1",
            // pre-fills the naming dialog.
            _lighthouseProject.NameManager.TryGetUnique(defaultPartialMame, isExercise ? NameType.Exercise : NameType.Question, out var isUnique, out var name);

            // The callback returns an error message to block saving, or null to allow it. A
            // non-blank name is offered to the project as a QuestionCanAddEvent, and an
            // unsuccessful response's Message becomes the naming dialog's error text.
            var so = new NameSomethingViewModel((newName) =>
            {
                if (string.IsNullOrWhiteSpace(newName) == false)
                {
                    var args = new QuestionCanAddEvent { Name = newName, QuestionType = QuestionType };
                    var msgEventResp = _lighthouseProject.BroadcastMessage(args);
                    if (msgEventResp.Success == false)
                    {
                        return msgEventResp.Message;
                    }
                }
                return null;
            }, title, null, null, title, "?{char:23:a-zA-Z0-9}", name);

            var window = new NameSomethingWindow
            {
                DataContext = so
            };

            // Only a true dialog result takes the entered name. Any other result returns early,
            // leaving this window open and the settings unsaved.
            if (LighthouseApplicationSingleton.Instance.DialogService.Show(window, true) == true)
            {
                QuestionName = so.Name;
            }
            else
            {
                return;
            }
        }
        else if (SelectedTabIndex == LibraryQuestionTabIndex)
        {
            // Library items carry QuestionType.Library rather than a standard question type.
            QuestionType = QuestionType.Library;

            //store last selected library
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Application_Settings.LastSelectedLibrary", LibraryManagerViewModel.SelectedLibrary.Name);

            // Assumes a library is selected here; CanAddToQuestionnaire guarantees that a folder
            // is open.
            LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Application_Settings.LastSelectedLibraryFolderPath", LibraryManagerViewModel.CurrentParentNode.FolderPath);


        }
        // Runs for both tabs after a successful choice, so the next dialog opens on the same tab.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Application_Settings.LastSelectedNewQuestionTab", SelectedTabIndex);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();

        // Closing with a true result leaves the choice in QuestionType and, for the standard tab,
        // in QuestionName.
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }


    /// <summary>
    /// Warns only when the project is licensed but the product for the chosen conjoint type is not.
    /// Other question types and unlicensed projects show nothing. Each case passes its own article
    /// and abbreviation into the message's {0} slot.
    /// </summary>
    private void ShowMessageBoxIfPutInDemoMode(string demoModeToProfessionalMode)
    {
        switch (QuestionType)
        {
            case QuestionType.AcbcByo:
                if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.Acbc) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format(demoModeToProfessionalMode, "an ACBC"), "Lighthouse Studio");
                }
                break;

            case QuestionType.Cva:
                if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.Cva) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format(demoModeToProfessionalMode, "a CVA"), "Lighthouse Studio");
                }
                break;

            case QuestionType.AcaRating:
                if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.Aca) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format(demoModeToProfessionalMode, "an ACA"), "Lighthouse Studio");
                }
                break;

            case QuestionType.CbcRandom:
                if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.Cbc) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format(demoModeToProfessionalMode, "a CBC"), "Lighthouse Studio");
                }
                break;

            case QuestionType.MaxDiff:
                if (LighthouseApplicationSingleton.Instance.LicenseManager.IsLicensed(_lighthouseProject) && LighthouseApplicationSingleton.Instance.LicenseManager.IsProductLicensed(global::BRASATEC.Desktop.Licensing.LicenseManager.ProductCode.MaxDiff) == false)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(
                        string.Format(demoModeToProfessionalMode, "a MaxDiff"), "Lighthouse Studio");
                }
                break;
        }
    }


    /// <summary>
    /// The library manager view model for library question type questions.
    /// </summary>
    public LibraryManagerViewModel LibraryManagerViewModel { get; }

    /// <summary>
    /// The library manager view model for standard question type questions.
    /// </summary>
    public LibraryManagerViewModel StandardQuestionsViewModel { get; }

    /// <summary>
    /// Returns and sets the currently selected tab item.
    /// </summary>
    public int SelectedTabIndex
    {
        get => _selectedTabIndex;
        set
        {
            // CanAddToQuestionnaire branches on the tab, so every tab change must re-query the
            // command.
            SetProperty(ref _selectedTabIndex, value);
            AddToQuestionnaireCommand.RaiseCanExecuteChanged();
        }
    }

    /// <summary>
    /// Returns the selected QuestionType or StandardQuestionType (converted to QuestionType)
    /// </summary>
    public QuestionType QuestionType { get; set; }

    /// <summary>
    /// Returns and sets the new question name.
    /// </summary>
    public string QuestionName
    {
        get => _questionName;
        set
        {
            _questionName = value;
            RaisePropertyChanged("QuestionName");
        }
    }

    /// <summary>
    /// Returns and sets the new question mask.
    /// </summary>
    public string QuestionMask
    {
        get => _questionMask;
        set
        {
            _questionMask = value;
            RaisePropertyChanged("QuestionMask");
        }
    }

    /// <summary>
    /// Returns and sets the list of nodes for a library question.
    /// </summary>
    public List<LibraryNode> LibraryNodes { get; set; }

    /// <summary>
    /// Returns and sets the command that is invoked to add the new question.
    /// </summary>
    public DelegateCommand AddToQuestionnaireCommand { get; set; }

    /// <summary>
    /// Returns and sets the command that is invoked to simply cancel the window.
    /// </summary>
    public DelegateCommand CloseWindowCancelCommand { get; set; }

    /// <summary>
    /// The error occurring if no exercise type is selected.
    /// </summary>
    public string ErrorText
    {
        // CanAddToQuestionnaire resets this to empty each time it is evaluated.
        get => _errorText;
        set
        {
            _errorText = value;
            RaisePropertyChanged("ErrorText");
        }
    }

}
