/*
 * Saves a selection of project questions into the user's question library, either as separate
 * question items or as one named block. The constructor drops question types the library cannot
 * take, fills the folder list, and reselects the folder remembered from the last use. Saving asks
 * before overwriting an item with the same name. It stores each question as clipboard-style XML
 * and copies the project graphics each question refers to into the library item's folder. It then
 * remembers the chosen folder and reports what was added. _graphicsPaths is shared by the save
 * helpers, which remove entries from it and restore it after each question.
 */
using LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BRASATEC.LighthouseStudio.Core.ViewModels;

public class AddQuestionsToLibraryViewModel : BindableBase {

    private AddQuestionsToLibraryViewModel() {
        NewFolderCommand = new DelegateCommand(NewFolderExecute);
        CloseWindowSaveCommand = new DelegateCommand(CloseWindowSaveExecute, CloseWindowSaveCanExecute);
        CloseWindowCancelCommand = new DelegateCommand(CloseWindowCancelExecute);
    }

    public AddQuestionsToLibraryViewModel(IList<IQuestion> questions, ILighthouseProject lighthouseProject) : this() {
        // Login and conjoint questions are excluded. For example, selecting 5 questions including
        // 1 login leaves 4, and the warning speaks of "the remaining 4 questions".
        _questions = questions.Where(q => q.QuestionType != QuestionType.Login && !q.QuestionType.IsConjointType()).ToList();
        if (_questions.Count != questions.Count) {
            string question = _questions.Count == 1 ? "question" : $"{_questions.Count} questions";
            WarningText = $"Note: Some of the selected questions are not able to be added to your library. The remaining {question} can still be added to your question library.";
        }

        // Only one remaining question pre-fills Name with that question's name. More than one
        // switches to multi-question mode. With none, Name stays empty, so Save stays disabled.
        if (_questions.Count == 1) {
            Name = _questions[0].Name;
        }
        else if (_questions.Count > 1) {
            AddingMultipleQuestions = true;
        }

        _lighthouseProject = lighthouseProject;
        _myLibraryNode = MyLibraryManagerViewModel.GetMyLibraryNode();
        // A snapshot of the project's graphics files, taken once. It holds lower-case paths
        // relative to the graphics folder.
        _graphicsPaths = GetGraphicsFiles().ToList();
        RefreshFolderNames();

        var lastSelectedFolderPath = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetSetting<string>("Application_Settings.LastSelectedLibraryAddFolderPath", null);
        // Restores the folder saved under the same settings key by CloseWindowSaveExecute. If that
        // folder no longer exists, the selection falls back to the root.
        SelectedFolderNode = FolderNames.SingleOrDefault(v => v.FolderPath == lastSelectedFolderPath) ?? FolderNames.FirstOrDefault();
    }

    #region    ----  PROPERTIES & FIELDS ----

    private readonly List<IQuestion> _questions;
    private readonly ILighthouseProject _lighthouseProject;
    private readonly RootLibraryNode _myLibraryNode;
    private List<string> _graphicsPaths;

    public string WindowTitle => $"Add Question{(AddingMultipleQuestions ? "s" : string.Empty)} to Library";
    public string WarningText { get; }

    #region Library Folder Names

    private ObservableCollection<FolderNode> _folderNames;
    public ObservableCollection<FolderNode> FolderNames {
        get => _folderNames;
        private set => SetProperty(ref _folderNames, value);
    }

    #endregion

    #region Selected Library Folder Node

    private FolderNode _selectedFolderNode;
    public FolderNode SelectedFolderNode {
        get => _selectedFolderNode;
        set => SetProperty(ref _selectedFolderNode, value);
    }

    #endregion

    #endregion ---- PROPERTIES & FIELDS ----

    #region    ----  COMMANDS ----

    #region NewFolderCommand

    public DelegateCommand NewFolderCommand { get; }

    private void NewFolderExecute() {
        var folderVm = new AddLibraryFolderWindowViewModel(SelectedFolderNode);
        var window = new AddLibraryFolderWindow { DataContext = folderVm };
        var success = LighthouseApplicationSingleton.Instance.DialogService.Show(window, true);
        if (success == true) {
            // The library tree is reloaded before rebuilding the list so the new folder appears.
            // It is then selected by combining its parent's path with the trimmed name the folder
            // dialog saved.
            _myLibraryNode.ResetChildren();
            RefreshFolderNames();
            SelectedFolderNode = FolderNames.Single(v => v.FolderPath == Path.Combine(folderVm.SelectedFolderNode.FolderPath, folderVm.Name));
        }
    }

    #endregion

    #region Adding multiple questions
    public bool AddingMultipleQuestions { get; }

    #region AddAsBlock

    private bool _addAsBlock;
    public bool AddAsBlock {
        get => _addAsBlock;
        set => SetProperty(ref _addAsBlock, value);
    }

    #endregion

    #region Name

    private string _name;
    public string Name {
        get => _name;
        set {
            // Save's enabled state is re-queried only when Name actually changes.
            if (SetProperty(ref _name, value)) {
                CloseWindowSaveCommand.RaiseCanExecuteChanged();
            }
        }
    }

    #endregion

    #region Error Text

    private string _errorText;
    public string ErrorText {
        get => _errorText;
        private set => SetProperty(ref _errorText, value);
    }

    #endregion

    #region CloseWindowSaveCommand

    public DelegateCommand CloseWindowSaveCommand { get; }

    /// <summary>
    /// Sets ErrorText as a side effect. Name clashes are not checked here; ShouldOverwrite handles
    /// them at save time by asking the user.
    /// </summary>
    private bool CloseWindowSaveCanExecute() {
        ErrorText = string.Empty;

        if (string.IsNullOrWhiteSpace(Name)) {
            ErrorText = "Name cannot be blank.";
            return false;
        }

        if (Name.IndexOfAny(Path.GetInvalidFileNameChars()) != -1) {
            ErrorText = @"Block name cannot contain any of the following characters: <, >, :, "", /, \, |, ?, *.";
            return false;
        }

        if (SelectedFolderNode == null) {
            ErrorText = $"Select a location for your library question{(_questions.Count == 1 ? string.Empty : "s")}.";
            return false;
        }

        return true;
    }

    private void CloseWindowSaveExecute() {
        // Looks for an existing child whose raw name matches, either as is or with the block
        // prefix. If one exists, the user is asked Yes/No. No returns false and the caller aborts
        // the save; Yes deletes the old item first. The message names the library itself, or "The
        // "x" folder" for a folder.
        bool ShouldOverwrite(string questionName) {
            var existingNode = SelectedFolderNode.Children?.SingleOrDefault(v => v.RawName == questionName) ?? SelectedFolderNode.Children?.SingleOrDefault(v => v.RawName == BlockNode.BlockPrefix + questionName);
            if (existingNode != null) {
                var item = SelectedFolderNode.NodeType == LibraryNodeType.Library ? SelectedFolderNode.Name : SelectedFolderNode.NodeType == LibraryNodeType.Folder ? $"The \"{SelectedFolderNode.Name}\" folder" : null;
                var message = $"{item} already contains an item named \"{questionName}.\" Would you like to overwrite it?";
                var result = LighthouseApplicationSingleton.Instance.DialogService.Present(message, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Warning, null);
                if (result == UserInteractionResult.No) {
                    return false;
                }
                existingNode.Delete();
            }
            return true;
        }
        bool AddUsedGraphics(QuestionNode node) {
            var graphicsFound = false;
            // Forward slashes become backslashes so script paths line up with the
            // backslash-separated relative paths from GetGraphicsFiles.
            var question = node.XmlData.ToString().Replace("/", "\\");
            // Captures the text after a "graphicspath()%]" script tag, up to the next "[%" or the
            // end. The tag match ignores case and allows spaces inside the parentheses.
            var regex = new Regex(@"graphicspath\s*\(\s*\)\s*%]((?:[^[]|\[(?!%))*)", RegexOptions.IgnoreCase);
            foreach (Match match in regex.Matches(question)) {
                string value = match.Groups[1].Value;
                var usedGraphicPath = false;

                // Walks backwards so RemoveAt does not skip entries. Each matched path is removed
                // so it is copied at most once per question. For example, the capture
                // "logos\a.png" matches the entry "logos\a.png", which is copied to <item
                // folder>\graphics\logos\a.png, creating any subfolders. StartsWith allows
                // trailing text after the path in the capture.
                for (var x = _graphicsPaths.Count - 1; x >= 0; x--) {
                    var graphicsPath = _graphicsPaths[x];
                    if (value.StartsWith(graphicsPath, StringComparison.OrdinalIgnoreCase)) {
                        //Copy the directory & file
                        var libraryGraphicsFolder = Path.Combine(node.FolderPath, "graphics");
                        Directory.CreateDirectory(libraryGraphicsFolder);

                        var projectSource = Path.Combine(_lighthouseProject.GetProjectFolder(false), "graphics", graphicsPath);
                        var libraryDestination = Path.Combine(libraryGraphicsFolder, graphicsPath);
                        var fi = new FileInfo(libraryDestination);
                        var directory = fi.Directory;
                        if (!directory.Exists) {
                            directory.Create();
                        }
                        File.Copy(projectSource, libraryDestination, true);
                        _graphicsPaths.RemoveAt(x);
                        usedGraphicPath = true;
                    }
                }
                graphicsFound |= usedGraphicPath;
            }

            return graphicsFound;
        }

            XElement GetQuestionXml(IQuestion question) {
            // clipboard xml is needed to correctly copy needed lists
            var usedLists = new Hashtable();
            // Only list-based questions add entries to usedLists; any other question gets an empty
            // list section.
            if (question is IQListQuestion listQuestion) {
                listQuestion.GetUsedLists(usedLists);
            }

            var usedListManager = _lighthouseProject.GetUsedListManager(usedLists);
            var clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);

            clipboardData.Xml.Add(new XElement("questions", question.GetElement()));
            clipboardData.Xml.Add(usedListManager.GetElement());
            return clipboardData.Xml;
        }

        // The warning about excluded questions is shown again here, before anything is written.
        if (!string.IsNullOrEmpty(WarningText)) {
            LighthouseApplicationSingleton.Instance.DialogService.Present(WarningText, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
        }

        var message = "No questions";
        // Block mode: one BlockNode named after Name holds a BlockQuestionNode for each question,
        // page breaks included. The members are attached in one call after all of them are built.
        if (AddingMultipleQuestions && AddAsBlock) {
            if (!ShouldOverwrite(Name)) return;

            // Create the new block folder and set the value
            var blockNode = new BlockNode(Name, SelectedFolderNode);
            SelectedFolderNode.AddSingleQuestion(blockNode);
            var blockNodes = new List<BlockQuestionNode>();

            // Copy all the graphics paths so that all the questions can be examined for them
            var allGraphicsPathsTemp = _graphicsPaths.ToList();
            foreach (var q in _questions) {
                var blockNodeQuestion = new BlockQuestionNode(q.Name, blockNode) {
                    XmlData = GetQuestionXml(q)
                };

                AddUsedGraphics(blockNodeQuestion);
                blockNodes.Add(blockNodeQuestion);

                // reset the graphics paths because we have to search question by question for the values
                _graphicsPaths = allGraphicsPathsTemp.ToList();
            }
            blockNode.AddBlockMembers(blockNodes);
            var pageBreaks = _questions.Count(v => v.QuestionType == QuestionType.PageBreak);
            var questions = _questions.Count(v => v.QuestionType != QuestionType.PageBreak);
            // Example: 3 questions and 1 page break under the name "Intro" give "Intro" (3
            // questions, 1 page break).
            message = $"\"{Name}\" ({questions} question{ (questions > 1 ? "s" : "")}{ (pageBreaks > 0 ? $", {pageBreaks} page break{ (pageBreaks > 1 ? "s" : "")}" : "")})";
        }
        else {
            var questionsAdded = 0;
            var allGraphicsPathsTemp = _graphicsPaths.ToList();
            // Separate mode skips page breaks. If the user declines an overwrite, the method
            // returns with earlier questions already added and the window still open.
            foreach (var question in _questions.Where(v => v.QuestionType != QuestionType.PageBreak)) {
                // A single question uses the edited Name; several questions keep their own names.
                var questionName = !AddingMultipleQuestions ? Name : question.Name;
                if (!ShouldOverwrite(questionName)) return;

                var questionNode = new QuestionNode(questionName, SelectedFolderNode);
                SelectedFolderNode.AddSingleQuestion(questionNode);
                questionNode.XmlData = GetQuestionXml(question);

                // If it's a custom question, we need to make sure we copy the custom script to the question library folder
                if (question.GetType() == typeof(CustomQuestion)) {
                    var customQuestion = (CustomQuestion)question;
                    customQuestion.ExportFromLocalScriptLibrary(questionNode.FolderPath);
                }

                AddUsedGraphics(questionNode);

                // reset the graphics paths because we have to search question by question
                _graphicsPaths = allGraphicsPathsTemp.ToList();
                questionsAdded++;
            }

            if (questionsAdded == 0) {
                message = "No questions";
            }
            else {
                // One added question is reported by name, either the edited Name or the first
                // non-page-break question. Several give a count, such as "4 questions".
                message = questionsAdded == 1 ? $"\"{(!AddingMultipleQuestions ? Name : _questions.First(v => v.QuestionType != QuestionType.PageBreak).Name)}\"" : $"{questionsAdded} questions";
            }
        }

        // Saved even when nothing was added, so the next time the dialog opens it reselects this
        // folder.
        LighthouseApplicationSingleton.Instance.ApplicationSettings.SetSetting("Application_Settings.LastSelectedLibraryAddFolderPath", SelectedFolderNode.FolderPath);
        LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();

        LighthouseApplicationSingleton.Instance.DialogService.Present(message + $" added to \"{SelectedFolderNode?.Name}.\"", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Information, null);
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = true;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }
    #endregion
    #endregion

    #region CloseWindowCancelCommand

    public DelegateCommand CloseWindowCancelCommand { get; }
    private void CloseWindowCancelExecute() {
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.DialogResult = false;
        LighthouseApplicationSingleton.Instance.DialogService.CurrentWindow.Close();
    }
    #endregion

    #endregion ---- COMMANDS ----

    /// <summary>
    /// Rebuilds the list as a new collection, with the root first and then every folder below it,
    /// so the bound list picks up newly created folders.
    /// </summary>
    private void RefreshFolderNames() {
        var allFolderChildren = _myLibraryNode.GetAllFolderChildren();
        FolderNames = new ObservableCollection<FolderNode>(allFolderChildren);
        FolderNames.Insert(0, _myLibraryNode);
    }

    private IEnumerable<string> GetGraphicsFiles() {
        // Lists every file in the project's graphics folder and its subfolders, except those under
        // "system", as lower-case paths relative to the graphics folder. For example,
        // <project>\graphics\Logos\A.png becomes "logos\a.png".
        var graphicsDir = Path.Combine(_lighthouseProject.GetProjectFolder(true), "graphics");
        var systemGraphicsDir = Path.Combine(graphicsDir, "system");

        var graphicsDirs = new List<string> { graphicsDir };
        graphicsDirs.AddRange(Directory.EnumerateDirectories(graphicsDir, "*", SearchOption.AllDirectories));
        foreach (var directory in graphicsDirs.Where(d => !d.StartsWith(systemGraphicsDir))) {
            var filenames = Directory
					.EnumerateFiles(directory)
					.ToList()
					.Select(v => v.Substring(v.IndexOf(graphicsDir) + graphicsDir.Length + 1));
            foreach (var filename in filenames) {
                yield return filename.ToLower();
            }
        }
    }
}
