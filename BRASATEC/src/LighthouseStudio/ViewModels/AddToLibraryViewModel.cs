/*
 * Backs the dialog that copies one or more survey questions into the user's question library,
 * either as one block or as separate entries in a chosen library folder. The constructor drops
 * question types the library cannot hold, restores the last folder and block-or-individual choice
 * from application settings, and lists the project's graphics files. CanCloseWindowSave drives the
 * save button and ErrorText. CloseWindowSave asks about name clashes through ShouldOverwrite,
 * builds library nodes, fills each with XML from GetQuestionXml and copies its referenced graphics
 * through AddUsedGraphics, then saves the settings and reports what was added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows;
using System.Xml.Linq;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Classes.Library;
using BRASATEC.LighthouseStudio.ViewModels.Question_Library;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.WPF.Windows;

namespace BRASATEC.LighthouseStudio.ViewModels;

public class AddToLibraryViewModel : ViewModelBase
{
	/// <summary>
	/// Both labels read AddingMultipleQuestions, which is set only in the constructor, so the
	/// constructor raises their change notifications after setting it.
	/// </summary>
	public string WindowTitle => "Add Question" + (AddingMultipleQuestions ? "s" : "") + " to Library";
	public string NameLabel => AddingMultipleQuestions ? "Block Name" : "Question Name";

	public string? Name { get; set; }

	public string? Description { get; set; }

	public string? WarningText { get; set; }

	private string? _mask;
	public string? Mask
	{
		get => _mask;
		set
		{
			_mask = value;
			RaisePropertyChanged(nameof(Mask));
		}
	}

	/// <summary>
	/// Lower-cased graphics paths relative to the project's graphics folder. AddUsedGraphics
	/// removes entries as it copies them, so CloseWindowSave rebuilds the list from a snapshot
	/// after each question.
	/// </summary>
	private List<string> _graphicsPaths;

	public bool AddingMultipleQuestions { get; }

	/// <summary>
	/// Always the inverse of _addAsIndividual; the AddAsIndividual setter raises both names so
	/// bindings on either stay in step.
	/// </summary>
	public bool AddAsBlock => !_addAsIndividual;

	private bool _addAsIndividual;

	public bool AddAsIndividual
	{
		get => _addAsIndividual;
		set
		{
			_addAsIndividual = value;
			RaisePropertyChanged(nameof(AddAsIndividual));
			RaisePropertyChanged(nameof(AddAsBlock));
		}
	}

	private ObservableCollection<FolderNode>? _folderNames;
	public ObservableCollection<FolderNode>? FolderNames
	{
		get => _folderNames;
		private set
		{
			_folderNames = value;
			RaisePropertyChanged(nameof(FolderNames));
		}
	}

	private FolderNode? _selectedFolderNode;

	public FolderNode? SelectedFolderNode
	{
		get => _selectedFolderNode;
		set
		{
			_selectedFolderNode = value;
			RaisePropertyChanged(nameof(SelectedFolderNode));
		}
	}

	public BasicCommand CloseWindowSaveCommand { get; set; }
	public BasicCommand CloseWindowCancelCommand { get; set; }
	public BasicCommand NewFolderCommand { get; set; }

	private string? _errorText;
	public string? ErrorText
	{
		get => _errorText;
		set
		{
			_errorText = value;
			RaisePropertyChanged(nameof(ErrorText));
		}
	}

	private RootLibraryNode? _myLibraryNode;
	public RootLibraryNode? MyLibraryNode
	{
		get => _myLibraryNode;
		set
		{
			_myLibraryNode = value;
			RaisePropertyChanged(nameof(MyLibraryNode));
		}
	}

	private readonly List<IQuestion> _questions;
	private readonly DynamicLanguageResources _languageResources;
	private readonly ILighthouseProject _lighthouseProject;
	private readonly IDialogService _dialogService;

	public AddToLibraryViewModel(List<IQuestion> questions, DynamicLanguageResources languageResources, ILighthouseProject lighthouseProject, IDialogService dialogService)
	{
		// Login and conjoint questions are removed here, and every later step works only on this
		// filtered list.
		_questions = questions.Where(v => v.QuestionType != EQuestionType.Enum.LOGIN && !v.QuestionType.IsConjointType()).ToList();
		_languageResources = languageResources;
		_lighthouseProject = lighthouseProject;
		_dialogService = dialogService;

		// Example: 3 selected with 1 login question leaves 2, giving "The remaining 2 questions";
		// with 1 left the text reads "question" with no number.
		if (_questions.Count != questions.Count)
		{
			string questionCount = _questions.Count == 1 ? "question" : $"{_questions.Count} questions";
			WarningText = $"Note: Some of the selected questions are not able to be added to your library.  The remaining {questionCount} can still be added to your question library.";
		}

		// This uses the unfiltered count, so 2 selected questions with 1 removed still take the
		// multiple-question paths.
		AddingMultipleQuestions = questions.Count > 1;
		AddAsIndividual = false;
		if (AddingMultipleQuestions)
		{
			// The stored preference applies only to multiple questions; a single question is
			// always added individually.
			AddAsIndividual = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetAddAsIndividualToLibrary();
		}

		CloseWindowSaveCommand = new BasicCommand(CloseWindowSave, CanCloseWindowSave);
		CloseWindowCancelCommand = new BasicCommand(CloseWindowCancel);
		NewFolderCommand = new BasicCommand(NewFolder);

		MyLibraryNode = MyLibraryManagerViewModel.GetMyLibraryNode();
		RefreshFolderNames();

		var lastSelectedFolderPath = LighthouseApplicationSingleton.Instance.ApplicationSettings.GetLastSelectedAddFolderPath();
		// Restores the last used folder by path, falling back to the first entry, which
		// RefreshFolderNames makes the root. SingleOrDefault throws if two entries share the path.
		SelectedFolderNode = FolderNames?.SingleOrDefault(v => v.FolderPath == lastSelectedFolderPath) 
		                     ?? FolderNames?.FirstOrDefault();

		Name = !AddingMultipleQuestions ? questions[0].Name : null;
		RaisePropertyChanged(nameof(WindowTitle));
		RaisePropertyChanged(nameof(NameLabel));
		RaisePropertyChanged(nameof(AddingMultipleQuestions));

		_graphicsPaths = GetGraphicsFiles().ToList();
		// The mask is set only when exactly one question survives filtering. While it is null,
		// CanCloseWindowSave runs the block-name checks.
		Mask = _questions.Count == 1 ? "?{char:23:a-zA-Z0-9}" : null;
	}

	/// <summary>
	/// Latches true once a block name has been seen, so clearing the name afterwards is reported as
	/// an error.
	/// </summary>
	private bool haveEnteredChar = false;

	private bool CanCloseWindowSave(object obj)
	{
		// Cleared on every evaluation so a message from an earlier state does not linger.
		ErrorText = "";

		if (AddingMultipleQuestions && AddAsBlock)
		{
			// Until the user types, an empty block name passes, so the dialog opens without an
			// error showing.
			if (!haveEnteredChar && string.IsNullOrEmpty(Name))
			{
				return true;
			}

			haveEnteredChar = true;

			if (Mask == null)
			{
				if (string.IsNullOrWhiteSpace(Name))
				{
					ErrorText = "Name cannot be blank.";
					return false;
				}
				// Path.GetInvalidFileNameChars is used because the block name also names a library
				// item that ShouldOverwrite matches by name.
				if (Name!.IndexOfAny(Path.GetInvalidFileNameChars()) != -1)
				{
					ErrorText = "Block name cannot contain any of the following characters: <, >, :, \", /, \\, |, ?, *.";
					return false;
				}
			}
		}
		// A target folder is required in every mode.
		if (SelectedFolderNode == null)
		{
			ErrorText = "Select a location for your library question" + (_questions.Count == 1 ? "" : "s") + ".";
			return false;
		}
		return true;
	}

	private IEnumerable<string> GetGraphicsFiles()
	{
		string graphicsDir = Path.Combine(_lighthouseProject.GetProjectFolder(true), "graphics");
		string systemGraphicsDir = Path.Combine(graphicsDir, "system");

		List<string> graphicsDirectories = new() { graphicsDir };
		// Walks every subfolder below graphics. Directory.EnumerateDirectories throws
		// DirectoryNotFoundException if the graphics folder is absent.
		graphicsDirectories.AddRange(Directory.EnumerateDirectories(graphicsDir, "*", SearchOption.AllDirectories));

		// Excludes the system subtree by a plain string prefix test on the full path.
		foreach (string graphicsDirectory in graphicsDirectories.Where(d => !d.StartsWith(systemGraphicsDir)))
		{
			// Example: with graphicsDir "C:\P\graphics", the file "C:\P\graphics\img\Logo.PNG"
			// yields "img\logo.png".
			IEnumerable<string> graphicsFilesInDir = Directory.EnumerateFiles(graphicsDirectory).ToList()
				.Select(v => v.Substring(v.IndexOf(graphicsDir) + graphicsDir.Length + 1));
			
			foreach (string graphicsFile in graphicsFilesInDir)
			{
				yield return graphicsFile.ToLower();
			}
		}
	}

	private void RefreshFolderNames()
	{
		IEnumerable<FolderNode> folders = MyLibraryNode.GetAllFolderChildren();
		FolderNames = new ObservableCollection<FolderNode>(folders);
		// The root is put first, so it is the fallback selection and shows at the top of the list.
		FolderNames.Insert(0, MyLibraryNode);
	}

	private void NewFolder(object obj)
	{
		var window = (Window)obj;
		// The new folder is created under the current selection.
		AddLibraryFolderViewModel vm = new AddLibraryFolderViewModel(_dialogService, SelectedFolderNode!);

		Window addFolderWindow = new AddLibraryFolderWindow()
		{
			Owner = window,
			WindowStartupLocation = WindowStartupLocation.CenterOwner,
			ShowInTaskbar = false,
			DataContext = vm,
		};

		_dialogService.Show(addFolderWindow, true);
		// A non-null Name signals that the folder dialog created a folder.
		if (vm.Name != null)
		{
			// The children are reset before the rebuild so the folder list picks up the new
			// folder.
			MyLibraryNode.ResetChildren();
			RefreshFolderNames();
			// Selects the new folder by its parent path plus name; Single throws unless exactly
			// one entry matches.
			SelectedFolderNode = FolderNames!.Single(v => v.FolderPath == Path.Combine(vm.SelectedFolderNode!.FolderPath, vm.Name));
		}
	}

	private void CloseWindowCancel(object o)
	{
		CloseWindow(o);
	}

	private static void CloseWindow(object o)
	{
		((Window)o).Close();
	}

	private void CloseWindowSave(object o)
	{
		var window = (Window)o;
		string message = "No questions";
		if (SelectedFolderNode != null)
		{
			if (AddingMultipleQuestions && AddAsBlock)
			{
				// The overwrite prompt runs before validation, and a No answer leaves the dialog
				// open with nothing added.
				if (!ShouldOverwrite(window, Name!))
				{
					return;
				}

				// Forces the latch so that an empty name now fails instead of passing as an
				// untouched field.
				haveEnteredChar = true;
				if(!CanCloseWindowSave(o))
				{
					_dialogService.Present(this.ErrorText!);
					return;
				}

				BlockNode blockFolder = new BlockNode(Name!, SelectedFolderNode);
				// The block node is attached to the folder before its members are built, so each
				// member's FolderPath resolves under the block.
				SelectedFolderNode.AddSingleQuestion(blockFolder);

				List<BlockQuestionNode> blockQnodes = new List<BlockQuestionNode>();
				// Snapshot of the graphics list. AddUsedGraphics shrinks _graphicsPaths, and
				// restoring it after each question lets a later question copy the same graphic
				// into its own folder.
				var destGraphicsPaths = _graphicsPaths.Select(x => x.Copy()).ToList();
				foreach (var question in _questions)
				{
					BlockQuestionNode node = new BlockQuestionNode(question.Name, blockFolder)
					{
						XmlData = GetQuestionXml(question, _languageResources)
					};
					AddUsedGraphics(node);
					blockQnodes.Add(node);
					_graphicsPaths = destGraphicsPaths.Select(x => x.Copy()).ToList();	// get around lost copies if new graphic was added
				}

				blockFolder.AddBlockMembers(blockQnodes);

				// Page breaks are kept as block members but counted apart. Example: 3 questions
				// and 1 break gives "\"Name\" (3 questions, 1 page break)".
				int pageBreakCount = _questions.Count(v => v.QuestionType == EQuestionType.Enum.PAGE_BREAK);
				int questionCount = _questions.Count(v => v.QuestionType != EQuestionType.Enum.PAGE_BREAK);
				message = $"\"{Name}\" ({questionCount} question{(questionCount > 1 ? "s" : "")}" + (pageBreakCount > 0 ? $", {pageBreakCount} page break{(pageBreakCount > 1 ? "s" : "")}" : "") + ")";
			}
			else
			{
				int questionCount = 0;
				var destGraphicsPaths = _graphicsPaths.Select(x => x.Copy()).ToList();
				foreach (var question in _questions)
				{
					if (question.QuestionType != EQuestionType.Enum.PAGE_BREAK)
					{
						// A single question takes the name typed in the dialog; multiple questions
						// keep their own names.
						string questionName = AddingMultipleQuestions ? question.Name : Name!;

						// A No answer returns at once: questions added earlier in this loop stay
						// added, the settings are not saved, and the window stays open.
						if (!ShouldOverwrite(window, questionName))
						{
							return;
						}

						QuestionNode node = new QuestionNode(questionName, SelectedFolderNode);
						SelectedFolderNode.AddSingleQuestion(node);
						node.XmlData = GetQuestionXml(question, _languageResources);
						AddUsedGraphics(node);
						_graphicsPaths = destGraphicsPaths.Select(x => x.Copy()).ToList();	// get around lost copies if new graphic was added

						questionCount++;
					}
				}

				if (questionCount == 0)
				{
					message = "No questions";
				}
				else if (questionCount == 1)
				{
					// For one added question the message is its quoted name, taken from the typed
					// Name or from the first non-page-break question.
					message = '\"' + (!AddingMultipleQuestions ? Name : _questions.First(v => v.QuestionType != EQuestionType.Enum.PAGE_BREAK).Name!) + '\"';
				}
				else
				{
					message = $"{questionCount} questions";
				}
			}

			// The settings are saved only when a folder was selected; the individual-or-block
			// choice is stored only for multiple questions.
			LighthouseApplicationSingleton.Instance.ApplicationSettings.SetLastSelectedAddFolderPath(SelectedFolderNode.FolderPath);
			if (AddingMultipleQuestions)
			{
				LighthouseApplicationSingleton.Instance.ApplicationSettings.SetAddAsIndividualToLibrary(AddAsIndividual);
			}
			LighthouseApplicationSingleton.Instance.ApplicationSettings.Save();
		}
		CloseWindow(o);
		// With no folder selected the message stays "No questions" and the folder name shows
		// empty.
		_dialogService.Present(message + " added to \"" + SelectedFolderNode?.Name + ".\"", icon: UserInteractionIcon.Information);
	}

	private bool ShouldOverwrite(Window w, string questionName)
	{
		// Matches an existing item by its plain name or by the block-prefixed name, so a question
		// and a block with the same name clash. SingleOrDefault throws if more than one child
		// matches.
		var libNode = SelectedFolderNode!.Children?.SingleOrDefault(v => v.RawName == questionName)
		              ?? SelectedFolderNode.Children?.SingleOrDefault(v => v.RawName == BlockNode.BlockPrefix + questionName);
		if (libNode != null)
		{
			string? type = null;
			// The root is named by its own name and a folder as "The "x" folder"; any other node
			// type leaves the prefix empty.
			if (SelectedFolderNode.NodeType == LibraryNodeType.Root)
			{
				type = SelectedFolderNode.Name;
			}
			else if (SelectedFolderNode.NodeType == LibraryNodeType.Folder)
			{
				type = "The \"" + SelectedFolderNode.Name + "\" folder";
			}
			string message = type + " already contains an item named \"" + questionName + ".\" Would you like to overwrite it?";
			if (_dialogService.Present(message, icon: UserInteractionIcon.Question, options: UserInteractionOption.YesNo) == UserInteractionResult.No)
			{
				return false;
			}
			// The existing item is deleted before the caller adds the replacement under the same
			// name.
			libNode.Delete();
		}
		return true;
	}

	private bool AddUsedGraphics(QuestionNode node)
	{
		bool graphicsAdded = false;

		// Forward slashes are turned into backslashes so references compare equal to the
		// backslash-separated relative paths in _graphicsPaths.
		var xmlData = node.XmlData.ToString().Replace("/", "\\");

		// Captures the text after "graphicspath()%]" up to the next "[%". Example:
		// "[%GraphicsPath()%]img/logo.png[%...%]" yields "img\logo.png" after the slash
		// replacement.
		Regex graphicPathRegex = new Regex(@"graphicspath\s*\(\s*\)\s*%](([^[]|\[(?!%))*)", RegexOptions.Compiled | RegexOptions.IgnoreCase);

		foreach (Match match in graphicPathRegex.Matches(xmlData))
		{
			string matchFile = match.Groups[1].Value;

			bool graphicAddedForMatch = false;
			// Iterates backwards so RemoveAt(i) does not shift the entries still to be visited.
			for (int i = _graphicsPaths.Count - 1; i >= 0; i--)
			{
				string graphicFile = _graphicsPaths[i];
				// Lower-case entries are compared case-insensitively, so a reference matches
				// regardless of its casing.
				if (matchFile.StartsWith(graphicFile, StringComparison.OrdinalIgnoreCase))
				{
					// Graphics are copied under the node's own folder, keeping the relative
					// subfolder, so "img\logo.png" goes to "<node folder>\graphics\img\logo.png".
					string destPath = Path.Combine(node.FolderPath, "graphics");
					Directory.CreateDirectory(destPath);

					string sourceGraphicsDir = Path.Combine(_lighthouseProject.GetProjectFolder(false), "graphics");

					string sourceGraphicsPath = Path.Combine(sourceGraphicsDir, graphicFile);
					string destGraphicsPath = Path.Combine(destPath, graphicFile);

					FileInfo fileInfo = new(destGraphicsPath);
					DirectoryInfo graphicInfo = fileInfo.Directory!;
					if (!graphicInfo.Exists)
					{
						graphicInfo.Create();
					}

					// Overwrites any existing copy at the destination.
					File.Copy(sourceGraphicsPath, destGraphicsPath, true);
					// No longer need the source path because it is copied
					_graphicsPaths.RemoveAt(i);
					graphicAddedForMatch = true;
				}
			}

			// Reports whether any reference in this question led to a copied graphic.
			graphicsAdded |= graphicAddedForMatch;
		}

		return graphicsAdded;
	}

	private XElement GetQuestionXml(IQuestion question, DynamicLanguageResources languageResources)
	{
		// Collects the lists used by list questions so that only those lists are written beside
		// the question.
		Hashtable listHashTable = new Hashtable();
		if (question is IQListQuestion listQuestion)
		{
			listQuestion.GetUsedLists(listHashTable);
		}
		IListManager listManager = _lighthouseProject.GetUsedListManager(listHashTable, _dialogService);

		SawtoothClipboardData data = new(_lighthouseProject.ProjectFilePath);

		// The result is the clipboard-data XML holding a questions element with this question plus
		// the element from the list manager.
		data.Xml.Add(new XElement("questions", question.GetElement()));
		data.Xml.Add(listManager.GetElement());

		return data.Xml;
	}
}
