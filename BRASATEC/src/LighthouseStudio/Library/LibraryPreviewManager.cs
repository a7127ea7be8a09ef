/*
 * Builds HTML previews of library nodes and caches each one as preview.html in a per-node folder
 * under the application data area. GeneratePreview skips any node whose preview file already
 * exists. For a question node, it pastes the node's XML into a throwaway fileless study, writes
 * that study to a temporary questionnaire file and asks the Perl tools provider to render it
 * through the running study's local server port. Other nodes get a placeholder, page breaks get a
 * fixed divider, and failures get an error message. A single finally block writes whichever text
 * was produced, links and merges graphics, and recurses into children; the static helper later
 * removes these preview folders, junctions first.
 */
using CalvaVel.Tools.PerlWriter.Visitors;
using CalvaVel.Tools.Visitors;
using BRASATEC.Desktop.ApiProvider.Perltools;
using BRASATEC.Desktop.Application.Telemetry;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.LocalServer.Perl;
using BRASATEC.Desktop.LocalServer.Perl.RestHandler;
using BRASATEC.Desktop.Licensing.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using LighthouseStudio.Core.Classes.Parsing;
using LighthouseStudio.Core.Classes.PrintStudy;
using Prism.Events;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Library
{
	public class LibraryPreviewManager
	{
		private const string PreviewFileName = "preview.html";

		public static string PreviewLibraryFolderName = "LibraryPreview";
		/// <summary>
		/// Computed once when the type is initialized, from PreviewLibraryFolderName as it was
		/// then; assigning that public field later does not change this path.
		/// </summary>
		public static readonly string AppDataLibraryPreviewPath = Path.Combine(LighthouseApplicationSettings.GetLighthouseAppDataFolderLoc(), PreviewLibraryFolderName);
		/// <summary>
		/// Installed system graphics folder (application path\Server\graphics\system), set in the
		/// constructor; each question preview's graphics\system junction points here.
		/// </summary>
		private readonly string _programFilesGraphicsFolder;

		private const string SystemFolderName = "system";

		private readonly WritePerlSymbolTable _symbolTable;
		private readonly ICalvaVelConfiguration _configuration;
		private readonly DynamicLanguageResources _languageResources;
		private readonly ICalvaVelManager _calvaVelManager;
		private readonly AuthoringVariables _authoringVariables;

		private readonly IPreviewManager _previewManager;
		private readonly IRestHandler _restHandler;
		private readonly IPerlToolsApiProvider _perlToolsApiProvider;
		private readonly IDialogService _dialogService;
		private readonly IEventAggregator _eventAggregator;
		private readonly ILighthouseApplicationSettings _formsSettings;
		private readonly IDataSettings _dataSettings;
		private readonly ILicenseManager _licenseManager;
		private readonly IPaperAndPencilManager _paperAndPencilManager;
		private readonly IEventManager _eventManager;
		private readonly ILocalWebServerFactory _localWebServerFactory;
		private readonly ITelemetry _telemetry;

		public LibraryPreviewManager(
			IPreviewManager previewManager,
			IRestHandler restHandler,
			IPerlToolsApiProvider perlToolsApiProvider,
			IDialogService dialogService,
			IEventAggregator eventAggregator,
			ILighthouseApplicationSettings formsSettings,
			IDataSettings dataSettings,
			ILicenseManager licenseManager,
			IPaperAndPencilManager paperAndPencilManager,
			WritePerlSymbolTable symbolTable,
			ICalvaVelConfiguration configuration,
			DynamicLanguageResources languageResources,
			ICalvaVelManager calvaVelManager,
			AuthoringVariables authoringVariables,
			IEventManager eventManager,
			ILocalWebServerFactory localWebServerFactory,
			ITelemetry telemetry)
		{
			_previewManager = previewManager;
			_restHandler = restHandler;
			_perlToolsApiProvider = perlToolsApiProvider;
			_dialogService = dialogService;
			_eventAggregator = eventAggregator;
			_formsSettings = formsSettings;
			_dataSettings = dataSettings;
			_licenseManager = licenseManager;
			_paperAndPencilManager = paperAndPencilManager;
			_symbolTable = symbolTable;
			_configuration = configuration;
			_languageResources = languageResources;
			_calvaVelManager = calvaVelManager;
			_authoringVariables = authoringVariables;
			_eventManager = eventManager;
			_localWebServerFactory = localWebServerFactory;
			_telemetry = telemetry;
			_programFilesGraphicsFolder = Path.Combine(GlobalVariablesSingleton.ApplicationPath, "Server", "graphics", SystemFolderName);
		}

		/// <summary>
		/// Writes preview.html for the node unless one already exists, then descends into children:
		/// a block node always, another non-question node only when recurse is true, a question
		/// node never.
		/// </summary>
		public async Task GeneratePreview(LibraryNode node, bool recurse, CancellationToken cancellationToken)
		{
			// Read once up front; the finally block uses this flag, possibly changed by the
			// cancellation handler, to decide whether to write anything.
			var previewExists = PreviewFileExists(node);

			string nodeFolderPath = Path.Combine(AppDataLibraryPreviewPath, node.FolderName);

			// Ends in a backslash; the system subfolder under it becomes the junction to the
			// installed graphics.
			string nodeGraphicsFolderPath = Path.Combine(nodeFolderPath, "graphics") + @"\";
			var systemGraphicsFolder = Path.Combine(nodeGraphicsFolderPath, SystemFolderName);

			// Stays UNDEFINED unless a question was pasted; the finally block only sets up
			// graphics for a type that is neither UNDEFINED nor PAGE_BREAK.
			var questionType = EQuestionType.Enum.UNDEFINED;
			string html = null;

			try
			{
				if (!previewExists)
				{
					if (node.NodeType != LibraryNodeType.Question)
					{
						// Returning here still runs the finally block, which writes this
						// placeholder as the node's preview file, so later calls find it as
						// existing.
						html = "<p>No preview available.</p>";

						return;
					}

					cancellationToken.ThrowIfCancellationRequested();
					var study = await Study.CreateStudyAsync(
						"libraryPreview.brasatec",
						StudyMode.Fileless,
						_previewManager,
						_restHandler,
						_dialogService,
						_eventAggregator,
						_perlToolsApiProvider,
						_licenseManager,
						new QuestionManager(_licenseManager, _eventManager, _dialogService),
						new ListManager(_languageResources, _eventManager, _dialogService),
						_formsSettings,
						_dataSettings,
						_paperAndPencilManager,
						_calvaVelManager,
						_languageResources,
						_authoringVariables,
						_eventManager,
						_localWebServerFactory,
						_telemetry)
						.ConfigureAwait(false);

					// The preview study reuses the running global study's local server, whose port
					// is passed to the preview call below.
					study.LocalServer = GlobalVariablesSingleton.Study.LocalServer;
					study.Name = "libraryPreview";

					cancellationToken.ThrowIfCancellationRequested();
					// The cast holds because only question nodes get past the node type check
					// above.
					var questions = await AddNodeToStudyAsync((QuestionNode)node, study, _licenseManager, cancellationToken).ConfigureAwait(false);

					// This exception is caught by the general handler below, so its message
					// becomes the written preview text.
					if (questions == null)
					{
						throw new Exception("This should never be displayed because preview should always work no matter the licensing.");
					}

					cancellationToken.ThrowIfCancellationRequested();
					// Only the first pasted question is previewed.
					var question = questions[0];
					questionType = question.QuestionType;

					// Page breaks get a fixed divider instead of a rendered question; questionType
					// is already PAGE_BREAK, so the finally block skips graphics setup.
					if (question.QuestionType == EQuestionType.Enum.PAGE_BREAK)
					{
						html = @"<!DOCTYPE html><html><body style=""margin: 0px; width: 100%;""><div style=""display: flex; align-items: center; margin: 2px 0;"">
							<div style=""flex: 1 0 auto;"">
								<hr/>
							</div>
							<div style=""flex: 0 1 auto; margin: 0 10px;"">
								Page Break
							</div>
							<div style=""flex: 1 0 auto;"">
								<hr/>
							</div>
						</div></body></html>";

						return;
					}

					// The questionnaire exists on disk only for the service call and is deleted in
					// the inner finally, even when writing or rendering throws.
					var tempPathQst = Path.GetTempFileName();

					try
					{
						using (var qstWriter = new QstWriter(_licenseManager, false))
						{
							cancellationToken.ThrowIfCancellationRequested();
							qstWriter.WriteQst(study, tempPathQst, "", "", _symbolTable, _configuration, true);
						}

						cancellationToken.ThrowIfCancellationRequested();
						// Graphics are addressed as ./graphics/, which is the folder created
						// beside preview.html in the finally block below.
						html = await _perlToolsApiProvider.QuestionPreview(
							study.LocalServer.PortNumber,
							study.Name,
							"./graphics/",
							tempPathQst)
							.ConfigureAwait(false);
					}
					finally
					{
						if (File.Exists(tempPathQst))
						{
							File.Delete(tempPathQst);
						}
					}
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation deletes any preview file for this node and sets previewExists so
				// that nothing is written; if the node has children to visit, the loop in the
				// finally block then throws at its first token check.
				var previewFileNameAndPath = GetPreviewFileLocation(node);

				if (File.Exists(previewFileNameAndPath))
				{
					File.Delete(previewFileNameAndPath);
				}

				previewExists = true;
			}
			catch (Exception ex)
			{
				// Any other failure becomes an error preview that is still written to disk, so it
				// is served as the existing preview on later calls.
				html = "<p>No preview available:</p><br /><p>Reason: " + ex.Message + "</p>";
			}
			finally
			{
				// Runs on every exit path: placeholder, page break, rendered HTML or error text.
				if (!previewExists)
				{
					Directory.CreateDirectory(nodeFolderPath);

					if ((questionType != EQuestionType.Enum.UNDEFINED) && (questionType != EQuestionType.Enum.PAGE_BREAK))
					{
						if (!Directory.Exists(nodeGraphicsFolderPath))
						{
							Directory.CreateDirectory(nodeGraphicsFolderPath);
						}

						// Links graphics\system to the installed system graphics folder rather
						// than copying its contents.
						JunctionPoint.Create(systemGraphicsFolder, _programFilesGraphicsFolder, true);

						var sourceGraphicsFolderPath = Path.Combine(node.FolderPath, "graphics");

						if (Directory.Exists(sourceGraphicsFolderPath))
						{
							// Merges the node's own graphics folder, if it has one, into the
							// preview's graphics folder.
							FolderHelpers.MergeFolders(sourceGraphicsFolderPath, nodeGraphicsFolderPath);
						}
					}

					File.WriteAllText(GetPreviewFileLocation(node), html);
				}

				// && binds tighter than ||: block nodes always recurse, other non-question nodes
				// only when recurse is true, and question nodes never.
				if (node.NodeType == LibraryNodeType.Block || recurse && node.NodeType != LibraryNodeType.Question)
				{
					var children = node.Children;

					foreach (var child in children)
					{
						cancellationToken.ThrowIfCancellationRequested();
						await GeneratePreview(child, recurse, cancellationToken).ConfigureAwait(false);
					}
				}
			}
		}

		public bool PreviewFileExists(LibraryNode node)
		{
			return File.Exists(GetPreviewFileLocation(node));
		}

		public string GetPreviewFileLocation(LibraryNode node)
		{
			// Example: FolderName "A" gives the application data preview folder plus
			// A\preview.html, which is the same folder GeneratePreview builds as nodeFolderPath.
			var relativeNodePath = Path.Combine(node.FolderName, PreviewFileName);
			return Path.Combine(AppDataLibraryPreviewPath, relativeNodePath);
		}

		/// <summary>
		/// Pastes the node's stored XML into the study's "questions" list at position 0 under the
		/// node's name. The work runs synchronously and is only wrapped in a completed Task; the
		/// paste result is returned unchanged, and GeneratePreview treats null as a failure.
		/// </summary>
		private Task<List<IQuestion>> AddNodeToStudyAsync(QuestionNode node, ILighthouseProject study, ILicenseManager licenseManager, CancellationToken cancellationToken)
		{
			ISawtoothClipboardData clipboard = new SawtoothXmlClipboardData();
			clipboard.SetClipboardData(node.XmlData);

			cancellationToken.ThrowIfCancellationRequested();
			return Task.FromResult(
				ClipboardHelpers.PasteIntoSurveyFromClipboard(
					_dialogService, 
					licenseManager, 
					clipboard, 
					study, 
					study.NameManager, 
					"questions",
					0, 
					_eventManager, 
					_languageResources, 
					node.Name));
		}

		/// <summary>
		/// Removes a preview folder tree bottom-up. At each level, the graphics\system junction is
		/// removed first, so the link itself is gone before the folder that holds it is deleted;
		/// subfolders are handled before their parent.
		/// </summary>
		public static void DeleteFoldersRecursivelyIncludingJunctionPoints(string path)
		{
			string systemJunctionPointPath = Path.Combine(path, "graphics", SystemFolderName);

			if (JunctionPoint.Exists(systemJunctionPointPath))
			{
				JunctionPoint.Delete(systemJunctionPointPath);
			}

			if (Directory.Exists(path))
			{
				foreach (var subFolderPath in Directory.EnumerateDirectories(path))
				{
					DeleteFoldersRecursivelyIncludingJunctionPoints(subFolderPath);
				}

				FolderHelpers.SynchronouslyDeleteDirectory(path, true);
			}
		}
	}
}
