/*
 * Edits the question manager's sets of randomized blocks: the left list box holds one "Set n"
 * entry per item in QuestionManager.RandomBlocks, and selecting exactly one set makes it
 * _randomizedBlock, which the Selected Set frame edits. Each block holds two anchor questions, and
 * a set either randomizes its blocks or takes its block count from a constructed list picked in
 * the combo. Initialize must run before Load, which orders the sequences, fills both lists and
 * selects the first set. Handlers change RandomBlocks and the selected set's Blocks directly, then
 * redraw rows with LoadBlocks or RefreshBlock. OK and Cancel only set DialogResult; the form
 * itself undoes nothing on Cancel.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
	/// <summary>
	/// Dialog that edits randomized block sets on the question manager passed to Initialize.
	/// </summary>
	[ExcludeFromCodeCoverage]
	public class RandomizedBlocksForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Supplies ListManager, which fills the constructed-list combo and resolves a picked list
		/// name to its item count.
		/// </summary>
		private ILighthouseProject _lighthouseProject;
		/// <summary>
		/// True only while code clears or sets the constructed-list combo; the combo handler
		/// returns early while it is set.
		/// </summary>
		private bool _resettingConstructedListIndex;

		public RandomizedBlocksForm()
		{
			InitializeComponent();

		}

		/// <summary>
		/// This must be called before the form loads, because Load and every handler use
		/// QuestionManager and the project.
		/// </summary>
		public void Initialize(ILighthouseProject lighthouseProject, IQuestionManager questionManagerClone)
		{
			_lighthouseProject = lighthouseProject;

			QuestionManager = questionManagerClone;
		}

		/// <summary>
		/// Holds RandomBlocks; index n in RandomBlocks is always shown as "Set n + 1" at index n of
		/// lvAllSets.
		/// </summary>
		public IQuestionManager QuestionManager { get; private set; }

		/// <summary>
		/// The set being edited, or null when zero or several sets are selected. Block handlers use
		/// it without a null check; their controls sit inside fraSelectedSet, which LoadSelectedSet
		/// hides while it is null.
		/// </summary>
		private BRASATEC.ZaldeVia.Classes.RandomizedBlock _randomizedBlock;

		private void RandomizedBlocksForm_Load(Object sender, EventArgs e)
		{
			// Sequences are ordered before the list is built, so "Set n" stays at index n - 1 in
			// RandomBlocks.
			QuestionManager.OrderRandomSequences();

			for (int i = 0; i < QuestionManager.RandomBlocks.Count; i++)
			{
				lvAllSets.Items.Add("Set " + (i + 1));
			}

			InitConstructedListsCombo();

			// With no sets nothing is selected, so the two calls below leave the set null and hide
			// the Selected Set frame.
			if (lvAllSets.Items.Count > 0)
			{
				lvAllSets.SelectedIndices.Add(0);
			}

			UpdateSelectedSet();

			LoadSelectedSet();
		}

		private void RandomizedBlocksForm_HelpRequested(Object sender, HelpEventArgs hlpevent)
		{
			Help_Click(sender, EventArgs.Empty);
			// Marked handled so that F1 shows the topic only once.
			hlpevent.Handled = true;
		}
		private void Help_Click(Object sender, EventArgs e)
		{
			BRASATEC.Desktop.Wpf.Application.HelpProvider.ShowHelpTopic("survey-flow");

		}

		private void ConstructedLists_SelectedIndexChanged(Object sender, EventArgs e)
		{
			// Set while code changes the combo selection itself, so that change is not taken as a
			// user pick that would resize the blocks.
			if (_resettingConstructedListIndex)
			{
				return;
			}

			// The name is looked up among the project's lists; an unknown name gives null and is
			// treated as a list of zero items.
			PredefinedList constructedList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(cboConstructedLists.SelectedItem.ToString());
			int constructedListCount = 0;
			if (constructedList != null)
			{
				constructedListCount = constructedList.Count;
			}

			// Shrinking to a shorter list drops the trailing blocks, so the user confirms first.
			// Example: 5 blocks and a 3-item list drops blocks 4 and 5.
			if (constructedListCount < _randomizedBlock.Blocks.Count)
			{
				// Only a No answer cancels; any other result goes on to shrink the blocks.
				UserInteractionResult continueResult = ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present(string.Format("The newly selected constructed list has fewer items than the current constructed list.  Would you like to continue and remove blocks greater than number {0}?", constructedListCount), "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null);

				if (continueResult == UserInteractionResult.No)
				{
					// Restore the original list.
					LoadSelectedSet();
					return;
				}

			}

			_randomizedBlock.ConstructedList = cboConstructedLists.SelectedItem.ToString();

			// In constructed-list mode the block count always follows the list size, one block per
			// list item; a missing list gives zero blocks.
			_randomizedBlock.Blocks.SetSize(constructedListCount, true);

			// Selects the first block, or nothing when the list is missing or empty.
			LoadBlocks(constructedListCount > 0 ? 0 : -1);
		}

		private void AddBlock_Click(Object sender, EventArgs e)
		{
			// In constructed-list mode blocks are created only by matching the list size, never
			// added by hand.
			if (optUseConstructedList.Checked)
			{
				((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Blocks cannot be added when using a constructed list.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation, null);
				return;
			}

			// The chooser works on a clone, so cancelling leaves the question manager unchanged.
			BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions FM = new BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions(new global::WPF.Core.DialogService(new global::WPF.Core.WinFormsMessageBoxPresenter()))
			{
				// A fresh empty sequence is handed in, and the chooser fills it before it is
				// appended.
				QuestMgr = QuestionManager.Clone(), DialogCaption = "Add Block", Sequence = new RandomSequence(),
				AllowSameQuestion = true, SelectSamePage = true, SelectDifferentPages = true
			};

			// A null dialog result counts as false, so the block is added only on an explicit
			// true.
			if (LighthouseApplicationSingleton.Instance.DialogService.Show(FM, true).GetValueOrDefault())
			{
				_randomizedBlock.Blocks.Add(FM.Sequence);

				// The count before reloading equals the new block's index, so the block just added
				// is the one selected.
				LoadBlocks(lvRandomizations.Items.Count);
			}
		}

		private void AddSet_Click(Object sender, EventArgs e)
		{
			// The selection is cleared first so the new set ends up the only selected item and
			// UpdateSelectedSet picks it.
			lvAllSets.SelectedItems.Clear();

			RandomizedBlock block = new RandomizedBlock(_lighthouseProject);

			QuestionManager.RandomBlocks.Add(block);

			// The label uses the count before the add, so with 3 sets the new one is "Set 4" at
			// index 3, matching its index in RandomBlocks.
			int index = lvAllSets.Items.Add("Set " + (lvAllSets.Items.Count + 1));

			lvAllSets.SelectedIndices.Add(index);

			UpdateSelectedSet();

			LoadSelectedSet();

			lvAllSets.Focus();
		}

		private void DeleteBlock_Click(Object sender, EventArgs e)
		{
			// Nothing selected: beep and leave the blocks unchanged.
			if (GetRandomizationsSelCount() < 1)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// In constructed-list mode a block is emptied instead of removed, so the block count
			// keeps matching the list size.
			if (optUseConstructedList.Checked)
			{
				if (UserInteractionResult.No == ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Deleting a block when using a constructed list will only clear the anchor questions associated with the block.\n\nAre you sure you want to delete the selected block(s)?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null))
				{
					return;
				}

				// traverse backward so that we can remove items from the list
				for (int i = lvRandomizations.SelectedIndices.Count - 1; i >= 0; i--)
				{
					int index = lvRandomizations.SelectedIndices[i];

					// Sub-items 1 and 2 are the two anchor-question columns; the row is cleared in
					// place, with no rebuild.
					lvRandomizations.Items[index].SubItems[1].Text = "";
					lvRandomizations.Items[index].SubItems[2].Text = "";

					_randomizedBlock.Blocks[index].Question1 = "";
					_randomizedBlock.Blocks[index].Question2 = "";

					// The previous-question values are cleared along with the current ones.
					_randomizedBlock.Blocks[index].PreviousQuestion1 = "";
					_randomizedBlock.Blocks[index].PreviousQuestion2 = "";
				}

				return;
			}

			if (UserInteractionResult.No == ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Are you sure you want to delete the selected block(s)?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null))
			{
				return;
			}

			// traverse backward so that we can remove items from the list
			for (int i = lvRandomizations.SelectedIndices.Count - 1; i >= 0; i--)
			{
				_randomizedBlock.Blocks.RemoveAt(lvRandomizations.SelectedIndices[i]);
			}

			// Rebuilds the rows with no block selected.
			LoadBlocks(-1);
		}

		private void DeleteSet_Click(Object sender, EventArgs e)
		{
			if (GetAllSetsSelCount() < 1)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			UserInteractionResult result = ((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Are you sure you would like to delete the selected set(s)?", "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question, null);

			if (result == UserInteractionResult.Yes)
			{
				// traverse backward so that we can remove items from the list
				for (int i = lvAllSets.SelectedIndices.Count - 1; i >= 0; i--)
				{
					int index = lvAllSets.SelectedIndices[i];

					QuestionManager.RandomBlocks.RemoveAt(index);

					lvAllSets.Items.RemoveAt(index);

					//renumber all items after the one removed
					for (int j = index; j < lvAllSets.Items.Count; j++)
					{
						lvAllSets.Items[j] = string.Format("Set {0}", j + 1);
					}
				}

				// With no set selected, the set becomes null and the frame is hidden until the
				// user picks one.
				lvAllSets.SelectedItems.Clear();
				UpdateSelectedSet();
				LoadSelectedSet();
			}
		}

		private void EditBlock_Click(Object sender, EventArgs e)
		{
			if (GetRandomizationsSelCount() < 1)
			{
				((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Please select a block to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation, null);
				return;
			}

			// The chooser edits a single sequence, so exactly one block must be selected.
			if (GetRandomizationsSelCount() > 1)
			{
				((IUserInteraction)LighthouseApplicationSingleton.Instance.DialogService).Present("Please select only one block to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Exclamation, null);
				return;
			}

			BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions FM = new BRASATEC.ZaldeVia.Forms.frmChooseRandomQuestions(new global::WPF.Core.DialogService(new global::WPF.Core.WinFormsMessageBoxPresenter()))
			{
				// The selected block is handed to the chooser as its sequence.
				QuestMgr = QuestionManager.Clone(), DialogCaption = "Edit Block", Sequence = _randomizedBlock.Blocks[lvRandomizations.SelectedIndices[0]],
				AllowSameQuestion = true, SelectSamePage = true, SelectDifferentPages = true
			};

			if (LighthouseApplicationSingleton.Instance.DialogService.Show(FM, true).GetValueOrDefault())
			{

				int i = lvRandomizations.SelectedIndices[0];

				// The edited sequence replaces the stored block only when the dialog returns true.
				_randomizedBlock.Blocks[i] = FM.Sequence;

				// Rebuilds the rows and keeps the edited block selected.
				LoadBlocks(i);
			}
		}

		private void MoveItemDown_Click(Object sender, EventArgs e)
		{
			if (lvRandomizations.Items.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			if (GetRandomizationsSelCount() == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// A selected last row cannot move down, so the whole move is refused, even when other
			// selected rows could move.
			if (lvRandomizations.Items[lvRandomizations.Items.Count - 1].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// The indices are copied first because changing Selected inside the loop alters
			// SelectedIndices while it is being walked.
			int[] temp = new int[lvRandomizations.SelectedIndices.Count];
			lvRandomizations.SelectedIndices.CopyTo(temp, 0);

			// Walking from the bottom moves each lower block out of the way before the one above
			// it moves into its slot. The check on the last row guarantees idx + 1 exists.
			for (int h = temp.Length - 1; h >= 0; h--)
			{
				int idx = temp[h];

				// The block collection is moved first, then both affected rows are redrawn from it
				// so their numbers and questions match.
				_randomizedBlock.Blocks.MoveDown(idx);

				RefreshBlock(idx);
				RefreshBlock(idx + 1);

				// Selection follows the moved block so repeated clicks keep moving the same
				// blocks.
				lvRandomizations.Items[idx].Selected = false;
				lvRandomizations.Items[idx + 1].Selected = true;
				lvRandomizations.Items[idx + 1].EnsureVisible();
			}
		}

		private void MoveItemUp_Click(Object sender, EventArgs e)
		{
			if (lvRandomizations.Items.Count == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			if (GetRandomizationsSelCount() == 0)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			// A selected first row blocks the whole move, mirroring the last-row check for moving
			// down.
			if (lvRandomizations.Items[0].Selected)
			{
				System.Media.SystemSounds.Beep.Play();
				return;
			}

			int[] temp = new int[lvRandomizations.SelectedIndices.Count];
			lvRandomizations.SelectedIndices.CopyTo(temp, 0);

			// Walking from the top frees each slot before the next block moves up into it. The
			// check on row 0 guarantees idx - 1 exists.
			for (int h = 0; h < temp.Length; h++)
			{
				int idx = temp[h];

				// Same pattern as moving down: move the block, redraw both rows, then shift the
				// selection up one row.
				_randomizedBlock.Blocks.MoveUp(idx);

				RefreshBlock(idx);
				RefreshBlock(idx - 1);

				lvRandomizations.Items[idx].Selected = false;
				lvRandomizations.Items[idx - 1].Selected = true;
				lvRandomizations.Items[idx - 1].EnsureVisible();
			}
		}

		/// <summary>
		/// Click and SelectedIndexChanged both reload, so the frame follows the selection either
		/// way.
		/// </summary>
		private void AllSets_Click(Object sender, EventArgs e)
		{
			UpdateSelectedSet();

			LoadSelectedSet();
		}

		private void AllSets_SelectedIndexChanged(Object sender, EventArgs e)
		{
			UpdateSelectedSet();

			LoadSelectedSet();

		}

		private void AllSets_KeyDown(Object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete)
			{
				// Delete takes the same path as the Delete Set button, including its confirmation.
				DeleteSet_Click(cmdDeleteSet, new EventArgs());
			}
		}

		private void Randomizations_DoubleClick(Object sender, EventArgs e)
		{
			// Double-clicking a row opens the same editor as Edit Block.
			EditBlock_Click(cmdEditBlock, new EventArgs());
		}

		private void Randomizations_KeyDown(Object eventSender, KeyEventArgs eventArgs)
		{
			if (eventArgs.KeyCode == Keys.Delete)
			{
				// Delete takes the same path as the Delete Block button, including its
				// confirmation and constructed-list handling.
				DeleteBlock_Click(cmdDeleteBlock, new EventArgs());
			}

		}

		private void Randomize_CheckedChanged(Object sender, EventArgs e)
		{
			// Both radio buttons raise CheckedChanged on every switch, so each handler acts only
			// for the button being checked.
			if (optRandomize.Checked)
			{
				_randomizedBlock.Randomize = true;

				// The combo is cleared under the guard so its change handler does not resize or
				// confirm; the existing blocks are kept.
				_resettingConstructedListIndex = true;
				cboConstructedLists.SelectedIndex = -1;
				_resettingConstructedListIndex = false;

				cboConstructedLists.Enabled = false;
			}
		}

		private void UseConstructedList_CheckedChanged(Object sender, EventArgs e)
		{
			if (optUseConstructedList.Checked)
			{
				// Switching to this mode does not resize the blocks; only picking a list in the
				// combo does.
				_randomizedBlock.Randomize = false;

				cboConstructedLists.Enabled = true;

				// Falls back to an empty name when no list is selected yet.
				_randomizedBlock.ConstructedList = cboConstructedLists.SelectedItem == null ? "" : cboConstructedLists.SelectedItem.ToString();
			}
		}

		private void OK_Click(Object sender, EventArgs e)
		{
			// Setting DialogResult on a modal form closes it.
			DialogResult = DialogResult.OK;
		}

		private void Cancel_Click(Object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private int GetAllSetsSelCount()
		{
			return lvAllSets.SelectedIndices.Count;
		}

		private int GetRandomizationsSelCount()
		{
			return lvRandomizations.SelectedIndices.Count;
		}

		private void InitConstructedListsCombo()
		{
			// Only lists of type Constructed are offered, by name;
			// ConstructedLists_SelectedIndexChanged resolves the chosen name through ListManager.
			for (int i = 0; i < _lighthouseProject.ListManager.Count; i++)
			{
				if (_lighthouseProject.ListManager[i].ListType == QListType.Constructed)
				{
					cboConstructedLists.Items.Add(_lighthouseProject.ListManager[i].Name);
				}
			}
		}

		/// <summary>
		/// Rewrites one row in place after a move, so the number column stays at index + 1.
		/// </summary>
		private void RefreshBlock(int lSelectedIdx)
		{
			RandomSequence lBlock = _randomizedBlock.Blocks[lSelectedIdx];
			ListViewItem lLVBlock = lvRandomizations.Items[lSelectedIdx];

			// Text is set again after the clear, so the row holds the number column followed by
			// the two anchor-question columns.
			lLVBlock.SubItems.Clear();

			lLVBlock.Text = string.Format("{0}", lSelectedIdx + 1);
			lLVBlock.SubItems.Add(lBlock.Question1);
			lLVBlock.SubItems.Add(lBlock.Question2);
		}

		/// <summary>
		/// Rebuilds every row from the blocks. An index of -1 means nothing is selected; any other
		/// value must be a valid row.
		/// </summary>
		private void LoadBlocks(int lSelectedIdx)
		{
			// A full rebuild renumbers every row from 1, so numbers stay right after adds and
			// deletes.
			lvRandomizations.Items.Clear();

			for (int i = 0; i < _randomizedBlock.Blocks.Count; i++)
			{
				RandomSequence lBlock = _randomizedBlock.Blocks[i];
				ListViewItem lLVBlock;

				lLVBlock = lvRandomizations.Items.Add((i + 1).ToString());

				lLVBlock.SubItems.Add(lBlock.Question1);
				lLVBlock.SubItems.Add(lBlock.Question2);

				lLVBlock.Selected = i == lSelectedIdx;
			}

			if (lSelectedIdx == -1)
			{
				lvRandomizations.SelectedItems.Clear();
				return;
			}

			// Scrolls the selected row into view.
			lvRandomizations.Items[lSelectedIdx].EnsureVisible();
			lvRandomizations.Items[lSelectedIdx].Selected = true;
		}

		private void LoadSelectedSet()
		{
			if (_randomizedBlock != null)
			{
				fraSelectedSet.Visible = true;

				// The combo is cleared under the guard so that reloading a set never resizes its
				// blocks.
				_resettingConstructedListIndex = true;
				cboConstructedLists.SelectedIndex = -1;
				_resettingConstructedListIndex = false;

				if (_randomizedBlock.Randomize)
				{
					// When the check state changes, Randomize_CheckedChanged runs and clears and
					// disables the combo.
					optRandomize.Checked = true;
				}
				else
				{
					// The stored list name is matched against the combo items. If it is not found,
					// the combo stays empty but constructed-list mode is still shown.
					for (int i = 0; i < cboConstructedLists.Items.Count; i++)
					{
						if (cboConstructedLists.Items[i].Equals(_randomizedBlock.ConstructedList))
						{
							_resettingConstructedListIndex = true;
							cboConstructedLists.SelectedIndex = i;
							_resettingConstructedListIndex = false;
							break;
						}
					}

					// When this changes the check state, UseConstructedList_CheckedChanged copies
					// the combo selection back into ConstructedList, so an unmatched name becomes
					// empty.
					optUseConstructedList.Checked = true;
				}

				// Selects the first block when there is one, otherwise leaves the rows unselected.
				if (_randomizedBlock.Blocks.Count > 0)
				{
					LoadBlocks(0);
				}
				else
				{
					LoadBlocks(-1);
				}
			}
			else
			{
				fraSelectedSet.Visible = false;
			}
		}

		private void UpdateSelectedSet()
		{
			// A set is edited only when exactly one set is selected. With none or several
			// selected, the set is null and LoadSelectedSet hides the Selected Set frame.
			if (GetAllSetsSelCount() == 1)
			{
				// A list-box index is also the set's index in RandomBlocks, since both are added,
				// removed and ordered together.
				_randomizedBlock = QuestionManager.RandomBlocks[lvAllSets.SelectedIndices[0]];
				return;
			}

			_randomizedBlock = null;
		}

		protected override void Dispose(bool Disposing)
		{
			// Disposes the tooltip and any other components created with the container.
			if (Disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(Disposing);
		}

		private IContainer components;
		private ColumnHeader _lvRandomizations_ColumnHeader_1;
		private ColumnHeader _lvRandomizations_ColumnHeader_2;
		private ColumnHeader _lvRandomizations_ColumnHeader_3;
		private Label lblBlocks;
		private Label lblSets;
		private ToolTip ToolTipMain;
		private Button cmdHelp;
		/// <summary>
		/// A ListBox with extended multiple selection, so several sets can be selected and deleted
		/// together.
		/// </summary>
		private ListBox lvAllSets;
		private ComboBox cboConstructedLists;
		private RadioButton optUseConstructedList;
		private RadioButton optRandomize;
		private Button cmdMoveItemDown;
		private Button cmdMoveItemUp;
		private Button cmdAddBlock;
		private Button cmdDeleteBlock;
		private Button cmdEditBlock;
		/// <summary>
		/// Detail view with columns for the block number and its two anchor questions.
		/// </summary>
		private ListView lvRandomizations;
		private GroupBox fraSelectedSet;
		private Button cmdOK;
		private Button cmdCancel;
		private Button cmdAddSet;
		private Button cmdDeleteSet;

		/// <summary>
		/// Builds the controls and wires every event handler this form uses, including Load and F1
		/// help.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			this.ToolTipMain = new ToolTip(this.components);
			this.cmdHelp = new Button();
			this.cmdMoveItemDown = new Button();
			this.cmdMoveItemUp = new Button();
			this.lvAllSets = new ListBox();
			this.fraSelectedSet = new GroupBox();
			this.cboConstructedLists = new ComboBox();
			this.optUseConstructedList = new RadioButton();
			this.optRandomize = new RadioButton();
			this.cmdAddBlock = new Button();
			this.cmdDeleteBlock = new Button();
			this.cmdEditBlock = new Button();
			this.lvRandomizations = new ListView();
			this._lvRandomizations_ColumnHeader_1 = new ColumnHeader();
			this._lvRandomizations_ColumnHeader_2 = new ColumnHeader();
			this._lvRandomizations_ColumnHeader_3 = new ColumnHeader();
			this.lblBlocks = new Label();
			this.cmdOK = new Button();
			this.cmdCancel = new Button();
			this.cmdAddSet = new Button();
			this.cmdDeleteSet = new Button();
			this.lblSets = new Label();
			this.fraSelectedSet.SuspendLayout();
			this.SuspendLayout();
			//
			// cmdHelp
			//
			this.cmdHelp.BackColor = SystemColors.Control;
			this.cmdHelp.Cursor = Cursors.Default;
			this.cmdHelp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdHelp.ForeColor = SystemColors.ControlText;
			this.cmdHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
			this.cmdHelp.Location = new Point(8, 344);
			this.cmdHelp.Name = "cmdHelp";
			this.cmdHelp.RightToLeft = RightToLeft.No;
			this.cmdHelp.Size = new Size(25, 25);
			this.cmdHelp.TabIndex = 3;
			this.cmdHelp.TextAlign = ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdHelp, "Help");
			this.cmdHelp.UseVisualStyleBackColor = true;
			this.cmdHelp.Click += new EventHandler(this.Help_Click);
			//
			// cmdMoveItemDown
			//
			this.cmdMoveItemDown.BackColor = SystemColors.Control;
			this.cmdMoveItemDown.Cursor = Cursors.Default;
			this.cmdMoveItemDown.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveItemDown.ForeColor = SystemColors.ControlText;
			this.cmdMoveItemDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
			this.cmdMoveItemDown.Location = new Point(376, 176);
			this.cmdMoveItemDown.Name = "cmdMoveItemDown";
			this.cmdMoveItemDown.RightToLeft = RightToLeft.No;
			this.cmdMoveItemDown.Size = new Size(33, 33);
			this.cmdMoveItemDown.TabIndex = 7;
			this.cmdMoveItemDown.TextAlign = ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdMoveItemDown, "Move the selected block(s) down");
			this.cmdMoveItemDown.UseVisualStyleBackColor = true;
			this.cmdMoveItemDown.Click += new EventHandler(this.MoveItemDown_Click);
			//
			// cmdMoveItemUp
			//
			this.cmdMoveItemUp.BackColor = SystemColors.Control;
			this.cmdMoveItemUp.Cursor = Cursors.Default;
			this.cmdMoveItemUp.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdMoveItemUp.ForeColor = SystemColors.ControlText;
			this.cmdMoveItemUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
			this.cmdMoveItemUp.Location = new Point(376, 136);
			this.cmdMoveItemUp.Name = "cmdMoveItemUp";
			this.cmdMoveItemUp.RightToLeft = RightToLeft.No;
			this.cmdMoveItemUp.Size = new Size(33, 33);
			this.cmdMoveItemUp.TabIndex = 6;
			this.cmdMoveItemUp.TextAlign = ContentAlignment.BottomCenter;
			this.ToolTipMain.SetToolTip(this.cmdMoveItemUp, "Move the selected block(s) up");
			this.cmdMoveItemUp.UseVisualStyleBackColor = true;
			this.cmdMoveItemUp.Click += new EventHandler(this.MoveItemUp_Click);
			//
			// lvAllSets
			//
			this.lvAllSets.Location = new Point(8, 24);
			this.lvAllSets.Name = "lvAllSets";
			this.lvAllSets.SelectionMode = SelectionMode.MultiExtended;
			this.lvAllSets.Size = new Size(185, 277);
			this.lvAllSets.TabIndex = 0;
			this.lvAllSets.Click += new EventHandler(this.AllSets_Click);
			this.lvAllSets.SelectedIndexChanged += new EventHandler(this.AllSets_SelectedIndexChanged);
			this.lvAllSets.KeyDown += new KeyEventHandler(this.AllSets_KeyDown);
			//
			// fraSelectedSet
			//
			this.fraSelectedSet.Controls.Add(this.cboConstructedLists);
			this.fraSelectedSet.Controls.Add(this.optUseConstructedList);
			this.fraSelectedSet.Controls.Add(this.optRandomize);
			this.fraSelectedSet.Controls.Add(this.cmdMoveItemDown);
			this.fraSelectedSet.Controls.Add(this.cmdMoveItemUp);
			this.fraSelectedSet.Controls.Add(this.cmdAddBlock);
			this.fraSelectedSet.Controls.Add(this.cmdDeleteBlock);
			this.fraSelectedSet.Controls.Add(this.cmdEditBlock);
			this.fraSelectedSet.Controls.Add(this.lvRandomizations);
			this.fraSelectedSet.Controls.Add(this.lblBlocks);
			this.fraSelectedSet.Location = new Point(208, 16);
			this.fraSelectedSet.Name = "fraSelectedSet";
			this.fraSelectedSet.Size = new Size(481, 289);
			this.fraSelectedSet.TabIndex = 2;
			this.fraSelectedSet.TabStop = false;
			this.fraSelectedSet.Text = "Selected Set";
			//
			// cboConstructedLists
			//
			this.cboConstructedLists.BackColor = SystemColors.Window;
			this.cboConstructedLists.Cursor = Cursors.Default;
			this.cboConstructedLists.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cboConstructedLists.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cboConstructedLists.ForeColor = SystemColors.WindowText;
			this.cboConstructedLists.Location = new Point(144, 250);
			this.cboConstructedLists.Name = "cboConstructedLists";
			this.cboConstructedLists.RightToLeft = RightToLeft.No;
			this.cboConstructedLists.Size = new Size(225, 21);
			this.cboConstructedLists.TabIndex = 2;
			this.cboConstructedLists.SelectedIndexChanged += new EventHandler(this.ConstructedLists_SelectedIndexChanged);
			//
			// optUseConstructedList
			//
			this.optUseConstructedList.BackColor = SystemColors.Control;
			this.optUseConstructedList.Cursor = Cursors.Default;
			this.optUseConstructedList.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.optUseConstructedList.ForeColor = SystemColors.ControlText;
			this.optUseConstructedList.Location = new Point(16, 248);
			this.optUseConstructedList.Name = "optUseConstructedList";
			this.optUseConstructedList.RightToLeft = RightToLeft.No;
			this.optUseConstructedList.Size = new Size(129, 25);
			this.optUseConstructedList.TabIndex = 1;
			this.optUseConstructedList.TabStop = true;
			this.optUseConstructedList.Text = "Use Constructed List";
			this.optUseConstructedList.UseVisualStyleBackColor = true;
			this.optUseConstructedList.CheckedChanged += new EventHandler(this.UseConstructedList_CheckedChanged);
			//
			// optRandomize
			//
			this.optRandomize.BackColor = SystemColors.Control;
			this.optRandomize.Cursor = Cursors.Default;
			this.optRandomize.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.optRandomize.ForeColor = SystemColors.ControlText;
			this.optRandomize.Location = new Point(16, 224);
			this.optRandomize.Name = "optRandomize";
			this.optRandomize.RightToLeft = RightToLeft.No;
			this.optRandomize.Size = new Size(241, 25);
			this.optRandomize.TabIndex = 0;
			this.optRandomize.TabStop = true;
			this.optRandomize.Text = "Randomize";
			this.optRandomize.UseVisualStyleBackColor = true;
			this.optRandomize.CheckedChanged += new EventHandler(this.Randomize_CheckedChanged);
			//
			// cmdAddBlock
			//
			this.cmdAddBlock.BackColor = SystemColors.Control;
			this.cmdAddBlock.Cursor = Cursors.Default;
			this.cmdAddBlock.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdAddBlock.ForeColor = SystemColors.ControlText;
			this.cmdAddBlock.Location = new Point(376, 40);
			this.cmdAddBlock.Name = "cmdAddBlock";
			this.cmdAddBlock.RightToLeft = RightToLeft.No;
			this.cmdAddBlock.Size = new Size(89, 25);
			this.cmdAddBlock.TabIndex = 3;
			this.cmdAddBlock.Text = "Add Block...";
			this.cmdAddBlock.UseVisualStyleBackColor = true;
			this.cmdAddBlock.Click += new EventHandler(this.AddBlock_Click);
			//
			// cmdDeleteBlock
			//
			this.cmdDeleteBlock.BackColor = SystemColors.Control;
			this.cmdDeleteBlock.Cursor = Cursors.Default;
			this.cmdDeleteBlock.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdDeleteBlock.ForeColor = SystemColors.ControlText;
			this.cmdDeleteBlock.Location = new Point(376, 104);
			this.cmdDeleteBlock.Name = "cmdDeleteBlock";
			this.cmdDeleteBlock.RightToLeft = RightToLeft.No;
			this.cmdDeleteBlock.Size = new Size(89, 25);
			this.cmdDeleteBlock.TabIndex = 5;
			this.cmdDeleteBlock.Text = "Delete Block";
			this.cmdDeleteBlock.UseVisualStyleBackColor = true;
			this.cmdDeleteBlock.Click += new EventHandler(this.DeleteBlock_Click);
			//
			// cmdEditBlock
			//
			this.cmdEditBlock.BackColor = SystemColors.Control;
			this.cmdEditBlock.Cursor = Cursors.Default;
			this.cmdEditBlock.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdEditBlock.ForeColor = SystemColors.ControlText;
			this.cmdEditBlock.Location = new Point(376, 72);
			this.cmdEditBlock.Name = "cmdEditBlock";
			this.cmdEditBlock.RightToLeft = RightToLeft.No;
			this.cmdEditBlock.Size = new Size(89, 25);
			this.cmdEditBlock.TabIndex = 4;
			this.cmdEditBlock.Text = "Edit Block...";
			this.cmdEditBlock.UseVisualStyleBackColor = true;
			this.cmdEditBlock.Click += new EventHandler(this.EditBlock_Click);
			//
			// lvRandomizations
			//
			this.lvRandomizations.BackColor = SystemColors.Window;
			this.lvRandomizations.Columns.AddRange(new ColumnHeader[] {
				this._lvRandomizations_ColumnHeader_1,
				this._lvRandomizations_ColumnHeader_2,
				this._lvRandomizations_ColumnHeader_3});
			this.lvRandomizations.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lvRandomizations.ForeColor = SystemColors.WindowText;
			this.lvRandomizations.FullRowSelect = true;
			this.lvRandomizations.HideSelection = false;
			this.lvRandomizations.Location = new Point(16, 40);
			this.lvRandomizations.Name = "lvRandomizations";
			this.lvRandomizations.Size = new Size(353, 177);
			this.lvRandomizations.TabIndex = 9;
			this.lvRandomizations.UseCompatibleStateImageBehavior = false;
			this.lvRandomizations.View = View.Details;
			this.lvRandomizations.DoubleClick += new EventHandler(this.Randomizations_DoubleClick);
			this.lvRandomizations.KeyDown += new KeyEventHandler(this.Randomizations_KeyDown);
			//
			// _lvRandomizations_ColumnHeader_1
			//
			this._lvRandomizations_ColumnHeader_1.Text = "#";
			this._lvRandomizations_ColumnHeader_1.Width = 22;
			//
			// _lvRandomizations_ColumnHeader_2
			//
			this._lvRandomizations_ColumnHeader_2.Text = "Anchor Question 1";
			this._lvRandomizations_ColumnHeader_2.Width = 163;
			//
			// _lvRandomizations_ColumnHeader_3
			//
			this._lvRandomizations_ColumnHeader_3.Text = "Anchor Question 2";
			this._lvRandomizations_ColumnHeader_3.Width = 154;
			//
			// lblBlocks
			//
			this.lblBlocks.BackColor = SystemColors.Control;
			this.lblBlocks.Cursor = Cursors.Default;
			this.lblBlocks.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblBlocks.ForeColor = SystemColors.ControlText;
			this.lblBlocks.Location = new Point(16, 24);
			this.lblBlocks.Name = "lblBlocks";
			this.lblBlocks.RightToLeft = RightToLeft.No;
			this.lblBlocks.Size = new Size(337, 17);
			this.lblBlocks.TabIndex = 0;
			this.lblBlocks.Text = "Blocks";
			//
			// cmdOK
			//
			this.cmdOK.BackColor = SystemColors.Control;
			this.cmdOK.Cursor = Cursors.Default;
			this.cmdOK.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdOK.ForeColor = SystemColors.ControlText;
			this.cmdOK.Location = new Point(504, 344);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.RightToLeft = RightToLeft.No;
			this.cmdOK.Size = new Size(89, 25);
			this.cmdOK.TabIndex = 4;
			this.cmdOK.Text = "&OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			this.cmdOK.Click += new EventHandler(this.OK_Click);
			//
			// cmdCancel
			//
			this.cmdCancel.BackColor = SystemColors.Control;
			this.cmdCancel.Cursor = Cursors.Default;
			this.cmdCancel.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdCancel.ForeColor = SystemColors.ControlText;
			this.cmdCancel.Location = new Point(600, 344);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.RightToLeft = RightToLeft.No;
			this.cmdCancel.Size = new Size(89, 25);
			this.cmdCancel.TabIndex = 5;
			this.cmdCancel.Text = "&Cancel";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new EventHandler(this.Cancel_Click);
			//
			// cmdAddSet
			//
			this.cmdAddSet.BackColor = SystemColors.Control;
			this.cmdAddSet.Cursor = Cursors.Default;
			this.cmdAddSet.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdAddSet.ForeColor = SystemColors.ControlText;
			this.cmdAddSet.Location = new Point(8, 312);
			this.cmdAddSet.Name = "cmdAddSet";
			this.cmdAddSet.RightToLeft = RightToLeft.No;
			this.cmdAddSet.Size = new Size(89, 25);
			this.cmdAddSet.TabIndex = 1;
			this.cmdAddSet.Text = "Add Set";
			this.cmdAddSet.UseVisualStyleBackColor = true;
			this.cmdAddSet.Click += new EventHandler(this.AddSet_Click);
			//
			// cmdDeleteSet
			//
			this.cmdDeleteSet.BackColor = SystemColors.Control;
			this.cmdDeleteSet.Cursor = Cursors.Default;
			this.cmdDeleteSet.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.cmdDeleteSet.ForeColor = SystemColors.ControlText;
			this.cmdDeleteSet.Location = new Point(104, 312);
			this.cmdDeleteSet.Name = "cmdDeleteSet";
			this.cmdDeleteSet.RightToLeft = RightToLeft.No;
			this.cmdDeleteSet.Size = new Size(89, 25);
			this.cmdDeleteSet.TabIndex = 2;
			this.cmdDeleteSet.Text = "Delete Set";
			this.cmdDeleteSet.UseVisualStyleBackColor = true;
			this.cmdDeleteSet.Click += new EventHandler(this.DeleteSet_Click);
			//
			// lblSets
			//
			this.lblSets.BackColor = SystemColors.Control;
			this.lblSets.Cursor = Cursors.Default;
			this.lblSets.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.lblSets.ForeColor = SystemColors.ControlText;
			this.lblSets.Location = new Point(8, 8);
			this.lblSets.Name = "lblSets";
			this.lblSets.RightToLeft = RightToLeft.No;
			this.lblSets.Size = new Size(153, 17);
			this.lblSets.TabIndex = 0;
			this.lblSets.Text = "All Sets";
			//
			// RandomizedBlocksForm
			//
			this.AutoScaleBaseSize = new Size(5, 13);
			this.BackColor = SystemColors.Control;
			this.ClientSize = new Size(699, 380);
			this.ControlBox = false;
			this.Controls.Add(this.cmdHelp);
			this.Controls.Add(this.lvAllSets);
			this.Controls.Add(this.fraSelectedSet);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdAddSet);
			this.Controls.Add(this.cmdDeleteSet);
			this.Controls.Add(this.lblSets);
			this.Cursor = Cursors.Default;
			this.Font = new Font("Microsoft Sans Serif", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.Name = "dlgRandomizeBlocks";
			this.RightToLeft = RightToLeft.No;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;
			this.Text = "Randomize Blocks";
			this.Load += new EventHandler(this.RandomizedBlocksForm_Load);
			this.HelpRequested += new HelpEventHandler(this.RandomizedBlocksForm_HelpRequested);
			this.fraSelectedSet.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
