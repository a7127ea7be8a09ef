/*
 * Edits the settings of a must-have question in a WinForms user control. Initialize copies an
 * AcbcMustHaveQuestionSettings object into the editors, the handlers keep the edits in the view's
 * own fields, and SaveToQuestionTemplate writes them back. At-least and at-most labels and their
 * position exist both as one all-attributes set and per attribute; the per-attribute values live
 * in three dictionaries keyed by the attribute's position in the attribute list. A mode combo
 * swaps which set the shared editors show, an attribute combo picks the attribute, and
 * PreviouslySelectedIdx tracks whose values the editors hold, so edits are stored before they are
 * replaced. Initialize must run before LoadFromAttributeManager, the handlers or saving, since all
 * of them read _mustHaveSettings, and the size-change handlers keep the five group panels stacked.
 */
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using BRASATEC.Desktop.WinForms.Core;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public class AcbcMustHaveSettingsView : UserControl, IAcbcQuestionSettingsView
{
    #region variable declaration

    /// <summary>
    /// Set by Initialize. LoadFromAttributeManager uses it to look up the attribute names listed in
    /// the attribute combo.
    /// </summary>
    private ILighthouseProject _lighthouseProject;

    //Settings of current must have question being viewed
    private AcbcMustHaveQuestionSettings _mustHaveSettings;

    /// <summary>
    /// Per-attribute at-least labels, keyed by attribute index rather than combo index. A combo
    /// index k reaches its entry through _mustHaveSettings.AttributesWithSequenceOrder[k]; for
    /// example, combo index 1 with order [2, 5] reads LeastLabels[5].
    /// </summary>
    public Dictionary<int, string> LeastLabels { get; set; }
    /// <summary>
    /// All-attributes at-least label. It is refreshed from the editor when the user leaves
    /// all-attributes mode, so while that mode is shown the editor may hold newer text than this
    /// property.
    /// </summary>
    public string LeastLabelAllAtts { get; set; }
    /// <summary>
    /// Keyed the same way as LeastLabels, for the at-most labels.
    /// </summary>
    public Dictionary<int, string> MostLabels { get; set; }
    public string MostLabelAllAtts { get; set; }
    /// <summary>
    /// Label position per attribute index, LEFT or RIGHT as read from cboLeastMostLabelPosition.
    /// </summary>
    public Dictionary<int, ElementAlignment> LeastMostLabelPosition { get; set; }
    public ElementAlignment LeastMostLabelPositionAllAtts { get; set; }

    /// <summary>
    /// Combo index, not attribute index, of the attribute whose values the editors hold in
    /// per-attribute mode. A value of -1 means there is nothing to save back.
    /// </summary>
    public int PreviouslySelectedIdx { get; set; }
    /// <summary>
    /// Read only by LeastMostType_SelectedValueChanged. Initialize sets it around its own
    /// programmatic mode selection.
    /// </summary>
    public bool IgnoreEvents { get; set; }

    #endregion variable declaration

    #region constructor

    /// <summary>
    /// Only builds the child controls and wires their events. No settings are loaded until
    /// Initialize runs.
    /// </summary>
    public AcbcMustHaveSettingsView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Rebuilds the per-attribute label lists after the attribute list has changed.
    /// AttributesWithSequenceOrder holds attribute indexes, and AtLeastLabels, AtMostLabels and
    /// LeastMostLabelLocations are parallel lists: entry k belongs to
    /// AttributesWithSequenceOrder[k].
    /// </summary>
    public void LoadFromAttributeManager(AcbcAttributeListManager oAttributeListManager)
    {
        // Collects the indexes of Normal attributes whose SequenceOrder is non-zero, in attribute
        // order.
        List<int> newAttributesWithSequenceOrder = new List<int>();
        // i is the position in oAttributeListManager.Attributes, which is the same key the label
        // dictionaries use.
        for (int i = 0;i < oAttributeListManager.Attributes.Count;i++)
        {
            if(oAttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal)
            {
                // The cast runs only after the Normal check, so other attribute types are never
                // cast to AcbcAttribute.
                if (((AcbcAttribute)oAttributeListManager.Attributes[i]).SequenceOrder != 0)
                {
                    newAttributesWithSequenceOrder.Add(i);
                    // If an attribute joins, leaves or changes type, the combo's indexes no longer
                    // line up with the old list. Resetting PreviouslySelectedIdx to -1 stops the
                    // next selection change from saving editor text under a stale position.
                    if(!_mustHaveSettings.AttributesWithSequenceOrder.Contains(i))
                    {
                        PreviouslySelectedIdx = -1;
                    }
                }
                else if (_mustHaveSettings.AttributesWithSequenceOrder.Contains(i))
                {
                    PreviouslySelectedIdx = -1;
                }
            }
            else
            {
                // A non-Normal attribute that was in the old list has left it, which also shifts
                // the combo positions.
                if (_mustHaveSettings.AttributesWithSequenceOrder.Contains(i))
                {
                    PreviouslySelectedIdx = -1;
                }
            }
        }

        // Selecting index 0 below raises LeastMostAttributes_SelectedIndexChanged while
        // _mustHaveSettings.AttributesWithSequenceOrder and the label dictionaries still hold the
        // old state. When PreviouslySelectedIdx is still valid, that handler first saves the
        // editors' text under the old position.
        cboLeastMostAttributes.Items.Clear();
        // The Where filter uses the position in the parent list, so that list is assumed to share
        // its order with oAttributeListManager.Attributes.
        cboLeastMostAttributes.Items.AddRange(_lighthouseProject.ListManager.GetParentListByNameOrDefault(oAttributeListManager.AttributeListName)
                                                                            .Where((t, i) => newAttributesWithSequenceOrder.Contains(i))
                                                                            .Select(v => v.GetInternalLabelOrDisplayText())
                                                                            .ToArray());
        // With no sequenced attributes nothing can be selected, so the index stays at -1.
        cboLeastMostAttributes.SelectedIndex = newAttributesWithSequenceOrder.Count == 0 ? -1 : 0;

        // Maps are used here so entries can be added and removed by attribute index before the
        // parallel lists are rebuilt.
        Dictionary<int, string> newLeastLabels = new Dictionary<int, string>();
        Dictionary<int, string> newMostLabels = new Dictionary<int, string>();
        Dictionary<int, ElementAlignment> newLateMostLabelPositions = new Dictionary<int, ElementAlignment>();
        // Turns the old parallel lists into maps keyed by attribute index. For example, old order
        // [2, 5] with at-least labels ["A", "B"] gives {2:"A", 5:"B"}.
        for(int i=0;i<_mustHaveSettings.AttributesWithSequenceOrder.Count;i++)
        {
            // Every key in the old AttributesWithSequenceOrder must exist in LeastLabels,
            // MostLabels and LeastMostLabelPosition; otherwise the indexer throws
            // KeyNotFoundException.
            newLeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[i]] = LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[i]];
            newMostLabels[_mustHaveSettings.AttributesWithSequenceOrder[i]] = MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[i]];
            newLateMostLabelPositions[_mustHaveSettings.AttributesWithSequenceOrder[i]] = LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[i]];
        }

        // Attributes that newly have a sequence order get the default labels and LEFT position.
        foreach(int newValue in newAttributesWithSequenceOrder.Except(_mustHaveSettings.AttributesWithSequenceOrder))
        {
            // New attributes get these fixed strings, not LeastLabelAllAtts or MostLabelAllAtts.
            newLeastLabels[newValue] = "At least: ";
            newMostLabels[newValue] = "At most: ";
            newLateMostLabelPositions[newValue] = ElementAlignment.LEFT;
        }
        // Drops the labels of attributes that no longer have a sequence order.
        foreach (int oldValue in _mustHaveSettings.AttributesWithSequenceOrder.Except(newAttributesWithSequenceOrder))
        {
            // Remove on an absent key just returns false, so no prior check is needed.
            newLeastLabels.Remove(oldValue);
            newMostLabels.Remove(oldValue);
            newLateMostLabelPositions.Remove(oldValue);
        }

        // Once this list is replaced, later handler calls map combo indexes through the new order.
        _mustHaveSettings.AttributesWithSequenceOrder = newAttributesWithSequenceOrder;
        // Sorting by key rebuilds the lists in ascending attribute index, matching the ascending
        // order of newAttributesWithSequenceOrder. Example: {5:"B", 7:"At least: "} becomes ["B",
        // "At least: "] for order [5, 7].
        _mustHaveSettings.AtLeastLabels = newLeastLabels.OrderBy(kv => kv.Key)
                                                       .Select(kv => kv.Value).ToList();
        _mustHaveSettings.AtMostLabels = newMostLabels.OrderBy(kv => kv.Key)
                                                       .Select(kv => kv.Value).ToList();
        _mustHaveSettings.LeastMostLabelLocations = newLateMostLabelPositions.OrderBy(kv => kv.Key)
                                                       .Select(kv => kv.Value).ToList();
        // Inserting in ascending key order builds fresh dictionaries whose Values, read by
        // SaveToQuestionTemplate, are expected to follow the order of AttributesWithSequenceOrder.
        LeastLabels = newLeastLabels.OrderBy(kv => kv.Key).ToDictionary(kv => kv.Key, kv => kv.Value);
        MostLabels = newMostLabels.OrderBy(kv => kv.Key).ToDictionary(kv => kv.Key, kv => kv.Value);
        LeastMostLabelPosition = newLateMostLabelPositions.OrderBy(kv => kv.Key).ToDictionary(kv => kv.Key, kv => kv.Value);
    }

    #endregion constructor

    #region public

    /// <summary>
    /// Fixed help topic key for this view.
    /// </summary>
    public string HelpId => "acbc-must-have-question-settings";

    /// <summary>
    /// Loads the question into the editors. The settings object is kept, and its
    /// AttributesWithSequenceOrder is replaced from the exercise, so the stored index list always
    /// matches the current attributes.
    /// </summary>
    public void Initialize(ILighthouseProject lighthouseProject, IAcbcQuestionSettings questionSettings, AcbcExercise exercise)
    {
        // Kept for LoadFromAttributeManager, which runs after Initialize.
        _lighthouseProject = lighthouseProject;
        // Each script editor receives the project before its text is assigned further down.
        ctlSidePanel.Initialize(lighthouseProject, false, false, false, false, false);
        ctlRulesExistLabel.Initialize(lighthouseProject, false, false, false, false, false);
        ctlNoRulesExistLabel.Initialize(lighthouseProject, false, false, false, false, false);
        ctlNoneOfTheAbove.Initialize(lighthouseProject, false, false, false, false, false);
        ctlLabelSeparator.Initialize(lighthouseProject, false, false, false, false, false);
        ctlAtLeastLabel.Initialize(lighthouseProject, false, false, false, false, false);
        ctlAtMostLabel.Initialize(lighthouseProject, false, false, false, false, false);

        ctlOptionDisplay.Initialize(true);

        // Throws InvalidCastException unless the settings are must-have settings.
        AcbcMustHaveQuestionSettings mustHaveSettings = (AcbcMustHaveQuestionSettings)questionSettings;
        // Stored so that the handlers and LoadFromAttributeManager work on the same settings
        // object that was passed in.
        _mustHaveSettings = mustHaveSettings;

        mustHaveSettings.AttributesWithSequenceOrder = new List<int>();
        for (int i = 0; i < exercise.AttributeListManager.Attributes.Count; i++)
        {
            // The && stops before the cast for non-Normal attributes. Example: [Normal with order
            // 1, other type, Normal with order 0, Normal with order 3] gives [0, 3].
            if (exercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.Normal && ((AcbcAttribute)exercise.AttributeListManager.Attributes[i]).SequenceOrder != 0)
            {
                mustHaveSettings.AttributesWithSequenceOrder.Add(i);
            }
        }

        txtQuestionWidth.Text = mustHaveSettings.QuestionWidth;
        // Both widths are kept as text. The designer caps each box at 4 characters.
        txtTaskWidth.Text = mustHaveSettings.TaskWidth;
        // The items' order must match EnumToLcrOption and LcrOptionToEnum: 0 is the blank default,
        // then Left, Center and Right.
        cboTaskAlign.Items.AddRange(new string[] {"", "Left", "Center", "Right" });
        // Example: a stored TaskAlign of CENTER selects index 2, the "Center" item.
        cboTaskAlign.SelectedIndex = EnumToLcrOption(mustHaveSettings.TaskAlign);
     
        ctlSidePanel.Text = mustHaveSettings.SidePanel;
        // The items' order must match EnumToLrOption and LrOptionToEnum: 0 is Left and 1 is Right.
        cboSidePanelPosition.Items.AddRange(new string[] { "Left", "Right" });
        // LEFT selects 0 and RIGHT selects 1. Any other stored value shows as Left.
        cboSidePanelPosition.SelectedIndex = EnumToLrOption(mustHaveSettings.SidePanelPosition);
        // The body editor takes the text and the project together, and SaveToQuestionTemplate
        // reads it back through FormattedText.
        ctlBodyText.Initialize(mustHaveSettings.BodyText, lighthouseProject);
        ctlNoRulesExistLabel.Text = mustHaveSettings.NoRulesExistLabel;
        ctlRulesExistLabel.Text = mustHaveSettings.RulesExistLabel;
        
        // No attribute has been shown yet, so the first selection change has nothing to save back.
        PreviouslySelectedIdx = -1;
        // These are the values the editors show when all-attributes mode is chosen below.
        LeastLabelAllAtts = mustHaveSettings.AtLeastLabelsAllAtts;
        MostLabelAllAtts = mustHaveSettings.AtMostLabelsAllAtts;

        // New dictionaries on each Initialize drop any per-attribute values left from an earlier
        // question.
        LeastLabels = new Dictionary<int, string>();
        MostLabels = new Dictionary<int, string>();
        LeastMostLabelPosition = new Dictionary<int, ElementAlignment>();
        // Stored label lists may be shorter than the attribute list. Missing entries fall back to
        // the all-attributes values. For example, with 3 sequenced attributes and 1 stored
        // at-least label, attributes 2 and 3 get AtLeastLabelsAllAtts.
        for (int i = 0; i < mustHaveSettings.AttributesWithSequenceOrder.Count; i++)
        {
            // Position i in the stored lists pairs with AttributesWithSequenceOrder[i], which
            // becomes the dictionary key.
            if (i < mustHaveSettings.AtLeastLabels.Count)
            {
                LeastLabels[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.AtLeastLabels[i];
            }
            else
            {
                LeastLabels[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.AtLeastLabelsAllAtts;
            }

            if (i < mustHaveSettings.AtMostLabels.Count)
            {
                MostLabels[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.AtMostLabels[i];
            }
            else
            {
                MostLabels[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.AtMostLabelsAllAtts;
            }

            if (i < mustHaveSettings.LeastMostLabelLocations.Count)
            {
                LeastMostLabelPosition[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.LeastMostLabelLocations[i];
            }
            else
            {
                LeastMostLabelPosition[mustHaveSettings.AttributesWithSequenceOrder[i]] = mustHaveSettings.LeastMostLabelLocationAllAtts;
            }
        }

        // The combo lists only sequenced attributes, in ascending list position, so combo index k
        // matches AttributesWithSequenceOrder[k].
        cboLeastMostAttributes.Items.Clear();
        cboLeastMostAttributes.Items.AddRange(lighthouseProject.ListManager.GetParentListByNameOrDefault(exercise.AttributeListManager.AttributeListName)
                                                                            .Where((t, i) => mustHaveSettings.AttributesWithSequenceOrder.Contains(i))
                                                                            .Select(v => v.GetInternalLabelOrDisplayText())
                                                                            .ToArray());

        cboLeastMostLabelPosition.Items.AddRange(new string[] { "Left", "Right" });
        // Shows the first stored position, or the all-attributes one when no position is stored.
        // The mode handler below sets it again.
        cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(mustHaveSettings.LeastMostLabelLocations.Count > 0 ? mustHaveSettings.LeastMostLabelLocations[0] : mustHaveSettings.LeastMostLabelLocationAllAtts);
        LeastMostLabelPositionAllAtts = mustHaveSettings.LeastMostLabelLocationAllAtts;
        // Selecting index 0 raises LeastMostAttributes_SelectedIndexChanged. That handler returns
        // at once while the mode combo still shows All Attributes or nothing.
        cboLeastMostAttributes.SelectedIndex = mustHaveSettings.AttributesWithSequenceOrder.Count == 0 ? -1 : 0;
        // Setting IgnoreEvents makes the mode handler skip its "already in this state" check and
        // its capture of all-attributes values from the editors, which do not hold loaded values
        // yet. It also skips the 31-pixel shift when the mode is per-attribute.
        IgnoreEvents = true;
        // This selection raises LeastMostType_SelectedValueChanged, which fills ctlAtLeastLabel,
        // ctlAtMostLabel and the position combo. In all-attributes mode it also moves the controls
        // up 31 pixels, because the designer layout leaves room for the attribute row. Only a true
        // value picks Per Attribute.
        cboLeastMostType.SelectedIndex = mustHaveSettings.LeastMostLabelPerAttributeMode == true ? 1 : 0;
        // Cleared at once so that user-driven mode changes run the full state check, value capture
        // and layout shift.
        IgnoreEvents = false;

        cboShowAttributeLabels.Items.AddRange(new string[] { "Shared Default", "Yes", "No" });
        // SaveToQuestionTemplate reads these three items back with FromAcbcComboBoxIndex.
        cboShowAttributeLabels.SelectedIndex = mustHaveSettings.ShowAttributeLabel.ToAcbcComboBoxIndex();
        ctlLabelSeparator.Text = mustHaveSettings.LabelSeparator;
        ctlNoneOfTheAbove.Text = mustHaveSettings.NoneOfTheAbove;

        ctlOptionDisplay.FormattedText = mustHaveSettings.OptionDisplay;

    }

    /// <summary>
    /// Per-attribute mode is valid only when an attribute is selected, and that can only happen
    /// when at least one attribute has a sequence order.
    /// </summary>
    public bool Verify(out Control failedControl, out string error)
    {
        // Index 1 is Per Attribute, and the attribute combo is -1 when nothing is selected in it.
        // Example: per-attribute mode with no sequenced attributes fails here and reports the mode
        // combo.
        if(cboLeastMostType.SelectedIndex == 1 && cboLeastMostAttributes.SelectedIndex == -1)
        {
            failedControl = cboLeastMostType;
            error = "To use per attribute mode with at least / at most labels, you must specify attributes with a sequence order.";
            return false;
        }
        failedControl = null;
        error = null;
        return true;
    }

    /// <summary>
    /// Writes the editors back to the settings. The text boxes hold the values of the attribute
    /// shown or of the all-attributes set, which are not yet in the dictionaries, so they are
    /// written over the copied values last.
    /// </summary>
    public void SaveToQuestionTemplate(IAcbcQuestionSettings questionSettings)
    {
        // Throws InvalidCastException unless the settings are must-have settings.
        AcbcMustHaveQuestionSettings mustHaveSettings = (AcbcMustHaveQuestionSettings)questionSettings;

        // Plain editor values are copied first. The at-least/at-most fields below need a set
        // order.
        mustHaveSettings.QuestionWidth = txtQuestionWidth.Text;
        mustHaveSettings.TaskWidth = txtTaskWidth.Text;
        mustHaveSettings.TaskAlign = LcrOptionToEnum(cboTaskAlign.SelectedIndex);
        mustHaveSettings.SidePanel = ctlSidePanel.Text;
        mustHaveSettings.SidePanelPosition = LrOptionToEnum(cboSidePanelPosition.SelectedIndex);
        mustHaveSettings.BodyText = ctlBodyText.FormattedText;
        mustHaveSettings.NoRulesExistLabel = ctlNoRulesExistLabel.Text;
        mustHaveSettings.RulesExistLabel = ctlRulesExistLabel.Text;
        // The lists are built from the dictionaries' enumeration order, which is expected to
        // follow AttributesWithSequenceOrder so that list positions match it.
        mustHaveSettings.AtLeastLabels = LeastLabels.Values.ToList();
        mustHaveSettings.AtLeastLabelsAllAtts = LeastLabelAllAtts;
        mustHaveSettings.AtMostLabels = MostLabels.Values.ToList();
        mustHaveSettings.AtMostLabelsAllAtts = MostLabelAllAtts;
        mustHaveSettings.LeastMostLabelLocations = LeastMostLabelPosition.Values.ToList();
        mustHaveSettings.LeastMostLabelLocationAllAtts = LeastMostLabelPositionAllAtts;
        // Read once, used for the branch below and stored as LeastLabelPerAttributeMode at the
        // end.
        bool lPerAttMode = cboLeastMostType.SelectedIndex == 1;
        // In per-attribute mode the current editors belong to the selected attribute, whose combo
        // index is also its position in the parallel lists. Otherwise they hold the all-attributes
        // values.
        if (lPerAttMode)
        {
            // Verify must run first: it rejects per-attribute mode with no attribute selected, in
            // which case lI would be -1 and the list indexer would throw
            // ArgumentOutOfRangeException.
            int lI = cboLeastMostAttributes.SelectedIndex;
            mustHaveSettings.AtLeastLabels[lI] = ctlAtLeastLabel.Text;
            mustHaveSettings.AtMostLabels[lI] = ctlAtMostLabel.Text;
            mustHaveSettings.LeastMostLabelLocations[lI] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
        }
        else
        {
            // The per-attribute lists copied above already hold the shown attribute's edits, saved
            // when the user left per-attribute mode.
            mustHaveSettings.AtLeastLabelsAllAtts = ctlAtLeastLabel.Text;
            mustHaveSettings.AtMostLabelsAllAtts = ctlAtMostLabel.Text;
            mustHaveSettings.LeastMostLabelLocationAllAtts = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
        }
        mustHaveSettings.ShowAttributeLabel = cboShowAttributeLabels.SelectedIndex.FromAcbcComboBoxIndex();
        mustHaveSettings.LabelSeparator = ctlLabelSeparator.Text;
        mustHaveSettings.NoneOfTheAbove = ctlNoneOfTheAbove.Text;

        mustHaveSettings.OptionDisplay = ctlOptionDisplay.FormattedText;
        mustHaveSettings.LeastMostLabelPerAttributeMode = lPerAttMode;
    }

    #endregion public

    #region private

    /// <summary>
    /// Switches the at-least/at-most editors between all-attributes and per-attribute mode. It
    /// swaps which values the editors show and moves the controls below by 31 pixels to show or
    /// hide the attribute drop-down.
    /// </summary>
    private void LeastMostType_SelectedValueChanged(object sender, EventArgs e)
    {
        // Skipped during Initialize. The attribute combo starts out visible from the designer, so
        // a per-attribute load would otherwise return here before filling the editors.
        if (IgnoreEvents == false)
        {
            // The attribute combo's visibility records the mode on screen. If it already matches
            // the selection, returning stops the values from being captured twice and the layout
            // from shifting twice.
            if ((cboLeastMostAttributes.Visible == true && cboLeastMostType.SelectedIndex == 1) ||
                (cboLeastMostAttributes.Visible == false && cboLeastMostType.SelectedIndex == 0))
            {
                return;
            }
        }
        // The attribute row and the apply-to-all button appear only in per-attribute mode.
        cboLeastMostAttributes.Visible = lblLeastMostAttributes.Visible = cmdApplyLabelSettingsToAll.Visible = (cboLeastMostType.SelectedIndex == 1);
        if (cboLeastMostType.SelectedIndex == 1)
        {
            if (IgnoreEvents == false)
            {
                // Leaving all-attributes mode keeps the editors' current text as the
                // all-attributes values before per-attribute values replace it.
                LeastLabelAllAtts = ctlAtLeastLabel.Text;
                MostLabelAllAtts = ctlAtMostLabel.Text;
                LeastMostLabelPositionAllAtts = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
            }

            // A value of -1 means the attribute combo has no selection, for example when it lists
            // no attributes.
            if (cboLeastMostAttributes.SelectedIndex == -1)
            {
                if (_mustHaveSettings.AttributesWithSequenceOrder.Count > 0)
                {
                    // Setting the index raises the attribute handler first. PreviouslySelectedIdx
                    // must be -1 or valid at that point.
                    cboLeastMostAttributes.SelectedIndex = 0;
                    // Combo index 0 maps to AttributesWithSequenceOrder[0]; for order [2, 5] these
                    // lines read the entries for attribute 2.
                    ctlAtLeastLabel.Text = LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]];
                    ctlAtMostLabel.Text = MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]];
                    cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]]);
                }
                else
                {
                    // Falls back to all-attributes mode. Hiding the combo first lets the recursive
                    // call through the mode handler see a state change.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Per Attribute mode is only available when attributes exist with sequence order.", "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.OK);
                    cboLeastMostAttributes.Visible = lblLeastMostAttributes.Visible = cmdApplyLabelSettingsToAll.Visible = false;
                    // This raises the handler again. After a user change, the hidden combo plus
                    // index 0 makes that call return at the early check, and nothing moves because
                    // the shift down was never reached. During Initialize, IgnoreEvents makes the
                    // call run fully and move the controls up into the all-attributes layout.
                    cboLeastMostType.SelectedIndex = 0;
                    return;
                }
            }
            else
            {
                // The editors switch from the all-attributes text captured above to the selected
                // attribute's stored values.
                ctlAtLeastLabel.Text = LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]];
                ctlAtMostLabel.Text = MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]];
                cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]]);
            }


            // Only user changes shift the controls down. During Initialize the controls still sit
            // at their designer positions, which already include the attribute row.
            if(IgnoreEvents == false)
            {
                //Make room for drop down
                ctlAtLeastLabel.Top += 31;
                lblAtLeastLabel.Top += 31;
                ctlAtMostLabel.Top += 31;
                lblAtMostLabel.Top += 31;
                cboLeastMostLabelPosition.Top += 31;
                lblLabelPosition.Top += 31;

                cboShowAttributeLabels.Top += 31;
                lblShowAttributeLabels.Top += 31;

                ctlLabelSeparator.Top += 31;
                lblLabelSeparator.Top += 31;
                ctlNoneOfTheAbove.Top += 31;
                lblNoneOfTheAbove.Top += 31;

                // Growing the group raises its SizeChanged event, which moves
                // groupAttributeLevelDisplay down by the same 31 pixels.
                groupAttributeLevelSettings.Height += 31;
            }
        }
        else
        {
            // The else branch also runs when the mode combo has no selection (-1). This check
            // limits the work to All Attributes.
            if (cboLeastMostType.SelectedIndex == 0)
            {

                if (IgnoreEvents == false)
                {
                    // Saves the shown attribute's edits before the editors switch to the
                    // all-attributes values.
                    if(cboLeastMostAttributes.SelectedIndex != -1) //Will only be -1 if the list control list loaded from must have question setting has no attribute with a sequence order. 
                    {
                        //save off values from attribute level settings.
                        LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]] = ctlAtLeastLabel.Text;
                        MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]] = ctlAtMostLabel.Text;
                        LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[cboLeastMostAttributes.SelectedIndex]] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
                    }
                }
                // Shows the all-attributes set, which was last captured when per-attribute mode
                // was entered, or loaded by Initialize.
                ctlAtLeastLabel.Text = LeastLabelAllAtts;
                ctlAtMostLabel.Text = MostLabelAllAtts;
                cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPositionAllAtts);

                // Unlike the shift down, this shift is not guarded by IgnoreEvents. A load in
                // all-attributes mode therefore moves the controls from their designer positions
                // up into the layout without the attribute row; for example, ctlAtLeastLabel moves
                // from 91 to 60.
                ctlAtLeastLabel.Top -= 31;
                lblAtLeastLabel.Top -= 31;
                ctlAtMostLabel.Top -= 31;
                lblAtMostLabel.Top -= 31;
                cboLeastMostLabelPosition.Top -= 31;
                lblLabelPosition.Top -= 31;

                cboShowAttributeLabels.Top -= 31;
                lblShowAttributeLabels.Top -= 31;

                ctlLabelSeparator.Top -= 31;
                lblLabelSeparator.Top -= 31;
                ctlNoneOfTheAbove.Top -= 31;
                lblNoneOfTheAbove.Top -= 31;

                // Shrinking the group pulls groupAttributeLevelDisplay up through
                // AttributeLevelSettings_SizeChanged.
                groupAttributeLevelSettings.Height -= 31;
            }
        }
    }

    /// <summary>
    /// Saves the editors into the previously shown attribute, then loads the newly selected one.
    /// This runs only in per-attribute mode.
    /// </summary>
    private void LeastMostAttributes_SelectedIndexChanged(object sender, EventArgs e)
    {
        // Only index 0 returns early. When the mode combo has no selection yet (-1), as on a first
        // Initialize, the handler runs on and records the new index.
        if (cboLeastMostType.SelectedIndex == 0)
        {
            return;
        }
        // Read before PreviouslySelectedIdx changes, because the save below must use the old
        // position.
        int lNewIdx = cboLeastMostAttributes.SelectedIndex;
        if (PreviouslySelectedIdx != -1)
        {
            // Saves under the attribute that was shown. With order [2, 5] and a move from index 0
            // to 1, the editors' text goes to key 2 before key 5's values load.
            LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[PreviouslySelectedIdx]] = ctlAtLeastLabel.Text;
            MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[PreviouslySelectedIdx]] = ctlAtMostLabel.Text;
            LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[PreviouslySelectedIdx]] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
        }

        // Updated even when lNewIdx is -1, so a cleared selection leaves nothing to save next
        // time.
        PreviouslySelectedIdx = lNewIdx;

        // Guards index -1 after Items.Clear or an empty list, and indexes past the loaded
        // dictionaries.
        if (lNewIdx >= 0 && lNewIdx < LeastLabels.Count && lNewIdx < MostLabels.Count)
        {
            // Uses the same mapping from combo index to attribute key as the save above.
            ctlAtLeastLabel.Text = LeastLabels[_mustHaveSettings.AttributesWithSequenceOrder[lNewIdx]];
            ctlAtMostLabel.Text = MostLabels[_mustHaveSettings.AttributesWithSequenceOrder[lNewIdx]];
            cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[_mustHaveSettings.AttributesWithSequenceOrder[lNewIdx]]);
        }
    }

    /// <summary>
    /// Replaces every sequenced attribute's labels and position with the editors' current values.
    /// The dictionaries are cleared first, so only attributes currently in
    /// AttributesWithSequenceOrder remain.
    /// </summary>
    private void ApplyLabelSettingsToAll_Click(object sender, EventArgs e)
    {
        // The button is visible only in per-attribute mode, and this check also ignores clicks in
        // all-attributes mode.
        if (cboLeastMostType.SelectedIndex == 1)
        {
            // Clearing and reinserting in AttributesWithSequenceOrder order keeps the Values in
            // that order for SaveToQuestionTemplate. Example: order [2, 5] with editor text "Min:
            // " and Right gives {2:"Min: ", 5:"Min: "} and RIGHT for both.
            LeastLabels.Clear();
            MostLabels.Clear();
            LeastMostLabelPosition.Clear();
            foreach (int oI in _mustHaveSettings.AttributesWithSequenceOrder)
            {
                LeastLabels[oI] = ctlAtLeastLabel.Text;
                MostLabels[oI] = ctlAtMostLabel.Text;
                LeastMostLabelPosition[oI] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
            }
        }
    }
    /// <summary>
    /// Keeps the groups stacked. Each size change moves the next group below the previous one plus
    /// its bottom margin, then passes on down the chain so every later group follows.
    /// </summary>
    private void QuestionFormat_SizeChanged(object sender, EventArgs e)
    {
        // Each handler places the next group from the current Bottom, so positions follow sizes.
        // If groupQuestionFormat grows by 30 pixels, groupSidePanel and every later group move
        // down 30.
        groupSidePanel.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
        // Called directly, so the chain runs even when groupSidePanel's own size did not change.
        // sender and e are passed on unused.
        SidePanel_SizeChanged(sender, e);
    }

    private void SidePanel_SizeChanged(object sender, EventArgs e)
    {
        groupQuestionBody.Top = groupSidePanel.Bottom + groupSidePanel.Margin.Bottom;
        QuestionBody_SizeChanged(sender, e);
    }
    private void QuestionBody_SizeChanged(object sender, EventArgs e)
    {
        groupAttributeLevelSettings.Top = groupQuestionBody.Bottom + groupQuestionBody.Margin.Bottom;
        AttributeLevelSettings_SizeChanged(sender, e);
    }

    private void AttributeLevelSettings_SizeChanged(object sender, EventArgs e)
    {
        // This is the last group in the stack, so the chain ends here.
        groupAttributeLevelDisplay.Top = groupAttributeLevelSettings.Bottom + groupAttributeLevelSettings.Margin.Bottom;
    }

    /// <summary>
    /// Unknown or non left/right alignments map to Left (0).
    /// </summary>
    public static int EnumToLrOption(ElementAlignment enumValue)
    {
        // Example: CENTER and DEFAULT both give 0, so a stored CENTER label position is saved back
        // from the combo as LEFT.
        switch (enumValue)
        {
            case ElementAlignment.LEFT:
                return 0;
            case ElementAlignment.RIGHT:
                return 1;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Any index other than 1, including -1, gives LEFT.
    /// </summary>
    public static ElementAlignment LrOptionToEnum(int lValue)
    {
        // Pairs with EnumToLrOption for the two items "Left" and "Right".
        switch (lValue)
        {
            case 0:  //Left
                return ElementAlignment.LEFT;
            case 1:
                return ElementAlignment.RIGHT;
            default:
                return ElementAlignment.LEFT;
        }
    }
    /// <summary>
    /// Any value not listed maps to the blank default entry (0).
    /// </summary>
    public static int EnumToLcrOption(ElementAlignment enumValue)
    {
        // Example: RIGHT gives 3, the "Right" item of cboTaskAlign.
        switch (enumValue)
        {
            case ElementAlignment.DEFAULT:
                return 0;
            case ElementAlignment.LEFT:
                return 1;
            case ElementAlignment.CENTER:
                return 2;
            case ElementAlignment.RIGHT:
                return 3;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Any index outside 0 to 3, including -1, gives DEFAULT.
    /// </summary>
    public static ElementAlignment LcrOptionToEnum(int lValue)
    {
        // Inverse of EnumToLcrOption for DEFAULT, LEFT, CENTER and RIGHT, so those four values
        // survive a load and save unchanged.
        switch (lValue)
        {
            case 0:
                return ElementAlignment.DEFAULT;
            case 1:
                return ElementAlignment.LEFT;
            case 2:
                return ElementAlignment.CENTER;
            case 3:
                return ElementAlignment.RIGHT;
            default:
                return ElementAlignment.DEFAULT;

        }
    }

    #endregion private

    #region component designer

    private System.ComponentModel.IContainer components;
    internal GroupPanel groupQuestionFormat;
    internal ComboBox cboTaskAlign;
    internal Label lblTaskAlign;
    internal NumericTextBox txtTaskWidth;
    internal Label lblTaskWidth;
    internal NumericTextBox txtQuestionWidth;
    internal Label lblQuestionWidth;
    internal GroupPanel groupSidePanel;
    internal ScriptTextBox ctlSidePanel;
    internal Label lblSidePanel;
    internal ComboBox cboSidePanelPosition;
    internal Label lblSidePanelPosition;
    internal GroupPanel groupQuestionBody;
    internal ScriptTextBox ctlNoRulesExistLabel;
    internal Label lblNoRulesExistLabel;
    internal GroupPanel groupAttributeLevelSettings;
    internal GroupPanel groupAttributeLevelDisplay;
    internal MiniFormattedTextEditorControl ctlOptionDisplay;
    internal FormattedTextEditorControl ctlBodyText;
    internal Label lblRulesExistLabel;
    internal ScriptTextBox ctlRulesExistLabel;
    private Button cmdApplyLabelSettingsToAll;
    internal ComboBox cboLeastMostLabelPosition;
    internal Label lblLabelPosition;
    internal ComboBox cboLeastMostType;
    internal Label label2;
    internal Label lblLeastMostAttributes;
    internal ComboBox cboLeastMostAttributes;
    internal ScriptTextBox ctlNoneOfTheAbove;
    internal Label lblNoneOfTheAbove;
    internal ScriptTextBox ctlLabelSeparator;
    internal Label lblLabelSeparator;
    internal ScriptTextBox ctlAtLeastLabel;
    internal Label lblAtLeastLabel;
    internal ScriptTextBox ctlAtMostLabel;
    internal Label lblAtMostLabel;
    internal ComboBox cboShowAttributeLabels;
    internal Label lblShowAttributeLabels;

    /// <summary>
    /// base.Dispose also disposes the child controls added to Controls, such as the group panels
    /// and their contents.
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
    /// Builds every child control in the per-attribute layout, with the attribute row visible, and
    /// wires the SizeChanged chain, the two least/most combos and the apply-to-all button.
    /// cboLeastMostType gets its items only here, so index 0 is All Attributes and 1 is Per
    /// Attribute.
    /// </summary>
    private void InitializeComponent()
    {
        groupQuestionFormat = new GroupPanel();
        cboTaskAlign = new ComboBox();
        lblTaskAlign = new Label();
        txtTaskWidth = new NumericTextBox();
        lblTaskWidth = new Label();
        txtQuestionWidth = new NumericTextBox();
        lblQuestionWidth = new Label();
        groupSidePanel = new GroupPanel();
        ctlSidePanel = new ScriptTextBox();
        lblSidePanel = new Label();
        cboSidePanelPosition = new ComboBox();
        lblSidePanelPosition = new Label();
        groupQuestionBody = new GroupPanel();
        lblRulesExistLabel = new Label();
        ctlRulesExistLabel = new ScriptTextBox();
        ctlBodyText = new FormattedTextEditorControl();
        ctlNoRulesExistLabel = new ScriptTextBox();
        lblNoRulesExistLabel = new Label();
        groupAttributeLevelSettings = new GroupPanel();
        cmdApplyLabelSettingsToAll = new Button();
        cboLeastMostLabelPosition = new ComboBox();
        lblLabelPosition = new Label();
        cboLeastMostType = new ComboBox();
        label2 = new Label();
        lblLeastMostAttributes = new Label();
        cboLeastMostAttributes = new ComboBox();
        ctlNoneOfTheAbove = new ScriptTextBox();
        lblNoneOfTheAbove = new Label();
        ctlLabelSeparator = new ScriptTextBox();
        lblLabelSeparator = new Label();
        ctlAtLeastLabel = new ScriptTextBox();
        lblAtLeastLabel = new Label();
        ctlAtMostLabel = new ScriptTextBox();
        lblAtMostLabel = new Label();
        cboShowAttributeLabels = new ComboBox();
        lblShowAttributeLabels = new Label();
        groupAttributeLevelDisplay = new GroupPanel();
        ctlOptionDisplay = new MiniFormattedTextEditorControl();
        groupQuestionFormat.SuspendLayout();
        groupSidePanel.SuspendLayout();
        groupQuestionBody.SuspendLayout();
        groupAttributeLevelSettings.SuspendLayout();
        groupAttributeLevelDisplay.SuspendLayout();
        SuspendLayout();
        //
        // groupQuestionFormat
        //
        groupQuestionFormat.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupQuestionFormat.BackColor = System.Drawing.SystemColors.Control;
        groupQuestionFormat.Controls.Add(cboTaskAlign);
        groupQuestionFormat.Controls.Add(lblTaskAlign);
        groupQuestionFormat.Controls.Add(txtTaskWidth);
        groupQuestionFormat.Controls.Add(lblTaskWidth);
        groupQuestionFormat.Controls.Add(txtQuestionWidth);
        groupQuestionFormat.Controls.Add(lblQuestionWidth);
        groupQuestionFormat.Location = new System.Drawing.Point(0, 0);
        groupQuestionFormat.Name = "groupQuestionFormat";
        groupQuestionFormat.Size = new System.Drawing.Size(761, 111);
        groupQuestionFormat.TabIndex = 0;
        groupQuestionFormat.TabStop = false;
        groupQuestionFormat.Text = "Question Format";
        groupQuestionFormat.SizeChanged += new EventHandler(QuestionFormat_SizeChanged);
        //
        // cboTaskAlign
        //
        cboTaskAlign.DropDownStyle = ComboBoxStyle.DropDownList;
        cboTaskAlign.Location = new System.Drawing.Point(226, 80);
        cboTaskAlign.Name = "cboTaskAlign";
        cboTaskAlign.Size = new System.Drawing.Size(108, 21);
        cboTaskAlign.TabIndex = 5;
        //
        // lblTaskAlign
        //
        lblTaskAlign.Location = new System.Drawing.Point(99, 76);
        lblTaskAlign.Name = "lblTaskAlign";
        lblTaskAlign.Size = new System.Drawing.Size(121, 26);
        lblTaskAlign.TabIndex = 4;
        lblTaskAlign.Text = "Task Alignment";
        lblTaskAlign.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // txtTaskWidth
        //
        txtTaskWidth.Location = new System.Drawing.Point(226, 54);
        txtTaskWidth.MaxLength = 4;
        txtTaskWidth.Name = "txtTaskWidth";
        txtTaskWidth.Size = new System.Drawing.Size(33, 20);
        txtTaskWidth.TabIndex = 3;
        txtTaskWidth.Text = "0";
        //
        // lblTaskWidth
        //
        lblTaskWidth.Location = new System.Drawing.Point(3, 50);
        lblTaskWidth.Name = "lblTaskWidth";
        lblTaskWidth.Size = new System.Drawing.Size(217, 26);
        lblTaskWidth.TabIndex = 2;
        lblTaskWidth.Text = "Task Width (pixels)";
        lblTaskWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // txtQuestionWidth
        //
        txtQuestionWidth.Location = new System.Drawing.Point(226, 28);
        txtQuestionWidth.MaxLength = 4;
        txtQuestionWidth.Name = "txtQuestionWidth";
        txtQuestionWidth.Size = new System.Drawing.Size(33, 20);
        txtQuestionWidth.TabIndex = 1;
        txtQuestionWidth.Text = "0";
        //
        // lblQuestionWidth
        //
        lblQuestionWidth.Location = new System.Drawing.Point(3, 24);
        lblQuestionWidth.Name = "lblQuestionWidth";
        lblQuestionWidth.Size = new System.Drawing.Size(217, 26);
        lblQuestionWidth.TabIndex = 0;
        lblQuestionWidth.Text = "Question Width (pixels)";
        lblQuestionWidth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // groupSidePanel
        //
        groupSidePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupSidePanel.BackColor = System.Drawing.SystemColors.Control;
        groupSidePanel.Controls.Add(ctlSidePanel);
        groupSidePanel.Controls.Add(lblSidePanel);
        groupSidePanel.Controls.Add(cboSidePanelPosition);
        groupSidePanel.Controls.Add(lblSidePanelPosition);
        groupSidePanel.Location = new System.Drawing.Point(0, 117);
        groupSidePanel.Name = "groupSidePanel";
        groupSidePanel.Size = new System.Drawing.Size(761, 87);
        groupSidePanel.TabIndex = 1;
        groupSidePanel.TabStop = false;
        groupSidePanel.Text = "Side Panel (for displaying optional graphic)";
        groupSidePanel.SizeChanged += new EventHandler(SidePanel_SizeChanged);
        //
        // ctlSidePanel
        //
        ctlSidePanel.AllowDecimal = false;
        ctlSidePanel.AllowEmpty = false;
        ctlSidePanel.AllowNegative = true;
        ctlSidePanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlSidePanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlSidePanel.HtmlToolbar = true;
        ctlSidePanel.Location = new System.Drawing.Point(226, 25);
        ctlSidePanel.Name = "ctlSidePanel";
        ctlSidePanel.Numeric = false;
        ctlSidePanel.Size = new System.Drawing.Size(506, 22);
        ctlSidePanel.TabIndex = 1;
        //
        // lblSidePanel
        //
        lblSidePanel.Location = new System.Drawing.Point(84, 33);
        lblSidePanel.Name = "lblSidePanel";
        lblSidePanel.Size = new System.Drawing.Size(136, 17);
        lblSidePanel.TabIndex = 0;
        lblSidePanel.Text = "Side Panel Text";
        lblSidePanel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // cboSidePanelPosition
        //
        cboSidePanelPosition.DropDownStyle = ComboBoxStyle.DropDownList;
        cboSidePanelPosition.Location = new System.Drawing.Point(226, 56);
        cboSidePanelPosition.Name = "cboSidePanelPosition";
        cboSidePanelPosition.Size = new System.Drawing.Size(108, 21);
        cboSidePanelPosition.TabIndex = 3;
        //
        // lblSidePanelPosition
        //
        lblSidePanelPosition.Location = new System.Drawing.Point(80, 54);
        lblSidePanelPosition.Name = "lblSidePanelPosition";
        lblSidePanelPosition.Size = new System.Drawing.Size(140, 23);
        lblSidePanelPosition.TabIndex = 2;
        lblSidePanelPosition.Text = "Side Panel Position";
        lblSidePanelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // groupQuestionBody
        //
        groupQuestionBody.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupQuestionBody.BackColor = System.Drawing.SystemColors.Control;
        groupQuestionBody.Controls.Add(lblRulesExistLabel);
        groupQuestionBody.Controls.Add(ctlRulesExistLabel);
        groupQuestionBody.Controls.Add(ctlBodyText);
        groupQuestionBody.Controls.Add(ctlNoRulesExistLabel);
        groupQuestionBody.Controls.Add(lblNoRulesExistLabel);
        groupQuestionBody.Location = new System.Drawing.Point(0, 210);
        groupQuestionBody.Name = "groupQuestionBody";
        groupQuestionBody.Size = new System.Drawing.Size(761, 189);
        groupQuestionBody.TabIndex = 2;
        groupQuestionBody.TabStop = false;
        groupQuestionBody.Text = "Question Body";
        groupQuestionBody.SizeChanged += new EventHandler(QuestionBody_SizeChanged);
        //
        // lblRulesExistLabel
        //
        lblRulesExistLabel.Location = new System.Drawing.Point(89, 154);
        lblRulesExistLabel.Name = "lblRulesExistLabel";
        lblRulesExistLabel.Size = new System.Drawing.Size(131, 25);
        lblRulesExistLabel.TabIndex = 3;
        lblRulesExistLabel.Text = "Rules Exist Label";
        lblRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // ctlRulesExistLabel
        //
        ctlRulesExistLabel.AllowDecimal = false;
        ctlRulesExistLabel.AllowEmpty = false;
        ctlRulesExistLabel.AllowNegative = true;
        ctlRulesExistLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlRulesExistLabel.HtmlToolbar = true;
        ctlRulesExistLabel.Location = new System.Drawing.Point(226, 154);
        ctlRulesExistLabel.Name = "ctlRulesExistLabel";
        ctlRulesExistLabel.Numeric = false;
        ctlRulesExistLabel.Size = new System.Drawing.Size(453, 22);
        ctlRulesExistLabel.TabIndex = 4;
        //
        // ctlBodyText
        //
        ctlBodyText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlBodyText.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlBodyText.Label = "Body Text";
        ctlBodyText.Location = new System.Drawing.Point(103, 23);
        ctlBodyText.Name = "ctlBodyText";
        ctlBodyText.Size = new System.Drawing.Size(592, 94);
        ctlBodyText.TabIndex = 0;
        //
        // ctlNoRulesExistLabel
        //
        ctlNoRulesExistLabel.AllowDecimal = false;
        ctlNoRulesExistLabel.AllowEmpty = false;
        ctlNoRulesExistLabel.AllowNegative = true;
        ctlNoRulesExistLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlNoRulesExistLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlNoRulesExistLabel.HtmlToolbar = true;
        ctlNoRulesExistLabel.Location = new System.Drawing.Point(226, 123);
        ctlNoRulesExistLabel.Name = "ctlNoRulesExistLabel";
        ctlNoRulesExistLabel.Numeric = false;
        ctlNoRulesExistLabel.Size = new System.Drawing.Size(453, 22);
        ctlNoRulesExistLabel.TabIndex = 2;
        //
        // lblNoRulesExistLabel
        //
        lblNoRulesExistLabel.Location = new System.Drawing.Point(89, 131);
        lblNoRulesExistLabel.Name = "lblNoRulesExistLabel";
        lblNoRulesExistLabel.Size = new System.Drawing.Size(131, 17);
        lblNoRulesExistLabel.TabIndex = 1;
        lblNoRulesExistLabel.Text = "No Rules Exist Label";
        lblNoRulesExistLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
        //
        // groupAttributeLevelSettings
        //
        groupAttributeLevelSettings.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupAttributeLevelSettings.BackColor = System.Drawing.SystemColors.Control;
        groupAttributeLevelSettings.Controls.Add(cmdApplyLabelSettingsToAll);
        groupAttributeLevelSettings.Controls.Add(cboLeastMostLabelPosition);
        groupAttributeLevelSettings.Controls.Add(lblLabelPosition);
        groupAttributeLevelSettings.Controls.Add(cboLeastMostType);
        groupAttributeLevelSettings.Controls.Add(label2);
        groupAttributeLevelSettings.Controls.Add(lblLeastMostAttributes);
        groupAttributeLevelSettings.Controls.Add(cboLeastMostAttributes);
        groupAttributeLevelSettings.Controls.Add(ctlNoneOfTheAbove);
        groupAttributeLevelSettings.Controls.Add(lblNoneOfTheAbove);
        groupAttributeLevelSettings.Controls.Add(ctlLabelSeparator);
        groupAttributeLevelSettings.Controls.Add(lblLabelSeparator);
        groupAttributeLevelSettings.Controls.Add(ctlAtLeastLabel);
        groupAttributeLevelSettings.Controls.Add(lblAtLeastLabel);
        groupAttributeLevelSettings.Controls.Add(ctlAtMostLabel);
        groupAttributeLevelSettings.Controls.Add(lblAtMostLabel);
        groupAttributeLevelSettings.Controls.Add(cboShowAttributeLabels);
        groupAttributeLevelSettings.Controls.Add(lblShowAttributeLabels);
        groupAttributeLevelSettings.Location = new System.Drawing.Point(0, 405);
        groupAttributeLevelSettings.Name = "groupAttributeLevelSettings";
        groupAttributeLevelSettings.Size = new System.Drawing.Size(761, 286);
        groupAttributeLevelSettings.TabIndex = 3;
        groupAttributeLevelSettings.TabStop = false;
        groupAttributeLevelSettings.Text = "Attribute Level Settings";
        groupAttributeLevelSettings.SizeChanged += new EventHandler(AttributeLevelSettings_SizeChanged);
        //
        // cmdApplyLabelSettingsToAll
        //
        cmdApplyLabelSettingsToAll.Location = new System.Drawing.Point(453, 156);
        cmdApplyLabelSettingsToAll.Name = "cmdApplyLabelSettingsToAll";
        cmdApplyLabelSettingsToAll.Size = new System.Drawing.Size(243, 23);
        cmdApplyLabelSettingsToAll.TabIndex = 44;
        cmdApplyLabelSettingsToAll.Text = "Apply current labels and position to all attributes";
        cmdApplyLabelSettingsToAll.UseVisualStyleBackColor = true;
        cmdApplyLabelSettingsToAll.Click += new EventHandler(ApplyLabelSettingsToAll_Click);
        //
        // cboLeastMostLabelPosition
        //
        cboLeastMostLabelPosition.DropDownStyle = ComboBoxStyle.DropDownList;
        cboLeastMostLabelPosition.Location = new System.Drawing.Point(339, 158);
        cboLeastMostLabelPosition.Name = "cboLeastMostLabelPosition";
        cboLeastMostLabelPosition.Size = new System.Drawing.Size(108, 21);
        cboLeastMostLabelPosition.TabIndex = 43;
        //
        // lblLabelPosition
        //
        lblLabelPosition.Location = new System.Drawing.Point(198, 153);
        lblLabelPosition.Name = "lblLabelPosition";
        lblLabelPosition.Size = new System.Drawing.Size(136, 29);
        lblLabelPosition.TabIndex = 42;
        lblLabelPosition.Text = "Label Position";
        lblLabelPosition.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // cboLeastMostType
        //
        cboLeastMostType.DropDownStyle = ComboBoxStyle.DropDownList;
        cboLeastMostType.FormattingEnabled = true;
        cboLeastMostType.Items.AddRange(new object[] { "All Attributes", "Per Attribute" });
        cboLeastMostType.Location = new System.Drawing.Point(226, 23);
        cboLeastMostType.Name = "cboLeastMostType";
        cboLeastMostType.Size = new System.Drawing.Size(227, 21);
        cboLeastMostType.TabIndex = 35;
        cboLeastMostType.SelectedValueChanged += new EventHandler(LeastMostType_SelectedValueChanged);
        //
        // label2
        //
        label2.Location = new System.Drawing.Point(15, 20);
        label2.Name = "label2";
        label2.Size = new System.Drawing.Size(205, 24);
        label2.TabIndex = 34;
        label2.Text = "At least / At most labels";
        label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // lblLeastMostAttributes
        //
        lblLeastMostAttributes.AutoSize = true;
        lblLeastMostAttributes.Location = new System.Drawing.Point(223, 62);
        lblLeastMostAttributes.Name = "lblLeastMostAttributes";
        lblLeastMostAttributes.Size = new System.Drawing.Size(46, 13);
        lblLeastMostAttributes.TabIndex = 36;
        lblLeastMostAttributes.Text = "Attribute";
        lblLeastMostAttributes.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // cboLeastMostAttributes
        //
        cboLeastMostAttributes.DropDownStyle = ComboBoxStyle.DropDownList;
        cboLeastMostAttributes.FormattingEnabled = true;
        cboLeastMostAttributes.Location = new System.Drawing.Point(279, 59);
        cboLeastMostAttributes.Name = "cboLeastMostAttributes";
        cboLeastMostAttributes.Size = new System.Drawing.Size(227, 21);
        cboLeastMostAttributes.TabIndex = 37;
        cboLeastMostAttributes.SelectedIndexChanged += new EventHandler(LeastMostAttributes_SelectedIndexChanged);
        //
        // ctlNoneOfTheAbove
        //
        ctlNoneOfTheAbove.AllowDecimal = false;
        ctlNoneOfTheAbove.AllowEmpty = false;
        ctlNoneOfTheAbove.AllowNegative = true;
        ctlNoneOfTheAbove.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlNoneOfTheAbove.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlNoneOfTheAbove.HtmlToolbar = true;
        ctlNoneOfTheAbove.Location = new System.Drawing.Point(226, 251);
        ctlNoneOfTheAbove.Name = "ctlNoneOfTheAbove";
        ctlNoneOfTheAbove.Numeric = false;
        ctlNoneOfTheAbove.Size = new System.Drawing.Size(506, 22);
        ctlNoneOfTheAbove.TabIndex = 50;
        //
        // lblNoneOfTheAbove
        //
        lblNoneOfTheAbove.Location = new System.Drawing.Point(93, 257);
        lblNoneOfTheAbove.Name = "lblNoneOfTheAbove";
        lblNoneOfTheAbove.Size = new System.Drawing.Size(131, 17);
        lblNoneOfTheAbove.TabIndex = 49;
        lblNoneOfTheAbove.Text = "None of the Above Label";
        lblNoneOfTheAbove.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // ctlLabelSeparator
        //
        ctlLabelSeparator.AllowDecimal = false;
        ctlLabelSeparator.AllowEmpty = false;
        ctlLabelSeparator.AllowNegative = true;
        ctlLabelSeparator.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlLabelSeparator.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlLabelSeparator.HtmlToolbar = true;
        ctlLabelSeparator.Location = new System.Drawing.Point(226, 220);
        ctlLabelSeparator.Name = "ctlLabelSeparator";
        ctlLabelSeparator.Numeric = false;
        ctlLabelSeparator.Size = new System.Drawing.Size(506, 22);
        ctlLabelSeparator.TabIndex = 48;
        //
        // lblLabelSeparator
        //
        lblLabelSeparator.Location = new System.Drawing.Point(93, 226);
        lblLabelSeparator.Name = "lblLabelSeparator";
        lblLabelSeparator.Size = new System.Drawing.Size(131, 17);
        lblLabelSeparator.TabIndex = 47;
        lblLabelSeparator.Text = "Label Separator";
        lblLabelSeparator.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // ctlAtLeastLabel
        //
        ctlAtLeastLabel.AllowDecimal = false;
        ctlAtLeastLabel.AllowEmpty = false;
        ctlAtLeastLabel.AllowNegative = true;
        ctlAtLeastLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlAtLeastLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlAtLeastLabel.HtmlToolbar = true;
        ctlAtLeastLabel.Location = new System.Drawing.Point(339, 91);
        ctlAtLeastLabel.Name = "ctlAtLeastLabel";
        ctlAtLeastLabel.Numeric = false;
        ctlAtLeastLabel.Size = new System.Drawing.Size(393, 22);
        ctlAtLeastLabel.TabIndex = 39;
        //
        // lblAtLeastLabel
        //
        lblAtLeastLabel.Location = new System.Drawing.Point(203, 97);
        lblAtLeastLabel.Name = "lblAtLeastLabel";
        lblAtLeastLabel.Size = new System.Drawing.Size(131, 17);
        lblAtLeastLabel.TabIndex = 38;
        lblAtLeastLabel.Text = "At Least Label";
        lblAtLeastLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // ctlAtMostLabel
        //
        ctlAtMostLabel.AllowDecimal = false;
        ctlAtMostLabel.AllowEmpty = false;
        ctlAtMostLabel.AllowNegative = true;
        ctlAtMostLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        ctlAtMostLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        ctlAtMostLabel.HtmlToolbar = true;
        ctlAtMostLabel.Location = new System.Drawing.Point(339, 122);
        ctlAtMostLabel.Name = "ctlAtMostLabel";
        ctlAtMostLabel.Numeric = false;
        ctlAtMostLabel.Size = new System.Drawing.Size(393, 22);
        ctlAtMostLabel.TabIndex = 41;
        //
        // lblAtMostLabel
        //
        lblAtMostLabel.Location = new System.Drawing.Point(203, 130);
        lblAtMostLabel.Name = "lblAtMostLabel";
        lblAtMostLabel.Size = new System.Drawing.Size(131, 17);
        lblAtMostLabel.TabIndex = 40;
        lblAtMostLabel.Text = "At Most Label";
        lblAtMostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // cboShowAttributeLabels
        //
        cboShowAttributeLabels.DropDownStyle = ComboBoxStyle.DropDownList;
        cboShowAttributeLabels.Location = new System.Drawing.Point(226, 193);
        cboShowAttributeLabels.Name = "cboShowAttributeLabels";
        cboShowAttributeLabels.Size = new System.Drawing.Size(108, 21);
        cboShowAttributeLabels.TabIndex = 46;
        //
        // lblShowAttributeLabels
        //
        lblShowAttributeLabels.Location = new System.Drawing.Point(12, 187);
        lblShowAttributeLabels.Name = "lblShowAttributeLabels";
        lblShowAttributeLabels.Size = new System.Drawing.Size(212, 30);
        lblShowAttributeLabels.TabIndex = 45;
        lblShowAttributeLabels.Text = "Show Attribute Labels";
        lblShowAttributeLabels.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        //
        // groupAttributeLevelDisplay
        //
        groupAttributeLevelDisplay.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        groupAttributeLevelDisplay.BackColor = System.Drawing.SystemColors.Control;
        groupAttributeLevelDisplay.Controls.Add(ctlOptionDisplay);
        groupAttributeLevelDisplay.Location = new System.Drawing.Point(0, 697);
        groupAttributeLevelDisplay.Name = "groupAttributeLevelDisplay";
        groupAttributeLevelDisplay.Size = new System.Drawing.Size(761, 70);
        groupAttributeLevelDisplay.TabIndex = 4;
        groupAttributeLevelDisplay.TabStop = false;
        groupAttributeLevelDisplay.Text = "Attribute Level Display";
        //
        // ctlOptionDisplay
        //
        ctlOptionDisplay.Label = "Format";
        ctlOptionDisplay.Location = new System.Drawing.Point(102, 23);
        ctlOptionDisplay.Name = "ctlOptionDisplay";
        ctlOptionDisplay.Size = new System.Drawing.Size(133, 25);
        ctlOptionDisplay.TabIndex = 0;
        ctlOptionDisplay.UseSmallImage = true;
        //
        // AcbcMustHaveSettingsView
        //
        AutoScroll = true;
        Controls.Add(groupQuestionFormat);
        Controls.Add(groupSidePanel);
        Controls.Add(groupQuestionBody);
        Controls.Add(groupAttributeLevelSettings);
        Controls.Add(groupAttributeLevelDisplay);
        Name = "AcbcMustHaveSettingsView";
        Size = new System.Drawing.Size(761, 767);
        groupQuestionFormat.ResumeLayout(false);
        groupQuestionFormat.PerformLayout();
        groupSidePanel.ResumeLayout(false);
        groupQuestionBody.ResumeLayout(false);
        groupAttributeLevelSettings.ResumeLayout(false);
        groupAttributeLevelSettings.PerformLayout();
        groupAttributeLevelDisplay.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion component designer
}
