/*
 * Edits a must-have question template, keeping the at-least and at-most labels and their position
 * either as one shared set or per attribute. The group SizeChanged handlers form a chain that
 * restacks the groups downward whenever one resizes. In per-attribute mode the editors show one
 * attribute's values at a time, and the lists hold the rest. Template.AttMap turns an
 * attribute-combo index into a list index, and PreviouslySelectedIdx records which slot the
 * editors currently belong to. ReloadAttMap must run after the attribute list changes so that the
 * combo, the map and the selection agree.
 */
using Microsoft.Win32;
using BRASATEC.Forms.Controls;
using BRASATEC.Localization.Strings;
using BRASATEC.Resources;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Components;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Forms.Utilities;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.ZaldeViaServiceCode;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static BRASATEC.ZaldeVia.Modules.EAlign;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class AcbcMustHaveSettings : UserControl
    {
        #region Properties
        /// <summary>
        /// Indexed by attribute position (a value taken from Template.AttMap), not by combo index;
        /// MostLabels and LeastMostLabelPosition are indexed the same way.
        /// </summary>
        public List<string> LeastLabels { get; set; }
        /// <summary>
        /// Holds the shared label while per-attribute mode is showing, so switching back to All
        /// Attributes can restore it.
        /// </summary>
        public string LeastLabelAllAtts { get; set; }
        public List<string> MostLabels { get; set; }
        public string MostLabelAllAtts { get; set; }
        public List<EAlign.Enum> LeastMostLabelPosition { get; set; }
        public EAlign.Enum LeastMostLabelPositionAllAtts { get; set; }
        /// <summary>
        /// Combo index whose values the editors currently hold; -1 means the editors' contents are
        /// not written back on the next selection change.
        /// </summary>
        public int PreviouslySelectedIdx { get; set; }
        public CAcbcMustHaveTemplate Template { get; set; }        
        #endregion

        /// <summary>
        /// When true, the type handler skips its no-change check and does not stash the shared
        /// values. It also does not shift controls down when entering per-attribute mode.
        /// </summary>
        public bool m_bIgnoreEvents = false;
        
#region Form Events

public AcbcMustHaveSettings()
{
    InitializeComponent();
}

/// <summary>
/// Each handler moves the next group just below this one and then calls that group's handler, so
/// one resize cascades to every group beneath it.
/// </summary>
private void groupQuestionFormat_SizeChanged(object sender, EventArgs e)
{
    groupSidePanel.Top = groupQuestionFormat.Bottom + groupQuestionFormat.Margin.Bottom;
    groupSidePanel_SizeChanged(sender, e);
}

private void groupSidePanel_SizeChanged(object sender, EventArgs e)
{
    groupQuestionBody.Top = groupSidePanel.Bottom + groupSidePanel.Margin.Bottom;
    groupQuestionBody_SizeChanged(sender, e);
}

private void groupQuestionBody_SizeChanged(object sender, EventArgs e)
{
    groupAttributeLevelSettings.Top = groupQuestionBody.Bottom + groupQuestionBody.Margin.Bottom;
    groupAttributeLevelSettings_SizeChanged(sender, e);
}

private void groupAttributeLevelSettings_SizeChanged(object sender, EventArgs e)
{
    // Last link in the chain; the display group has no handler of its own.
    groupAttributeLevelDisplay.Top = groupAttributeLevelSettings.Bottom + groupAttributeLevelSettings.Margin.Bottom;
}

private void cboLeastMostAttributes_SelectedIndexChanged(object sender, EventArgs e)
{
    // In All Attributes mode the editors hold the shared values, so nothing is swapped.
    if (cboLeastMostType.SelectedIndex == 0)
    {
        return;
    }
    int newIdx = cboLeastMostAttributes.SelectedIndex;
    // Saves the editors into the outgoing attribute's slot before loading the new one. For
    // example, with AttMap [2, 5], moving from combo 0 to 1 writes LeastLabels[2] and then shows
    // LeastLabels[5].
    if (PreviouslySelectedIdx != -1)
    {
        LeastLabels[Template.AttMap[PreviouslySelectedIdx]] = ctlAtLeastLabel.Text;
        MostLabels[Template.AttMap[PreviouslySelectedIdx]] = ctlAtMostLabel.Text;
        LeastMostLabelPosition[Template.AttMap[PreviouslySelectedIdx]] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
    }
    PreviouslySelectedIdx = newIdx;
    ctlAtLeastLabel.Text = LeastLabels[Template.AttMap[PreviouslySelectedIdx]];
    ctlAtMostLabel.Text = MostLabels[Template.AttMap[PreviouslySelectedIdx]];
    cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[Template.AttMap[PreviouslySelectedIdx]]);
}

private void cboLeastMostType_SelectedValueChanged(object sender, EventArgs e)
{
    if (!m_bIgnoreEvents)
    {
        // Unless suppressed, returns when the attribute combo's visibility already matches the
        // chosen mode, meaning the mode did not actually change.
        if ((cboLeastMostAttributes.Visible && cboLeastMostType.SelectedIndex == 1) ||
            (!cboLeastMostAttributes.Visible && cboLeastMostType.SelectedIndex == 0))
        {
            return;
        }
    }
    cboLeastMostAttributes.Visible = lblLeastMostAttributes.Visible = cmdApplyLabelSettingsToAll.Visible = cboLeastMostType.SelectedIndex == 1;
    if (cboLeastMostType.SelectedIndex == 1)
    {
        if (!m_bIgnoreEvents)
        {
            // Stashes the shared values before the editors are overwritten with one attribute's
            // values.
            LeastLabelAllAtts = ctlAtLeastLabel.Text;
            MostLabelAllAtts = ctlAtMostLabel.Text;
            LeastMostLabelPositionAllAtts = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
        }
        if (cboLeastMostAttributes.SelectedIndex == -1)
        {
            if (Template.AttMap.Count > 0)
            {
                cboLeastMostAttributes.SelectedIndex = 0;
                ctlAtLeastLabel.Text = LeastLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]];
                ctlAtMostLabel.Text = MostLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]];
                cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[Template.AttMap[cboLeastMostAttributes.SelectedIndex]]);
            }
            else
            {
                // With no qualifying attributes the mode is reverted. Setting index 0 re-enters
                // this handler, which returns early because the combo is hidden and the index is
                // 0, so no layout shift happens.
                MessageBox.Show(this, "Per Attribute mode is only available when attributes exist with sequence order.", "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                cboLeastMostAttributes.Visible = lblLeastMostAttributes.Visible = cmdApplyLabelSettingsToAll.Visible = false;
                cboLeastMostType.SelectedIndex = 0;
                return;
            }
        }
        else
        {
            ctlAtLeastLabel.Text = LeastLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]];
            ctlAtMostLabel.Text = MostLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]];
            cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPosition[Template.AttMap[cboLeastMostAttributes.SelectedIndex]]);
        }
        if (!m_bIgnoreEvents)
        {
            // Shifts the label rows down 31 pixels to clear the attribute combo row. The height
            // change raises SizeChanged, which moves the display group.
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
            groupAttributeLevelSettings.Height += 31;
        }
    }
    else if (cboLeastMostType.SelectedIndex == 0)
    {
        // Writes the editors back into the current attribute's slot so per-attribute edits are
        // kept before the shared values replace them.
        if (!m_bIgnoreEvents && cboLeastMostAttributes.SelectedIndex != -1)
        {
            LeastLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]] = ctlAtLeastLabel.Text;
            MostLabels[Template.AttMap[cboLeastMostAttributes.SelectedIndex]] = ctlAtMostLabel.Text;
            LeastMostLabelPosition[Template.AttMap[cboLeastMostAttributes.SelectedIndex]] = LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex);
        }
        ctlAtLeastLabel.Text = LeastLabelAllAtts;
        ctlAtMostLabel.Text = MostLabelAllAtts;
        cboLeastMostLabelPosition.SelectedIndex = EnumToLrOption(LeastMostLabelPositionAllAtts);
        // Reverses the 31-pixel shift; unlike the shift down, this runs even when events are
        // suppressed.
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
        groupAttributeLevelSettings.Height -= 31;
    }
}

public void ReloadAttMap(AttributeListManager oAttributeListManager)
{
    // Collects the list positions of ACBC attributes whose SequenceOrder is nonzero. For example,
    // if only attributes 1 and 3 of 0..3 qualify, the map becomes [1, 3].
    List<int> newAttMap = new List<int>();
    for (int i = 0; i < oAttributeListManager.Attributes.Count; i++)
    {
        Interfaces.IAttribute oAttribute = oAttributeListManager.Attributes[i];
        if (oAttribute.AttributeType == EAttributeType.Enum.ACBC)
        {
            if ((int)((AcbcAttribute)oAttribute).SequenceOrder != 0)
            {
                newAttMap.Add(i);
                // An attribute entering or leaving the map shifts combo positions, so
                // PreviouslySelectedIdx is cleared to keep the next selection change from saving
                // into the wrong slot.
                if (!Template.AttMap.Contains(i))
                {
                    PreviouslySelectedIdx = -1;
                }
            }
            else if (Template.AttMap.Contains(i))
            {
                PreviouslySelectedIdx = -1;
            }
        }
        else
        {
            if (Template.AttMap.Contains(i))
            {
                PreviouslySelectedIdx = -1;
            }
        }
    }
    cboLeastMostAttributes.Items.Clear();
    // Fills the combo from the parent list by the same positions, so combo index i lines up with
    // newAttMap[i].
    cboLeastMostAttributes.Items.AddRange(GlobalVariablesSingleton.Study.ListManager.GetParentListByName(oAttributeListManager.AttributeListName)
                                           .Where((t, idx) => newAttMap.Contains(idx))
                                           .Select(v => v.FriendlyLabelOrDisplayTextIfNone)
                                           .ToArray());
    // Replaces the map before selecting, so the SelectedIndexChanged raised by the next line reads
    // the new map.
    Template.AttMap = new List<int>(newAttMap);
    cboLeastMostAttributes.SelectedIndex = newAttMap.Count == 0 ? -1 : 0;
}

private void cmdApplyLabelSettingsToAll_Click(object sender, EventArgs e)
{
    // Acts only in per-attribute mode.
    if (cboLeastMostType.SelectedIndex == 1)
    {
        // Takes the count before Clear so that each list is refilled to its old length with the
        // editors' current values.
        int iCount = LeastLabels.Count;
        LeastLabels.Clear();
        MostLabels.Clear();
        LeastMostLabelPosition.Clear();
        LeastLabels.Fill(ctlAtLeastLabel.Text, iCount);
        MostLabels.Fill(ctlAtMostLabel.Text, iCount);
        LeastMostLabelPosition.Fill(LrOptionToEnum(cboLeastMostLabelPosition.SelectedIndex), iCount);
    }
}

#endregion
    }
}
