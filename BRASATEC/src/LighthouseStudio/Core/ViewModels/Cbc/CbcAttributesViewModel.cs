/*
 * Backs the attribute list of a choice-based exercise editor: it keeps one CbcAttributeViewModel
 * per attribute in Exercise.AttManager and runs add, edit, delete, cut, copy, paste and move
 * commands against that list. Each change that alters the list is first offered to the project as
 * a "can" message (for example AttributesCanAddEvent), and it is applied only if every response
 * reports success. It then broadcasts the matching "done" message, updates the observable list and
 * publishes AttributesChangedEvent. The list's CollectionChanged handler renumbers every child's
 * Index and refreshes command states. Commands therefore rely on Index matching the attribute's
 * position in both Attributes and AttManager.
 */
using Prism.Commands;
using Prism.Events;
using Prism.Mvvm;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.LighthouseStudio.PrismPubSubEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.ViewModels;
using BRASATEC.ZaldeVia.WPF.Windows;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Xml.Linq;
using IPrintToFile = BRASATEC.ZaldeVia.Interfaces.IPrintToFile;
using static BRASATEC.ZaldeVia.Modules.PrintStudyNames.ENUM_PRINT_STUDY_KEYS;

namespace BRASATEC.LighthouseStudio.Core.ViewModels.Cbc
{
	/// <summary>
	/// Also acts as the configuration object handed to the prohibitions and
	/// conditional-relationships dialogs, and as the print source for the attributes export.
	/// </summary>
	public class CbcAttributesViewModel : BindableBase, ICbcAuthoringTabViewModel, IProhibitionsUIConfiguration, IConditionalRelationshipsUIConfiguration, IQuickPrint
	{
		/// <summary>
		/// Every "can"/"done" message goes to the project through this field, and copies read its
		/// file path.
		/// </summary>
		private readonly ILighthouseProject _lighthouseProject;

		#region Private Member Variables
		private ObservableCollection<CbcAttributeViewModel> _attributes;

		#endregion

		#region Constructor, Class Properties and Class Methods

		/// <summary>
		/// Registers the commands, whose CanExecute lambdas re-read the current selection on every
		/// query. They are re-evaluated only when RefreshAttributes raises CanExecuteChanged.
		/// </summary>
		private CbcAttributesViewModel()
		{
			AddAttributeCommand = new DelegateCommand(AddAttributeExecute);
			EditAttributeCommand = new DelegateCommand(EditAttributeExecute, () => GetSelectedAttributes().Count == 1);
			DeleteAttributeCommand = new DelegateCommand(DeleteAttributeExecute, () => GetSelectedAttributes().Count > 0);
			CutAttributeCommand = new DelegateCommand(CutAttributeExecute, () => GetSelectedAttributes().Count > 0);
			CopyAttributeCommand = new DelegateCommand(CopyAttributeExecute, () => GetSelectedAttributes().Count > 0);
			PasteAttributeCommand = new DelegateCommand(PasteAttributeExecute);
			// Up is blocked when the first selected row is already at index 0, so each selected
			// row always has a row above it to swap with.
			MoveAttributeUpCommand = new DelegateCommand(MoveAttributeUpExecute, () => GetSelectedAttributes().Count > 0 && GetSelectedAttributes()[0].Index != 0);
			// Down is blocked when the last selected row is the final one. For example, with 5
			// attributes and rows 2 and 4 selected, row 4 is last and the command is disabled.
			MoveAttributeDownCommand = new DelegateCommand(MoveAttributeDownExecute, () => GetSelectedAttributes().Count > 0 && GetSelectedAttributes()[GetSelectedAttributes().Count - 1].Index != Attributes.Count - 1);
			ShowProhibitionsCommand = new DelegateCommand(ShowProhibitionsExecute);
			ShowConditionalRelationshipsCommand = new DelegateCommand(ShowConditionalRelationshipsExecute);
			ShowAlternativeSpecificCommand = new DelegateCommand(ShowAlternativeSpecificExecute);
			ExportAttributesLevelsCommand = new DelegateCommand(ExportAttributesLevelsExecute);
		}

		/// <summary>
		/// Chains to the private constructor so the commands exist before the list is built and
		/// CollectionChanged starts calling RefreshAttributes.
		/// </summary>
		public CbcAttributesViewModel(CbcExercise exercise, ILighthouseProject lighthouseProject, IPreviewableForm previewableForm, IEventAggregator eventAggregator, bool isAdm) : this()
		{
			EventAggregator = eventAggregator;
			PreviewableForm = previewableForm;
			Exercise = exercise;
			IsAdm = isAdm;
			_lighthouseProject = lighthouseProject;

			// MaxConceptsPerTask is kept only from this event, so it stays 0 until another tab
			// publishes a value.
			EventAggregator.GetEvent<CbcConceptsPerTaskEvent>().Subscribe(conceptsPerTask =>
			{
				MaxConceptsPerTask = conceptsPerTask;
			});

			// Null entries in AttManager are skipped, and the index handed to each child counts
			// only the entries that remain.
			Attributes = new ObservableCollection<CbcAttributeViewModel>(Exercise.AttManager.Where(v => v != null).Select((a, attIndex) => new CbcAttributeViewModel(Exercise, _lighthouseProject, a, attIndex, RefreshAttributes)));
			// Any insert or remove renumbers all children from 0, so code that inserts at an index
			// does not need to fix later rows itself.
			Attributes.CollectionChanged += (_, e) =>
			{
				RefreshAttributes();
				RefreshIndexes();
			};

			// Starts with the first attribute and its first level selected, so the editing
			// commands have a target from the start; an empty exercise starts with nothing
			// selected.
			CbcAttributeViewModel defaultAttributeSelected = Attributes.FirstOrDefault();
			if (defaultAttributeSelected != null)
			{
				defaultAttributeSelected.IsSelected = true;

				CbcLevelViewModel defaultLevelSelected = defaultAttributeSelected.Levels.FirstOrDefault();
				if (defaultLevelSelected != null)
				{
					defaultLevelSelected.IsSelected = true;
				}
			}
		}

		#endregion

		#region Public Properties

		public ObservableCollection<CbcAttributeViewModel> Attributes
		{
			get => _attributes;
			private set => SetProperty(ref _attributes, value);
		}

		/// <summary>
		/// Bound by the view; it is raised from RefreshAttributes, because the selection it reads
		/// is not otherwise observed.
		/// </summary>
		public bool OnlyOneAttributeSelected => GetSelectedAttributes().Count == 1;

		#endregion

		#region Commands

		public DelegateCommand AddAttributeCommand { get; }
		/// <summary>
		/// Uses two messages: the "can" check runs before the dialog opens, so a refused insert
		/// never asks the user for text. The "done" message is sent only after OK, and a cancelled
		/// dialog leaves everything unchanged.
		/// </summary>
		private void AddAttributeExecute()
		{
			// Inserts right after the last selected attribute, or at the end if nothing is
			// selected.
			int attributeInsertIndex = GetNextAttributeInsertIndex();

			// Add an attribute

			LhsConjointAttribute newAtt = new LhsConjointAttribute();

			MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanAddEvent { ExerciseId = Exercise.ExerciseId, InsertIndex = attributeInsertIndex, Attributes = [newAtt] });
			if (!response.Success)
			{
				if (response.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				return;
			}

			// The two boolean arguments differ from the edit command's call, and the label and
			// text start empty for a new attribute.
			DisplayTextEditorForm dlgAttrib = new DisplayTextEditorForm();
			dlgAttrib.Initialize(_lighthouseProject, true, true, "Attribute", "cbc-specify-attribute-text", "", "");

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlgAttrib, true) == true)
			{
				newAtt.FriendlyLabel = dlgAttrib.InternalLabel;
				newAtt.DisplayText = dlgAttrib.DisplayText;
				newAtt.APrioriRanking = AttributeRankOrder.None;

				response = _lighthouseProject.BroadcastMessage(new AttributesAddedEvent { ExerciseId = Exercise.ExerciseId, InsertIndex = attributeInsertIndex, Attributes = [newAtt] });
				if (!response.Success)
				{
					if (response.ReportError)
					{
						LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					}
					return;
				}

				// Set the ViewModel to reflect establish attributes selected

				var attributeViewModelSelected = new CbcAttributeViewModel(this.Exercise, _lighthouseProject, newAtt, attributeInsertIndex, RefreshAttributes);

				// The insert fires CollectionChanged, which renumbers all rows, so rows below the
				// new one shift down by one.
				Attributes.Insert(attributeInsertIndex, attributeViewModelSelected);
				// Selection is cleared first so that only the new attribute ends up selected.
				ClearSelectedAttributes();
				attributeViewModelSelected.IsSelected = true;

				this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
			}
		}

		public DelegateCommand EditAttributeCommand { get; }
		/// <summary>
		/// Requires exactly one selected row (see CanExecute) and reads AttManager through that
		/// row's Index, which is why Index must track list position.
		/// </summary>
		private void EditAttributeExecute()
		{
			var attributeViewModelSelected = GetSelectedAttributes()[0];
			var attributeSelected = this.Exercise.AttManager[attributeViewModelSelected.Index];

			DisplayTextEditorForm dlgAttrib = new DisplayTextEditorForm();
			dlgAttrib.Initialize(_lighthouseProject, true, false, "Attribute", "cbc-specify-attribute-text", attributeSelected.FriendlyLabel, attributeSelected.DisplayText);

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlgAttrib, true) == true)
			{
				attributeSelected.FriendlyLabel = dlgAttrib.InternalLabel;
				attributeSelected.DisplayText = dlgAttrib.DisplayText;

				// The model is changed in place, so only this row's view model needs refreshing;
				// the list is untouched.
				attributeViewModelSelected.UpdateFromAttribute(attributeSelected);

				this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
			}
		}

		public DelegateCommand DeleteAttributeCommand { get; }
		private void DeleteAttributeExecute()
		{
			string msg = GetSelectedAttributes().Count == 1
						   ? "Are you sure you want to delete the selected attribute and all of its levels?"
						   : "Are you sure you want to delete all " + GetSelectedAttributes().Count + " selected attributes and all of their levels?";

			// Selection, messages and renumbering all happen in DeleteSelectedAttributes; this
			// method only adds the confirmation.
			if (LighthouseApplicationSingleton.Instance.DialogService.Present(msg, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
				DeleteSelectedAttributes();
		}

		public DelegateCommand CutAttributeCommand { get; }
		private void CutAttributeExecute()
		{
			// Keeps the previous clipboard so a cut whose delete is refused or fails can put it
			// back, leaving neither the clipboard nor the list changed.
			var oldClip = Clipboard.GetDataObject();
			if (!CopySelectedAttributes())
			{
				SystemSounds.Beep.Play();
				return;
			}

			// Copy runs before delete, so a failed copy beeps and deletes nothing.
			if (!DeleteSelectedAttributes())
			{
				Clipboard.SetDataObject(oldClip);
			}
		}

		public DelegateCommand CopyAttributeCommand { get; }
		private void CopyAttributeExecute()
		{
			if (!CopySelectedAttributes())
			{
				SystemSounds.Beep.Play();
				return;
			}
		}

		public DelegateCommand PasteAttributeCommand { get; }
		/// <summary>
		/// Tries three clipboard formats in order and stops at the first that yields attributes:
		/// attribute XML elements, a single list-manager element whose predefined lists become
		/// attributes with levels, and plain text.
		/// </summary>
		private void PasteAttributeExecute()
		{
			// The null argument differs from CopySelectedAttributes, which passes the project file
			// path.
			SawtoothClipboardData clip = new SawtoothClipboardData(null);
			clip.GetClipboardData();

			List<LhsConjointAttribute> clippedAtts = new List<LhsConjointAttribute>();

			if (clip.Xml != null)
			{
				// FIRST, try to paste as IFriendlyAttributeAndLevels objects:

				foreach (var attElement in clip.Xml.Descendants("attribute"))
				{
					LhsConjointAttribute att = new LhsConjointAttribute();
					att.SetElement(attElement);
					clippedAtts.Add(att);
				}

				// Try to paste as predefined lists; add them as attributes
				if (clippedAtts.Count == 0)
				{
					ListManager lm = new ListManager();
					IEnumerable<XElement> xe = clip.Xml.Elements(lm.ElementName);
					// Only a single list-manager element is read; zero or several matching
					// elements skip this format.
					if (xe.Count() == 1)
					{
						// try to paste as a list of lists
						lm.SetElement(xe.First());
						for (int li = 0; li < lm.Count; li++)
						{
							// Lists that are not predefined are skipped. Each predefined list
							// becomes one attribute named after the list, with one level per list
							// item.
							if (lm[li].ListType == QListType.Predefined)
							{
								var element = (lm[li] as PredefinedList);
								LhsConjointAttribute att = new LhsConjointAttribute() { DisplayText = element.Name };
								for (int l = 0; l < element.Count; l++)
								{
									LhsConjointLevel lev = new LhsConjointLevel()
									{
										DisplayText = element[l].DisplayText,
										FriendlyLabel = element[l].FriendlyLabel
									};
									att.Add(lev);
								}
								clippedAtts.Add(att);
							}
						}
					}
				}
			}

			// SECOND, try to paste as levels and take the text as DisplayText
			if (clippedAtts.Count == 0)
				if (clip.Text != "")
				{
					// Reached only when neither XML format produced attributes and the clipboard
					// text is not empty.
					clippedAtts.AddRange(clip.TextAsIFriendlyDisplayables<LhsConjointAttribute>());
				}

			// An empty result beeps instead of sending any message.
			if (clippedAtts.Count < 1)
			{
				SystemSounds.Beep.Play();
				return;
			}

			// Add attributes and levels

			int startIndex = GetNextAttributeInsertIndex();

			// All pasted attributes are checked as one batch at one start index, so a refusal
			// rejects the whole paste.
			var response = _lighthouseProject.BroadcastMessage(new AttributesCanAddEvent { ExerciseId = Exercise.ExerciseId, InsertIndex = startIndex, Attributes = clippedAtts });
			if (!response.Success)
			{
				if (response.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				return;
			}
			_lighthouseProject.BroadcastMessage(new AttributesAddedEvent { ExerciseId = Exercise.ExerciseId, InsertIndex = startIndex, Attributes = clippedAtts });

			ClearSelectedAttributes();

			// Attribute i goes to startIndex + i, keeping clipboard order. For example, with
			// startIndex 2 and three attributes, they land at 2, 3 and 4.
			var insertIndex = -1;
			for (int i = 0; i < clippedAtts.Count; i++)
			{
				var attribute = clippedAtts[i];
				insertIndex = startIndex + i;

				// Set the ViewModel to reflect attribute and levels pasted
				var attributeViewModelSelected = new CbcAttributeViewModel(this.Exercise, _lighthouseProject, attribute, insertIndex, RefreshAttributes);
				// Unlike a single add, pasted attributes may bring levels from the XML or from a
				// predefined list, so those levels are loaded into the view model as well.
				attributeViewModelSelected.SetLevels(attribute);
				// Selection is set before the insert, so when CollectionChanged refreshes the
				// commands, all pasted rows are already the selection.
				attributeViewModelSelected.IsSelected = true;

				Attributes.Insert(insertIndex, attributeViewModelSelected);
			}

			this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
		}

		public DelegateCommand MoveAttributeUpCommand { get; }
		private void MoveAttributeUpExecute()
		{
			// Positions are captured before any swap, so the messages describe the rows as they
			// were before the move.
			var attributes = GetSelectedAttributeIndexes();

			MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanMoveEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes, Direction = MoveDirection.Up });
			if (!response.Success)
			{
				if (response.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				return;
			}

			_lighthouseProject.BroadcastMessage(new AttributesMovedEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes, Direction = MoveDirection.Up });
			// Walks the selection top to bottom, so each selected row swaps with the row above it
			// before the next one moves. CanExecute guarantees the first selected index is not 0,
			// which keeps newIndex at zero or above.
			foreach (var attributeViewModel in GetSelectedAttributes())
			{
				var oldIndex = (attributeViewModel.Index);
				var newIndex = (attributeViewModel.Index - 1);

				// Index values are swapped along with the rows, so Index still matches list
				// position even without a CollectionChanged renumber.
				Attributes[oldIndex].Index = newIndex;
				Attributes[newIndex].Index = oldIndex;

				Attributes.Swap(oldIndex, newIndex);
				Attributes[newIndex].IsSelected = true;
			}

			this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
		}

		public DelegateCommand MoveAttributeDownCommand { get; }
		/// <summary>
		/// Mirrors the up move, with the direction flipped in both messages and in the loop order.
		/// </summary>
		private void MoveAttributeDownExecute()
		{
			var attributes = GetSelectedAttributeIndexes();

			MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanMoveEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes, Direction = MoveDirection.Down });
			if (!response.Success)
			{
				if (response.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				return;
			}

			_lighthouseProject.BroadcastMessage(new AttributesMovedEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes, Direction = MoveDirection.Down });
			// Walks the selection bottom to top so that each row swaps with an unselected row
			// below it. For example, with rows 1 and 2 selected, row 2 moves to 3 first, then row
			// 1 moves to 2; going top to bottom would swap 1 with 2, two selected rows.
			for (int i = GetSelectedAttributes().Count - 1; i >= 0; i--)
			{
				var attributeViewModel = GetSelectedAttributes()[i];
				var oldIndex = (attributeViewModel.Index);
				var newIndex = (attributeViewModel.Index + 1);

				Attributes[oldIndex].Index = newIndex;
				Attributes[newIndex].Index = oldIndex;

				Attributes.Swap(oldIndex, newIndex);
				Attributes[newIndex].IsSelected = true;
			}

			this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
		}

		public DelegateCommand ShowConditionalRelationshipsCommand { get; }
		/// <summary>
		/// The dialog edits a clone of AttManager, and only its CondRelManager is copied back on
		/// OK, so cancelling leaves the exercise untouched.
		/// </summary>
		private void ShowConditionalRelationshipsExecute()
		{
			if (Exercise.VerifyMinimumAttributesAndLevelsBeforeEditing("Conditional Relationships"))
			{
				ConditionalRelationshipsForm dlgCondRel = new ConditionalRelationshipsForm();
				// Passes this instance as the dialog's IConditionalRelationshipsUIConfiguration,
				// so help id and data-invalidation warning come from the members below.
				dlgCondRel.Initialize(this._lighthouseProject, Exercise, Exercise.AttManager.Clone(), this);

				if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlgCondRel, true) == true)
				{
					Exercise.AttManager.CondRelManager = dlgCondRel.AttributeManager.CondRelManager;
				}
			}
		}

		public DelegateCommand ShowProhibitionsCommand { get; }
		/// <summary>
		/// Also edits a clone, but on OK copies back the prohibition manager and every attribute by
		/// position, since the dialog can change attributes too.
		/// </summary>
		private void ShowProhibitionsExecute()
		{
			if (Exercise.VerifyMinimumAttributesAndLevelsBeforeEditing("Prohibitions"))
			{
				ProhibitionsForm dlgProhib = new ProhibitionsForm();
				dlgProhib.Initialize(this._lighthouseProject, Exercise.AttManager.Clone(), this);

				if (LighthouseApplicationSingleton.Instance.DialogService.Show(dlgProhib, true) == true)
				{
					Exercise.AttManager.ProhibitionManager = dlgProhib.AttributeManager.ProhibitionManager;

					// Runs over the exercise's own count and assumes the clone keeps the same
					// number of attributes in the same order.
					for (int i = 0; i < Exercise.AttManager.Count; i++)
					{
						Exercise.AttManager[i] = dlgProhib.AttributeManager[i];
					}

					// A warning only: the prohibitions are already saved when it shows.
					if (Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0 && Exercise.AttManager.ProhibitionManager.Count > 0)
					{
						LighthouseApplicationSingleton.Instance.DialogService.Present("Using prohibitions with an alternative-specific design might fail or result in a poor quality design.  Please run the appropriate design test and review your survey prior to data collection.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
					}
				}
			}
		}

		public DelegateCommand ShowAlternativeSpecificCommand { get; }
		/// <summary>
		/// The alternative-specific window works on Exercise directly and its dialog result is
		/// ignored; IsAdm is passed on to it.
		/// </summary>
		private void ShowAlternativeSpecificExecute()
		{
			if (!Exercise.VerifyMinimumAttributesAndLevelsBeforeEditing("Alternative Specific"))
			{
				return;
			}

			var dialog = new CbcAlternativeSpecificWindow()
			{
				DataContext = new CbcAlternativeSpecificWindowViewModel(Exercise, this.IsAdm)
			};

			LighthouseApplicationSingleton.Instance.DialogService.Show(dialog, true);
		}

		public DelegateCommand ExportAttributesLevelsCommand { get; }
		private void ExportAttributesLevelsExecute()
		{
			// Hands this instance to the print helper, which reaches back through QuickPrint
			// below.
			ProjectPrintExtensions.QuickPrint(_lighthouseProject, "Attributes and Levels", this, "Export ", "Attributes.txt");
		}

		public IEventAggregator EventAggregator { get; }

		public IPreviewableForm PreviewableForm { get; }

		#endregion Commands

		#region Dependency Property
		public CbcExercise Exercise { get; }
		#endregion

		#region Interfaces

		#region ICbcTabViewModel Members

		/// <summary>
		/// Position of this tab; Verify reports its failures against this index.
		/// </summary>
		public int TabIndex => 1;

		public bool IsAdm { get; }

		/// <summary>
		/// Without the advanced module flag, any alternative-specific attribute rule makes
		/// verification throw. With the flag, or with no such rules, it returns normally.
		/// </summary>
		public void Verify()
		{
			if (!IsAdm)
			{
				if (this.Exercise.AlternativeSpecificManager.Rules.AttributeRules.Count > 0)
				{
					throw new CbcTabVerificationException(TabIndex, "Alternative Specific is included in the CBC Advanced Design Module. Contact Valletec Software to purchase the module.");
				}
			}
		}

		/// <summary>
		/// Empty body: commands here apply their changes as they run, by broadcast messages or by
		/// writing to Exercise.AttManager.
		/// </summary>
		public void Save() { }

		#endregion

		#region IProhibitionsUIConfiguration Members

		/// <summary>
		/// The advanced module flag turns on the advanced tab, prohibiting all levels and the
		/// null-levels tab in the prohibitions dialog.
		/// </summary>
		bool IProhibitionsUIConfiguration.AdvancedTab => IsAdm;

		bool IProhibitionsUIConfiguration.AllowProhibitAllLevels => IsAdm;

		/// <summary>
		/// Set from CbcConceptsPerTaskEvent in the constructor; the prohibitions dialog reads it
		/// through this configuration.
		/// </summary>
		public int MaxConceptsPerTask { get; private set; }

		bool IProhibitionsUIConfiguration.NullLevelsTab => IsAdm;

		string IProhibitionsUIConfiguration.ProhibitedPairsTabHelpId => "cbc-prohibitions";

		bool IProhibitionsUIConfiguration.AllowProhibitionsInvalidateDesignFile => Exercise.AllowInvalidateDesignFile();

		#endregion

		#region IConditionalRelationshipsUIConfiguration Members

		string IConditionalRelationshipsUIConfiguration.HelpId => "conditional-relationships";

		bool IConditionalRelationshipsUIConfiguration.WarnCondRelInvalidateData => Exercise.WarnInvalidateData();

		#endregion

		#region IQuickPrint Members

		/// <summary>
		/// Prints the attributes twice, first as display text and then as internal labels, by
		/// adding a flag key to the shared settings for the second pass.
		/// </summary>
		public void QuickPrint(IPrintToFile oFile, Hashtable dictSettings)
		{
			// Attributes and Levels:

			oFile.Header1("Attributes and Levels");

			oFile.Header2("Display Text");

			Exercise.AttManager.PrintToFile(oFile, dictSettings);

			// Now print the friendly labels instead of the display text
			oFile.Header2("Internal Labels");
			// Hashtable.Add throws on a duplicate key, so the caller's settings must not already
			// hold this key.
			dictSettings.Add(PS_ATTRIBUTES_AND_LEVELS_LABELS, null);
			Exercise.AttManager.PrintToFile(oFile, dictSettings);
			// Removing the key returns the caller's settings to their previous state after the
			// second pass.
			dictSettings.Remove(PS_ATTRIBUTES_AND_LEVELS_LABELS);
		}

		#endregion

		#endregion Interfaces

		#region Private Methods

		/// <summary>
		/// Handed to every child view model as a callback, and run after each list change, so
		/// bindings and CanExecute states follow selection and list edits.
		/// </summary>
		private void RefreshAttributes()
		{
			RaisePropertyChanged(nameof(Attributes));
			RaisePropertyChanged(nameof(OnlyOneAttributeSelected));
			this.EditAttributeCommand.RaiseCanExecuteChanged();
			this.DeleteAttributeCommand.RaiseCanExecuteChanged();
			this.CutAttributeCommand.RaiseCanExecuteChanged();
			this.CopyAttributeCommand.RaiseCanExecuteChanged();
			this.MoveAttributeUpCommand.RaiseCanExecuteChanged();
			this.MoveAttributeDownCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Gives each row its position (0, 1, 2, …) and refreshes its levels, which keeps Index
		/// usable as an AttManager position after inserts and deletes.
		/// </summary>
		private void RefreshIndexes()
		{
			for (int i = 0; i < Attributes.Count; ++i)
			{
				var attributeViewModel = Attributes[i];
				attributeViewModel.Index = i;
				attributeViewModel.RefreshLevels();
			}
		}

		/// <summary>
		/// Returns a snapshot array in list order, so callers can change selection or the list
		/// while looping over an earlier result.
		/// </summary>
		private IList<CbcAttributeViewModel> GetSelectedAttributes()
		{
			return Attributes.Where(v => v.IsSelected).ToArray();
		}

		private IList<int> GetSelectedAttributeIndexes()
		{
			return Attributes.Where(v => v.IsSelected).Select(v => v.Index).ToArray();
		}

		/// <summary>
		/// Returns the position after the last selected row. For example, with 5 attributes and
		/// rows 1 and 3 selected it returns 4; with none selected it returns 5, which appends.
		/// </summary>
		private int GetNextAttributeInsertIndex()
		{
			var lastAttributeViewModelSelected = GetSelectedAttributes().LastOrDefault();
			if (lastAttributeViewModelSelected == null)
			{
				return Attributes.Count;
			}

			return lastAttributeViewModelSelected.Index + 1;
		}

		private void ClearSelectedAttributes()
		{
			foreach (var attributeViewModel in Attributes)
			{
				attributeViewModel.IsSelected = false;
			}
		}

		/// <summary>
		/// Puts each selected attribute on the clipboard twice: as XML for full paste, and as
		/// display text with one line per attribute. For example, "Brand" and "Price" give
		/// "Brand\r\nPrice".
		/// </summary>
		private bool CopySelectedAttributes()
		{
			SawtoothClipboardData clip = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
			for (int i = 0; i < GetSelectedAttributes().Count; i++)
			{
				clip.Xml.Add(Exercise.AttManager[GetSelectedAttributes()[i].Index].GetElement());
				// The separator goes before every item except the first, so the text has no
				// leading or trailing line break.
				if (clip.Text != "")
				{
					clip.Text += "\r\n";
				}
				clip.Text += Exercise.AttManager[GetSelectedAttributes()[i].Index].DisplayText;
			}

			// A false result makes cut and copy beep and stop.
			bool ret = clip.SetClipboardData(null);
			return ret;
		}

		/// <summary>
		/// Returns false when the "can delete" check refuses; cut uses that to restore the
		/// clipboard.
		/// </summary>
		private bool DeleteSelectedAttributes()
		{
			var attributes = GetSelectedAttributeIndexes();

			// The positions sent are taken before removal, so they refer to rows as they were
			// before deletion.
			MessageEventResponse response = _lighthouseProject.BroadcastMessage(new AttributesCanDeleteEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes });
			if (!response.Success)
			{
				if (response.ReportError)
				{
					LighthouseApplicationSingleton.Instance.DialogService.Present(response.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);
				}
				return false;
			}

			_lighthouseProject.BroadcastMessage(new AttributesDeletedEvent { ExerciseId = Exercise.ExerciseId, Attributes = attributes });
			// Removes rows from the bottom up, and each pass reads the selection again.
			for (int i = GetSelectedAttributes().Count - 1; i >= 0; i--)
			{
				Attributes.Remove(GetSelectedAttributes()[i]);
			}

			// Picks the row that now sits where the last deleted one was. For example, deleting 1
			// and 3 from 5 rows gives 3 - 2 + 1 = 2, the former row 4.
			var index = (attributes[attributes.Count - 1]) - attributes.Count + 1;
			// If that position is past the end (deleting 3 and 4 from 5 gives 3, with only 3 rows
			// left), the last row is chosen; if no rows remain, nothing is selected.
			if (index >= 0 && index < Attributes.Count)
			{
				Attributes[index].IsSelected = true;
			}
			else if (Attributes.Count > 0)
			{
				Attributes[Attributes.Count - 1].IsSelected = true;
			}

			// Renumbers again after the new selection is set, even though each removal already ran
			// the CollectionChanged renumber.
			RefreshIndexes();

			this.EventAggregator.GetEvent<AttributesChangedEvent>().Publish();
			return true;
		}

		#endregion
	}
}
