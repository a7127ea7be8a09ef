/*
 * Lets the user edit an exercise's attributes and the levels of one selected attribute in two
 * linked list boxes, and set an expected level ranking for the selected attributes. Initialize
 * stores the exercise, the project and the UI settings, then fills the attribute rows from
 * AttManager. From then on, every handler treats row i as AttManager item i. Each change is first
 * offered to the project as a "can" message, which may refuse it and ask for the reason to be
 * shown. Only then is it broadcast as done, after which the view patches its own rows to match.
 * Two flags shared across handlers keep list and combo changes made by code from being taken as
 * user actions, and cut, copy and paste move XML with a plain-text fallback through the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Media;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using LighthouseStudio.Core.Properties;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.Shared.CalvaVel.Verifier;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using GroupBox = BRASATEC.Desktop.WinForms.Core.GroupBox;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// A user control that must receive its data through Initialize before any button or list event
    /// runs, because every handler reads the fields that Initialize sets.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AttributesView : UserControl
    {
        #region Private Properties

        /// <summary>
        /// True only while RefreshRank writes the ranking combo. The combo's change handler then
        /// returns at once instead of broadcasting a ranking the code chose.
        /// </summary>
        private bool _refreshingRank;
        /// <summary>
        /// True while a move or a delete rewrites the attribute rows. The selection handler returns
        /// early while it is set, and the caller refreshes once after clearing it, if a refresh is
        /// needed at all.
        /// </summary>
        private bool _manualUpdate;
        /// <summary>
        /// The exercise being edited. Its AttManager is the model behind both lists: attribute rows
        /// match its items by index, and level rows match the levels of the one selected attribute.
        /// </summary>
        private IExercise _exercise;
        /// <summary>
        /// Receives every can/done message pair. It also supplies the project file path used when
        /// copying, and the exercise lookup passed to the conditional relationships dialog.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Supplies the help ids that the text editor dialog gets for attribute and level edits.
        /// </summary>
        private IAttributesUIConfiguration _attributesUIConfiguration;
        /// <summary>
        /// May be null. Initialize then hides the conditional relationships button, so that dialog
        /// cannot be opened from this view.
        /// </summary>
        private IConditionalRelationshipsUIConfiguration _conditionalRelationshipsUIConfiguration;
        /// <summary>
        /// Handed to the prohibitions dialog as it is.
        /// </summary>
        private IProhibitionsUIConfiguration _prohibitionsUIConfiguration;

        #endregion Private Properties

        /// <summary>
        /// Only builds the controls. The lists stay empty until Initialize runs.
        /// </summary>
        public AttributesView()
        {
            InitializeComponent();
        }

        #region Public Methods

        /// <summary>
        /// Stores the references every handler uses, builds the attribute rows, and sets the
        /// initial enabled state of the level and ranking controls.
        /// </summary>
        public void Initialize(IExercise exercise, ILighthouseProject lighthouseProject, IAttributesUIConfiguration attributesUIConfiguration, IConditionalRelationshipsUIConfiguration conditionalRelationshipsUIConfiguration, IProhibitionsUIConfiguration prohibitionsUIConfiguration)
        {
            _exercise = exercise;
            _lighthouseProject = lighthouseProject;
            _attributesUIConfiguration = attributesUIConfiguration;
            _conditionalRelationshipsUIConfiguration = conditionalRelationshipsUIConfiguration;
            _prohibitionsUIConfiguration = prohibitionsUIConfiguration;

            // The list rows mirror AttManager by index, and every handler relies on row i being
            // attribute i.
            for (var index = 0; index < _exercise.AttManager.Count; index++)
            {
                // Rows are labelled with GetInternalLabelOrDisplayText, the same call used by
                // every later insert and relabel in this class, so a row's text is produced the
                // same way throughout.
                _attributesListBox.AddItem(_exercise.AttManager[index].GetInternalLabelOrDisplayText());
            }

            if (_attributesListBox.Items.Count > 0)
            {
                // Selecting the first row raises SelectedIndexChanged. The explicit refreshes
                // below also cover an empty exercise, where nothing is selected.
                _attributesListBox.SetSelected(0, true);
            }

            RefreshLevels();

            RefreshRank();

            // Only visible if used by main exercise and visible for this UI.
            _conditionalRelationshipsButton.Visible = _conditionalRelationshipsUIConfiguration != null;
        }

        #endregion Public Methods

        #region Private Methods

        #region Event Handlers

        #region Attribute Events

        /// <summary>
        /// A double-click behaves exactly like the Edit button, including its warnings when no row
        /// or more than one row is selected.
        /// </summary>
        private void AttributesListBox_DoubleClick(object sender, EventArgs e)
        {
            EditAttributeButton_Click(sender, e);
        }

        private void AttributesListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The shortcuts run only when the matching button is enabled, so keyboard and buttons
            // follow the same rules.
            if (e.Control)
            {
                if (e.KeyCode == Keys.X)
                {
                    if (_cutAttributeButton.Enabled)
                    {
                        // Each shortcut calls the click handler with this as the sender. None of
                        // those handlers read the sender, so the result matches a button click.
                        CutAttributeButton_Click(this, EventArgs.Empty);
                    }
                }
                else if (e.KeyCode == Keys.C)
                {
                    if (_copyAttributeButton.Enabled)
                    {
                        CopyAttributeButton_Click(this, EventArgs.Empty);
                    }
                }
                else if (e.KeyCode == Keys.V)
                {
                    if (_pasteAttributeButton.Enabled)
                    {
                        PasteAttributeButton_Click(this, EventArgs.Empty);
                    }
                }
            }

            // Delete is tested outside the Ctrl branch, so both Delete and Ctrl+Delete go to the
            // delete button's handler and its confirmation.
            if (e.KeyCode == Keys.Delete)
            {
                if (_deleteAttributeButton.Enabled)
                {
                    DeleteAttributeButton_Click(this, EventArgs.Empty);
                }
            }
        }

        private void AttributesListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // This handler is suppressed while moves and deletes rewrite the list. Otherwise every
            // intermediate SetSelected would rebuild the levels and rank from a half-updated list.
            if (_manualUpdate)
            {
                // Manual updating of list in progress, wait for update to complete before refreshing.
                return;
            }

            // Both refreshes follow each user selection change: the levels list shows the levels
            // of the single selected attribute, and the combo shows the ranking the selection
            // shares.
            RefreshLevels();
            RefreshRank();
        }

        private void AddAttributeButton_Click(object sender, EventArgs e)
        {
            // New items go after the last selected row, or at the end when nothing is selected.
            // For example, with rows 1 and 4 selected, the insert index is 5.
            var addIndex = _attributesListBox.Items.Count;
            if (_attributesListBox.SelectedIndices.Count > 0)
            {
                addIndex = _attributesListBox.SelectedIndices[_attributesListBox.SelectedIndices.Count - 1] + 1;
            }

            // The attribute object is created before the dialog, so the project vets the same
            // instance in the "can" message that is later broadcast as added.
            var attribute = new LhsConjointAttribute();

            // The project is asked before anything changes. The new attribute is only broadcast as
            // added after the dialog is confirmed, so a cancel leaves the model and list
            // untouched.
            var result = _lighthouseProject.BroadcastMessage(new AttributesCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                InsertIndex = addIndex,
                Attributes = new[] { attribute }
            });

            // A refusal stops the add before the editor opens. When ReportError is false, the
            // refusal is silent.
            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            var displayTextEditor = new DisplayTextEditorForm();
            // The editor starts blank, and showEnterTwiceHint is true for adds but false for
            // edits.
            displayTextEditor.Initialize(_lighthouseProject, allowHtml: true, showEnterTwiceHint: true, itemTypeText: "Attribute", helpId: _attributesUIConfiguration.HelpIdEditAttribute, internalLabel: "", displayText: "");
            // The dialog is modal, so this handler waits for the user before deciding whether to
            // broadcast the add.
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditor, modal: true);
            // Only a result equal to true counts as OK. Any other result leaves the new attribute
            // unused and nothing is broadcast or inserted.
            if (dialogResult == true)
            {
                attribute.FriendlyLabel = displayTextEditor.InternalLabel;
                attribute.DisplayText = displayTextEditor.DisplayText;
                // A new attribute always starts with no expected ranking.
                attribute.APrioriRanking = AttributeRankOrder.None;

                // The added message reuses the exercise id, index and attribute array of the "can"
                // message, so the project adds exactly what it approved.
                _lighthouseProject.BroadcastMessage(new AttributesAddedEvent
                {
                    ExerciseId = _exercise.ExerciseId,
                    InsertIndex = addIndex,
                    Attributes = new[] { attribute }
                });

                // Forcing update, will refresh attribute levels too.
                _attributesListBox.SelectedIndex = -1;
                // The row goes in at the same addIndex sent in both messages, which keeps row i
                // aligned with AttManager item i.
                _attributesListBox.InsertItem(addIndex, attribute.GetInternalLabelOrDisplayText());
                // Clearing and then selecting raises the selection handler, which refreshes the
                // levels and rank. The explicit refreshes below rebuild them once more from the
                // final selection.
                _attributesListBox.SetSelected(addIndex, true);

                RefreshLevels();

                RefreshRank();
            }
        }

        private void EditAttributeButton_Click(object sender, EventArgs e)
        {
            // Edit works on one attribute only. The count is checked first because, with several
            // rows selected, SelectedIndex names just one of them.
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select an attribute to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Please select an attribute to edit
                return;
            }

            if (_attributesListBox.SelectedItems.Count > 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select only one attribute to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Please select only one attribute to edit
                return;
            }

            // With exactly one row selected, SelectedIndex is that row and indexes AttManager
            // directly.
            var attribute = _exercise.AttManager[_attributesListBox.SelectedIndex];
            var displayTextEditor = new DisplayTextEditorForm();
            // Unlike add, the editor is seeded with the attribute's current label and text, and no
            // "can" message is sent before it opens.
            displayTextEditor.Initialize(_lighthouseProject, allowHtml: true, showEnterTwiceHint: false, itemTypeText: "Attribute", helpId: _attributesUIConfiguration.HelpIdEditAttribute, internalLabel: attribute.FriendlyLabel, displayText: attribute.DisplayText);
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditor, modal: true);
            if (dialogResult == true)
            {
                // The new values are written straight into the model object. No project message is
                // sent for an edit, unlike add, delete and move.
                attribute.FriendlyLabel = displayTextEditor.InternalLabel;
                attribute.DisplayText = displayTextEditor.DisplayText;

                // Only the text of the edited row changes, so the selection and the levels list
                // stay as they are.
                _attributesListBox.SetItem(_attributesListBox.SelectedIndex, attribute.GetInternalLabelOrDisplayText());
            }
        }

        private void DeleteAttributeButton_Click(object sender, EventArgs e)
        {
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more attributes to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            var confirmationMessage = "Are you sure you want to delete the selected attribute and all of its levels?";

            if (_attributesListBox.SelectedItems.Count > 1)
            {
                // The wording switches to a count for several rows. For example, three selected
                // rows give "delete all 3 selected attributes".
                confirmationMessage = $"Are you sure you want to delete all {_attributesListBox.SelectedItems.Count} selected attributes and all of their levels?";
            }

            // Nothing is deleted unless the user answers Yes. The project can still refuse inside
            // DeleteSelectedAttributes, and its result is not needed here because no clipboard was
            // touched.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(confirmationMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
            {
                DeleteSelectedAttributes();
            }
        }

        private void CutAttributeButton_Click(object sender, EventArgs e)
        {
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The current clipboard is kept so it can be restored if the project refuses the
            // delete. A refused cut then leaves the clipboard as it was.
            var originalClipboardData = Clipboard.GetDataObject();

            // If copying fails, the cut stops before any delete, so attributes are not removed
            // without also being on the clipboard.
            if (!CopySelectedAttributes())
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The clipboard is restored only when the project refuses the delete. A successful
            // delete leaves the copied attributes on the clipboard.
            if (!DeleteSelectedAttributes())
            {
                // Deletion failed, reset the clipboard data back to what it was.
                Clipboard.SetDataObject(originalClipboardData);
            }
        }

        private void CopyAttributeButton_Click(object sender, EventArgs e)
        {
            if (_attributesListBox.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Copy only fills the clipboard, and the model and the list do not change. A beep is
            // the only signal when nothing is selected or the clipboard could not be set.
            if (!CopySelectedAttributes())
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        private void PasteAttributeButton_Click(object sender, EventArgs e)
        {
            // Unlike the copy helpers, which pass the project file path, this reading helper is
            // created with null. GetClipboardData fills its Xml and Text properties from the
            // current clipboard.
            var clipboardData = new SawtoothClipboardData(null);
            clipboardData.GetClipboardData();

            var attributesList = new List<LhsConjointAttribute>();
            if (clipboardData.Xml != null)
            {
                #region Recreate pasted attributes from clipboard xml

                // Descendants finds attribute elements at any depth under the root, so nested ones
                // are found as well as direct children.
                foreach (var attributeElement in clipboardData.Xml.Descendants("attribute"))
                {
                    var attribute = new LhsConjointAttribute();
                    attribute.SetElement(attributeElement);
                    attributesList.Add(attribute);
                }

                // XML without attribute elements may hold exactly one list container. Only its
                // predefined lists become attributes, with one level per list item.
                if (attributesList.Count == 0)
                {
                    // No attributes, see if a list was pasted.
                    var clipList = new ListManager();
                    // Elements looks only at direct children of the root, unlike the Descendants
                    // search above.
                    var elements = clipboardData.Xml.Elements(clipList.ElementName);
                    // Anything other than a single list element is ignored, which leaves the paste
                    // to the text fallback.
                    if (elements.Count() == 1)
                    {
                        clipList.SetElement(elements.First());

                        // Loop through each list and add it as an attribute, any background lists are ignored.
                        for (var index = 0; index < clipList.Count; index++)
                        {
                            // Lists of any other type are skipped, so a pasted container may yield
                            // fewer attributes than it holds lists, or none at all.
                            if (clipList[index].ListType == QListType.Predefined)
                            {
                                // A predefined list from List Editor, lists are displayed as an attribute with two columns when loaded into Design View.
                                var listFromClipboard = clipList[index] as PredefinedList;
                                // The list name becomes the attribute's display text. Each list
                                // item's display text and label are copied into a new level, in
                                // list order.
                                var newAttribute = new LhsConjointAttribute { DisplayText = listFromClipboard.Name };

                                for (var itemIndex = 0; itemIndex < listFromClipboard.Count; itemIndex++)
                                {
                                    var _nextLevel = new LhsConjointLevel
                                    {
                                        DisplayText = listFromClipboard[itemIndex].DisplayText,
                                        FriendlyLabel = listFromClipboard[itemIndex].FriendlyLabel
                                    };

                                    newAttribute.Add(_nextLevel);
                                }

                                attributesList.Add(newAttribute);
                            }
                        }
                    }
                }

                #endregion
            }

            // Plain text is tried only when no XML items were found. It is read as separate lines,
            // one new item per line.
            if (attributesList.Count == 0 && clipboardData.Text != "")
            {
                #region Try to recreate attributes as separate lines of text

                attributesList.AddRange(clipboardData.TextAsIFriendlyDisplayables<LhsConjointAttribute>());

                #endregion
            }

            // An empty clipboard or an unrecognised format only beeps, and no project message is
            // sent.
            if (attributesList.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Same rule as Add: after the last selected row, or else at the end. With 5 rows and
            // rows 0 and 2 selected, pasting two attributes puts them at rows 3 and 4.
            var pasteIndex = _attributesListBox.Items.Count;
            if (_attributesListBox.SelectedIndices.Count > 0)
            {
                pasteIndex = _attributesListBox.SelectedIndices[_attributesListBox.SelectedIndices.Count - 1] + 1;
            }

            // The whole batch is offered and added in one message pair, so the project accepts or
            // refuses all the pasted attributes together.
            var result = _lighthouseProject.BroadcastMessage(new AttributesCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                InsertIndex = pasteIndex,
                Attributes = attributesList
            });

            // A refused paste leaves the model, the rows and the clipboard unchanged.
            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            // The same list object goes into both messages, so the project adds the attributes it
            // approved, in clipboard order.
            _lighthouseProject.BroadcastMessage(new AttributesAddedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                InsertIndex = pasteIndex,
                Attributes = attributesList
            });

            // Forcing update, will refresh attribute levels too.
            _attributesListBox.SelectedIndex = -1;
            // Clearing first and then selecting each inserted row leaves only the pasted rows
            // selected. Each selection raises the handler, so when two or more rows are pasted,
            // the levels list ends empty and disabled while the ranking combo stays enabled.
            for (var index = 0; index < attributesList.Count; index++)
            {
                _attributesListBox.InsertItem(pasteIndex + index, attributesList[index].GetInternalLabelOrDisplayText());
                _attributesListBox.SetSelected(pasteIndex + index, true);
            }
        }

        private void MoveAttributeUpButton_Click(object sender, EventArgs e)
        {
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The first row being selected blocks the whole move, because that block cannot shift
            // up.
            if (_attributesListBox.GetSelected(0))
            {
                // Can't move up.
                SystemSounds.Beep.Play();
                return;
            }

            // Indices are collected in ascending order, and this one list is sent in both the
            // "can" and the "moved" message.
            var selected = new List<int>();
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            var result = _lighthouseProject.BroadcastMessage(new AttributesCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Up
            });

            // A refused move leaves the rows and the selection untouched.
            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            // The moved message goes out before the rows are rewritten, because the relabel loop
            // reads the new order back from AttManager.
            _lighthouseProject.BroadcastMessage(new AttributesMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Up
            });

            // Manually update item list.
            _manualUpdate = true;
            // The loop runs top-down so that a contiguous block moves correctly. With rows 2 and 3
            // selected, row 2 selects 1 and clears 2, then row 3 selects 2 and clears 3, leaving
            // rows 1 and 2 selected. Each row is relabelled from AttManager, which already holds
            // the moved order.
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                // Start at top and work way down.
                if (_attributesListBox.GetSelected(index))
                {
                    // Found a selected item, move it up.
                    _attributesListBox.SetItem(index - 1, _exercise.AttManager[(index - 1)].GetInternalLabelOrDisplayText());
                    // The selection travels with the item, so the same attributes stay selected
                    // after the move and another click moves them again.
                    _attributesListBox.SetSelected(index - 1, true);
                    _attributesListBox.SetItem(index, _exercise.AttManager[index].GetInternalLabelOrDisplayText());
                    _attributesListBox.SetSelected(index, false);
                }
            }
            // The flag is cleared without a refresh, because the same attributes are still
            // selected and the levels and rank already shown still apply to them.
            _manualUpdate = false;
        }

        private void MoveAttributeDownButton_Click(object sender, EventArgs e)
        {
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The last row being selected blocks the whole move down.
            if (_attributesListBox.GetSelected(_attributesListBox.Items.Count - 1))
            {
                // Can't move down.
                SystemSounds.Beep.Play();
                return;
            }

            var selected = new List<int>();
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            var result = _lighthouseProject.BroadcastMessage(new AttributesCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Down
            });

            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            // Sent before the rows are rewritten, for the same reason as the move up.
            _lighthouseProject.BroadcastMessage(new AttributesMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Down
            });

            // Manually update item list.
            _manualUpdate = true;
            // The loop runs bottom-up for the same reason as moving up. With rows 2 and 3
            // selected, row 3 moves to 4 first, then row 2 moves to 3.
            for (var index = _attributesListBox.Items.Count - 1; index >= 0; index--)
            {
                // Start at bottom and work way up.
                if (_attributesListBox.GetSelected(index))
                {
                    // Found a selected item, move it down.
                    _attributesListBox.SetItem(index + 1, _exercise.AttManager[(index + 1)].GetInternalLabelOrDisplayText());
                    // Each selected row hands its selection to the row below, so the moved
                    // attributes stay selected.
                    _attributesListBox.SetSelected(index + 1, true);
                    _attributesListBox.SetItem(index, _exercise.AttManager[index].GetInternalLabelOrDisplayText());
                    _attributesListBox.SetSelected(index, false);
                }
            }
            // As with the move up, no refresh follows, because the selection still covers the same
            // attributes.
            _manualUpdate = false;
        }

        private void LevelRankingComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_refreshingRank)
            {
                // This is a manual refresh, the index changes are from code and not the user.
                return;
            }

            // The combo index is converted to the rank enum. Items are ordered none, worst to
            // best, best to worst.
            var selectedIndex = _levelRankingComboBox.SelectedIndex.LegacyIndexToAttributeRankOrder();

            // Get currently selected attributes.
            var attributeIndexes = new List<int>();
            // Only selected attributes whose ranking differs from the choice are collected. For
            // example, with two attributes selected where only the second has a different ranking,
            // only the second index is sent.
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    // Found a selected item, add index, but only if a different setting was selected and is not already set.
                    if (_exercise.AttManager[index].APrioriRanking != selectedIndex)
                    {
                        attributeIndexes.Add(index);
                    }
                }
            }

            // Nothing is sent when every selected attribute already has the chosen ranking.
            if (attributeIndexes.Any())
            {
                // Only change if new rank is different and this level is not empty.
                var result = _lighthouseProject.BroadcastMessage(new AttributeRankOrdersCanChangeEvent
                {
                    ExerciseId = _exercise.ExerciseId,
                    RankOrder = selectedIndex,
                    SelectedAttributes = attributeIndexes
                });

                // On success, the view writes the new ranking into AttManager itself before
                // broadcasting, unlike adds and moves, where the view only broadcasts the change.
                if (result.Success)
                {
                    // Update attribute ranking for each selected level.
                    foreach (var attributeIndex in attributeIndexes)
                    {
                        _exercise.AttManager[attributeIndex].APrioriRanking = selectedIndex;
                    }

                    // The changed message lists only the attributes that actually changed, not the
                    // whole selection.
                    _lighthouseProject.BroadcastMessage(new AttributeRankOrdersChangedEvent
                    {
                        ExerciseId = _exercise.ExerciseId,
                        RankOrder = selectedIndex,
                        SelectedAttributes = attributeIndexes
                    });
                }
                else
                {
                    // When the change is refused, the combo is reset to the current common ranking
                    // of the selection.
                    RefreshRank();
                }
            }
        }

        #endregion Attribute Events

        #region Level Events

        private void LevelsListBox_DoubleClick(object sender, EventArgs e)
        {
            // A double-click behaves like the level Edit button, including its selection warnings.
            EditLevelButton_Click(sender, e);
        }

        private void LevelsListBox_KeyDown(object sender, KeyEventArgs e)
        {
            // The shortcuts run only when the matching button is enabled. RefreshLevels disables
            // them unless exactly one attribute is selected.
            if (e.Control)
            {
                if (e.KeyCode == Keys.X)
                {
                    if (_cutLevelButton.Enabled)
                    {
                        CutLevelButton_Click(this, EventArgs.Empty);
                    }
                }
                else if (e.KeyCode == Keys.C)
                {
                    if (_copyLevelButton.Enabled)
                    {
                        CopyLevelButton_Click(this, EventArgs.Empty);
                    }
                }
                else if (e.KeyCode == Keys.V)
                {
                    if (_pasteLevelButton.Enabled)
                    {
                        PasteLevelButton_Click(this, EventArgs.Empty);
                    }
                }
            }

            // As for attributes, Delete is tested outside the Ctrl branch, so Ctrl+Delete also
            // reaches the delete handler.
            if (e.KeyCode == Keys.Delete)
            {
                if (_deleteLevelButton.Enabled)
                {
                    DeleteLevelButton_Click(this, EventArgs.Empty);
                }
            }
        }

        private void AddLevelButton_Click(object sender, EventArgs e)
        {
            var attributeIndex = _attributesListBox.SelectedIndex;
            // Levels need exactly one target attribute, and SelectedIndex is -1 when nothing is
            // selected.
            if (attributeIndex < 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select an attribute to add a new level to.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Please select an attribute to add a new level to.
                return;
            }

            // Same rule as for attributes, but the position is counted within the selected
            // attribute's levels. With 3 levels and level 0 selected, the new level goes to
            // position 1.
            var addIndex = _levelsListBox.Items.Count;
            if (_levelsListBox.SelectedIndices.Count > 0)
            {
                addIndex = _levelsListBox.SelectedIndices[_levelsListBox.SelectedIndices.Count - 1] + 1;
            }

            var level = new LhsConjointLevel();

            // AttributeIndex names the attribute whose levels change, and InsertIndex is a
            // position among that attribute's levels.
            var result = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                InsertIndex = addIndex,
                Levels = new[] { level }
            });

            // A refusal stops the add before the editor opens, and is silent unless ReportError is
            // set.
            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            var displayTextEditor = new DisplayTextEditorForm();
            // The same editor as for attributes, started blank, with the level help id and the
            // item type text for levels.
            displayTextEditor.Initialize(_lighthouseProject, allowHtml: true, showEnterTwiceHint: true, itemTypeText: "Level", helpId: _attributesUIConfiguration.HelpIdEditLevel, internalLabel: "", displayText: "");
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditor, modal: true);
            if (dialogResult == true)
            {
                level.FriendlyLabel = displayTextEditor.InternalLabel;
                level.DisplayText = displayTextEditor.DisplayText;

                // Broadcast only after OK, with the same indices and level array as the "can"
                // message.
                _lighthouseProject.BroadcastMessage(new AttributeLevelsAddedEvent
                {
                    ExerciseId = _exercise.ExerciseId,
                    AttributeIndex = attributeIndex,
                    InsertIndex = addIndex,
                    Levels = new[] { level }
                });

                // Forcing update, will refresh attribute levels too.
                _levelsListBox.SelectedIndex = -1;
                _levelsListBox.InsertItem(addIndex, level.GetInternalLabelOrDisplayText());
                // The levels list has no selection handler wired, so selecting the new row only
                // highlights it and triggers no refresh.
                _levelsListBox.SetSelected(addIndex, true);
            }
        }

        private void EditLevelButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select a level to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Please select a level to edit.
                return;
            }

            if (_levelsListBox.SelectedItems.Count > 1)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select only one level to edit.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Please select only one level to edit.
                return;
            }

            // RefreshLevels enables the levels list only when exactly one attribute is selected,
            // so this index names that attribute.
            var attributeIndex = _attributesListBox.SelectedIndex;
            var levelIndex = _levelsListBox.SelectedIndex;
            // Levels are addressed as AttManager[attribute][level], with the level index equal to
            // the row in the levels list.
            var level = _exercise.AttManager[attributeIndex][levelIndex];
            var displayTextEditor = new DisplayTextEditorForm();
            displayTextEditor.Initialize(_lighthouseProject, allowHtml: true, showEnterTwiceHint: false, itemTypeText: "Level", helpId: _attributesUIConfiguration.HelpIdEditLevel, internalLabel: level.FriendlyLabel, displayText: level.DisplayText);
            var dialogResult = LighthouseApplicationSingleton.Instance.DialogService.Show(displayTextEditor, modal: true);
            if (dialogResult == true)
            {
                // As for attributes, the edit goes straight into the level object and no project
                // message is sent.
                level.FriendlyLabel = displayTextEditor.InternalLabel;
                level.DisplayText = displayTextEditor.DisplayText;

                _levelsListBox.SetItem(levelIndex, level.GetInternalLabelOrDisplayText());
            }
        }

        private void DeleteLevelButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count == 0)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Please select one or more levels to delete.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                return;
            }

            var confirmationMessage = "Are you sure you want to delete the selected level?";

            if (_levelsListBox.SelectedItems.Count > 1)
            {
                confirmationMessage = $"Are you sure you want to delete all {_levelsListBox.SelectedItems.Count} selected levels?";
            }

            // Nothing is deleted unless the user answers Yes. A refusal inside
            // DeleteSelectedLevels leaves the rows as they were.
            if (LighthouseApplicationSingleton.Instance.DialogService.Present(confirmationMessage, "Lighthouse Studio", UserInteractionOption.YesNo, UserInteractionIcon.Question) == UserInteractionResult.Yes)
            {
                DeleteSelectedLevels();
            }
        }

        private void CutLevelButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The current clipboard is kept so it can be put back if the delete is refused.
            var originalClipboardData = Clipboard.GetDataObject();

            // If the copy fails, the cut stops before deleting, so no level is removed without
            // being on the clipboard.
            if (!CopySelectedLevels())
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The original clipboard comes back only when the project refuses the delete.
            if (!DeleteSelectedLevels())
            {
                // Deletion failed, reset the clipboard data back to what it was.
                Clipboard.SetDataObject(originalClipboardData);
            }
        }

        private void CopyLevelButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // Copy leaves the model and the rows unchanged and signals failure only with a beep.
            if (!CopySelectedLevels())
            {
                SystemSounds.Beep.Play();
                return;
            }
        }

        private void PasteLevelButton_Click(object sender, EventArgs e)
        {
            var clipboardData = new SawtoothClipboardData(null);
            clipboardData.GetClipboardData();

            var levelsList = new List<LhsConjointLevel>();
            if (clipboardData.Xml != null)
            {
                #region Recreate pasted levels from clipboard xml

                // Only level elements are read. Unlike attribute paste, there is no list-container
                // fallback, only the plain-text one below.
                foreach (var levelElement in clipboardData.Xml.Descendants("level"))
                {
                    var level = new LhsConjointLevel();
                    level.SetElement(levelElement);
                    levelsList.Add(level);
                }

                #endregion
            }

            // The text form is used only when the XML held no level elements, with one new level
            // per line.
            if (levelsList.Count == 0 && clipboardData.Text != "")
            {
                #region Try to recreate levels as separate lines of text

                levelsList.AddRange(clipboardData.TextAsIFriendlyDisplayables<LhsConjointLevel>());

                #endregion
            }

            // An empty clipboard or an unrecognised format only beeps, and no project message is
            // sent.
            if (levelsList.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The target is the selected attribute. RefreshLevels disables the paste button and
            // its shortcut unless exactly one attribute is selected.
            var attributeIndex = _attributesListBox.SelectedIndex;
            var pasteIndex = _levelsListBox.Items.Count;
            if (_levelsListBox.SelectedIndices.Count > 0)
            {
                pasteIndex = _levelsListBox.SelectedIndices[_levelsListBox.SelectedIndices.Count - 1] + 1;
            }

            // The whole batch of levels is accepted or refused by the project as one.
            var result = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanAddEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                InsertIndex = pasteIndex,
                Levels = levelsList
            });

            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            // The added message carries the same attribute index, insert index and level list that
            // were approved.
            _lighthouseProject.BroadcastMessage(new AttributeLevelsAddedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                InsertIndex = pasteIndex,
                Levels = levelsList
            });

            // Forcing update, will refresh attribute levels too.
            _levelsListBox.SelectedIndex = -1;
            // Clearing and then selecting each inserted row leaves only the pasted levels
            // selected. With levels 0 to 2 and level 1 selected, two pasted levels land at rows 2
            // and 3.
            for (var index = 0; index < levelsList.Count; index++)
            {
                _levelsListBox.InsertItem(pasteIndex + index, levelsList[index].GetInternalLabelOrDisplayText());
                _levelsListBox.SetSelected(pasteIndex + index, true);
            }
        }

        private void MoveLevelUpButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The first level being selected blocks the move up.
            if (_levelsListBox.GetSelected(0))
            {
                // Can't move up.
                SystemSounds.Beep.Play();
                return;
            }

            var selected = new List<int>();
            for (var index = 0; index < _levelsListBox.Items.Count; index++)
            {
                if (_levelsListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            // Read after the level checks. Every level message and relabel below uses it to
            // address the levels of that one attribute.
            var attributeIndex = _attributesListBox.SelectedIndex;

            // The project sees the ascending list of selected level rows and may refuse the move.
            var result = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Up
            });

            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            // Sent before the rows are rewritten, because the relabel loop reads the moved order
            // back from the attribute's levels.
            _lighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Up
            });

            // Manually update item list.
            for (var index = 0; index < _levelsListBox.Items.Count; index++)
            {
                // Start at top and work way down.
                if (_levelsListBox.GetSelected(index))
                {
                    // Found a selected item, move it up.
                    _levelsListBox.SetItem(index - 1, _exercise.AttManager[attributeIndex][(index - 1)].GetInternalLabelOrDisplayText());
                    // No _manualUpdate guard is needed here, because the levels list has no
                    // selection handler. Walking top-down keeps a block together: levels 1 and 2
                    // become 0 and 1.
                    _levelsListBox.SetSelected(index - 1, true);
                    _levelsListBox.SetItem(index, _exercise.AttManager[attributeIndex][index].GetInternalLabelOrDisplayText());
                    _levelsListBox.SetSelected(index, false);
                }
            }
        }

        private void MoveLevelDownButton_Click(object sender, EventArgs e)
        {
            if (_levelsListBox.SelectedItems.Count < 1)
            {
                SystemSounds.Beep.Play();
                return;
            }

            // The last level being selected blocks the move down.
            if (_levelsListBox.GetSelected(_levelsListBox.Items.Count - 1))
            {
                // Can't move down.
                SystemSounds.Beep.Play();
                return;
            }

            var selected = new List<int>();
            for (var index = 0; index < _levelsListBox.Items.Count; index++)
            {
                if (_levelsListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            // Same attribute lookup as the move up, taken after the boundary checks.
            var attributeIndex = _attributesListBox.SelectedIndex;

            var result = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanMoveEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Down
            });

            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }

                return;
            }

            _lighthouseProject.BroadcastMessage(new AttributeLevelsMovedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected,
                Direction = ZaldeVia.Interfaces.MoveDirection.Down
            });

            // Manually update item list.
            for (var index = _levelsListBox.Items.Count - 1; index >= 0; index--)
            {
                // Start at bottom and work way up.
                if (_levelsListBox.GetSelected(index))
                {
                    // Found a selected item, move it down.
                    _levelsListBox.SetItem(index + 1, _exercise.AttManager[attributeIndex][(index + 1)].GetInternalLabelOrDisplayText());
                    // Bottom-up order keeps a selected block intact. Levels 1 and 2 move to 2 and
                    // 3, with level 2 handled first so it does not overwrite level 1.
                    _levelsListBox.SetSelected(index + 1, true);
                    _levelsListBox.SetItem(index, _exercise.AttManager[attributeIndex][index].GetInternalLabelOrDisplayText());
                    _levelsListBox.SetSelected(index, false);
                }
            }
        }

        #endregion Level Events

        #region Design Events

        private void ConditionalRelationshipsButton_Click(object sender, EventArgs e)
        {
            #region Displaying attributes with fewer than two levels is not supported

            // Both dialogs need at least two attributes, each with at least two levels. The
            // message numbers attributes from 1.
            if (_exercise.AttManager.Count < 2)
            {
                // The {2} placeholder just puts the number 2 into the text, giving "a minimum of 2
                // attributes".
                LighthouseApplicationSingleton.Instance.DialogService.Present("Conditional Relationships cannot be edited at this time.  " +
                                           $"The exercise needs a minimum of {2} attributes.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Conditional Relationships cannot be edited...The exercise needs...
                return;
            }

            // Attributes are checked in order, and only the first one with fewer than two levels
            // is reported. AttManager item 2 is shown as Attribute 3.
            for (var index = 0; index < _exercise.AttManager.Count; index++)
            {
                if (_exercise.AttManager[index].Count < 2)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Conditional Relationships cannot be edited at this time.  " +
                                               $"Attributes need a minimum of {2} levels.  Attribute {index + 1} has too few levels.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Conditional Relationships cannot be edited....needs a minimum of...has too few levels.
                    return;
                }
            }
            #endregion

            // The form gets the exercise looked up by id through the project, together with a
            // clone of the attributes to edit.
            var ulf = new ConditionalRelationshipsForm();
            // The dialog edits a clone. Only its CondRelManager is copied back on OK, so
            // cancelling discards every edit.
            ulf.Initialize(_lighthouseProject, _lighthouseProject.CvaManager.ExerciseById(_exercise.ExerciseId), _exercise.AttManager.Clone(), _conditionalRelationshipsUIConfiguration);
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(ulf, modal: true);

            if (result == true)
            {
                // Only the relationship manager is replaced, and the attributes themselves are not
                // copied back.
                _exercise.AttManager.CondRelManager = ulf.AttributeManager.CondRelManager;
            }
        }

        private void ProhibitionsButton_Click(object sender, EventArgs e)
        {
            #region Displaying attributes with fewer than two levels is not supported

            // Same checks and messages as for conditional relationships: at least two attributes,
            // each with at least two levels.
            if (_exercise.AttManager.Count < 2)
            {
                LighthouseApplicationSingleton.Instance.DialogService.Present("Prohibitions cannot be edited at this time.  " +
                                               $"The exercise needs a minimum of {2} attributes.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Prohibitions cannot be edited...The exercise needs...
                return;
            }

            for (var index = 0; index < _exercise.AttManager.Count; index++)
            {
                if (_exercise.AttManager[index].Count < 2)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Prohibitions cannot be edited at this time.  " +
                                                   $"Attributes need a minimum of {2} levels.  Attribute {index + 1} has too few levels.", "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning); //Prohibitions cannot be edited....needs a minimum of...has too few levels.
                    return;
                }
            }
            #endregion

            var pf = new ProhibitionsForm();
            // The dialog works on a clone. On OK, both the prohibitions and every attribute are
            // copied back, because the dialog may have changed the attributes themselves.
            pf.Initialize(_lighthouseProject, _exercise.AttManager.Clone(), _prohibitionsUIConfiguration);
            // The dialog is modal, and its edits stay in the clone until it returns true.
            var result = LighthouseApplicationSingleton.Instance.DialogService.Show(pf, modal: true);
            if (result == true)
            {
                // The prohibition manager is copied back first, and then each attribute in turn.
                _exercise.AttManager.ProhibitionManager = pf.AttributeManager.ProhibitionManager;
                for (var index = 0; index < _exercise.AttManager.Count; index++)
                {
                    // Attributes are replaced index by index, so the clone must keep the same
                    // count and order.
                    _exercise.AttManager[index] = pf.AttributeManager[index];
                }
            }
        }

        #endregion Design Events

        #endregion Event Handlers

        #region Helpers

        /// <summary>
        /// This puts each selected attribute on the clipboard in two forms: as XML and as display
        /// texts joined by CRLF. For example, "Price" and "Size" become "Price\r\nSize". It returns
        /// the result of SetClipboardData. The wait cursor is restored afterwards.
        /// </summary>
        private bool CopySelectedAttributes()
        {
            // The cursor is saved and restored around the work, so the wait cursor shows only
            // while the clipboard is being filled.
            var crsCurrentCursorState = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // Both forms are filled together in row order, so the XML and the text list the
            // selected attributes in the same order.
            var clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    clipboardData.Xml.Add(_exercise.AttManager[index].GetElement());

                    // The CRLF is added only between entries, so a single attribute gives its text
                    // alone with no trailing line break.
                    if (clipboardData.Text != "")
                    {
                        clipboardData.Text += "\r\n";
                    }
                    // The text form uses DisplayText, not the row label, so a pasted line
                    // recreates an item from its display text.
                    clipboardData.Text += _exercise.AttManager[index].DisplayText;
                }
            }

            // The result of setting the clipboard is passed back, so a cut can stop before
            // deleting when it fails.
            var result = clipboardData.SetClipboardData(null);

            Cursor.Current = crsCurrentCursorState;

            return result;
        }

        /// <summary>
        /// This puts each selected level of the single selected attribute on the clipboard, as XML
        /// and as CRLF-separated display text. It returns whether the clipboard was set.
        /// </summary>
        private bool CopySelectedLevels()
        {
            var crsCurrentCursorState = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // This relies on exactly one attribute being selected, which the enabled state of the
            // level buttons ensures.
            var attributeIndex = _attributesListBox.SelectedIndex;
            var clipboardData = new SawtoothClipboardData(_lighthouseProject.ProjectFilePath);
            for (var index = 0; index <= _levelsListBox.Items.Count - 1; index++)
            {
                if (_levelsListBox.GetSelected(index))
                {
                    clipboardData.Xml.Add(_exercise.AttManager[attributeIndex][index].GetElement());

                    if (clipboardData.Text != "")
                    {
                        clipboardData.Text += "\r\n";
                    }
                    // As for attributes, the text form joins the levels' display texts, not their
                    // row labels.
                    clipboardData.Text += _exercise.AttManager[attributeIndex][index].DisplayText;
                }
            }

            var result = clipboardData.SetClipboardData(null);

            Cursor.Current = crsCurrentCursorState;

            return result;
        }

        /// <summary>
        /// This asks the project to delete the selected attributes and returns false if it refuses,
        /// reporting the reason only when asked to. On success, it removes the rows and then
        /// rebuilds the levels and rank once.
        /// </summary>
        private bool DeleteSelectedAttributes()
        {
            // Indices are gathered before any message, so both the can-delete and the deleted
            // message carry the same ascending list.
            var selected = new List<int>();
            for (var index = 0; index < _attributesListBox.Items.Count; index++)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            var result = _lighthouseProject.BroadcastMessage(new AttributesCanDeleteEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected
            });

            // A refusal returns false before any row is touched, which lets a cut put the old
            // clipboard back.
            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
                return false;
            }

            // The view removes the rows only after this message and then expects AttManager to
            // have lost the same indices, so that row i still matches item i.
            _lighthouseProject.BroadcastMessage(new AttributesDeletedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                Attributes = selected
            });

            // Manually update item list.
            _manualUpdate = true;

            // Items are removed from the end so the indices still to be checked do not shift under
            // the loop.
            for (var index = _attributesListBox.Items.Count - 1; index >= 0; index--)
            {
                if (_attributesListBox.GetSelected(index))
                {
                    // The guard set above keeps each removal from rebuilding the levels and rank
                    // halfway through.
                    _attributesListBox.RemoveItem(index);
                }
            }
            _manualUpdate = false;

            // One refresh runs after all removals, rather than one per row.
            RefreshLevels();
            RefreshRank();

            return true;
        }

        /// <summary>
        /// This asks the project to delete the selected levels of the selected attribute. It
        /// returns false when refused, which lets a cut restore the clipboard.
        /// </summary>
        private bool DeleteSelectedLevels()
        {
            var attributeIndex = _attributesListBox.SelectedIndex;
            var selected = new List<int>();
            for (var index = 0; index < _levelsListBox.Items.Count; index++)
            {
                if (_levelsListBox.GetSelected(index))
                {
                    selected.Add(index);
                }
            }

            // The project sees the selected attribute and the ascending list of level rows, and
            // may refuse.
            var result = _lighthouseProject.BroadcastMessage(new AttributeLevelsCanDeleteEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected
            });

            if (!result.Success)
            {
                if (result.ReportError)
                {
                    // Report the error.
                    LighthouseApplicationSingleton.Instance.DialogService.Present(result.Message, "Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Warning);
                }
                return false;
            }

            // Broadcast with the same attribute index and level list as the request.
            _lighthouseProject.BroadcastMessage(new AttributeLevelsDeletedEvent
            {
                ExerciseId = _exercise.ExerciseId,
                AttributeIndex = attributeIndex,
                Levels = selected
            });

            // Items are removed from the end so the remaining indices stay valid while the loop
            // runs.
            for (var index = _levelsListBox.Items.Count - 1; index >= 0; index--)
            {
                // No guard flag is needed here, because the levels list has no selection handler.
                if (_levelsListBox.GetSelected(index))
                {
                    _levelsListBox.RemoveItem(index);
                }
            }

            // No refresh is called, because removing levels leaves the attribute selection and its
            // ranking as they were.
            return true;
        }

        /// <summary>
        /// This rebuilds the levels list. The list and all level buttons are enabled only when
        /// exactly one attribute is selected. With none or several selected, the list stays empty
        /// and disabled.
        /// </summary>
        private void RefreshLevels()
        {
            // Only update levels if one attribute is selected. Finds index of this attribute, as long as only one is selected.
            var selectedAttributeIndex = -1;

            if (_attributesListBox.SelectedItems.Count == 1)
            {
                // With exactly one row selected, SelectedIndex is that row, and it is used as an
                // AttManager index.
                selectedAttributeIndex = _attributesListBox.SelectedIndex;
            }

            _levelsListBox.Items.Clear();

            // Every level control follows this one value. With zero or several attributes
            // selected, they are all disabled, which also blocks their keyboard shortcuts.
            var editable = _attributesListBox.SelectedItems.Count == 1;

            _levelsListBox.Enabled = editable;
            fraLevels.Enabled = editable;

            _addLevelButton.Enabled = editable;
            _editLevelButton.Enabled = editable;
            _deleteLevelButton.Enabled = editable;

            _cutLevelButton.Enabled = editable;
            _copyLevelButton.Enabled = editable;
            _pasteLevelButton.Enabled = editable;

            _moveLevelUpButton.Enabled = editable;
            _moveLevelDownButton.Enabled = editable;

            // An attribute with no levels leaves the list empty with nothing selected.
            if (selectedAttributeIndex > -1 && _exercise.AttManager[selectedAttributeIndex].Count > 0)
            {
                for (var index = 0; index < _exercise.AttManager[selectedAttributeIndex].Count; index++)
                {
                    _levelsListBox.AddItem(_exercise.AttManager[selectedAttributeIndex][index].GetInternalLabelOrDisplayText());
                }

                // Select the last item, this was the item (as expected) in the previous control.
                _levelsListBox.SetSelected(_exercise.AttManager[selectedAttributeIndex].Count - 1, true);
            }
        }

        /// <summary>
        /// This enables the ranking controls when any attribute is selected and shows the ranking
        /// that the selection has in common.
        /// </summary>
        private void RefreshRank()
        {
            // The combo is enabled for any non-empty selection, unlike the level controls, which
            // need exactly one attribute.
            if (_attributesListBox.SelectedItems.Count == 0)
            {
                _levelOrderLabel.Enabled = false;
                _levelRankingComboBox.Enabled = false;
            }
            else
            {
                _levelOrderLabel.Enabled = true;
                _levelRankingComboBox.Enabled = true;
            }

            var foundOtherSelected = false;
            // With nothing selected the loop does not run, and the combo is set to the entry for
            // None.
            var previousIndex = AttributeRankOrder.None;

            // The first selected attribute seeds the expected ranking, and the loop stops at the
            // first attribute whose ranking differs.
            foreach (int index in _attributesListBox.SelectedIndices)
            {
                if (foundOtherSelected)
                {
                    // Every later attribute is compared with the first one's ranking, not just
                    // with its neighbour.
                    if (previousIndex != _exercise.AttManager[index].APrioriRanking)
                    {
                        // Different from previous found selection, do not try to specify rank.
                        previousIndex = AttributeRankOrder.None;
                        break;
                    }
                }
                else
                {
                    // The first selected attribute, in ascending row order, seeds the comparison.
                    previousIndex = _exercise.AttManager[index].APrioriRanking;
                    foundOtherSelected = true;
                }
            }

            // The guard stops LevelRankingComboBox_SelectedIndexChanged from treating this
            // code-driven change as a user choice, which would broadcast rank changes for the
            // selected attributes.
            _refreshingRank = true;
            // If the selected attributes share one ranking, it is shown. If any differs, "not
            // specified" is shown. For example, rankings {Best, Best} show Best, and {Best, Worst}
            // show not specified.
            _levelRankingComboBox.SelectedIndex = previousIndex.AttributeRankOrderToLegacyIndex();
            // Cleared right away, so later picks by the user reach the change handler again.
            _refreshingRank = false;
        }

        #endregion Helpers

        #endregion Private Methods

        #region Component Designer generated code

        /// <summary>
        /// Holds components that are not child controls, here the tool tip, so that Dispose can
        /// release them.
        /// </summary>
        private IContainer components;
        private ToolTip _toolTip;
        private Button _prohibitionsButton;
        private Button _conditionalRelationshipsButton;
        /// <summary>
        /// A drop-down list with three fixed entries. Its selected index is converted to and from
        /// the ranking enum in both directions.
        /// </summary>
        private ComboBox _levelRankingComboBox;
        private Button _editAttributeButton;
        private Button _deleteAttributeButton;
        private Button _addAttributeButton;
        private Button _moveAttributeDownButton;
        private Button _moveAttributeUpButton;
        private Button _cutAttributeButton;
        private Button _copyAttributeButton;
        private Button _pasteAttributeButton;
        private GroupBox _attributesGroupBox;
        private Button _moveLevelUpButton;
        private Button _moveLevelDownButton;
        private Button _editLevelButton;
        private Button _deleteLevelButton;
        private Button _addLevelButton;
        private Button _cutLevelButton;
        private Button _copyLevelButton;
        private Button _pasteLevelButton;
        /// <summary>
        /// Disabled together with the levels list by RefreshLevels whenever the selection is not
        /// exactly one attribute.
        /// </summary>
        private GroupBox fraLevels;
        private Label _levelOrderLabel;
        /// <summary>
        /// Allows extended multi-selection, which is why the handlers scan GetSelected over every
        /// row instead of relying on SelectedIndex.
        /// </summary>
        private NumberedItemListBox _attributesListBox;
        /// <summary>
        /// Also multi-select, but only DoubleClick and KeyDown are wired, with no selection
        /// handler, so code changing its selection triggers no refresh.
        /// </summary>
        private NumberedItemListBox _levelsListBox;
        private TableLayoutPanel _mainTableLayoutPanel;
        private FlowLayoutPanel _designOptionsFlowLayoutPanel;
        private FlowLayoutPanel _aprioriFlowLayoutPanel;
        private TableLayoutPanel _attributesTableLayoutPanel;
        private FlowLayoutPanel _attributesClipboardFlowLayoutPanel;
        private FlowLayoutPanel _attributesMoveFlowLayoutPanel;
        private FlowLayoutPanel _attributesAddFlowLayoutPanel;
        private TableLayoutPanel _levelsTableLayoutPanel;
        private FlowLayoutPanel _levelsClipboardFlowLayoutPanel;
        private FlowLayoutPanel _levelsMoveFlowLayoutPanel;
        private FlowLayoutPanel _levelsAddFlowLayoutPanel;

        /// <summary>
        /// Child controls are disposed through the control tree by base.Dispose. Only the
        /// components container needs an explicit call.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the controls and lays them out in a two-column table, with attributes on the
        /// left and levels on the right and their option rows below. It wires each button and list
        /// event to the handlers above, and layout stays suspended until every property is set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _toolTip = new ToolTip(components);
            _moveLevelDownButton = new Button();
            _moveLevelUpButton = new Button();
            _cutLevelButton = new Button();
            _pasteLevelButton = new Button();
            _copyLevelButton = new Button();
            _moveAttributeDownButton = new Button();
            _moveAttributeUpButton = new Button();
            _pasteAttributeButton = new Button();
            _copyAttributeButton = new Button();
            _cutAttributeButton = new Button();
            _prohibitionsButton = new Button();
            _conditionalRelationshipsButton = new Button();
            _levelRankingComboBox = new ComboBox();
            _attributesGroupBox = new GroupBox();
            _attributesTableLayoutPanel = new TableLayoutPanel();
            _attributesListBox = new NumberedItemListBox();
            _attributesClipboardFlowLayoutPanel = new FlowLayoutPanel();
            _attributesMoveFlowLayoutPanel = new FlowLayoutPanel();
            _attributesAddFlowLayoutPanel = new FlowLayoutPanel();
            _addAttributeButton = new Button();
            _editAttributeButton = new Button();
            _deleteAttributeButton = new Button();
            fraLevels = new GroupBox();
            _levelsTableLayoutPanel = new TableLayoutPanel();
            _levelsListBox = new NumberedItemListBox();
            _levelsClipboardFlowLayoutPanel = new FlowLayoutPanel();
            _levelsMoveFlowLayoutPanel = new FlowLayoutPanel();
            _levelsAddFlowLayoutPanel = new FlowLayoutPanel();
            _addLevelButton = new Button();
            _editLevelButton = new Button();
            _deleteLevelButton = new Button();
            _levelOrderLabel = new Label();
            _mainTableLayoutPanel = new TableLayoutPanel();
            _designOptionsFlowLayoutPanel = new FlowLayoutPanel();
            _aprioriFlowLayoutPanel = new FlowLayoutPanel();
            _attributesGroupBox.SuspendLayout();
            _attributesTableLayoutPanel.SuspendLayout();
            _attributesClipboardFlowLayoutPanel.SuspendLayout();
            _attributesMoveFlowLayoutPanel.SuspendLayout();
            _attributesAddFlowLayoutPanel.SuspendLayout();
            fraLevels.SuspendLayout();
            _levelsTableLayoutPanel.SuspendLayout();
            _levelsClipboardFlowLayoutPanel.SuspendLayout();
            _levelsMoveFlowLayoutPanel.SuspendLayout();
            _levelsAddFlowLayoutPanel.SuspendLayout();
            _mainTableLayoutPanel.SuspendLayout();
            _designOptionsFlowLayoutPanel.SuspendLayout();
            _aprioriFlowLayoutPanel.SuspendLayout();
            SuspendLayout();

            _moveLevelDownButton.Image = Resources.symbol_arrow_down_24;
            _moveLevelDownButton.Location = new Point(3, 42);
            _moveLevelDownButton.Name = "_moveLevelDownButton";
            _moveLevelDownButton.Size = new Size(33, 33);
            _moveLevelDownButton.TabIndex = 1;
            _toolTip.SetToolTip(_moveLevelDownButton, "Move the selected level(s) down");
            _moveLevelDownButton.UseVisualStyleBackColor = true;
            _moveLevelDownButton.Click += MoveLevelDownButton_Click;

            _moveLevelUpButton.Image = Resources.symbol_arrow_up_24;
            _moveLevelUpButton.Location = new Point(3, 3);
            _moveLevelUpButton.Name = "_moveLevelUpButton";
            _moveLevelUpButton.Size = new Size(33, 33);
            _moveLevelUpButton.TabIndex = 0;
            _toolTip.SetToolTip(_moveLevelUpButton, "Move the selected level(s) up");
            _moveLevelUpButton.UseVisualStyleBackColor = true;
            _moveLevelUpButton.Click += MoveLevelUpButton_Click;

            _cutLevelButton.Image = Resources.clipboard_cut_24;
            _cutLevelButton.Location = new Point(3, 3);
            _cutLevelButton.Name = "_cutLevelButton";
            _cutLevelButton.Size = new Size(33, 33);
            _cutLevelButton.TabIndex = 0;
            _toolTip.SetToolTip(_cutLevelButton, "Cut the selected level(s)");
            _cutLevelButton.UseVisualStyleBackColor = true;
            _cutLevelButton.Click += CutLevelButton_Click;

            _pasteLevelButton.Image = Resources.clipboard_paste_24;
            _pasteLevelButton.Location = new Point(3, 81);
            _pasteLevelButton.Name = "_pasteLevelButton";
            _pasteLevelButton.Size = new Size(33, 33);
            _pasteLevelButton.TabIndex = 2;
            _toolTip.SetToolTip(_pasteLevelButton, "Paste level(s) from the clipboard");
            _pasteLevelButton.UseVisualStyleBackColor = true;
            _pasteLevelButton.Click += PasteLevelButton_Click;

            _copyLevelButton.Image = Resources.clipboard_copy_24;
            _copyLevelButton.Location = new Point(3, 42);
            _copyLevelButton.Name = "_copyLevelButton";
            _copyLevelButton.Size = new Size(33, 33);
            _copyLevelButton.TabIndex = 1;
            _toolTip.SetToolTip(_copyLevelButton, "Copy the selected level(s)");
            _copyLevelButton.UseVisualStyleBackColor = true;
            _copyLevelButton.Click += CopyLevelButton_Click;

            _moveAttributeDownButton.Image = Resources.symbol_arrow_down_24;
            _moveAttributeDownButton.Location = new Point(3, 42);
            _moveAttributeDownButton.Name = "_moveAttributeDownButton";
            _moveAttributeDownButton.Size = new Size(33, 33);
            _moveAttributeDownButton.TabIndex = 1;
            _toolTip.SetToolTip(_moveAttributeDownButton, "Move the selected attribute(s) down");
            _moveAttributeDownButton.UseVisualStyleBackColor = true;
            _moveAttributeDownButton.Click += MoveAttributeDownButton_Click;

            _moveAttributeUpButton.Image = Resources.symbol_arrow_up_24;
            _moveAttributeUpButton.Location = new Point(3, 3);
            _moveAttributeUpButton.Name = "_moveAttributeUpButton";
            _moveAttributeUpButton.Size = new Size(33, 33);
            _moveAttributeUpButton.TabIndex = 0;
            _toolTip.SetToolTip(_moveAttributeUpButton, "Move the selected attribute(s) up");
            _moveAttributeUpButton.UseVisualStyleBackColor = true;
            _moveAttributeUpButton.Click += MoveAttributeUpButton_Click;

            _pasteAttributeButton.Image = Resources.clipboard_paste_24;
            _pasteAttributeButton.Location = new Point(3, 81);
            _pasteAttributeButton.Name = "_pasteAttributeButton";
            _pasteAttributeButton.Size = new Size(33, 33);
            _pasteAttributeButton.TabIndex = 2;
            _toolTip.SetToolTip(_pasteAttributeButton, "Paste attribute(s) from the clipboard");
            _pasteAttributeButton.UseVisualStyleBackColor = true;
            _pasteAttributeButton.Click += PasteAttributeButton_Click;

            _copyAttributeButton.Image = Resources.clipboard_copy_24;
            _copyAttributeButton.Location = new Point(3, 42);
            _copyAttributeButton.Name = "_copyAttributeButton";
            _copyAttributeButton.Size = new Size(33, 33);
            _copyAttributeButton.TabIndex = 1;
            _toolTip.SetToolTip(_copyAttributeButton, "Copy the selected attribute(s)");
            _copyAttributeButton.UseVisualStyleBackColor = true;
            _copyAttributeButton.Click += CopyAttributeButton_Click;

            _cutAttributeButton.Image = Resources.clipboard_cut_24;
            _cutAttributeButton.Location = new Point(3, 3);
            _cutAttributeButton.Name = "_cutAttributeButton";
            _cutAttributeButton.Size = new Size(33, 33);
            _cutAttributeButton.TabIndex = 0;
            _toolTip.SetToolTip(_cutAttributeButton, "Cut the selected attribute(s)");
            _cutAttributeButton.UseVisualStyleBackColor = true;
            _cutAttributeButton.Click += CutAttributeButton_Click;

            _prohibitionsButton.Location = new Point(169, 3);
            _prohibitionsButton.Name = "_prohibitionsButton";
            _prohibitionsButton.Size = new Size(114, 25);
            _prohibitionsButton.TabIndex = 1;
            _prohibitionsButton.Text = "&Prohibitions...";
            _prohibitionsButton.UseVisualStyleBackColor = true;
            _prohibitionsButton.Click += ProhibitionsButton_Click;

            _conditionalRelationshipsButton.Location = new Point(3, 3);
            _conditionalRelationshipsButton.Name = "_conditionalRelationshipsButton";
            _conditionalRelationshipsButton.Size = new Size(160, 25);
            _conditionalRelationshipsButton.TabIndex = 0;
            _conditionalRelationshipsButton.Text = "&Conditional Relationships...";
            _conditionalRelationshipsButton.UseVisualStyleBackColor = true;
            _conditionalRelationshipsButton.Click += ConditionalRelationshipsButton_Click;

            _levelRankingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _levelRankingComboBox.Items.AddRange(new object[] { "No a priori ranking", "Worst to best ranking", "Best to worst ranking" });
            _levelRankingComboBox.Location = new Point(85, 3);
            _levelRankingComboBox.Name = "_levelRankingComboBox";
            _levelRankingComboBox.Size = new Size(140, 21);
            _levelRankingComboBox.TabIndex = 1;
            _levelRankingComboBox.SelectedIndexChanged += LevelRankingComboBox_SelectedIndexChanged;

            _attributesGroupBox.Controls.Add(_attributesTableLayoutPanel);
            _attributesGroupBox.Dock = DockStyle.Fill;
            _attributesGroupBox.Location = new Point(3, 3);
            _attributesGroupBox.Name = "_attributesGroupBox";
            _attributesGroupBox.Size = new Size(394, 557);
            _attributesGroupBox.TabIndex = 1;
            _attributesGroupBox.TabStop = false;
            _attributesGroupBox.Text = "Attributes";

            _attributesTableLayoutPanel.ColumnCount = 2;
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _attributesTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _attributesTableLayoutPanel.Controls.Add(_attributesListBox, 0, 0);
            _attributesTableLayoutPanel.Controls.Add(_attributesClipboardFlowLayoutPanel, 1, 0);
            _attributesTableLayoutPanel.Controls.Add(_attributesMoveFlowLayoutPanel, 1, 1);
            _attributesTableLayoutPanel.Controls.Add(_attributesAddFlowLayoutPanel, 0, 2);
            _attributesTableLayoutPanel.Dock = DockStyle.Fill;
            _attributesTableLayoutPanel.Location = new Point(3, 16);
            _attributesTableLayoutPanel.Name = "_attributesTableLayoutPanel";
            _attributesTableLayoutPanel.RowCount = 3;
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.RowStyles.Add(new RowStyle());
            _attributesTableLayoutPanel.Size = new Size(388, 538);
            _attributesTableLayoutPanel.TabIndex = 0;

            _attributesListBox.Dock = DockStyle.Fill;
            _attributesListBox.FormattingEnabled = true;
            _attributesListBox.IntegralHeight = false;
            _attributesListBox.Location = new Point(3, 3);
            _attributesListBox.Name = "_attributesListBox";
            _attributesTableLayoutPanel.SetRowSpan(_attributesListBox, 2);
            _attributesListBox.SelectionMode = SelectionMode.MultiExtended;
            _attributesListBox.Size = new Size(337, 495);
            _attributesListBox.TabIndex = 0;
            _attributesListBox.SelectedIndexChanged += AttributesListBox_SelectedIndexChanged;
            _attributesListBox.DoubleClick += AttributesListBox_DoubleClick;
            _attributesListBox.KeyDown += AttributesListBox_KeyDown;

            _attributesClipboardFlowLayoutPanel.AutoSize = true;
            _attributesClipboardFlowLayoutPanel.Controls.Add(_cutAttributeButton);
            _attributesClipboardFlowLayoutPanel.Controls.Add(_copyAttributeButton);
            _attributesClipboardFlowLayoutPanel.Controls.Add(_pasteAttributeButton);
            _attributesClipboardFlowLayoutPanel.Dock = DockStyle.Fill;
            _attributesClipboardFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _attributesClipboardFlowLayoutPanel.Location = new Point(346, 3);
            _attributesClipboardFlowLayoutPanel.Name = "_attributesClipboardFlowLayoutPanel";
            _attributesClipboardFlowLayoutPanel.Size = new Size(39, 411);
            _attributesClipboardFlowLayoutPanel.TabIndex = 1;

            _attributesMoveFlowLayoutPanel.AutoSize = true;
            _attributesMoveFlowLayoutPanel.Controls.Add(_moveAttributeUpButton);
            _attributesMoveFlowLayoutPanel.Controls.Add(_moveAttributeDownButton);
            _attributesMoveFlowLayoutPanel.Dock = DockStyle.Fill;
            _attributesMoveFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _attributesMoveFlowLayoutPanel.Location = new Point(346, 420);
            _attributesMoveFlowLayoutPanel.Name = "_attributesMoveFlowLayoutPanel";
            _attributesMoveFlowLayoutPanel.Size = new Size(39, 78);
            _attributesMoveFlowLayoutPanel.TabIndex = 2;

            _attributesAddFlowLayoutPanel.AutoSize = true;
            _attributesTableLayoutPanel.SetColumnSpan(_attributesAddFlowLayoutPanel, 2);
            _attributesAddFlowLayoutPanel.Controls.Add(_addAttributeButton);
            _attributesAddFlowLayoutPanel.Controls.Add(_editAttributeButton);
            _attributesAddFlowLayoutPanel.Controls.Add(_deleteAttributeButton);
            _attributesAddFlowLayoutPanel.Dock = DockStyle.Fill;
            _attributesAddFlowLayoutPanel.Location = new Point(3, 504);
            _attributesAddFlowLayoutPanel.Name = "_attributesAddFlowLayoutPanel";
            _attributesAddFlowLayoutPanel.Size = new Size(382, 31);
            _attributesAddFlowLayoutPanel.TabIndex = 2;

            _addAttributeButton.Location = new Point(3, 3);
            _addAttributeButton.Name = "_addAttributeButton";
            _addAttributeButton.Size = new Size(74, 25);
            _addAttributeButton.TabIndex = 0;
            _addAttributeButton.Text = "&Add...";
            _addAttributeButton.UseVisualStyleBackColor = true;
            _addAttributeButton.Click += AddAttributeButton_Click;

            _editAttributeButton.Location = new Point(83, 3);
            _editAttributeButton.Name = "_editAttributeButton";
            _editAttributeButton.Size = new Size(74, 25);
            _editAttributeButton.TabIndex = 1;
            _editAttributeButton.Text = "&Edit...";
            _editAttributeButton.UseVisualStyleBackColor = true;
            _editAttributeButton.Click += EditAttributeButton_Click;

            _deleteAttributeButton.Location = new Point(163, 3);
            _deleteAttributeButton.Name = "_deleteAttributeButton";
            _deleteAttributeButton.Size = new Size(74, 25);
            _deleteAttributeButton.TabIndex = 9;
            _deleteAttributeButton.Text = "De&lete...";
            _deleteAttributeButton.UseVisualStyleBackColor = true;
            _deleteAttributeButton.Click += DeleteAttributeButton_Click;

            fraLevels.Controls.Add(_levelsTableLayoutPanel);
            fraLevels.Dock = DockStyle.Fill;
            fraLevels.Location = new Point(403, 3);
            fraLevels.Name = "fraLevels";
            fraLevels.Size = new Size(394, 557);
            fraLevels.TabIndex = 2;
            fraLevels.TabStop = false;
            fraLevels.Text = "Levels";

            _levelsTableLayoutPanel.ColumnCount = 2;
            _levelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _levelsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _levelsTableLayoutPanel.Controls.Add(_levelsListBox, 0, 0);
            _levelsTableLayoutPanel.Controls.Add(_levelsClipboardFlowLayoutPanel, 1, 0);
            _levelsTableLayoutPanel.Controls.Add(_levelsMoveFlowLayoutPanel, 1, 1);
            _levelsTableLayoutPanel.Controls.Add(_levelsAddFlowLayoutPanel, 0, 2);
            _levelsTableLayoutPanel.Dock = DockStyle.Fill;
            _levelsTableLayoutPanel.Location = new Point(3, 16);
            _levelsTableLayoutPanel.Name = "_levelsTableLayoutPanel";
            _levelsTableLayoutPanel.RowCount = 3;
            _levelsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _levelsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _levelsTableLayoutPanel.RowStyles.Add(new RowStyle());
            _levelsTableLayoutPanel.Size = new Size(388, 538);
            _levelsTableLayoutPanel.TabIndex = 10;

            _levelsListBox.Dock = DockStyle.Fill;
            _levelsListBox.FormattingEnabled = true;
            _levelsListBox.IntegralHeight = false;
            _levelsListBox.Location = new Point(3, 3);
            _levelsListBox.Name = "_levelsListBox";
            _levelsTableLayoutPanel.SetRowSpan(_levelsListBox, 2);
            _levelsListBox.SelectionMode = SelectionMode.MultiExtended;
            _levelsListBox.Size = new Size(337, 495);
            _levelsListBox.TabIndex = 0;
            _levelsListBox.DoubleClick += LevelsListBox_DoubleClick;
            _levelsListBox.KeyDown += LevelsListBox_KeyDown;

            _levelsClipboardFlowLayoutPanel.AutoSize = true;
            _levelsClipboardFlowLayoutPanel.Controls.Add(_cutLevelButton);
            _levelsClipboardFlowLayoutPanel.Controls.Add(_copyLevelButton);
            _levelsClipboardFlowLayoutPanel.Controls.Add(_pasteLevelButton);
            _levelsClipboardFlowLayoutPanel.Dock = DockStyle.Fill;
            _levelsClipboardFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _levelsClipboardFlowLayoutPanel.Location = new Point(346, 3);
            _levelsClipboardFlowLayoutPanel.Name = "_levelsClipboardFlowLayoutPanel";
            _levelsClipboardFlowLayoutPanel.Size = new Size(39, 411);
            _levelsClipboardFlowLayoutPanel.TabIndex = 1;

            _levelsMoveFlowLayoutPanel.AutoSize = true;
            _levelsMoveFlowLayoutPanel.Controls.Add(_moveLevelUpButton);
            _levelsMoveFlowLayoutPanel.Controls.Add(_moveLevelDownButton);
            _levelsMoveFlowLayoutPanel.Dock = DockStyle.Fill;
            _levelsMoveFlowLayoutPanel.FlowDirection = FlowDirection.TopDown;
            _levelsMoveFlowLayoutPanel.Location = new Point(346, 420);
            _levelsMoveFlowLayoutPanel.Name = "_levelsMoveFlowLayoutPanel";
            _levelsMoveFlowLayoutPanel.Size = new Size(39, 78);
            _levelsMoveFlowLayoutPanel.TabIndex = 2;

            _levelsAddFlowLayoutPanel.AutoSize = true;
            _levelsTableLayoutPanel.SetColumnSpan(_levelsAddFlowLayoutPanel, 2);
            _levelsAddFlowLayoutPanel.Controls.Add(_addLevelButton);
            _levelsAddFlowLayoutPanel.Controls.Add(_editLevelButton);
            _levelsAddFlowLayoutPanel.Controls.Add(_deleteLevelButton);
            _levelsAddFlowLayoutPanel.Dock = DockStyle.Fill;
            _levelsAddFlowLayoutPanel.Location = new Point(3, 504);
            _levelsAddFlowLayoutPanel.Name = "_levelsAddFlowLayoutPanel";
            _levelsAddFlowLayoutPanel.Size = new Size(382, 31);
            _levelsAddFlowLayoutPanel.TabIndex = 3;

            _addLevelButton.Location = new Point(3, 3);
            _addLevelButton.Name = "_addLevelButton";
            _addLevelButton.Size = new Size(74, 25);
            _addLevelButton.TabIndex = 0;
            _addLevelButton.Text = "A&dd...";
            _addLevelButton.UseVisualStyleBackColor = true;
            _addLevelButton.Click += AddLevelButton_Click;

            _editLevelButton.Location = new Point(83, 3);
            _editLevelButton.Name = "_editLevelButton";
            _editLevelButton.Size = new Size(74, 25);
            _editLevelButton.TabIndex = 1;
            _editLevelButton.Text = "Ed&it...";
            _editLevelButton.UseVisualStyleBackColor = true;
            _editLevelButton.Click += EditLevelButton_Click;

            _deleteLevelButton.Location = new Point(163, 3);
            _deleteLevelButton.Name = "_deleteLevelButton";
            _deleteLevelButton.Size = new Size(74, 25);
            _deleteLevelButton.TabIndex = 2;
            _deleteLevelButton.Text = "Dele&te...";
            _deleteLevelButton.UseVisualStyleBackColor = true;
            _deleteLevelButton.Click += DeleteLevelButton_Click;

            _levelOrderLabel.AutoSize = true;
            _levelOrderLabel.Location = new Point(3, 6);
            _levelOrderLabel.Margin = new Padding(3, 6, 3, 0);
            _levelOrderLabel.Name = "_levelOrderLabel";
            _levelOrderLabel.Size = new Size(76, 13);
            _levelOrderLabel.TabIndex = 0;
            _levelOrderLabel.Text = "Level Ranking";

            _mainTableLayoutPanel.ColumnCount = 2;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _mainTableLayoutPanel.Controls.Add(_attributesGroupBox, 0, 0);
            _mainTableLayoutPanel.Controls.Add(fraLevels, 1, 0);
            _mainTableLayoutPanel.Controls.Add(_designOptionsFlowLayoutPanel, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_aprioriFlowLayoutPanel, 1, 1);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Location = new Point(0, 0);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 2;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle());
            _mainTableLayoutPanel.Size = new Size(800, 600);
            _mainTableLayoutPanel.TabIndex = 0;

            _designOptionsFlowLayoutPanel.AutoSize = true;
            _designOptionsFlowLayoutPanel.Controls.Add(_conditionalRelationshipsButton);
            _designOptionsFlowLayoutPanel.Controls.Add(_prohibitionsButton);
            _designOptionsFlowLayoutPanel.Dock = DockStyle.Fill;
            _designOptionsFlowLayoutPanel.Location = new Point(3, 566);
            _designOptionsFlowLayoutPanel.Name = "_designOptionsFlowLayoutPanel";
            _designOptionsFlowLayoutPanel.Size = new Size(394, 31);
            _designOptionsFlowLayoutPanel.TabIndex = 4;

            _aprioriFlowLayoutPanel.AutoSize = true;
            _aprioriFlowLayoutPanel.Controls.Add(_levelOrderLabel);
            _aprioriFlowLayoutPanel.Controls.Add(_levelRankingComboBox);
            _aprioriFlowLayoutPanel.Dock = DockStyle.Fill;
            _aprioriFlowLayoutPanel.Location = new Point(403, 566);
            _aprioriFlowLayoutPanel.Name = "_aprioriFlowLayoutPanel";
            _aprioriFlowLayoutPanel.Size = new Size(394, 31);
            _aprioriFlowLayoutPanel.TabIndex = 5;

            Controls.Add(_mainTableLayoutPanel);
            Name = "AttributesView";
            Size = new Size(800, 600);
            _attributesGroupBox.ResumeLayout(false);
            _attributesTableLayoutPanel.ResumeLayout(false);
            _attributesTableLayoutPanel.PerformLayout();
            _attributesClipboardFlowLayoutPanel.ResumeLayout(false);
            _attributesMoveFlowLayoutPanel.ResumeLayout(false);
            _attributesAddFlowLayoutPanel.ResumeLayout(false);
            fraLevels.ResumeLayout(false);
            _levelsTableLayoutPanel.ResumeLayout(false);
            _levelsTableLayoutPanel.PerformLayout();
            _levelsClipboardFlowLayoutPanel.ResumeLayout(false);
            _levelsMoveFlowLayoutPanel.ResumeLayout(false);
            _levelsAddFlowLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _designOptionsFlowLayoutPanel.ResumeLayout(false);
            _aprioriFlowLayoutPanel.ResumeLayout(false);
            _aprioriFlowLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }

        #endregion Component Designer generated code
    }
}
