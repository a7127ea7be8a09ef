/*
 * Lets an author manage a study's question list in a WinForms dialog: adding, editing, deleting,
 * cutting, copying, pasting, moving, renaming, randomizing, previewing and saving questions. After
 * each change, RefreshQuestionList rebuilds the list view from Study.QuestionManager. Most editing
 * handlers follow one protocol with the global event manager: they unregister the study's
 * managers, register clones in their place and let the child dialog work on the clones. On OK the
 * study adopts the clones; on cancel the clones are unregistered and the originals registered
 * again. New items go at GetInsertionIndex, just after the last selected row. An enabled Save
 * button is the changed flag the closing handler checks, and BypassHelpRequested is raised around
 * child windows so the help handler does nothing.
 */
using Alphaleonis.Win32.Filesystem;

using Prism.Events;

using BRASATEC.LighthouseStudio.Extensions;
using BRASATEC.LighthouseStudio.Library;
using BRASATEC.LighthouseStudio.ViewModels;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Classes.ApiProviders.Perl.PerlTools;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Xml.Linq;

namespace BRASATEC.ZaldeVia.Forms
{
	public partial class WriteQuestionnaireForm : Form, IQuickPrint, AldeTix.Wcf.Interfaces.IJintControlProviderForm
	{

		/// <summary>
		/// Settings key prefix shared by the stored window position and both column widths.
		/// LoadWinProperties reads under it and FormClosed writes under it, so the keys must match
		/// in both places. Example: the name column width is stored as
		/// Write_Questionnaire_Dialog.QuestNameWidth.
		/// </summary>
		private const string m_strSection = "Write_Questionnaire_Dialog";
		private const string m_strQuestNameWidthKey = "QuestNameWidth";
		private const string m_strQuestTypeWidthKey = "QuestTypeWidth";

		/// <summary>
		/// Name of the XML element that wraps copied questions. CopySelectedQuestionsToClipboard
		/// writes it and DoPaste passes the same name to the paste helper, so changing only one
		/// side would stop pasted questions from being found.
		/// </summary>
		public const string ClipboardXmlElementName = "questions";

		/// <summary>
		/// Type chosen in the last non-library add. It is handed to the next
		/// AddNewQuestionViewModel, and the non-conjoint add path switches on it to create the
		/// question object.
		/// </summary>
		private Modules.EQuestionType.Enum m_enumLastQuestionType;

		/// <summary>
		/// Services injected through the constructor. The form mostly passes them on to the view
		/// models, forms and dialogs it opens rather than using them itself.
		/// </summary>
		private readonly IPerlToolsApiProvider _perlToolsApiProvider;
		private readonly global::WPF.Core.IDialogService _dialogService;
		private readonly ZalmeRex.Core.ILicenseManager _licenseManager;
		private readonly IEventAggregator _eventAggregator;
		private readonly Shared.FormSettings.IFormSettingsHelpers _formSettingsHelpers;
		private readonly Shared.FormSettings.IFormsSettings _formsSettings;
		private readonly IDataSettings _dataSettings;
		private readonly global::LighthouseStudio.Core.Classes.PrintStudy.IPaperAndPencilManager _paperAndPencilManager;

		public WriteQuestionnaireForm(IPerlToolsApiProvider perlToolsApiProvider,
									  global::WPF.Core.IDialogService dialogService,
									  ZalmeRex.Core.ILicenseManager licenseManager,
									  IEventAggregator eventAggregator,
									  Shared.FormSettings.IFormSettingsHelpers formSettingsHelpers,
									  Shared.FormSettings.IFormsSettings formsSettings,
									  IDataSettings dataSettings,
									  global::LighthouseStudio.Core.Classes.PrintStudy.IPaperAndPencilManager paperAndPencilManager)
		{
			// The constructor only stores services. Study is not set here, so it must be assigned
			// before the form loads, because the Load handler fills the list from
			// Study.QuestionManager.
			this._perlToolsApiProvider = perlToolsApiProvider;
			this._dialogService = dialogService;
			this._licenseManager = licenseManager;
			this._eventAggregator = eventAggregator;
			this._formSettingsHelpers = formSettingsHelpers;
			this._formsSettings = formsSettings;
			this._dataSettings = dataSettings;
			this._paperAndPencilManager = paperAndPencilManager;
			this.InitializeComponent();
		}

		/// <summary>
		/// Writes one line per question with its type and data-field count. Fields are pluralized
		/// above 1, and the count is left out when it is 0. Page breaks become blank lines.
		/// </summary>
		public void QuickPrint(Interfaces.IPrintToFile oFile, Hashtable dictSettings)
		{
			// The loop runs from 0 to Count - 1, so a study with no questions prints only the
			// header.
			var oQuestManager = this.Study.QuestionManager;

			oFile.Header1("Question List");

			for (var intIndex = 0; intIndex <= this.Study.QuestionManager.Count - 1; intIndex++)
			{
				var oQuest = oQuestManager[intIndex];
				var enumQuestType = oQuest.QuestionType;

				if (enumQuestType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					oFile.WriteLine("");
				}
				else
				{
					string strQuestName = oQuest.Name;
					int intCiWSize = oQuest.CiWSize;

					// Example: question Q1 whose CiWSize is 3 prints "Q1 (<type text>, 3 Data
					// Fields)". With 1 field the line ends ", 1 Data Field)". With 0 it prints
					// just "Q1 (<type text>)".
					oFile.WriteText(strQuestName + " (" + Modules.EQuestionType.EnumToString(enumQuestType));
					if (intCiWSize >= 1)
					{
						oFile.WriteText(", " + intCiWSize + " Data Field");
					}

					if (intCiWSize > 1)
					{
						oFile.WriteText("s");
					}

					oFile.WriteLine(")");
				}
			}
		}

		/// <summary>
		/// The study being edited. Every handler reads its managers, so it must be set before the
		/// form is shown.
		/// </summary>
		public Classes.Study Study
		{
			get; set;
		}

		/// <summary>
		/// Help topic key that cmdHelp_Click passes to the help provider. The Load handler sets it.
		/// </summary>
		public string HelpContextId
		{
			get; set;
		}

		/// <summary>
		/// The page break name comes from the NameManager, which can change "PageBreak" so that it
		/// stays unique.
		/// </summary>
		private void cmdAddPageBreak_Click(System.Object sender, System.EventArgs e)
		{
			// AddMangleIfVerified fills both strings by reference. Only the resulting name is used
			// below; the alias is not read again.
			string strQName = "";
			string strQAlias = "";
			// The index is taken before the insert, so the page break lands just after the last
			// selected row, or at the end when nothing is selected.
			int insertIndex = this.GetInsertionIndex();
			this.Study.NameManager.AddMangleIfVerified("PageBreak", Modules.ENameType.Enum.PAGE_BREAK, ref strQAlias, ref strQName);
			Classes.Question oQuest = new Classes.Question
			{
				Name = strQName,
				QuestionType = Modules.EQuestionType.Enum.PAGE_BREAK
			};
			this.Study.QuestionManager.Insert(oQuest, insertIndex);
			// Passing false selects only names that were not in the list before, which here means
			// just the new page break.
			RefreshQuestionList(false);
			// Enabling Save marks the study as changed. FormClosing uses this to ask whether to
			// save.
			this.cmdSave.Enabled = true;
		}

		private void cmdAddQuestion_Click(System.Object sender, System.EventArgs e)
		{
			// Assigned only after the add dialog returns OK, so a cancelled dialog never needs it.
			int insertIndex;

			// The license check happens before the add dialog opens, so an author who is over the
			// limit never picks a type.
			if (!ClipboardHelpers.AllowAddQuestions(this.Study, 1, this._licenseManager))
			{
				// The two messages differ only in whether the study is licensed. Both end the
				// handler before the add window opens.
				if (this.Study.IsLicensed())
					MessageBox.Show("Additional questions cannot be added because of the license size.  Please contact your company's license administrator, or contact Quillfeather Analytics to upgrade the license size.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				else
					MessageBox.Show("Additional questions cannot be added to this demo study because of the study size.  Please contact your company's license administrator, or contact Quillfeather Analytics to purchase Lighthouse Studio.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				return;
			}

			// BypassHelpRequested stays set while child windows are open so that F1 does not open
			// this dialog's help on top of them. The finally block always clears it.
			try
			{
				this.Study.BypassHelpRequested = true;

				// The view model receives the last chosen type so the dialog can start from it.
				// After OK, it reports the chosen type, the new name and, for library adds, the
				// selected library nodes.
				var viewmodel = new AddNewQuestionViewModel(this.Study, this.m_enumLastQuestionType, this._perlToolsApiProvider, this._dialogService, this._licenseManager, this._eventAggregator,
					this._formsSettings, this._formSettingsHelpers, this._dataSettings, this._paperAndPencilManager);

				AddNewQuestionWindow window = new AddNewQuestionWindow
				{
					ShowInTaskbar = false,
					WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
					DataContext = viewmodel,
				};

				// Show returns a nullable bool, and null counts as cancel. Returning here still
				// runs the finally block.
				if (!(this._dialogService.Show(window, true) ?? false))
				{
					return;
				}

				insertIndex = this.GetInsertionIndex();

				// Library items are pasted one at a time at the same insertion index. The loop
				// counts them in i so that exactly the pasted rows are selected afterwards.
				if (viewmodel.QuestionType == Modules.EQuestionType.Enum.LIBRARY)
				{
					// The study's own graphics folder, into which each pasted library item's
					// graphics are merged.
					var graphicsFolder = Path.Combine(this.Study.Path, "graphics");

					var i = 0;

					// Only the selected children of the current library node are pasted, in their
					// order under that node.
					foreach (var node in viewmodel.LibraryManagerViewModel.CurrentParentNode.Children.Where(v => v.IsSelected))
					{
						// A block node contributes all of its question children, while a question
						// node contributes just itself.
						var nodes = node.NodeType == LibraryNodeType.Block
							? ((BlockNode)node).Children.Cast<QuestionNode>()
							: new List<QuestionNode> { (QuestionNode)node };

						foreach (var childNode in nodes)
						{
							// Each item's stored XML is wrapped in its own clipboard-data object
							// and sent through the same DoPaste path as a normal paste, with the
							// item's name as the single-paste name.
							ISawtoothClipboardData clip = new SawtoothXmlClipboardData();
							clip.SetClipboardData(childNode.XmlData);
							this.DoPaste(clip, childNode.Name);

							var childGraphicsFolder = Path.Combine(childNode.FolderPath, "graphics");

							// Items without a graphics folder are skipped. Otherwise MergeFolders
							// brings the item's graphics into the study folder.
							if (Directory.Exists(childGraphicsFolder))
							{
								Shared.FileHelpers.FileMethods.MergeFolders(childGraphicsFolder, graphicsFolder);
							}
							i++;
						}
					}

					// The old selection is cleared, so only the pasted rows end up selected.
					this.lstQuestions.SelectedIndices.Clear();
					// The pasted rows are contiguous from insertIndex. Example: insertIndex 4 with
					// 3 pasted questions selects rows 4, 5 and 6.
					for (var j = 0; j < i; j++)
						this.lstQuestions.SelectedIndices.Add(insertIndex + j);
					// Focus moves to the list so the new selection is visible and keyboard
					// commands act on it.
					this.lstQuestions.Focus();

					// Library adds return here, so m_enumLastQuestionType is not changed to
					// LIBRARY and the next add dialog starts from the previous type.
					return;
				}

				// Remembered for the next add dialog. It also picks the conjoint or plain branch
				// below.
				this.m_enumLastQuestionType = viewmodel.QuestionType;

				// Conjoint exercises run against cloned name and question managers registered in
				// their place. If the settings dialog is cancelled, the originals are registered
				// again and the study is left unchanged.
				if (this.m_enumLastQuestionType.IsConjointType())
				{
					// Disassociate the existing managers.
					this.Study.NameManager.Unregister();
					// Clone().Register() puts the clone into the event manager's NameManager slot.
					// Code that looks the manager up by name now reaches the clone, while
					// Study.NameManager still points to the original.
					this.Study.NameManager.Clone().Register();
					this.Study.QuestionManager.Unregister();
					this.Study.QuestionManager.Clone().Register();

					// Stays false unless the type's settings dialog returns OK. A conjoint type
					// that the switch does not list also leaves it false and goes to the restore
					// branch.
					var bResult = false;
					var strExercise = viewmodel.QuestionName;
					var enumQuestType = this.m_enumLastQuestionType;
					// Variables are refreshed and NEW_QUESTION is sent before the exercise is
					// created. Listeners registered with the event manager, now including the
					// clones, therefore learn the new name before any settings dialog opens.
					GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
					GlobalVariablesSingleton.EventManager.InitiateActionMessage(Modules.EEventMessage.Enum.NEW_QUESTION, strExercise, enumQuestType);

					switch (enumQuestType)
					{
						case Modules.EQuestionType.Enum.CBC_RANDOM_TASK:
							var oCbcExer = new CbcExercise(this._dialogService, this._licenseManager, this._paperAndPencilManager);
							// GetNextExerciseId gives the new exercise its id. The settings dialog
							// later finds the exercise by that id.
							oCbcExer.Initialize(this.Study.CbcManager.GetNextExerciseId());
							oCbcExer.Name = strExercise;

							this.Study.CbcManager.Add(oCbcExer);

							// The exercise is added to its manager before the dialog opens,
							// because the dialog looks it up by ExerciseId. On cancel it is
							// removed again so no orphan remains.
							if (ExerciseDialogHelpers.ShowCbcSettingsDlg(oCbcExer.ExerciseId, insertIndex, 1, this._dialogService, this._licenseManager) == DialogResult.OK)
							{
								bResult = true;
							}
							else
							{
								this.Study.CbcManager.RemoveByExerciseId(oCbcExer.ExerciseId);
							}

							break;
						case Modules.EQuestionType.Enum.ACA_RATING:
							var oAcaExer = new AcaExercise(this._dialogService, this._licenseManager);
							oAcaExer.Initialize(this.Study.AcaManager.GetNextExerciseId());
							oAcaExer.Name = strExercise;

							// As in the CBC case, the ACA exercise is added before its dialog
							// opens and removed by id if the dialog is not confirmed.
							this.Study.AcaManager.Add(oAcaExer);

							if (ExerciseDialogHelpers.ShowACASettingsDlg(oAcaExer.ExerciseId, insertIndex, true, this._dialogService, this._licenseManager) == DialogResult.OK)
							{
								bResult = true;
							}
							else
							{
								this.Study.AcaManager.RemoveByExerciseId(oAcaExer.ExerciseId);
							}

							break;
						case Modules.EQuestionType.Enum.MAXDIFF:
							var oMaxDiffExer = new MaxDiffExercise(this._dialogService, this._licenseManager);
							oMaxDiffExer.Initialize(this.Study.MaxDiffManager.GetNextExerciseId());
							oMaxDiffExer.Name = strExercise;

							// The MaxDiff exercise follows the same add-first, remove-on-cancel
							// steps.
							this.Study.MaxDiffManager.Add(oMaxDiffExer);

							if (ExerciseDialogHelpers.ShowMaxDiffSettingsDlg(oMaxDiffExer.ExerciseId, insertIndex, 1, this._dialogService, this._licenseManager) == DialogResult.OK)
							{
								bResult = true;
							}
							else
							{
								this.Study.MaxDiffManager.RemoveByExerciseId(oMaxDiffExer.ExerciseId);
							}

							break;
						case Modules.EQuestionType.Enum.CVA:
							// Like CBC, the CVA exercise also receives the paper-and-pencil
							// manager; the ACA, MaxDiff and ACBC exercises do not.
							var oCvaExer = new CvaExercise(this._dialogService, this._licenseManager, this._paperAndPencilManager);
							oCvaExer.Initialize(this.Study.CvaManager.GetNextExerciseId());
							oCvaExer.Name = strExercise;

							this.Study.CvaManager.Add(oCvaExer);

							if (ExerciseDialogHelpers.ShowCvaSettingsDlg(oCvaExer.ExerciseId, insertIndex, 1, this._dialogService, this._licenseManager) == DialogResult.OK)
							{
								bResult = true;
							}
							else
							{
								this.Study.CvaManager.RemoveByExerciseId(oCvaExer.ExerciseId);
							}

							break;
						case Modules.EQuestionType.Enum.ACBC_BYO:
							var oAcbcExer = new AcbcExercise(this._dialogService, this._licenseManager);
							oAcbcExer.Initialize(this.Study.AcbcManager.GetNextExerciseId());
							oAcbcExer.Name = strExercise;

							this.Study.AcbcManager.Add(oAcbcExer);

							// Only the ACBC settings dialog receives the Perl tools provider.
							if (ExerciseDialogHelpers.ShowAcbcSettingsDlg(oAcbcExer.ExerciseId, insertIndex, this._dialogService, this._perlToolsApiProvider, this._licenseManager) == DialogResult.OK)
							{
								bResult = true;
							}
							else
							{
								this.Study.AcbcManager.RemoveByExerciseId(oAcbcExer.ExerciseId);
							}

							break;
					}


					// On success the study adopts whatever managers are now registered, because
					// the exercise dialog works on those clones.
					if (bResult)
					{
						// Re-associate with the varied managers.
						this.Study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
						this.Study.QuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");

						// Passing false selects only rows whose names are new, which are the
						// questions the exercise dialog added.
						this.RefreshQuestionList(false);
						this.cmdSave.Enabled = true;
					}
					else
					{
						// Re-associate with the original managers.
						GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
						// Each clone is first taken out of its slot and then the study's original
						// is registered again, so each slot ends up holding the study's own
						// manager.
						this.Study.NameManager.Register();
						GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
						this.Study.QuestionManager.Register();
					}
				}
				else
				{
					// Variables are refreshed before the question object is created and named.
					GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
					IQuestion oQuest;

					// Each listed type maps to its own question class. Any other type reaches the
					// default and throws, which propagates out of this handler after the finally
					// block clears the help flag.
					switch (m_enumLastQuestionType)
					{
						case Modules.EQuestionType.Enum.SELECT:
							oQuest = new Classes.SelectQuestion();
							break;
						case Modules.EQuestionType.Enum.SEMANTIC_DIFF:
							oQuest = new Classes.SemanticDiffQuestion();
							break;
						case Modules.EQuestionType.Enum.NUMERIC:
							oQuest = new Classes.NumericQuestion();
							break;
						case Modules.EQuestionType.Enum.OPEN_END:
							oQuest = new Classes.OpenEndQuestion();
							break;
						case Modules.EQuestionType.Enum.TEXT:
							oQuest = new Classes.TextQuestion();
							break;
						case Modules.EQuestionType.Enum.TERMINATING:
							oQuest = new Classes.TerminatingQuestion();
							break;
						case Modules.EQuestionType.Enum.FREE_FORMAT:
							oQuest = new Classes.FreeFormatQuestion();
							break;
						case Modules.EQuestionType.Enum.CONSTANT_SUM:
							oQuest = new Classes.ConstantSumQuestion();
							break;
						case Modules.EQuestionType.Enum.RANKING:
							oQuest = new Classes.RankingQuestion();
							break;
						case Modules.EQuestionType.Enum.QUOTA:
							oQuest = new Classes.QuotaQuestion();
							break;
						case Modules.EQuestionType.Enum.GRID:
							oQuest = new Classes.GridQuestion();
							break;
						default:
							throw new Exception("Unsupported question type.");
					}

					// The name typed in the add dialog becomes the question's name.
					string strName = viewmodel.QuestionName;

					oQuest.Name = strName;
					// NEW_QUESTION is sent before the insert, so listeners hear the name before
					// the question is in the manager.
					GlobalVariablesSingleton.EventManager.InitiateActionMessage(Modules.EEventMessage.Enum.NEW_QUESTION, strName, this.m_enumLastQuestionType);
					// The question goes at the index taken after the dialog: just after the last
					// selected row, or at the end.
					this.Study.QuestionManager.Insert(oQuest, insertIndex);
					// Adding a question registers its name through the event manager, so the study
					// takes the registered NameManager to stay in step with it.
					this.Study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");

					// The refresh selects only the new question, so EditSelectedQuestion, called
					// next, finds exactly one selected row to open.
					this.RefreshQuestionList(false);
					this.cmdSave.Enabled = true;

					// Edit the new questions.
					this.EditSelectedQuestion(true);
				}

				// Runs after either branch completes. The early returns above skip it.
				GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
			}
			finally
			{
				this.Study.BypassHelpRequested = false;
			}
		}

		/// <summary>
		/// Closing only warns when the data-field count is above the license size, or above the
		/// program's maximum. It never blocks the close.
		/// </summary>
		private void cmdClose_Click(System.Object sender, System.EventArgs e)
		{
			var iCiWSize = 0;

			// GetCiwSize gives the total data-field count, or -1 when the count is past the
			// program's maximum.
			iCiWSize = this.Study.QuestionManager.GetCiwSize();
			// With a limited license, only a count above the license size warns. Example: 120
			// fields against a 100-field license shows the first message, while a count of -1
			// shows nothing here. With an unlimited license only -1 warns.
			if (!this._licenseManager.IsCiWUnlimited)
			{
				var iLicenseCiWSize = this._licenseManager.CiwSize;
				if (iCiWSize > iLicenseCiWSize)
					MessageBox.Show($"The number of data fields ({iCiWSize}) is greater than the license size ({iLicenseCiWSize}).  The questionnaire will not run in any mode.  Make sure that all of the licenses that you have purchased are listed on your Quillfeather Analytics Account 'Show License Information' dialog.  You may also reduce the number of data fields or contact Quillfeather Analytics to upgrade the license size.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			else if (iCiWSize == -1)
			{
				MessageBox.Show("You have exceeded the maximum number of data fields allowed for Lighthouse Studio.  Please contact Quillfeather Analytics for more information.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			// Close raises FormClosing, which asks about saving if Save is still enabled.
			this.Close();
		}

		/// <summary>
		/// Serializes the selected questions and the lists they use into the clipboard. The
		/// clipboard object taken at the start is put back if any question cannot be copied, or if
		/// a cut cannot delete.
		/// </summary>
		private void CopySelectedQuestionsToClipboard(bool bCut)
		{
			// An empty selection beeps and leaves the clipboard untouched.
			if (this.lstQuestions.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// The current clipboard object is kept so it can be put back if the copy or cut does
			// not complete.
			var clipObj = Clipboard.GetDataObject();

			// Collects the XML built below. It is written to the clipboard once, at the end.
			var clipboard = new SawtoothClipboardData(true);

			// The caller's cursor is saved here and restored on each exit path below.
			var currCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// create the new clipboard data format
			var questElement = new XElement(ClipboardXmlElementName);
			var hUsedLists = new Hashtable();
			// SelectedIndices yields objects in this foreach, so each index is cast to int before
			// the lookup.
			foreach (var iIndex in this.lstQuestions.SelectedIndices)
			{
				var sawQuest = this.Study.QuestionManager[(int)iIndex];

				// A single question that cannot be copied stops the whole copy. Nothing partial is
				// left, because the previous clipboard object is restored.
				if (!sawQuest.IsClipboardable)
				{
					this.Cursor = currCursor;
					MessageBox.Show(Modules.EQuestionType.EnumToString(sawQuest.QuestionType) + " questions cannot be cut or copied.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					ClipboardHelpers.SetDataObject(clipObj);
					return;
				}
				else
				{
					// GetElement serializes the question. It is added under the questions element,
					// in selection order.
					questElement.Add(sawQuest.GetElement());

					// hUsedLists collects the names of lists the questions refer to, so the
					// clipboard carries only those lists.
					ListHelpers.GetUsedLists(sawQuest, hUsedLists);
				}
			}

			clipboard.Xml.Add(questElement);

			this.Cursor = Cursors.WaitCursor;

			// The ListManager comes from the event manager's slot, so the copied lists are taken
			// from whichever manager is registered at that moment.
			var origListManager = (ListManager)GlobalVariablesSingleton.EventManager.GetListener("ListManager");
			// Builds a manager holding only the lists named in hUsedLists. Its XML is added next
			// to the questions in the same clipboard data.
			var listManagerClone = ListHelpers.GetUsedListManager(hUsedLists, origListManager);

			clipboard.Xml.Add(listManagerClone.GetElement());

			// Passing null writes the XML already collected in clipboard.Xml. The returned flag
			// says whether the write worked, and a cut depends on it.
			var bSuccess = clipboard.SetClipboardData((XElement)null);

			this.Cursor = currCursor;

			// A cut deletes only after the data was written. If the delete is refused, the
			// clipboard gets its previous contents back, so nothing is both on the clipboard and
			// still in the study.
			if (bSuccess & bCut && !this.DeleteSelectedQuestions())
				ClipboardHelpers.SetDataObject(clipObj);
		}

		private void cmdCopy_Click(System.Object sender, System.EventArgs e)
		{
			// Copy and cut share one method. The flag only decides whether the selection is
			// deleted after the clipboard is written.
			this.CopySelectedQuestionsToClipboard(false);
		}

		private void cmdCut_Click(System.Object sender, System.EventArgs e)
		{
			this.CopySelectedQuestionsToClipboard(true);
		}

		private void cmdDeleteQuestion_Click(System.Object sender, System.EventArgs e)
		{
			// Starts as No. With at least one row selected, one of the two prompts below always
			// replaces it.
			var result = DialogResult.No;

			if (this.lstQuestions.SelectedIndices.Count < 1)
			{
				MessageBox.Show("Please select one or more items to delete.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The indices are copied into an array before the delete, because the selection code
			// at the end still needs the first index after the list changes.
			var iIndices = new int[this.lstQuestions.SelectedIndices.Count];
			this.lstQuestions.SelectedIndices.CopyTo(iIndices, 0);

			// Only the confirmation text depends on bFoundSkips. The deletion itself is the same
			// either way.
			var bFoundSkips = false;
			// The scan stops at the first selected question that has skip logic.
			for (var i = 0; i <= iIndices.Length - 1; i++)
			{
				if (this.Study.QuestionManager[iIndices[i]].Skips.Count > 0)
				{
					bFoundSkips = true;
					break;
				}
			}

			if (iIndices.Length == 1)
			{
				// A single page break gets its own wording, without any mention of skip logic.
				if (this.Study.QuestionManager[iIndices[0]].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					result = MessageBox.Show("Delete the selected page break?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				}
				else
				{
					string skipsMsg = (bFoundSkips) ? " and associated skip logic" : string.Empty;
					// The prompt shows the row's text, which for a normal question is its name.
					result = MessageBox.Show("Delete question \"" + this.lstQuestions.Items[iIndices[0]].Text + "\"" + skipsMsg + "?", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
				}
			}
			else if (iIndices.Length > 1)
			{
				string strSkipsMessage = bFoundSkips ? "  Associated question skip logic will also be deleted." : string.Empty;
				result = MessageBox.Show($"Delete all {iIndices.Length} selected items?{strSkipsMessage}", "Lighthouse Studio", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			}

			if (result == DialogResult.No)
			{
				return;
			}

			// DeleteSelectedQuestions can still be refused through the event manager. The
			// selection code below runs either way.
			this.DeleteSelectedQuestions();

			// An empty list after the delete leaves nothing to select.
			if (this.lstQuestions.Items.Count == 0)
			{
				return;
			}

			// After a delete the selection moves to the row that took the first deleted row's
			// place, or to the last row when the deleted rows were at the end.
			if (this.lstQuestions.Items.Count == 1)
			{
				this.lstQuestions.Items[0].Selected = true;
				this.lstQuestions.Items[0].Focused = true;
			}
			else if (this.lstQuestions.Items.Count <= iIndices[0])
			{
				// Example: 5 rows remain and the first deleted row was index 6. Since 5 <= 6, the
				// last row, index 4, is selected.
				this.lstQuestions.Items[this.lstQuestions.Items.Count - 1].Selected = true;
				this.lstQuestions.Items[this.lstQuestions.Items.Count - 1].Focused = true;
			}
			else
			{
				// Example: rows 2 and 3 of 8 are deleted, leaving 6 rows. Row 2 now holds the
				// former row 4 and is selected.
				this.lstQuestions.Items[iIndices[0]].Selected = true;
				this.lstQuestions.Items[iIndices[0]].Focused = true;
			}
		}

		private void cmdEditQuestion_Click(System.Object sender, System.EventArgs e)
		{
			// false tells EditSelectedQuestion that the question is not new. A grid then opens
			// without the wizard step, and a CBC edit passes -1 as its insertion index.
			this.EditSelectedQuestion(false);
		}

		/// <summary>
		/// Opens the editor that matches the selected question's type, working on cloned managers.
		/// On OK the clones replace the study's managers. On cancel, or on an exception, the
		/// original name and question managers are registered again.
		/// </summary>
		private void EditSelectedQuestion(bool isFirstTime)
		{
			// Set to true only when the editor for the type returns OK. After the switch it
			// decides whether the name and question clones are adopted or the originals
			// re-registered.
			var bStudyModified = false;

			// Holds the ACBC template that matches the selected ACBC question type. Only the ACBC
			// cases assign it.
			IAcbcQuestionTemplate currentTemplate = null;

			try
			{
				// Zero or several selected rows only show a message. No managers are swapped in
				// those cases.
				if (this.lstQuestions.SelectedIndices.Count < 1)
				{
					MessageBox.Show("Please select a question to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else if (this.lstQuestions.SelectedIndices.Count > 1)
				{
					MessageBox.Show("Please select only one question to edit.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					var intIndex = (int)this.lstQuestions.SelectedIndices[0];

					// Page breaks have no editor, so they beep and return before any manager is
					// swapped.
					if (this.Study.QuestionManager[intIndex].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
					{
						System.Media.SystemSounds.Beep.Play();
						return;
					}

					// Disassociate the existing managers.
					this.Study.NameManager.Unregister();
					this.Study.NameManager.Clone().Register();
					this.Study.QuestionManager.Unregister();
					// The question to edit is taken from this clone at the same index. The editor
					// therefore works on the clone's entry, not on the study's manager.
					var oClonedQuestions = (QuestionManager)this.Study.QuestionManager.Clone();
					oClonedQuestions.Register();

					var oQuest = oClonedQuestions[intIndex];

					// The name before editing is kept to tell afterward whether the editor renamed
					// the question.
					var strQName = oQuest.Name;

					// Assigned only in the cases that use them.
					AcaManager oAcaManager;
					MaxDiffManager oMaxDiffManager;
					AcbcManager oAcbcManager;

					switch (oQuest.QuestionType)
					{
						case Modules.EQuestionType.Enum.SELECT:
							using (var frmSel = new SelectForm(this._dialogService, this._licenseManager))
							{
								// The editor gets the clone's question, plus current names and
								// types read from the study's own manager.
								frmSel.SelectQuest = (SelectQuestion)oQuest;
								frmSel.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmSel.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();


								// Disassociate the existing managers.
								this.Study.MaxDiffManager.Unregister();
								// The MaxDiff, ACBC and List managers are also swapped for
								// registered clones around this editor. They follow the same rule:
								// adopt on OK, restore on cancel.
								oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								oMaxDiffManager.Register();
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmSel.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmSel.ListManager.Register();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmSel, null);

								if (frmSel.DialogResult == DialogResult.OK)
								{
									// The edited question is cloned before the using block
									// disposes the form. That copy is written back after the
									// switch.
									oQuest = frmSel.SelectQuest.Clone();

									this.Study.MaxDiffManager = oMaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmSel.ListManager;
									bStudyModified = true;
								}
								else
								{
									// Cancel reverses each swap: the clone leaves its slot and the
									// study's original is registered again.
									oMaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmSel.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						// Same steps as the select case, with the MaxDiff, ACBC and List managers
						// cloned around the editor.
						case Modules.EQuestionType.Enum.SEMANTIC_DIFF:
							using (var frmSemDif = new SemanticDiffForm(this._dialogService, this._licenseManager))
							{
								frmSemDif.Question = (SemanticDiffQuestion)oQuest;
								frmSemDif.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmSemDif.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();


								// Disassociate the existing managers.
								this.Study.MaxDiffManager.Unregister();
								oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								oMaxDiffManager.Register();
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmSemDif.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmSemDif.ListManager.Register();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmSemDif, null);

								if (frmSemDif.DialogResult == DialogResult.OK)
								{
									oQuest = frmSemDif.Question.Clone();

									this.Study.MaxDiffManager = oMaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmSemDif.ListManager;
									bStudyModified = true;
								}
								else
								{
									oMaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmSemDif.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						// The numeric, open-end, text, terminating, free-format and quota editors
						// swap no extra managers; only the name and question clones made above are
						// involved.
						case Modules.EQuestionType.Enum.NUMERIC:
							using (var frmNum = new NumericForm(this._dialogService, _licenseManager))
							{
								frmNum.NumQuest = (NumericQuestion)oQuest;
								frmNum.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmNum.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmNum, null);

								if (frmNum.DialogResult == DialogResult.OK)
								{
									// On cancel nothing happens in this case. bStudyModified stays
									// false, so the name and question originals are restored after
									// the switch.
									oQuest = frmNum.NumQuest.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.OPEN_END:
							using (var frmOpEnd = new OpenEndForm(this._dialogService, this._licenseManager))
							{
								frmOpEnd.OpenEndQuest = (OpenEndQuestion)oQuest;
								frmOpEnd.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmOpEnd.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmOpEnd, null);

								if (frmOpEnd.DialogResult == DialogResult.OK)
								{
									oQuest = frmOpEnd.OpenEndQuest.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.TEXT:
							using (var frmText = new TextForm(this._dialogService, _licenseManager))
							{
								frmText.TextQuestion = (TextQuestion)oQuest;
								frmText.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmText.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmText, null);

								if (frmText.DialogResult == DialogResult.OK)
								{
									oQuest = frmText.TextQuestion.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.TERMINATING:
							// The terminating editor is given no question names or types.
							using (var frmTerm = new TerminateForm(_licenseManager))
							{
								frmTerm.TermLinkQuest = (TerminatingQuestion)oQuest;

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmTerm, null);

								if (frmTerm.DialogResult == DialogResult.OK)
								{
									oQuest = frmTerm.TermLinkQuest.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.FREE_FORMAT:
							using (var frmFF = new FreeFormatForm(this._dialogService, this._licenseManager))
							{
								frmFF.FreeFormQuest = (FreeFormatQuestion)oQuest;
								frmFF.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmFF.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmFF, null);

								if (frmFF.DialogResult == DialogResult.OK)
								{
									oQuest = frmFF.FreeFormQuest.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.GRID:
							// Grid follows the select pattern and adds a wizard step when the
							// question was just added.
							using (var frmGrid = new frmGRIDForm(this._dialogService, this._licenseManager))
							{
								frmGrid.GridQuest = (GridQuestion)oQuest;
								frmGrid.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmGrid.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();


								// Disassociate the existing managers.
								this.Study.MaxDiffManager.Unregister();
								oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								oMaxDiffManager.Register();
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmGrid.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmGrid.ListManager.Register();

								// True only when called right after cmdAddQuestion_Click inserted
								// the question.
								if (isFirstTime)
								{
									// New Grid Quest:  Use the Grid Wizard?
									var strGridName = oQuest.Name;

									bool useGridWizard;
									// A stored Dialogs.UseGridWizard setting decides whether to
									// use the wizard. Without one, the prompt form is shown and
									// its answer is used.
									if (this._formsSettings.SettingsExist("Dialogs.UseGridWizard"))
									{
										useGridWizard = this._formsSettings.GetSetting<bool>("Dialogs.UseGridWizard", defaultValue: true);
									}
									else
									{
										var frmPrjGridWizPrompt = new frmGridWizardPrompt();
										frmPrjGridWizPrompt.ShowDialog();
										useGridWizard = frmPrjGridWizPrompt.UseGridWizard;
									}

									if (useGridWizard)
									{
										// The wizard shares the grid editor's cloned ListManager.
										// Lists it adds are visible to the editor and are adopted
										// with that clone on OK.
										var frmPrjGridWizard = new frmGridWizard(this._licenseManager)
										{
											GridQuest = new GridQuestion { Name = strGridName },
											ListManager = frmGrid.ListManager
										};
										frmPrjGridWizard.ShowDialog();

										// A cancelled wizard still leaves a fresh grid question
										// with the same name, so the editor starts from a new
										// question in every first-time case.
										frmGrid.GridQuest = frmPrjGridWizard.DialogResult == DialogResult.OK ? frmPrjGridWizard.GridQuest : new GridQuestion { Name = strGridName };
									}
									else
									{
										frmGrid.GridQuest = new GridQuestion { Name = strGridName };
									}
								}

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmGrid, null);

								if (frmGrid.DialogResult == DialogResult.OK)
								{
									oQuest = frmGrid.GridQuest.Clone();

									this.Study.MaxDiffManager = oMaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmGrid.ListManager;
									bStudyModified = true;
								}
								else
								{
									oMaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmGrid.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.CONSTANT_SUM:
							// Constant sum, and ranking after it, repeat the clone, adopt and
							// restore steps of the select case.
							using (var frmCS = new ConstantSumForm(this._dialogService, this._licenseManager))
							{
								frmCS.ConstantSumQuest = (ConstantSumQuestion)oQuest;
								frmCS.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmCS.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();


								// Disassociate the existing managers.
								this.Study.MaxDiffManager.Unregister();
								oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								oMaxDiffManager.Register();
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmCS.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmCS.ListManager.Register();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmCS, null);

								if (frmCS.DialogResult == DialogResult.OK)
								{
									oQuest = frmCS.ConstantSumQuest.Clone();

									this.Study.MaxDiffManager = oMaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmCS.ListManager;
									bStudyModified = true;
								}
								else
								{
									oMaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmCS.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.RANKING:
							using (var frmRank = new RankingForm(this._dialogService, this._licenseManager))
							{
								frmRank.RankQuest = (RankingQuestion)oQuest;
								frmRank.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmRank.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();


								// Disassociate the existing managers.
								this.Study.MaxDiffManager.Unregister();
								oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								oMaxDiffManager.Register();
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmRank.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmRank.ListManager.Register();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmRank, null);

								if (frmRank.DialogResult == DialogResult.OK)
								{
									oQuest = frmRank.RankQuest.Clone();

									this.Study.MaxDiffManager = oMaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmRank.ListManager;
									bStudyModified = true;
								}
								else
								{
									oMaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmRank.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.QUOTA:
							using (var frmQuo = new QuotaControlForm(this._dialogService, this._licenseManager))
							{
								frmQuo.QuotaQuest = (QuotaQuestion)oQuest;
								frmQuo.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmQuo.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmQuo, null);

								if (frmQuo.DialogResult == DialogResult.OK)
								{
									oQuest = frmQuo.QuotaQuest.Clone();
									bStudyModified = true;
								}
							}

							break;
						case Modules.EQuestionType.Enum.START:
							// The start-question editor works on clones of the pass-in field,
							// merged field and password managers. It also edits the study's cookie
							// restart flag.
							using (var frmQnAccSet = new dlgQuestionnaireAccessSettings(this._dialogService, this._licenseManager))
							{
								frmQnAccSet.StartQuestion = (StartQuestion)oQuest;
								frmQnAccSet.QuestionNames = this.Study.QuestionManager.GetQuestionNames();
								frmQnAccSet.QuestionTypes = this.Study.QuestionManager.GetQuestionTypes();
								frmQnAccSet.AllowCookieRestart = this.Study.AllowCookieRestart;

								// Disassociate the existing managers.
								this.Study.PassInFieldManager.Unregister();
								frmQnAccSet.PassInFieldManager = (PassInFieldManager)this.Study.PassInFieldManager.Clone();
								frmQnAccSet.PassInFieldManager.Register();
								this.Study.MergedFieldManager.Unregister();
								frmQnAccSet.MergedFieldManager = (MergedFieldManager)this.Study.MergedFieldManager.Clone();
								frmQnAccSet.MergedFieldManager.Register();
								this.Study.PasswordManager.Unregister();
								frmQnAccSet.PasswordManager = (PasswordManager)this.Study.PasswordManager.Clone();
								frmQnAccSet.PasswordManager.Register();

								// Tab 0 opens first. This form is shown through ShowForm rather
								// than the shared dialog helper.
								frmQnAccSet.DefaultTab = 0;
								frmQnAccSet.ShowForm();

								if (frmQnAccSet.DialogResult == DialogResult.OK)
								{
									oQuest = frmQnAccSet.StartQuestion.Clone();
									this.Study.PassInFieldManager = frmQnAccSet.PassInFieldManager;
									this.Study.MergedFieldManager = frmQnAccSet.MergedFieldManager;
									this.Study.PasswordManager = frmQnAccSet.PasswordManager;
									// The cookie restart flag is copied back only on OK, so a
									// cancelled dialog keeps the study's value.
									this.Study.AllowCookieRestart = frmQnAccSet.AllowCookieRestart;
									bStudyModified = true;
								}
								else
								{
									frmQnAccSet.PassInFieldManager.Unregister();
									this.Study.PassInFieldManager.Register();
									frmQnAccSet.MergedFieldManager.Unregister();
									this.Study.MergedFieldManager.Register();
									frmQnAccSet.PasswordManager.Unregister();
									this.Study.PasswordManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.ACA_RATING:
							// ACA editors work on an exercise found by question name in the cloned
							// ACA manager, so only that manager is swapped.
							this.Study.AcaManager.Unregister();
							oAcaManager = (AcaManager)this.Study.AcaManager.Clone();
							oAcaManager.Register();

							using (var frmAca = new AcaRatingForm(this._dialogService, this._licenseManager))
							{
								frmAca.Exercise = oAcaManager.ExerciseByQName(oQuest.Name);

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmAca, null);

								if (frmAca.DialogResult == DialogResult.OK)
								{
									// Exercise editors change the exercise manager rather than the
									// question itself. Setting oQuest to null tells the code below
									// not to write a question back.
									oQuest = null;
									this.Study.AcaManager = oAcaManager;
									bStudyModified = true;
								}
								else
								{
									oAcaManager.Unregister();
									this.Study.AcaManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.ACA_IMPORTANCE:
							// The importance, pair and calibration types repeat the rating case
							// with their own forms.
							this.Study.AcaManager.Unregister();
							oAcaManager = (AcaManager)this.Study.AcaManager.Clone();
							oAcaManager.Register();

							using (var frmAca = new AcaImportanceForm(this._dialogService, this._licenseManager))
							{
								frmAca.Exercise = oAcaManager.ExerciseByQName(oQuest.Name);

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmAca, null);

								if (frmAca.DialogResult == DialogResult.OK)
								{
									oQuest = null;
									this.Study.AcaManager = oAcaManager;
									bStudyModified = true;
								}
								else
								{
									oAcaManager.Unregister();
									this.Study.AcaManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.ACA_PAIR:
							this.Study.AcaManager.Unregister();
							oAcaManager = (AcaManager)this.Study.AcaManager.Clone();
							oAcaManager.Register();

							using (var frmAca = new AcaPairsForm(this._dialogService, this._licenseManager))
							{
								frmAca.Exercise = oAcaManager.ExerciseByQName(oQuest.Name);

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmAca, null);

								if (frmAca.DialogResult == DialogResult.OK)
								{
									oQuest = null;
									this.Study.AcaManager = oAcaManager;
									bStudyModified = true;
								}
								else
								{
									oAcaManager.Unregister();
									this.Study.AcaManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.ACA_CALIBRATION:
							this.Study.AcaManager.Unregister();
							oAcaManager = (AcaManager)this.Study.AcaManager.Clone();
							oAcaManager.Register();

							using (var formAcaCalibration = new AcaCalibrationForm(this._dialogService, this._licenseManager))
							{
								formAcaCalibration.Exercise = oAcaManager.ExerciseByQName(oQuest.Name);

								LighthouseStudio.Modules.JintMethods.ShowDialog(formAcaCalibration, null);

								if (formAcaCalibration.DialogResult == DialogResult.OK)
								{
									oQuest = null;
									this.Study.AcaManager = oAcaManager;
									bStudyModified = true;
								}
								else
								{
									oAcaManager.Unregister();
									this.Study.AcaManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.CBC_RANDOM_TASK:
						case Modules.EQuestionType.Enum.CBC_FIXED_TASK:
							// CBC random and fixed tasks share one WPF editor. Help is suppressed
							// while it is open, and the inner finally clears the flag.
							this.Study.BypassHelpRequested = true;
							try
							{
								this.Study.CbcManager.Unregister();
								var oCbcManager = (CbcManager)this.Study.CbcManager.Clone();
								oCbcManager.Register();
								var window = new CbcSettingsWindow
								{
								};
								// The value is discarded, so this line has no effect on the edit.
								_ = (CbcManager)GlobalVariablesSingleton.EventManager.GetListener("CbcManager");
								// An index of -1 is passed when an existing exercise is edited,
								// and the insertion point is passed only for a first-time edit.
								var insertIndex = isFirstTime ? this.GetInsertionIndex() : -1;
								// The view model edits the exercise found by name in the cloned
								// CBC manager. It gets a new EventAggregator of its own, not the
								// injected one.
								var viewmodel = new CbcSettingsViewModel(
									oCbcManager.ExerciseByQName(oQuest.Name),
									new EventAggregator(),
									_licenseManager.IsCbcAdm,
									insertIndex,
									_dialogService,
									_licenseManager);

								// The WPF window is owned by this form's handle, so it stays in
								// front of this dialog.
								var interopHelper = new WindowInteropHelper(window);
								interopHelper.Owner = Handle;

								window.DataContext = viewmodel;
								// A null result from Show counts as cancel.
								if (this._dialogService.Show(window, true) ?? false)
								{
									oQuest = null;
									this.Study.CbcManager = oCbcManager;
									bStudyModified = true;
								}
								else
								{
									oCbcManager.Unregister();
									this.Study.CbcManager.Register();
								}
							}
							finally
							{
								this.Study.BypassHelpRequested = false;
							}
							break;
						case Modules.EQuestionType.Enum.MAXDIFF:
							// The dialog gets the licensed MaxDiff size and a message template.
							// Its two placeholders take the item count and that limit.
							using (var frmMD = new dlgMaxDiff(_licenseManager.MaxDiffSize, "The number of items in the exercise ({0}) has reached the licensed number of MaxDiff items ({1}). " + " Please reduce the number of items or contact Quillfeather Analytics to upgrade the MaxDiff size.", _dialogService, _licenseManager))
							{
								// Associate new managers.
								this.Study.MaxDiffManager.Unregister();
								frmMD.MaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
								frmMD.MaxDiffManager.Register();
								// The exercise is looked up in the dialog's own cloned manager, so
								// the edits land in the clone.
								frmMD.Exercise = frmMD.MaxDiffManager.ExerciseByQName(oQuest.Name);
								// With one row selected, the insertion index is that row's index
								// plus one.
								frmMD.PreferredQIdx = this.GetInsertionIndex();
								// Disassociate the existing managers.
								this.Study.AcbcManager.Unregister();
								oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
								oAcbcManager.Register();
								this.Study.ListManager.Unregister();
								frmMD.ListManager = (ListManager)this.Study.ListManager.Clone();
								frmMD.ListManager.Register();

								LighthouseStudio.Modules.JintMethods.ShowDialog(frmMD, null);

								if (frmMD.DialogResult == DialogResult.OK)
								{
									oQuest = null;

									this.Study.MaxDiffManager = frmMD.MaxDiffManager;
									this.Study.AcbcManager = oAcbcManager;
									this.Study.ListManager = frmMD.ListManager;
									bStudyModified = true;
								}
								else
								{
									frmMD.MaxDiffManager.Unregister();
									this.Study.MaxDiffManager.Register();
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
									frmMD.ListManager.Unregister();
									this.Study.ListManager.Register();
								}
							}

							break;
						case Modules.EQuestionType.Enum.ACBC_BYO:
						case Modules.EQuestionType.Enum.ACBC_SCREENING:
						case Modules.EQuestionType.Enum.ACBC_MUST_HAVE:
						case Modules.EQuestionType.Enum.ACBC_UNACCEPTABLE:
						case Modules.EQuestionType.Enum.ACBC_CHOICE_TASK:
						case Modules.EQuestionType.Enum.ACBC_CALIBRATION:
							// All six ACBC question types use one dialog. Only the template passed
							// to it depends on the type.
							this.Study.AcbcManager.Unregister();
							oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
							oAcbcManager.Register();

							// The exercise is found by question name in the cloned ACBC manager,
							// which is adopted on OK.
							var oAcbcExer = oAcbcManager.ExerciseByQName(oQuest.Name);
							switch (oQuest.QuestionType)
							{
								case Modules.EQuestionType.Enum.ACBC_BYO:
									currentTemplate = oAcbcExer.ByoTemplate;
									break;
								case Modules.EQuestionType.Enum.ACBC_SCREENING:
									currentTemplate = oAcbcExer.ScreenerTemplate;
									break;
								case Modules.EQuestionType.Enum.ACBC_MUST_HAVE:
									currentTemplate = oAcbcExer.MustHaveTemplate;
									break;
								case Modules.EQuestionType.Enum.ACBC_UNACCEPTABLE:
									currentTemplate = oAcbcExer.UnacceptableTemplate;
									break;
								case Modules.EQuestionType.Enum.ACBC_CHOICE_TASK:
									currentTemplate = oAcbcExer.TournamentTemplate;
									break;
								case Modules.EQuestionType.Enum.ACBC_CALIBRATION:
									currentTemplate = oAcbcExer.CalibrationTemplate;
									break;
							}

							using (var frmAcbcMD = new dlgAcbcQuestion(currentTemplate, this._dialogService, this._perlToolsApiProvider, this._licenseManager))
							{
								frmAcbcMD.AcbcManager = oAcbcManager;
								frmAcbcMD.Exercise = oAcbcExer;
								// The dialog gets a clone of the question and a clone of the
								// exercise's attribute lists.
								frmAcbcMD.Question = (AcbcQuestion)oQuest.Clone();
								// The ACBC editor receives the study's live ListManager and not a
								// clone, so cancelling does not undo list changes made in that
								// editor.
								frmAcbcMD.ListManager = this.Study.ListManager;
								frmAcbcMD.AttributeListManager = oAcbcExer.AttributeListManager.Clone();

								// This dialog is shown with ShowDialog directly rather than
								// through the shared helper.
								frmAcbcMD.ShowDialog();

								if (frmAcbcMD.DialogResult == DialogResult.OK)
								{
									oQuest = null;

									this.Study.AcbcManager = oAcbcManager;
									bStudyModified = true;
								}
								else
								{
									oAcbcManager.Unregister();
									this.Study.AcbcManager.Register();
								}
							}
							break;

						case Modules.EQuestionType.Enum.CVA:
							// CVA follows the ACA pattern. The cloned CVA manager is adopted on
							// OK, and no question is written back.
							this.Study.CvaManager.Unregister();
							var oCvaManager = (CvaManager)this.Study.CvaManager.Clone();
							oCvaManager.Register();

							using (var form = new CvaAuthoringSettingsForm(this._dialogService, this._licenseManager))
							{
								form.CvaExercise = oCvaManager.ExerciseByQName(oQuest.Name);

								LighthouseStudio.Modules.JintMethods.ShowDialog(form, null);

								if (form.DialogResult == DialogResult.OK)
								{
									oQuest = null;
									this.Study.CvaManager = oCvaManager;
									bStudyModified = true;
								}
								else
								{
									oCvaManager.Unregister();
									this.Study.CvaManager.Register();
								}
							}
							break;
					}

					if (bStudyModified)
					{
						// The study takes the registered QuestionManager, which is the clone,
						// before the edited question is written back into it.
						this.Study.QuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
						// Re-associate this Study's QuestionManager (and NameManager) with the new managers.
						if (oQuest != null)
						{
							this.Study.QuestionManager[intIndex] = oQuest;
							// The selection is kept by name only when the name did not change.
							// After a rename the old name no longer matches any row.
							this.RefreshQuestionList(strQName == oQuest.Name);
						}
						else
						{
							// Exercise edits keep the selection by name, because the question row
							// itself was not replaced.
							this.RefreshQuestionList(true);
						}

						// The study also takes the registered NameManager, which is the clone made
						// before the editor opened.
						this.Study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
						this.cmdSave.Enabled = true;
						GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
					}
					else
					{
						// Without OK, both clones leave their slots and the originals return, so
						// the study is as it was before the edit.
						GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
						this.Study.NameManager.Register();
						GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
						this.Study.QuestionManager.Register();
					}
				}
			}
			catch (Exception ex)
			{
				// On an exception, the name and question slots are given back to the study's
				// managers before the message is shown.
				GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
				this.Study.NameManager.Register();
				GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
				this.Study.QuestionManager.Register();

				MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void cmdFind_Click(System.Object sender, System.EventArgs e)
		{
			var bFound = false;

			var strInitQuestionName = "";

			// The find dialog opens again with the last name entered until a name is found or the
			// dialog is cancelled.
			while (!bFound)
			{
				// A new dialog is created on each pass. It receives all current question names to
				// choose from.
				var frmFind = new dlgFindQuestion();
				frmFind.QuestionName = strInitQuestionName;
				frmFind.Questions = this.Study.QuestionManager.GetQuestionNames();
				LighthouseStudio.Modules.JintMethods.ShowDialog(frmFind, null);
				if (frmFind.DialogResult != DialogResult.OK)
				{
					break;
				}

				strInitQuestionName = frmFind.QuestionName;
				// A match also selects and scrolls to the row, which ends the loop.
				bFound = this.SelectQuestionInList(strInitQuestionName);
				if (!bFound)
				{
					MessageBox.Show($"The question '{strInitQuestionName}' was not found.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
			}
		}

		private void cmdHelp_Click(System.Object sender, System.EventArgs e)
		{

			// F1 reaches this handler through frmWriteQuest_HelpRequested, so this one check
			// covers both the Help button and F1.
			if (this.Study.BypassHelpRequested)
			{
				return;
			}

			global::BRASATEC.Windows.Application.HelpProvider.ShowHelpTopic(HelpContextId);
		}

		/// <summary>
		/// Opens the list manager on clones of every manager that lists can affect. OK adopts the
		/// registered clones, and cancel registers the originals again.
		/// </summary>
		private void cmdLists_Click(System.Object sender, System.EventArgs e)
		{
			// Disassociate the existing managers.
			this.Study.QuestionManager.Unregister();
			QuestionManager oQuestManager = (QuestionManager)this.Study.QuestionManager.Clone();
			oQuestManager.Register();
			this.Study.NameManager.Unregister();
			var oNameManager = (NameManager)this.Study.NameManager.Clone();
			oNameManager.Register();
			this.Study.MaxDiffManager.Unregister();
			var oMaxDiffManager = (MaxDiffManager)this.Study.MaxDiffManager.Clone();
			oMaxDiffManager.Register();
			this.Study.AcbcManager.Unregister();
			var oAcbcManager = (AcbcManager)this.Study.AcbcManager.Clone();
			oAcbcManager.Register();
			this.Study.ListManager.Unregister();
			ListManager oListManager = (ListManager)this.Study.ListManager.Clone();
			oListManager.Register();

			// The list form gets the cloned ListManager and is shown with this form as owner.
			var frmListMgr = new ListManagerForm(this._dialogService, _licenseManager)
			{
				ListManager = oListManager
			};
			LighthouseStudio.Modules.JintMethods.ShowDialog(frmListMgr, this);

			if (frmListMgr.DialogResult == DialogResult.OK)
			{
				// Re-associate the existing managers.
				this.Study.QuestionManager = (QuestionManager)GlobalVariablesSingleton.EventManager.GetListener("QuestionManager");
				this.Study.NameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
				this.Study.MaxDiffManager = (MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager");
				this.Study.AcbcManager = (AcbcManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");
				// The ListManager is taken from the form, and the other four from their listener
				// slots.
				this.Study.ListManager = frmListMgr.ListManager;

				// List edits add no questions, so the selection is kept by name.
				this.RefreshQuestionList(true);
				this.cmdSave.Enabled = true;
				GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
			}
			else
			{
				GlobalVariablesSingleton.EventManager.GetListener("QuestionManager").Unregister();
				this.Study.QuestionManager.Register();
				GlobalVariablesSingleton.EventManager.GetListener("NameManager").Unregister();
				this.Study.NameManager.Register();
				GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager").Unregister();
				this.Study.MaxDiffManager.Register();
				GlobalVariablesSingleton.EventManager.GetListener("AcbcManager").Unregister();
				this.Study.AcbcManager.Register();
				frmListMgr.ListManager.Unregister();
				this.Study.ListManager.Register();
			}
			frmListMgr = null;
		}

		private void cmdLocalTest_Click(System.Object sender, System.EventArgs e)
		{
			// The test menu opens just below the button, aligned with its left edge.
			this.mnuTest.Show(this.cmdLocalTest, 0, this.cmdLocalTest.Height);
		}

		/// <summary>
		/// The last item being selected stops the move, so no question is pushed past the end.
		/// </summary>
		private void cmdMoveQuestionDown_Click(System.Object sender, System.EventArgs e)
		{
			if (this.lstQuestions.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// Checking only the last row is enough. If it is not selected, every selected row has
			// a row below it to swap with.
			if (this.lstQuestions.Items[this.lstQuestions.Items.Count - 1].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			var iIndices = new int[this.lstQuestions.SelectedIndices.Count];
			this.lstQuestions.SelectedIndices.CopyTo(iIndices, 0);

			// Moves go from the bottom selection upward so that adjacent selected questions do not
			// swap with each other.
			for (var iOffset = iIndices.Length - 1; iOffset >= 0; iOffset--)
			{
				var iIndex = iIndices[iOffset];
				// Example: with rows 2 and 3 selected, row 3 moves to 4 first, then row 2 moves to
				// 3, so the pair keeps its order.
				this.Study.QuestionManager.MoveQuestionDown(iIndex);
			}

			// Passing true finds the selected questions again by name, so the selection follows
			// them to their new rows.
			this.RefreshQuestionList(true);
			this.cmdSave.Enabled = true;
		}

		private void cmdMoveQuestionUp_Click(System.Object sender, System.EventArgs e)
		{
			if (this.lstQuestions.SelectedIndices.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// A selected first item stops the move up.
			if (this.lstQuestions.Items[0].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			var iIndices = new int[this.lstQuestions.SelectedIndices.Count];
			this.lstQuestions.SelectedIndices.CopyTo(iIndices, 0);

			// Moves go from the top selection downward for the same reason.
			for (int iOffset = 0; iOffset < iIndices.Length; iOffset++)
			{
				var iIndex = iIndices[iOffset];
				// Example: with rows 2 and 3 selected, row 2 moves to 1 first, then row 3 moves to
				// 2.
				this.Study.QuestionManager.MoveQuestionUp(iIndex);
			}

			this.RefreshQuestionList(true);
			this.cmdSave.Enabled = true;
		}

		private void cmdPaste_Click(System.Object sender, System.EventArgs e)
		{
			// A toolbar paste passes no single-paste name. Only library adds supply one.
			this.DoPaste(new SawtoothClipboardData());
		}

		private void DoPaste(ISawtoothClipboardData clipboard, string singlePasteModeNewQuestionName = null)
		{
			Cursor currCursor = this.Cursor;
			try
			{
				this.Cursor = Cursors.WaitCursor;

				// Read before the paste: just after the last selected row, or at the end.
				var iInsertIndex = this.GetInsertionIndex();

				// The registered NameManager is passed, so names are checked against whichever
				// manager currently holds the slot.
				var oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");

				// Any exception from the paste helper skips the refresh and is shown by the catch
				// below.
				ClipboardHelpers.PasteIntoSurveyFromClipboard(_licenseManager, clipboard, this.Study, oNameManager, ClipboardXmlElementName, iInsertIndex, singlePasteModeNewQuestionName);

				// Passing false selects only rows new since the last refresh, which are the pasted
				// ones.
				this.RefreshQuestionList(false);
				this.cmdSave.Enabled = true;
				GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
				this.Cursor = currCursor;
			}
			catch (Exception ex)
			{
				this.Cursor = currCursor;
				MessageBox.Show($"The following error occurred while pasting questions:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		private void cmdPreview_Click(System.Object sender, System.EventArgs e)
		{
			this.mnuPreview.Show(this.cmdPreview, 0, this.cmdPreview.Height);
		}

		/// <summary>
		/// Opens the loop dialog on clones. OK adopts them, and any other result registers the
		/// originals again.
		/// </summary>
		private void cmdLooping_Click(System.Object sender, System.EventArgs e)
		{
			// The three clones are made in the initializer, before the originals are unregistered.
			// The following lines then swap each slot.
			var oLoopsForm = new LoopManagementForm
			{
				// Disassociate the existing managers.
				QuestionManager = (QuestionManager)this.Study.QuestionManager.Clone(),
				NameManager = (NameManager)this.Study.NameManager.Clone(),
				ListManager = (ListManager)this.Study.ListManager.Clone()
			};

			this.Study.QuestionManager.Unregister();
			oLoopsForm.QuestionManager.Register();
			this.Study.NameManager.Unregister();
			oLoopsForm.NameManager.Register();
			this.Study.ListManager.Unregister();
			oLoopsForm.ListManager.Register();
			this.Study.MaxDiffManager.Unregister();
			// Clones are registered for the MaxDiff and ACBC managers so the loop dialog can
			// change them without touching the originals.
			this.Study.MaxDiffManager.Clone().Register();
			this.Study.AcbcManager.Unregister();
			this.Study.AcbcManager.Clone().Register();

			// Any result other than OK reverses all five swaps.
			if (LighthouseStudio.Modules.JintMethods.ShowDialog(oLoopsForm, this) != DialogResult.OK)
			{
				// Reverse the relationships.
				oLoopsForm.QuestionManager.Unregister();
				this.Study.QuestionManager.Register();
				oLoopsForm.NameManager.Unregister();
				this.Study.NameManager.Register();
				oLoopsForm.ListManager.Unregister();
				this.Study.ListManager.Register();

				GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager").Unregister();
				this.Study.MaxDiffManager.Register();
				GlobalVariablesSingleton.EventManager.GetListener("AcbcManager").Unregister();
				this.Study.AcbcManager.Register();
			}
			else
			{
				// On OK the study takes three clones from the form and the MaxDiff and ACBC
				// managers from their listener slots.
				this.Study.QuestionManager = oLoopsForm.QuestionManager;
				this.Study.NameManager = oLoopsForm.NameManager;
				this.Study.ListManager = oLoopsForm.ListManager;
				this.Study.MaxDiffManager = (MaxDiffManager)GlobalVariablesSingleton.EventManager.GetListener("MaxDiffManager");
				this.Study.AcbcManager = (AcbcManager)GlobalVariablesSingleton.EventManager.GetListener("AcbcManager");

				// Only the count label is updated here and the list is not rebuilt.
				this.UpdateQuestionCount();
				this.cmdSave.Enabled = true;
				GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
			}
		}

		private void cmdQuestionnaireAccessSettings_Click(System.Object sender, System.EventArgs e)
		{
			// Go to the Start question, if possible.
			var bFound = this.SelectQuestionInList("Start");
			// The access command runs only after a row whose text matches "Start" has been found
			// and selected.
			if (!bFound)
			{
				MessageBox.Show($"The question '{"Start"}' was not found.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			this.Study.AccessCommand.Execute();
		}

		private void cmdLibrary_Click(System.Object sender, System.EventArgs e)
		{
			this.Study.LibraryCommand.Execute();
		}

		private void cmdQuickPrint_Click(System.Object sender, System.EventArgs e)
		{
			// The settings form is passed this form as the IQuickPrint target, so its QuickPrint
			// call prints the list through this form's QuickPrint. The form is closed afterward.
			var frmPrintSettings = new PrintStudySettingsForm(this._dialogService, _licenseManager);
			frmPrintSettings.QuickPrint("Question List", this.Study, this);
			frmPrintSettings.Close();
		}

		private void cmdRandomize_Click(System.Object sender, System.EventArgs e)
		{
			// The menu item texts are rebuilt each time so the counts show the current
			// randomization settings. Example: "Pages (2)".
			this.mnuRandomize.Items[0].Text = "Questions on a Page";
			// Each count is appended only when above zero. Example: no random questions leaves the
			// bare text.
			if (this.Study.QuestionManager.RandomQuestions.Count > 0)
			{
				this.mnuRandomize.Items[0].Text += $" ({this.Study.QuestionManager.RandomQuestions.Count})";
			}

			this.mnuRandomize.Items[1].Text = "Pages";
			if (this.Study.QuestionManager.RandomPages.Count > 0)
			{
				this.mnuRandomize.Items[1].Text += $" ({this.Study.QuestionManager.RandomPages.Count})";
			}

			this.mnuRandomize.Items[2].Text = "Blocks";
			if (this.Study.QuestionManager.RandomBlocks.Count > 0)
			{
				this.mnuRandomize.Items[2].Text += $" ({this.Study.QuestionManager.RandomBlocks.Count})";
			}

			this.mnuRandomize.Show(this.cmdRandomize, 0, this.cmdRandomize.Height);
		}

		private void cmdSave_Click(System.Object sender, System.EventArgs e)
		{
			// Save is disabled only when the save succeeds. A failed save keeps the study marked
			// as changed.
			if (this.SaveStudy())
			{
				this.cmdSave.Enabled = false;
				this.Study.UpdateTreeView();
			}
		}

		private void cmdSkipLogic_Click(System.Object sender, System.EventArgs e)
		{
			// The skip dialog edits the skips gathered from the question manager. On OK they are
			// all written back with SetSkips.
			var frmSkips = new dlgSkips(_dialogService, this._licenseManager)
			{
				Skips = this.Study.QuestionManager.GetSkips(),
				QuestionNames = this.Study.QuestionManager.GetQuestionNames(),
				QuestionTypes = this.Study.QuestionManager.GetQuestionTypes()
			};

			LighthouseStudio.Modules.JintMethods.ShowDialog(frmSkips, null);

			if (frmSkips.DialogResult == DialogResult.OK)
			{
				this.Study.QuestionManager.SetSkips(frmSkips.Skips);
				this.cmdSave.Enabled = true;
			}
		}

		private void cmdSurveySettings_Click(System.Object sender, System.EventArgs e)
		{
			// A missing system styles folder, or a user library path that does not exist, becomes
			// an empty string before the form opens. Only the user path shows a message.
			var strStylesLib = _formSettingsHelpers.GetStylesLibraryFolder();
			var strSystemStylesFolder = ZaldeVia.Classes.GlobalVariablesSingleton.ApplicationPath + @"\Styles";
			if (!Directory.Exists(strSystemStylesFolder))
			{
				strSystemStylesFolder = "";
			}

			if (strStylesLib != "" && !Directory.Exists(strStylesLib))
			{
				MessageBox.Show("The specified styles library folder does not exist.  Styles will not be available.  Please specify the correct location of the styles library by choosing \"Lighthouse Studio Settings...\" from the \"File\" menu.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Information);
				strStylesLib = "";
			}

			// Format and server settings are edited as clones and replace the study's values only
			// on OK.
			var oForm = new GlobalSettingsForm(this._licenseManager)
			{
				FormatSettings = this.Study.FormatSettings.Clone(),
				SystemStylesFolder = strSystemStylesFolder,
				UserStylesFolder = strStylesLib,
				ServerSettings = this.Study.ServerSettings.Clone()
			};

			LighthouseStudio.Modules.JintMethods.ShowDialog(oForm, null);

			if (oForm.DialogResult == DialogResult.OK)
			{
				this.Study.FormatSettings = oForm.FormatSettings;
				this.Study.ServerSettings = oForm.ServerSettings;
				this.cmdSave.Enabled = true;
			}
		}

		private void cmdVerify_Click(System.Object sender, System.EventArgs e)
		{
			// A false return stops without showing anything. Otherwise the design-file check runs
			// on the result before the verify form opens.
			if (!this.Study.StudyVerify(out var oResult))
			{
				return;
			}

			DesignFileHelpers.CheckDesignFileExists(oResult);
			this.Study.ShowVerifyForm(oResult, true, false);
		}

		/// <summary>
		/// KeyPreview is set on the form, so Shift+F reaches this handler even while the list has
		/// focus.
		/// </summary>
		private void frmWriteQuest_KeyDown(object eventSender, KeyEventArgs eventArgs)
		{
			if (eventArgs.Shift && eventArgs.KeyCode == Keys.F)
			{
				// Shift+F runs the same handler as the Find button.
				this.cmdFind_Click(this.cmdFind, System.EventArgs.Empty);
			}
		}

		private void frmWriteQuest_Load(object sender, EventArgs e)
		{

			// Window position and column widths are restored before the list is filled.
			this.LoadWinProperties();
			this.HelpContextId = "HID_WEB_WRITE_QUESTIONNAIRE";
			// On first load the list is empty, so keeping selections by name selects nothing.
			this.RefreshQuestionList(true);
		}

		/// <summary>
		/// Unsaved changes are shown by cmdSave being enabled. Choosing No reloads the study from
		/// its file so that in-memory edits are discarded.
		/// </summary>
		private void frmWriteQuest_FormClosing(object eventSender, FormClosingEventArgs eventArgs)
		{
			// The local copy starts from the current value and is written back at the end. Any
			// path that does not set it keeps the original.
			var Cancel = eventArgs.Cancel;

			if (this.cmdSave.Enabled)
			{
				DialogResult eSaveChanges = MessageBox.Show("Save Changes?", "Lighthouse Studio", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				try
				{
					if (eSaveChanges == DialogResult.Cancel)
					{
						Cancel = true;
					}
					else if (eSaveChanges == DialogResult.Yes)
					{
						// A failed save cancels the close so the edits stay in memory.
						if (!this.SaveStudy())
						{
							Cancel = true;
						}
					}
					else if (eSaveChanges == DialogResult.No)
					{
						// OpenStudy reloads the study from its Filename, and the refresh timer is
						// stopped.
						this.Study.OpenStudy(this.Study.Filename, false);
						this.tmrRefresh.Stop();
					}
				}
				catch (StudyConversionCancelException)
				{
					Cancel = true;
				}
				catch (Exception err)
				{
					MessageBox.Show($"A study file error occurred:\n\n{err.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					Cancel = true;
				}
			}

			eventArgs.Cancel = Cancel;
		}

		/// <summary>
		/// The settings are loaded before the column widths are set, so the save does not overwrite
		/// other stored values.
		/// </summary>
		private void frmWriteQuest_FormClosed(object sender, FormClosedEventArgs e)
		{
			this.tmrRefresh.Stop();
			this._formsSettings.Load();
			// Columns 0 and 1 hold the name and type widths that LoadWinProperties reads back.
			this._formsSettings.SetSetting($"{m_strSection}.{m_strQuestNameWidthKey}", this.lstQuestions.Columns[0].Width);
			this._formsSettings.SetSetting($"{m_strSection}.{m_strQuestTypeWidthKey}", this.lstQuestions.Columns[1].Width);
			this._formSettingsHelpers.SaveWindowSettings(m_strSection, this.Top, this.Left, this.Height, this.Width);
		}

		private void lstQuestions_DoubleClick(object sender, EventArgs e)
		{
			// A double-click edits the selected question, just as the Edit button does.
			this.cmdEditQuestion_Click(this.cmdEditQuestion, new System.EventArgs());
		}

		private void lstQuestions_KeyDown(object eventSender, KeyEventArgs eventArgs)
		{
			// Ctrl+X, Ctrl+C, Ctrl+V and Delete go to the same handlers as the toolbar buttons.
			// Other keys are ignored here.
			if (eventArgs.Control && eventArgs.KeyCode == Keys.X)
			{
				this.cmdCut_Click(this.cmdCut, System.EventArgs.Empty);
			}
			else if (eventArgs.Control && eventArgs.KeyCode == Keys.C)
			{
				this.cmdCopy_Click(this.cmdCopy, System.EventArgs.Empty);
			}
			else if (eventArgs.Control && eventArgs.KeyCode == Keys.V)
			{
				this.cmdPaste_Click(this.cmdPaste, System.EventArgs.Empty);
			}
			else if (eventArgs.KeyData == Keys.Delete)
			{
				// KeyData must equal Delete exactly, so Delete pressed with a modifier is not
				// handled.
				this.cmdDeleteQuestion_Click(this.cmdDeleteQuestion, System.EventArgs.Empty);
			}
		}

		private void lstQuestions_MouseUp(object eventSender, MouseEventArgs eventArgs)
		{
			// Dividing by 0x100000 maps MouseButtons.Right to 2 and Left to 1.
			int Button = (int)eventArgs.Button / 0x100000;
			var xPos = eventArgs.X;
			var yPos = eventArgs.Y;
			if (Button == 2)
			{
				// The menu opens at the click point only when the click is on a row.
				if (this.lstQuestions.GetItemAt(xPos, yPos) != null)
				{
					this.mnuQuestion.Show(this.lstQuestions, xPos, yPos);
					return;
				}
				// A right-click on empty space beeps instead of showing the menu.
				System.Media.SystemSounds.Beep.Play();
			}
		}

		#region Question Context Menu Events

		public void mnuPreviewPage_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				// -1 means nothing is selected, or a selected break is followed by no question.
				var iIndex = this.GetFirstQuestionOnSelectedPage();
				if (iIndex == -1)
				{
					MessageBox.Show("Please select a question to preview its page.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// GetPreviewClone supplies a study to fill. Only this page's questions are added
				// to it.
				var oPreviewStudy = this.Study.GetPreviewClone();

				// Collects the questions from the page start up to the next page break, which is
				// not included.
				for (var i = iIndex; (i < this.Study.QuestionManager.Count); i++)
				{
					IQuestion sawQuest = this.Study.QuestionManager[i];
					if (sawQuest.QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
					{
						break;
					}

					oPreviewStudy.QuestionManager.Add(sawQuest.Clone());
				}

				// AddPreviewStudyComponents brings what the preview needs from the real study,
				// after the questions are added.
				StudyHelpers.AddPreviewStudyComponents(oPreviewStudy, this.Study);

				var previewManager = new PreviewManager(_licenseManager);
				// The preview study holds only this page, so it starts at page 1.
				previewManager.PreviewStudy(oPreviewStudy, Modules.EPreviewType.Enum.PAGE, 1);
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void mnuPreviewQuestion_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				var oPreviewStudy = this.Study.GetPreviewClone();

				// Selected questions are added in list order.
				foreach (int iIndex in this.lstQuestions.SelectedIndices)
				{
					var sawQuest = this.Study.QuestionManager[iIndex];
					if (sawQuest.QuestionType != Modules.EQuestionType.Enum.PAGE_BREAK)
					{
						oPreviewStudy.QuestionManager.Add(sawQuest.Clone());
					}
				}
				// Page breaks are skipped, so a selection made only of breaks leaves the preview
				// study empty and the method stops.
				if (oPreviewStudy.QuestionManager.QuestionCount == 0)
				{
					MessageBox.Show("Please select a question to preview.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				StudyHelpers.AddPreviewStudyComponents(oPreviewStudy, this.Study);

				// Only the question preview calls PreparePreviewStudy and verifies before
				// previewing.
				oPreviewStudy.PreparePreviewStudy(this.Study);

				if (!oPreviewStudy.StudyVerify(out var oResult))
				{
					return;
				}

				// The question preview stops on verification errors and shows them. The other
				// previews do not verify.
				if (oResult.ErrorCount > 0)
				{
					oPreviewStudy.ShowVerifyForm(oResult, true, false);
					return;
				}


				var previewManager = new PreviewManager(_licenseManager);
				previewManager.PreviewStudy(oPreviewStudy, Modules.EPreviewType.Enum.QUESTION, 0);
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void mnuPreviewQuestionnaire_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				var oPreviewStudy = this.Study.GetPreviewClone();

				// Every row is copied, page breaks included. The preview passes 0 as its page, as
				// the question preview does.
				for (var intIndex = 0; intIndex < this.Study.QuestionManager.Count; intIndex++)
				{
					var oQuest = this.Study.QuestionManager[intIndex];
					oPreviewStudy.QuestionManager.Add(oQuest.Clone());
				}

				StudyHelpers.AddPreviewStudyComponents(oPreviewStudy, this.Study);

				var previewManager = new PreviewManager(_licenseManager);
				previewManager.PreviewStudy(oPreviewStudy, Modules.EPreviewType.Enum.STUDY, 0);
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void mnuPreviewQuestionnaireFrom_Click(System.Object sender, System.EventArgs e)
		{
			try
			{
				var iQuestNum = this.GetFirstQuestionOnSelectedPage();
				if (iQuestNum == -1)
				{
					MessageBox.Show("Please select a question for the start page of the questionnaire preview.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				var oPreviewStudy = this.Study.GetPreviewClone();

				var intPageNum = 1;
				for (var intIndex = 0; intIndex < this.Study.QuestionManager.Count; intIndex++)
				{
					IQuestion sawQuest = this.Study.QuestionManager[intIndex];

					oPreviewStudy.QuestionManager.Add(sawQuest.Clone());

					// Only page breaks before the chosen start count. Example: two breaks above it
					// start the preview on page 3.
					if (intIndex < iQuestNum && sawQuest.QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
					{
						intPageNum = intPageNum + 1;
					}
				}

				StudyHelpers.AddPreviewStudyComponents(oPreviewStudy, this.Study);

				var previewManager = new PreviewManager(_licenseManager);
				// intPageNum starts at 1 and adds one for each page break before the start row.
				previewManager.PreviewStudy(oPreviewStudy, Modules.EPreviewType.Enum.STUDY, intPageNum);
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following preview error occurred:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
		}

		public void mnuQuestionAddPageBreak_Click(System.Object sender, System.EventArgs e)
		{
			// Each context-menu item forwards to the matching toolbar handler, passing the toolbar
			// control as sender.
			this.cmdAddPageBreak_Click(this.cmdAddPageBreak, new System.EventArgs());
		}

		public void mnuQuestionAddQuestion_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdAddQuestion_Click(this.cmdAddQuestion, new System.EventArgs());
		}

		public void mnuQuestionCopy_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdCopy_Click(this.cmdCopy, new System.EventArgs());
		}

		public void mnuQuestionCut_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdCut_Click(this.cmdCut, new System.EventArgs());
		}

		public void mnuQuestionDelete_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdDeleteQuestion_Click(this.cmdDeleteQuestion, new System.EventArgs());
		}

		public void mnuQuestionEdit_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdEditQuestion_Click(this.cmdEditQuestion, new System.EventArgs());
		}

		public void mnuQuestionMoveDown_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdMoveQuestionDown_Click(this.cmdMoveQuestionDown, new System.EventArgs());
		}

		public void mnuQuestionMoveUp_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdMoveQuestionUp_Click(this.cmdMoveQuestionUp, new System.EventArgs());
		}

		public void mnuQuestionPaste_Click(System.Object sender, System.EventArgs e)
		{
			this.cmdPaste_Click(this.cmdPaste, new System.EventArgs());
		}

		public void mnuQuestionPreview_Click(System.Object sender, System.EventArgs e)
		{
			this.mnuPreviewQuestion_Click(this.mnuPreviewQuestion, new System.EventArgs());
		}

		public void mnuQuestionRename_Click(System.Object sender, System.EventArgs e)
		{
			IQuestion oQuest = null;
			Classes.Question oNewQuest = null;

			// Two selected items stop the rename at once.
			foreach (int iIndex in this.lstQuestions.SelectedIndices)
			{
				// The first selected row is taken. A second one ends the method with a message.
				if (oQuest == null)
				{
					oQuest = this.Study.QuestionManager[iIndex];
				}
				else
				{
					MessageBox.Show("Please select only one question to rename.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}
			}

			if (oQuest == null)
			{
				MessageBox.Show("Please select a question to rename.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// START and page breaks are refused. Page breaks get a message without the word
			// "questions".
			if (!this.IsRenameableQuest(oQuest.QuestionType))
			{
				if (oQuest.QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					MessageBox.Show($"{Modules.EQuestionType.EnumToString(oQuest.QuestionType)}s cannot be renamed.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				else
				{
					MessageBox.Show($"{Modules.EQuestionType.EnumToString(oQuest.QuestionType)} questions cannot be renamed.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				}
				return;
			}

			// A conjoint task is replaced by a new object of the matching question class. It keeps
			// the task's type and carries a name derived from the task's question name.
			if (oQuest.QuestionType.IsConjointType())
			{
				switch (oQuest.QuestionType)
				{
					case Modules.EQuestionType.Enum.ACA_RATING:
					case Modules.EQuestionType.Enum.ACA_IMPORTANCE:
					case Modules.EQuestionType.Enum.ACA_PAIR:
					case Modules.EQuestionType.Enum.ACA_CALIBRATION:
						oNewQuest = new AcaQuestion();
						break;
					case Modules.EQuestionType.Enum.ACBC_BYO:
					case Modules.EQuestionType.Enum.ACBC_SCREENING:
					case Modules.EQuestionType.Enum.ACBC_MUST_HAVE:
					case Modules.EQuestionType.Enum.ACBC_UNACCEPTABLE:
					case Modules.EQuestionType.Enum.ACBC_CHOICE_TASK:
					case Modules.EQuestionType.Enum.ACBC_CALIBRATION:
						oNewQuest = new AcbcQuestion();
						break;
					case Modules.EQuestionType.Enum.CBC_RANDOM_TASK:
					case Modules.EQuestionType.Enum.CBC_FIXED_TASK:
						oNewQuest = new CbcQuestion();
						break;
					case Modules.EQuestionType.Enum.CVA:
						oNewQuest = new CvaQuestion();
						break;
					case Modules.EQuestionType.Enum.MAXDIFF:
						oNewQuest = new MaxDiffQuestion();
						break;
					default:
						// Do nothing.
						break;
				}

				oNewQuest.QuestionType = oQuest.QuestionType;
				// ExerciseNameFromQName derives that name from the task's question name.
				oNewQuest.Name = StringHelpers.ExerciseNameFromQName(oQuest.Name);
				oQuest = oNewQuest;
			}

			// RenameQuestion returns true only when a rename happened. The refresh with false then
			// selects rows whose names are new, which includes the renamed row.
			if (StudyHelpers.RenameQuestion(this, oQuest))
			{
				this.RefreshQuestionList(false);
				this.cmdSave.Enabled = true;
				GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();
			}
		}

		private void mnuQuestionAddToLibrary_Click(object sender, EventArgs e)
		{
			try
			{

				if (this.lstQuestions.SelectedIndices.Count == 0)
				{
					MessageBox.Show("Please select a question to add to your Library.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// The questions are referenced, not cloned, despite the variable's name.
				var clonedQuestions = this.lstQuestions.SelectedIndices.Cast<int>()
					.Select(i => this.Study.QuestionManager[i])
					.ToList();

				// START and conjoint tasks are refused anywhere in the selection, before any
				// window opens.
				if (clonedQuestions.Any(v => v.QuestionType == Modules.EQuestionType.Enum.START))
				{
					MessageBox.Show("The Start question cannot be added to the library.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				if (clonedQuestions.Any(v => v.QuestionType.IsConjointType()))
				{
					MessageBox.Show("Exercise tasks cannot be added to the library.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// A lone page break is refused, but page breaks mixed in with questions are
				// allowed.
				if (clonedQuestions.Count() == 1 && clonedQuestions[0].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					MessageBox.Show("Page breaks can only be added to the Library when included in a block. They cannot be added by themselves.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
					return;
				}

				// The view model receives the study's own question objects, in selection order.
				var viewmodel = new AddToLibraryViewModel(clonedQuestions);

				var window = new AddToLibraryWindow
				{
					ShowInTaskbar = false,
					WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner,
					DataContext = viewmodel,
				};
				// Help stays off while the library window is open, and the finally block clears
				// the flag even when an exception is thrown.
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.Study.BypassHelpRequested = true;
				this._dialogService.Show(window, true);
				this.Study.BypassHelpRequested = false;
			}
			catch (Exception ex)
			{
				MessageBox.Show($"The following error occurred while trying to add questions to Library:\n\n{ex.Message}", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				this.Study.BypassHelpRequested = false;
			}
		}

		private void mnuFindAndReplace_Click(object sender, System.EventArgs e)
		{
			// Declared outside the try, so the catch can close the window if it was created.
			global::FindAndReplace.Views.FindAndReplaceWindow findReplaceWindow = null;
			// The flag is raised before the try, and the finally clears it on every exit.
			this.Study.BypassHelpRequested = true;
			try
			{
				findReplaceWindow = new global::FindAndReplace.Views.FindAndReplaceWindow();
				// Save is enabled only on a true result. false or null leaves the study unmarked.
				if (this._dialogService.Show(findReplaceWindow, true) ?? false)
				{
					this.cmdSave.Enabled = true;
				}
			}
			catch (Exception ex)
			{
				findReplaceWindow?.Close();
				MessageBox.Show(ex.Message, "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}
			finally
			{
				this.Study.BypassHelpRequested = false;
			}
		}
		public void mnuRandomizeBlocks_Click(System.Object sender, System.EventArgs e)
		{
			// Blocks use their own dialog. Pages and questions share RandomizeClicked, told apart
			// by its flag.
			this.RandomizeBlocksClicked();
		}

		public void mnuRandomizePages_Click(System.Object sender, System.EventArgs e)
		{
			this.RandomizeClicked(false);
		}

		public void mnuRandomizeQuestions_Click(System.Object sender, System.EventArgs e)
		{
			this.RandomizeClicked(true);
		}

		public void mnuTestAdminModule_Click(System.Object sender, System.EventArgs e)
		{
			// Each test menu item forwards to TestManager with the services it needs.
			TestManager.MenuTestAdminModule(this._licenseManager, true);
		}

		public void mnuTestDownloadData_Click(System.Object sender, System.EventArgs e)
		{
			TestManager.MenuTestDownloadData(this._dialogService, this._licenseManager);
		}

		public void mnuTestReset_Click(System.Object sender, System.EventArgs e)
		{
			TestManager.MenuTestReset(this._dialogService);
		}

		public void mnuTestTestSurvey_Click(System.Object sender, System.EventArgs e)
		{
			TestManager.MenuTestTestSurvey(this._licenseManager, true);
		}

		public void mnuTestTestSurveywithOptions_Click(System.Object sender, System.EventArgs e)
		{
			TestManager.MenuTestTestSurveyWithOptions(this._dialogService, this._licenseManager, true);
		}

		public void mnuTestGenerateData_Click(object sender, EventArgs e)
		{
			TestManager.MenuTestGenerateData(this._dialogService, true, this._licenseManager);
		}

		#endregion //Question Context Menu Events

		/// <summary>
		/// Stop() in FormClosing disables the timer, and ticks that are already queued then do
		/// nothing.
		/// </summary>
		private void tmrRefresh_Tick(object sender, EventArgs e)
		{
			if (this.tmrRefresh.Enabled)
				this.UpdatePageCount();
		}

		private void frmWriteQuest_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			// Handled is set so no further help processing happens for this request.
			this.cmdHelp_Click(this.cmdHelp, new System.EventArgs());
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Returns false when nothing is selected or when a listener vetoes the delete through the
		/// DELETE_QUESTIONS query message. Otherwise it removes the questions and broadcasts the
		/// deletion.
		/// </summary>
		private bool DeleteSelectedQuestions()
		{
			// Both are filled by reference by the query message. Only bCancel is read afterward.
			var bCancel = false;
			var strFailedMessage = "";

			if (this.lstQuestions.SelectedIndices.Count < 1)
			{
				return false;
			}

			var currCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			// liDeleteQuest holds the indices used for removal, and liDeleteQuestNames holds the
			// type-and-name pairs sent to listeners.
			var liDeleteQuest = new List<int>();
			var liDeleteQuestNames = new ArrayList();
			foreach (int i in this.lstQuestions.SelectedIndices)
			{
				liDeleteQuest.Add(i);
				// Each question adds two entries, its type followed by its name. Example: two
				// questions give [type1, name1, type2, name2]. Listeners read the list in these
				// pairs.
				liDeleteQuestNames.Add(this.Study.QuestionManager[i].QuestionType);
				liDeleteQuestNames.Add(this.Study.QuestionManager[i].Name);
			}

			// The default cursor is shown while listeners may show a veto dialog.
			this.Cursor = Cursors.Default;
			// validate whether or not the question deletion can occur
			GlobalVariablesSingleton.EventManager.InitiateQueryMessage(Modules.EEventMessage.Enum.DELETE_QUESTIONS, ref bCancel, ref strFailedMessage, liDeleteQuestNames);

			this.Cursor = Cursors.WaitCursor;

			// A veto leaves every question in place and the list unchanged.
			if (bCancel)
			{
				this.Cursor = currCursor;
				return false;
			}

			// delete the questions
			for (var i = liDeleteQuest.Count - 1; i >= 0; i--)
			{
				// The extra names that a question holds are freed before the question is removed,
				// while the question can still report them.
				this.UnregisterAdditionalNames(this.Study.QuestionManager[liDeleteQuest[i]]);
				// The loop runs from the last collected index back to the first. With ascending
				// indices, each removal shifts only rows after those still to be removed.
				this.Study.QuestionManager.Remove(liDeleteQuest[i]);
			}

			// broadcast the deletion
			GlobalVariablesSingleton.EventManager.InitiateActionMessage(Modules.EEventMessage.Enum.DELETE_QUESTIONS, liDeleteQuestNames);

			// No names are new after a delete, so the refresh selects nothing. cmdDeleteQuestion
			// picks a row itself afterward.
			this.RefreshQuestionList(false);
			this.cmdSave.Enabled = true;
			this.Cursor = currCursor;
			GlobalVariablesSingleton.LanguageAuthoringVariables.RefreshVariables();

			return true;
		}

		private bool IsRenameableQuest(Modules.EQuestionType.Enum enumType)
		{
			// Every type except START and PAGE_BREAK counts as renamable, conjoint types included.
			return enumType != Modules.EQuestionType.Enum.START && enumType != Modules.EQuestionType.Enum.PAGE_BREAK;
		}

		/// <summary>
		/// Returns the index of the first question on the page of the first selected row, or -1. A
		/// selected page break counts toward the next real question. A break followed only by
		/// breaks, or by nothing, gives -1.
		/// </summary>
		private int GetFirstQuestionOnSelectedPage()
		{
			// Only the first selected row counts.
			var iReturnValue = this.lstQuestions.SelectedIndices.Count > 0 ? (int)this.lstQuestions.SelectedIndices[0] : -1;
			if (iReturnValue == -1)
			{
				return -1;
			}

			if (this.Study.QuestionManager[iReturnValue].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
			{
				// If the loop finds nothing, iReturnValue stays on the selected break, and the
				// check below turns it into -1.
				for (int i = iReturnValue + 1, lastQuestionIdx = this.Study.QuestionManager.Count - 1; i <= lastQuestionIdx; i++)
				{
					if (this.Study.QuestionManager[i].QuestionType != Modules.EQuestionType.Enum.PAGE_BREAK)
					{
						iReturnValue = i;
						break;
					}
				}

				if (this.Study.QuestionManager[iReturnValue].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					iReturnValue = -1;
				}
			}

			if (iReturnValue == -1)
			{
				return -1;
			}

			// Walks back to the row just after the previous page break. Example: breaks at indices
			// 3 and 7 with index 9 selected give 8. With index 5 selected the result is 4.
			for (int i = iReturnValue - 1; i >= 0; i -= 1)
			{
				if (this.Study.QuestionManager[i].QuestionType == Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					iReturnValue = i + 1;
					break;
				}

				// When no break lies above, the page starts at row 0. A start at index 0 skips the
				// loop and stays 0.
				if (i == 0)
				{
					iReturnValue = 0;
					break;
				}
			}
			return iReturnValue;
		}

		/// <summary>
		/// New items go after the last selected row, or at the end when nothing is selected.
		/// Example: rows 2 and 5 selected give 6.
		/// </summary>
		private int GetInsertionIndex()
		{
			if (this.lstQuestions.SelectedIndices.Count > 0)
				return this.lstQuestions.SelectedIndices[this.lstQuestions.SelectedIndices.Count - 1] + 1;
			else
				return this.lstQuestions.Items.Count;
		}

		/// <summary>
		/// int.MinValue marks a window setting that was never saved, and that dimension then keeps
		/// its designer value. The call to CenterToParent afterward repositions the window in any
		/// case.
		/// </summary>
		private void LoadWinProperties()
		{
			int intTop;
			int intLeft;
			int intHeight;
			int intWidth;

			// GetWindowSettings fills all four values. Each is applied on its own, so a partly
			// stored set still restores what it has.
			_formSettingsHelpers.GetWindowSettings(m_strSection, out intTop, out intLeft, out intHeight, out intWidth);
			if (intTop != int.MinValue)
			{
				this.Top = intTop;
			}

			if (intLeft != int.MinValue)
			{
				this.Left = intLeft;
			}

			if (intWidth != int.MinValue)
			{
				this.Width = intWidth;
			}

			if (intHeight != int.MinValue)
			{
				this.Height = intHeight;
			}

			this.CenterToParent();

			// 167 and 201 are the widths used when nothing is stored.
			this.lstQuestions.Columns[0].Width = this._formsSettings.GetSetting<int>($"{m_strSection}.{m_strQuestNameWidthKey}", defaultValue: 167);
			this.lstQuestions.Columns[1].Width = this._formsSettings.GetSetting<int>($"{m_strSection}.{m_strQuestTypeWidthKey}", defaultValue: 201);
		}

		private void RefreshQuestionList(bool bKeepCurSelNames)
		{
			// Read once, so the loop below covers exactly that many questions.
			var intCount = this.Study.QuestionManager.Count;

			this.UpdateQuestionCount();

			// The top item's index is kept so the scroll position survives the rebuild.
			var iTopIndex = 0;
			if (this.lstQuestions.Items.Count > 0)
			{
				iTopIndex = this.lstQuestions.TopItem.Index;
			}

			SortedSet<int> sortedIndices = null;
			// With bKeepCurSelNames false, every name already in the list is removed, so only
			// questions new since the last refresh end up selected. Example: the list holds Q1 and
			// Q2, and a paste adds Q3 at index 2, so only index 2 is selected.
			QuestionManager.QuestionDictionaryHelper questionNamesWithIndex = this.Study.QuestionManager.GetQuestionNamesWithIndex();
			if (bKeepCurSelNames)
			{
				// With true, the selected rows' names are mapped to their current positions in the
				// manager, so the selection follows the questions after moves.
				sortedIndices = new SortedSet<int>();
				foreach (ListViewItem item in this.lstQuestions.SelectedItems)
				{
					if (questionNamesWithIndex.ContainsKey(item.Name))
					{
						// A selected name that no longer exists in the manager is dropped.
						sortedIndices.Add(questionNamesWithIndex[item.Name]);
					}
				}
			}
			else
			{
				foreach (System.Windows.Forms.ListViewItem currentItem in this.lstQuestions.Items)
				{
					// Removing every name already shown leaves only the names of questions not
					// shown before.
					questionNamesWithIndex.Remove(currentItem.Name);
				}
				sortedIndices = new SortedSet<int>(questionNamesWithIndex.Values);
			}

			// BeginUpdate stops redrawing while the items are cleared and added again.
			this.lstQuestions.BeginUpdate();
			this.lstQuestions.Items.Clear();
			for (var intIndex = 0; intIndex < intCount; intIndex++)
			{
				System.Windows.Forms.ListViewItem lviQuestItem = null;
				var quest = this.Study.QuestionManager[intIndex];

				if (quest.QuestionType != Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					// The question name is both the item key and its text. The bKeepCurSelNames
					// path reads the key back through item.Name.
					lviQuestItem = this.lstQuestions.Items.Add(quest.Name, quest.Name, "");
					lviQuestItem.SubItems.Add(Modules.EQuestionType.EnumToString(quest.QuestionType));
				}
				else
				{
					// Page breaks also use their name as key, so they can stay selected across
					// refreshes. They show a light gray divider instead of their name.
					lviQuestItem = this.lstQuestions.Items.Add(quest.Name, "------------------------------------<Page>", "");
					lviQuestItem.ForeColor = System.Drawing.Color.Silver;
				}

				// Selection is matched by the new item's index, so sortedIndices must hold
				// positions in the rebuilt list, not in the old one.
				lviQuestItem.Selected = sortedIndices.Contains(lviQuestItem.Index);
			}

			if (this.lstQuestions.Items.Count > 0)
			{
				// The last item is scrolled into view before the old top item. This makes the old
				// top item land at the top of the view instead of merely somewhere visible.
				this.lstQuestions.Items[this.lstQuestions.Items.Count - 1].EnsureVisible();
				if (iTopIndex < this.lstQuestions.Items.Count)
				{
					this.lstQuestions.Items[iTopIndex].EnsureVisible();
				}
			}

			this.lstQuestions.EndUpdate();

			// The first selected item gets focus and is scrolled into view after EndUpdate, so it
			// stays in view even when the restored top position hid it.
			if (sortedIndices.Count > 0)
			{
				// Min is the first selected row in list order.
				this.lstQuestions.Items[sortedIndices.Min].EnsureVisible();
				this.lstQuestions.Items[sortedIndices.Min].Focused = true;
			}
		}

		private void UpdateQuestionCount()
		{
			var iQuestCount = this.Study.QuestionManager.GetCiwSize();
			var licenseData = this._licenseManager.CiwSize;
			// GetCiwSize returns -1 when the count goes past what the program can hold. The label
			// then shows "Exceeded" and turns red.
			this.lblQuestionCount.Text = "Data Fields: " + (iQuestCount == -1 ? "Exceeded" : iQuestCount.ToString()) + "/";
			// Example: 85 fields with a 100-field license show "Data Fields: 85/100". 120 fields
			// show "Data Fields: 120/100", red, with the warning appended.
			this.lblQuestionCount.Text += this._licenseManager.IsCiWUnlimited ? "Unlimited" : licenseData.ToString();

			// With an unlimited license the color is never changed here, so it stays as last set.
			if (!this._licenseManager.IsCiWUnlimited)
			{
				if (iQuestCount > licenseData || iQuestCount == -1)
				{
					this.lblQuestionCount.ForeColor = System.Drawing.Color.Red;
					this.lblQuestionCount.Text += "  (General Interviewing license size exceeded!)";
				}
				else
				{
					// Going back under the limit restores the normal text color.
					this.lblQuestionCount.ForeColor = System.Drawing.SystemColors.ControlText;
				}
			}
		}

		private void UnregisterAdditionalNames(IQuestion oQuest)
		{
			// Names are removed from whichever NameManager holds the slot, the same one paste and
			// add look up by name.
			var oNM = (NameManager)GlobalVariablesSingleton.EventManager.GetListener("NameManager");
			var aNames = new List<string>();
			var aTypes = new List<int>();

			// GetAdditionalNames fills both lists. Only the names are used, and each is removed
			// from the name manager.
			oQuest.GetAdditionalNames(aNames, aTypes);

			foreach (var strName in aNames)
			{
				oNM.RemoveName(strName);
			}
		}

		/// <summary>
		/// The dialog edits a clone. On OK the clone replaces the registered QuestionManager, and
		/// the list is not refreshed.
		/// </summary>
		private void RandomizeBlocksClicked()
		{
			var frmRandBlocks = new dlgRandomizeBlocks(this._dialogService);
			// The dialog gets a clone that is not registered. Cancel therefore needs no restore
			// step.
			frmRandBlocks.QuestMgr = (QuestionManager)this.Study.QuestionManager.Clone();

			LighthouseStudio.Modules.JintMethods.ShowDialog(frmRandBlocks, this);

			if (frmRandBlocks.DialogResult == DialogResult.OK)
			{
				this.Study.QuestionManager.Unregister();
				this.Study.QuestionManager = frmRandBlocks.QuestMgr;
				this.Study.QuestionManager.Register();

				this.cmdSave.Enabled = true;
			}
		}

		private void RandomizeClicked(bool bRandomizeQuestions)
		{
			var frmRandQuest = new frmRandomizeQuestions(this._dialogService);
			// The flag chooses between randomizing questions on a page and randomizing pages.
			frmRandQuest.QuestMgr = (QuestionManager)this.Study.QuestionManager.Clone();
			frmRandQuest.RandomizeQuestions = bRandomizeQuestions;
			LighthouseStudio.Modules.JintMethods.ShowDialog(frmRandQuest, this);

			if (frmRandQuest.DialogResult == DialogResult.OK)
			{
				// On OK the original leaves its slot, and the study takes and registers the
				// dialog's clone.
				this.Study.QuestionManager.Unregister();
				this.Study.QuestionManager = frmRandQuest.QuestMgr;
				this.Study.QuestionManager.Register();

				this.cmdSave.Enabled = true;
			}
		}

		private bool SaveStudy()
		{
			// A new StudyFile is created for each save and writes the study to its own Filename.
			// The result drives both the Save button and FormClosing.
			var oFile = new StudyFile(_dialogService, _licenseManager);
			var bResult = oFile.Save(this.Study.Filename, this.Study);

			return bResult;
		}

		/// <summary>
		/// Matches the first row whose text starts with strQuestion, searching from row 0, and
		/// makes it the only selected row.
		/// </summary>
		private bool SelectQuestionInList(string strQuestion)
		{
			var bReturnValue = false;

			// Sub-items are not searched, so only the first column is matched, starting at row 0.
			var lviQuestItem = this.lstQuestions.FindItemWithText(strQuestion, false, 0, false);
			if (lviQuestItem != null)
			{
				// Every other selected row is cleared, so the match becomes the only selection.
				foreach (System.Windows.Forms.ListViewItem itmQuestion in this.lstQuestions.SelectedItems)
				{
					itmQuestion.Selected = false;
				}
				lviQuestItem.Selected = true;
				lviQuestItem.Focused = true;
				lviQuestItem.EnsureVisible();

				this.lstQuestions.Focus();

				bReturnValue = true;
			}

			return bReturnValue;
		}

		/// <summary>
		/// Called from the timer every 500 ms. The label is cleared when nothing is selected or a
		/// page break is selected. The flag is set when a real question is selected, despite its
		/// name.
		/// </summary>
		private void UpdatePageCount()
		{
			var boolIsPageBreak = false;

			if (this.lstQuestions.SelectedIndices.Count > 0)
			{
				// Only the first selected row counts.
				var intIndex = this.lstQuestions.SelectedIndices[0];

				if (this.Study.QuestionManager[intIndex].QuestionType != Modules.EQuestionType.Enum.PAGE_BREAK)
				{
					// Shows the page number returned for the row over the total page count, as
					// "Page: n/m".
					this.lblPageCount.Text = "Page: " + this.Study.QuestionManager.GetPageNum(intIndex) + "/" + this.Study.QuestionManager.GetPageCount();
					boolIsPageBreak = true;
				}
			}

			if (!boolIsPageBreak)
			{
				this.lblPageCount.Text = "";
			}
		}

		private void cmdMore_Click(object sender, System.EventArgs e)
		{
			this.mnuMore.Show(this.cmdMore, 0, this.cmdMore.Height);
		}

		/// <summary>
		/// Exposes the form's controls to the Jint scripting host under fixed names. Menu items are
		/// included only while their menu is visible.
		/// </summary>
		public IEnumerable<AldeTix.Wcf.Interfaces.IJintControl> GetControls()
		{
			// Each control is yielded with the fixed name scripts use to find it. The form itself
			// comes first.
			yield return new AldeTix.Wcf.Classes.JintWinFormsForm(this, "FormWriteQuestionnaire");

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdQuickPrint, "ButtonPrint");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdSurveySettings, "ButtonSurveySettings");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdLists, "ButtonLists");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdQuestionnaireAccessSettings, "ButtonAccessAndPasswords");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdVerify, "ButtonVerify");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdPreview, "ButtonPreview");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdLocalTest, "ButtonTest");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdHelp, "ButtonHelp");

			// One item's Visible flag decides for the whole preview group. When it is visible, all
			// four items are yielded.
			if (mnuPreviewQuestion.Visible)
			{
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuPreviewQuestion, "MenuPreviewQuestions");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuPreviewPage, "MenuPreviewPage");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuPreviewQuestionnaireFrom, "MenuPreviewFromSelection");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuPreviewQuestionnaire, "MenuPreviewFromPage1");
			}

			if (mnuTestTestSurvey.Visible)
			{
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestTestSurvey, "MenuTestSurvey");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestTestSurveywithOptions, "MenuTestSurveyWithOptions");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestGenerateData, "MenuGenerateData");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestAdminModule, "MenuAdminModule");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestDownloadData, "MenuDownloadData");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuTestReset, "MenuResetData");
			}

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdAddQuestion, "ButtonAdd");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdAddPageBreak, "ButtonAddPageBreak");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdEditQuestion, "ButtonEdit");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdDeleteQuestion, "ButtonDelete");

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCut, "ButtonCut");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdCopy, "ButtonCopy");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdPaste, "ButtonPaste");

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdMoveQuestionUp, "ButtonMoveUp");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdMoveQuestionDown, "ButtonMoveDown");

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdFind, "ButtonFind");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdSkipLogic, "ButtonSkipLogic");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdRandomize, "ButtonRandomize");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdLooping, "ButtonLooping");

			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdSave, "ButtonSave");
			yield return new AldeTix.Wcf.Classes.JintWinFormsButton(cmdClose, "ButtonClose");

			if (mnuRandomizeQuestions.Visible)
			{
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuRandomizeQuestions, "MenuRandomizeQuestions");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuRandomizePages, "MenuRandomizePages");
				yield return new AldeTix.Wcf.Classes.JintToolStripMenuItem(mnuRandomizeBlocks, "MenuRandomizeBlocks");
			}

			// The question list is yielded last, after all buttons and menu items.
			yield return new AldeTix.Wcf.Classes.JintWinFormsListView(this.lstQuestions, "ListQuestions");
		}
	}
}
