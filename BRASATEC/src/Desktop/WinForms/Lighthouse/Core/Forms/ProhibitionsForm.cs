/*
 * Runs a dialog that edits the prohibitions of an attribute set on up to three tabs: a grid of
 * level pairs for two chosen attributes, an advanced prohibitions control, and null-level
 * settings. Initialize must be called after construction; it keeps a clone of the manager as a
 * baseline and removes the optional tabs the configuration turns off. Grid clicks and null-level
 * checks write straight into AttributeManager, and switching to the pairs or advanced tab reloads
 * that tab from it, so the tabs stay in step. OK and Print both run Verify, which checks the
 * advanced and null-level input and compares against the baseline, and then Save, which copies the
 * null-level fields. Several boolean fields stop tab, list and grid events from acting on changes
 * the form makes itself.
 */
namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    using Desktop.Data.Lighthouse.Application.Core;
    using Desktop.Data.Lighthouse.Project.Abstractions;
    using Desktop.WinForms.Core;
    using Desktop.Application.Abstractions;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using ZaldeVia = global::BRASATEC.ZaldeVia.Modules.PrintStudyNames;
    using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

    /// <summary>
    /// The form implements IQuickPrint so that PrintButton_Click can pass the form itself to the
    /// project's QuickPrint, which then calls back into QuickPrint below with a print target and a
    /// settings table.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ProhibitionsForm : Form, IQuickPrint
    {
        #region Fields

        /// <summary>
        /// RedDotImageKey matches the key name given to the first image in _iconImageList in
        /// InitializeComponent. No image is registered under NoneImageKey there, so an item set to
        /// it shows no icon.
        /// </summary>
        private const string RedDotImageKey = "red_dot";
        private const string NoneImageKey = "none";

        /// <summary>
        /// Used for two things: to initialize the advanced control and to start a quick print.
        /// </summary>
        private ILighthouseProject _lighthouseProject;
        /// <summary>
        /// Read only in Verify. This form does not edit it.
        /// </summary>
        private AttributeManager _originalAttributeManager;
        private IProhibitionsUIConfiguration _prohibitionsUIConfiguration;
        /// <summary>
        /// The tab shown after the last switch that went through. It starts null, so the first
        /// switch does not run the advanced check.
        /// </summary>
        private TabPage _previousTabPage;
        /// <summary>
        /// When false, LoadProhibitedPairsTab returns at once, and the pairs tab keeps its current
        /// row, column and grid.
        /// </summary>
        private bool _loadPairsTab = true;
        /// <summary>
        /// When false, Tabs_Selected skips the check on leaving the advanced tab. Verify clears it
        /// around its own tab changes.
        /// </summary>
        private bool _verifyDuringTabSettingsClick = true;
        /// <summary>
        /// Set for the length of Initialize so that the list fills done there do not rebuild the
        /// null-level list.
        /// </summary>
        private bool _ignoreEvents;
        /// <summary>
        /// _att1 and _att2 are the attribute indices chosen in the row and column lists, or -1 when
        /// nothing is chosen. The grid and its handlers use them as the row and column attributes,
        /// and they are valid only while both are set.
        /// </summary>
        private int _att1 = -1;
        private int _att2 = -1;
        /// <summary>
        /// Passed to the advanced control's Verify. True for the check done on a tab switch, and
        /// false when its messages should reach the user.
        /// </summary>
        private bool _verifyAdvancedTabSilent = true;
        /// <summary>
        /// Set while LoadProhibitedPairsGrid writes cells, so CellValueChanged does not write those
        /// loads back into the prohibition manager.
        /// </summary>
        private bool _suspendPairsButtonClickEvent;

        private System.ComponentModel.IContainer components;
        private ToolTip _toolTip;
        private BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AdvancedProhibitionsControl _advancedProhibitionsControl;
        private ImageList _iconImageList;
        private ListView _attributesListView;
        private ListView _nullLevelsListView;
        private CheckBox _alignAttributesCheckBox;
        private NumericTextBox _minNullLevelsNumericTextBox;
        private CheckBox _useNullLevelProhibitionsCheckBox;
        private NumericTextBox _maxNullLevelsNumericTextBox;
        private Label _nullLevelsLabel;
        private Label _maxNullLevelsLabel;
        private Label _nullLevelProhibsNoteLabel;
        private Label _attributesLabel;
        private Label _minNullLevelsLabel;
        private ListView _prohibitColListView;
        private ListView _prohibitRowListView;
        private Button _uncheckAllButton;
        private Label _colAttributeLabel;
        private Label _rowAttributeLabel;
        private Button _printButton;
        private Button _helpButton;
        private Button _cancelButton;
        private Button _okButton;
        private TabControl _tabs;
        private TabPage _prohibitedPairsTabPage;
        private TabPage _advancedProhibitionsTabPage;
        private TabPage _nullLevelProhibitionsTabPage;
        private ImageCheckBoxDataGridView _pairsImageCheckBoxDataGridView;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader3;
        private TableLayoutPanel _mainTableLayoutPanel;
        private TableLayoutPanel _prohibitionsTableLayoutPanel;
        private SplitContainer _prohibitionsSplitContainer;
        private TableLayoutPanel _prohibitionAttributesTableLayoutPanel;
        private TableLayoutPanel _nullProhibitionsTableLayoutPanel;
        private TableLayoutPanel _minMaxNullLevelsTableLayoutPanel;

        #endregion

        /// <summary>
        /// Only builds the controls. The handlers read AttributeManager and
        /// _prohibitionsUIConfiguration, so Initialize has to run before the form is shown.
        /// </summary>
        public ProhibitionsForm()
        {
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The manager passed to Initialize, edited in place. Grid clicks and null-level checks
        /// change it at once, and nothing in this form puts those edits back.
        /// </summary>
        public AttributeManager AttributeManager { get; private set;}

        #endregion

        #region Methods

        /// <summary>
        /// A tab removed here stays removed for the life of the form. Later ReferenceEquals checks
        /// against a removed page just never match, so HelpButton_Click and Verify fall through to
        /// their other cases.
        /// </summary>
        public void Initialize(ILighthouseProject lighthouseProject, AttributeManager attributeManager, IProhibitionsUIConfiguration prohibitionsUIConfiguration)
        {
            _lighthouseProject = lighthouseProject;
            AttributeManager = attributeManager;
            // A clone is kept as the baseline. Verify compares it with the edited manager to find
            // prohibition or null-level changes that would invalidate the conjoint design.
            _originalAttributeManager = attributeManager.Clone();
            _prohibitionsUIConfiguration = prohibitionsUIConfiguration;

            try
            {
                // Filling the lists below raises selection and check events. While this flag is
                // set, the attribute selection handler does nothing, so the null-level list is not
                // built halfway through loading.
                _ignoreEvents = true;

                // At this point _loadPairsTab is still true, so the row list is filled with every
                // attribute and no row is chosen.
                LoadProhibitedPairsTab();

                if (_prohibitionsUIConfiguration.AdvancedTab)
                {
                    // The help id passed here is the same one HelpButton_Click uses for this tab.
                    _advancedProhibitionsControl.Initialize(_lighthouseProject, AttributeManager, _prohibitionsUIConfiguration.MaxConceptsPerTask, "advanced-prohibitions");
                    _advancedProhibitionsControl.Load();
                }
                else
                {
                    _tabs.TabPages.Remove(_advancedProhibitionsTabPage);
                }

                if (_prohibitionsUIConfiguration.NullLevelsTab)
                {
                    var prohibitionManager = AttributeManager.ProhibitionManager;

                    _useNullLevelProhibitionsCheckBox.Checked = prohibitionManager.UseNullLevels;
                    _minNullLevelsNumericTextBox.Text = prohibitionManager.MinNullLevels.ToString();
                    _maxNullLevelsNumericTextBox.Text = prohibitionManager.MaxNullLevels.ToString();
                    _alignAttributesCheckBox.Checked = prohibitionManager.NullLevelsAlignCommonAttribs;

                    // One item is added per attribute, in order, so item index equals attribute
                    // index. AttributesListView_SelectedIndexChanged,
                    // NullLevelsListView_ItemCheck, RefreshAttributeIcon and Verify all rely on
                    // this.
                    for (var i = 0; i < AttributeManager.Count; i++)
                    {
                        _attributesListView.Items.Add(AttributeManager[i].GetInternalLabelOrDisplayText());
                        RefreshAttributeIcon(i);
                    }

                    if (_attributesListView.Items.Count > 0)
                    {
                        _attributesListView.Items[0].Selected = true;
                    }

                    // Called directly because setting Checked raises CheckedChanged only when the
                    // value changes. Without this call the enabled state of the controls would be
                    // wrong when the stored value is false.
                    UseNullLevelProhibitions_CheckedChanged(_useNullLevelProhibitionsCheckBox, EventArgs.Empty);
                }
                else
                {
                    _tabs.TabPages.Remove(_nullLevelProhibitionsTabPage);
                }
            }
            finally
            {
                // The flag is cleared in finally so that the selection handler works again even if
                // a load step throws.
                _ignoreEvents = false;
            }
        }

        /// <summary>
        /// Reached through the project's QuickPrint from PrintButton_Click, after Verify and Save
        /// have run, so the printed prohibitions include the latest edits. The prohibition
        /// manager's print reads the header size and the attribute manager from the settings table.
        /// </summary>
        public void QuickPrint(BRASATEC.ZaldeVia.Interfaces.IPrintToFile printToFile, System.Collections.Hashtable settings)
        {
            // The keys are added only for the length of this print and removed afterwards.
            // Hashtable.Add throws if a key is already there, so these keys must not already be in
            // settings.
            settings.Add(ZaldeVia.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE, 1);
            settings.Add(ZaldeVia.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER, AttributeManager);
            AttributeManager.ProhibitionManager.PrintToFile(printToFile, settings, true);
            settings.Remove(ZaldeVia.ENUM_PRINT_STUDY_KEYS.PS_PROHIBITIONS_HEADER_SIZE);
            settings.Remove(ZaldeVia.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER);
        }

        /// <summary>
        /// Sends F1 to the same help topic as the Help button. Handled is set so the request does
        /// not pass on to parent controls.
        /// </summary>
        private void ProhibitionsForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            HelpButton_Click(sender, hlpevent);
            hlpevent.Handled = true;
        }

        private void Tabs_Selected(object sender, TabControlEventArgs e)
        {
            // Leaving the Advanced tab saves it only if it verifies. On failure the tab is
            // selected again with a non-silent verify, and _previousTabPage is left unchanged so
            // the next switch checks it again. Verify clears _verifyDuringTabSettingsClick while
            // it changes tabs so that its own tab changes skip this check.
            if (_verifyDuringTabSettingsClick && ReferenceEquals(_previousTabPage, _advancedProhibitionsTabPage) && !VerifyAndSaveAdvancedTab())
            {
                _verifyAdvancedTabSilent = false;
                // Setting SelectedTab raises Selected again. Because _previousTabPage is still the
                // Advanced page, this nested call verifies non-silently, which shows the messages
                // to the user.
                _tabs.SelectedTab = _advancedProhibitionsTabPage;
                _verifyAdvancedTabSilent = true;
                return;
            }
            // Only a switch that was not rejected reaches here. The page now shown becomes the new
            // baseline for the next check, and the pairs or advanced page is reloaded from the
            // manager so it shows edits made on the other tabs.
            _previousTabPage = _tabs.SelectedTab;
            if (ReferenceEquals(_previousTabPage, _prohibitedPairsTabPage))
            {
                LoadProhibitedPairsTab();
            }
            else if (ReferenceEquals(_previousTabPage, _advancedProhibitionsTabPage))
            {
                _advancedProhibitionsControl.Load();
            }
        }

        /// <summary>
        /// When the selection is cleared the index is -1, which hides the column list and the grid
        /// through RefreshVisibility.
        /// </summary>
        private void ProhibitRowListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The attribute index comes from the leading "N. " number in the item text, which is
            // one-based. For "3. Price" the index is 2. The text format built in
            // LoadProhibitedPairsTab must keep that prefix.
            var att1 = (_prohibitRowListView.SelectedItems.Count > 0) ? int.Parse(Regex.Match(_prohibitRowListView.SelectedItems[0].Text, @"^\d+").Value) - 1 : -1;
            // An unchanged index returns early, so a repeat event for the same row does not clear
            // the column choice.
            if (att1 == _att1)
                return;
            _att1 = att1;
            // A new row attribute clears the column choice, because the column list is rebuilt
            // without the row attribute.
            _att2 = -1;
            // The column list is rebuilt before the icons are refreshed, because
            // RefreshProhibitedIcons reads the column items to decide which to mark.
            LoadProhibitedPairsColumnList();
            RefreshVisibility();
            RefreshProhibitedIcons();

            // Every attribute except the row attribute is listed, so an attribute can never be
            // paired with itself.
            void LoadProhibitedPairsColumnList()
            {
                _prohibitColListView.Items.Clear();
                for (var i = 0; i < AttributeManager.Count; i++)
                {
                    if (i != _att1)
                    {
                        _prohibitColListView.Items.Add(string.Format("{0}. {1}", i + 1, AttributeManager[i].GetInternalLabelOrDisplayText()), string.Format("key{0}", i));
                    }
                }

                if (_prohibitColListView.Items.Count > 0)
                {
                    // The first item is deselected so that no column is chosen. _att2 stays -1 and
                    // the grid stays hidden until the user picks a column.
                    _prohibitColListView.Items[0].Selected = false;
                }
            }
        }

        /// <summary>
        /// A cleared selection gives -1 here as well, which hides the grid. LoadProhibitedPairsGrid
        /// returns early in that case.
        /// </summary>
        private void ProhibitColListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The column list leaves out the row attribute, so list position and attribute index
            // differ. The index is read from the number prefix instead. For example, with row
            // attribute 0, the item "2. Color" gives index 1.
            var att2 = (_prohibitColListView.SelectedItems.Count > 0) ? int.Parse(Regex.Match(_prohibitColListView.SelectedItems[0].Text, @"^\d+").Value) - 1 : -1;
            if (att2 == _att2)
                return;
            _att2 = att2;
            RefreshVisibility();
            LoadProhibitedPairsGrid();
        }

        private void PairsImageCheckBoxDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!_suspendPairsButtonClickEvent)
            {
                // The cell is read after its change is applied. The negation passes true as
                // bypassAlternativeSpecificCheck when the changed cell is now unchecked.
                // Unchecking cannot fill a row or column, so the full row or column check is only
                // run when a cell is checked.
                SetPairwiseProhibitionsFromGrid(!_pairsImageCheckBoxDataGridView[e.ColumnIndex, e.RowIndex]);
                // The icons are refreshed after the manager is updated, so the row and column
                // marks follow the grid right away.
                RefreshProhibitedIcons();
            }
        }

        /// <summary>
        /// Runs for each cell that is formatted and sets a tooltip that names both attributes and
        /// levels. For a column header cell (row -1, column 0), with row attribute "Price" and
        /// column attribute "Color" whose first level is "Red", the tooltip reads "Price:  with
        /// Color: Red".
        /// </summary>
        private void PairsImageCheckBoxDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var rowLevelLabel = string.Empty;
            var columnLevelLabel = string.Empty;
            // This handler assumes that both attributes are chosen. It is only valid while the
            // grid is visible, which RefreshVisibility allows only when _att1 and _att2 are both
            // set.
            var rowAttributeLabel = AttributeManager[_att1].GetInternalLabelOrDisplayText();
            var columnAttributeLabel = AttributeManager[_att2].GetInternalLabelOrDisplayText();

            // Header cells come in with an index of -1. Those labels and any index past the level
            // count stay empty.
            if (e.RowIndex != -1 && e.RowIndex < AttributeManager[_att1].Count)
            {
                rowLevelLabel = AttributeManager[_att1][e.RowIndex].GetInternalLabelOrDisplayText();
            }

            if (e.ColumnIndex != -1 && e.ColumnIndex < AttributeManager[_att2].Count)
            {
                columnLevelLabel = AttributeManager[_att2][e.ColumnIndex].GetInternalLabelOrDisplayText();
            }

            _pairsImageCheckBoxDataGridView.SetToolTip(e.RowIndex, e.ColumnIndex, rowAttributeLabel + ": " + rowLevelLabel + " with " + columnAttributeLabel + ": " + columnLevelLabel);
        }

        private void UncheckAllButton_Click(object sender, EventArgs e)
        {
            _pairsImageCheckBoxDataGridView.UncheckAll();
        }

        /// <summary>
        /// Only changes the enabled state of the controls. The stored null-level settings are
        /// written later, by Verify and Save.
        /// </summary>
        private void UseNullLevelProhibitions_CheckedChanged(object sender, EventArgs e)
        {
            _minNullLevelsLabel.Enabled = _useNullLevelProhibitionsCheckBox.Checked;
            _minNullLevelsNumericTextBox.Enabled = _useNullLevelProhibitionsCheckBox.Checked;

            _maxNullLevelsLabel.Enabled = _useNullLevelProhibitionsCheckBox.Checked;
            _maxNullLevelsNumericTextBox.Enabled = _useNullLevelProhibitionsCheckBox.Checked;

            _alignAttributesCheckBox.Enabled = _useNullLevelProhibitionsCheckBox.Checked;

            _attributesLabel.Enabled = _useNullLevelProhibitionsCheckBox.Checked;
            _attributesListView.Enabled = _useNullLevelProhibitionsCheckBox.Checked;
            _nullLevelsLabel.Enabled = _useNullLevelProhibitionsCheckBox.Checked;
            _nullLevelsListView.Enabled = _useNullLevelProhibitionsCheckBox.Checked;

            // The level list's background is set to the control color when it is off, so it looks
            // disabled like the other controls.
            _nullLevelsListView.BackColor = _useNullLevelProhibitionsCheckBox.Checked ? SystemColors.Window : SystemColors.Control;
        }

        private void AttributesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_ignoreEvents)
                return;

            // On the deselect half of a selection change nothing is done, and the old level list
            // stays until the new item's event arrives.
            if (_attributesListView.SelectedItems.Count == 0)
                return;

            var att = _attributesListView.SelectedItems[0];

            _nullLevelsListView.Items.Clear();
            // Item index equals attribute index because Initialize added one item per attribute,
            // in order.
            var attributeIndex = att.Index;
            var attribute = AttributeManager[attributeIndex];

            // Loop through levels and add to list
            for (var icount = 0; icount < attribute.Count; icount++)
            {
                var level = attribute[icount];
                _nullLevelsListView.Items.Add((icount + 1) + ". " + level.GetInternalLabelOrDisplayText());

                if (level.NullLevel)
                {
                    // Setting Checked raises ItemCheck, which writes the same true value back into
                    // the level and refreshes the attribute icon, so this load leaves the data as
                    // it was.
                    _nullLevelsListView.Items[icount].Checked = true;
                }
            }
        }

        /// <summary>
        /// ItemCheck is raised before the item's state changes, so the new state is read from
        /// NewValue and not from the item. e.Index equals the level index because the list is
        /// filled in level order.
        /// </summary>
        private void NullLevelsListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            var level = e.Index;
            var isNullLevel = e.NewValue == CheckState.Checked;
            // This uses the attribute selected at the time of the check. The null-level list is
            // always built for the one selected attribute, since the list view has MultiSelect
            // off.
            var att = _attributesListView.SelectedIndices[0];

            AttributeManager[att][level].NullLevel = isNullLevel;
            // The attribute icon shows whether any level of that attribute is now a null level.
            RefreshAttributeIcon(att);
        }

        /// <summary>
        /// The pairs tab's help id comes from the configuration, and the other two ids are fixed. A
        /// removed tab can never be the selected one, so its id is never used.
        /// </summary>
        private void HelpButton_Click(object sender, EventArgs e)
        {
            string helpId;

            if (ReferenceEquals(_tabs.SelectedTab, _advancedProhibitionsTabPage))
            {
                helpId = "advanced-prohibitions";
            }
            else if (ReferenceEquals(_tabs.SelectedTab, _nullLevelProhibitionsTabPage))
            {
                helpId = "cbc-null-level-prohibitions";
            }
            else
            {
                helpId = _prohibitionsUIConfiguration.ProhibitedPairsTabHelpId;
            }

            Desktop.Wpf.Application.HelpProvider.ShowHelpTopic(helpId);
        }

        /// <summary>
        /// Verify and Save run first so the print reflects the edits. The dialog stays open
        /// afterwards because DialogResult is not set.
        /// </summary>
        private void PrintButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                _lighthouseProject.QuickPrint("Prohibitions", this);
            }
        }

        /// <summary>
        /// DialogResult is set only when Verify passes. Setting it closes the dialog, so a failed
        /// check keeps the form open with focus on the failing field.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            if (Verify())
            {
                Save();
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Rebuilds the row list from the manager and clears both attribute choices. The column
        /// list and grid are hidden until the user picks again.
        /// </summary>
        private void LoadProhibitedPairsTab()
        {
            // Verify clears this flag while it moves between tabs, so returning to the Pairs tab
            // does not reset the row and column selection the user made.
            if (!_loadPairsTab)
                return;

            _att1 = -1;
            _att2 = -1;
            _prohibitRowListView.Items.Clear();
            for (var i = 0; i < AttributeManager.Count; i++)
            {
                _prohibitRowListView.Items.Add(string.Format("{0}. {1}", i + 1, AttributeManager[i].GetInternalLabelOrDisplayText()), string.Format("key{0}", i));
            }

            if (_prohibitRowListView.Items.Count > 0)
            {
                // The first item is deselected so that no row is chosen. _att1 stays -1 and
                // RefreshVisibility hides the column list and grid.
                _prohibitRowListView.Items[0].Selected = false;
            }

            RefreshProhibitedIcons();
            RefreshVisibility();
        }

        /// <summary>
        /// Grid rows are the levels of _att1 and columns are the levels of _att2. Row and column
        /// ids are one-based, so level 0 of attribute index 2 is shown as "A3 L1".
        /// </summary>
        private void LoadProhibitedPairsGrid()
        {
            if (_att1 == -1 || _att2 == -1)
                return;

            // Cells written below would otherwise raise CellValueChanged and write back into the
            // prohibitions while the grid is still being loaded.
            _suspendPairsButtonClickEvent = true;

            var attribute1Label = AttributeManager[_att1].GetInternalLabelOrDisplayText();
            var attribute2Label = AttributeManager[_att2].GetInternalLabelOrDisplayText();

            var rowLevelIds = new string[AttributeManager[_att1].Count];
            var rowLevelTooltips = new string[rowLevelIds.Length];

            var columnLevelIds = new string[AttributeManager[_att2].Count];
            var columnLevelTooltips = new string[columnLevelIds.Length];

            for (var index = 0; index < rowLevelIds.Length; index++)
            {
                rowLevelIds[index] = string.Format("A{0} L{1}", _att1 + 1, index + 1);
                rowLevelTooltips[index] = attribute1Label + ": " + AttributeManager[_att1][index].GetInternalLabelOrDisplayText();
            }

            for (var index = 0; index < columnLevelIds.Length; index++)
            {
                columnLevelIds[index] = string.Format("A{0} L{1}", _att2 + 1, index + 1);
                columnLevelTooltips[index] = attribute2Label + ": " + AttributeManager[_att2][index].GetInternalLabelOrDisplayText();
            }

            // The grid's Initialize builds rows and columns from the id arrays, so the header
            // tooltips can only be set after this call.
            _pairsImageCheckBoxDataGridView.Initialize(rowLevelIds, columnLevelIds, global::LighthouseStudio.Core.Properties.Resources.selectedProhibitions, global::LighthouseStudio.Core.Properties.Resources.unselectedProhibitions);
            for (var index = 0; index < rowLevelTooltips.Length; index++)
            {
                _pairsImageCheckBoxDataGridView.Rows[index].HeaderCell.ToolTipText = rowLevelTooltips[index];
            }

            for (var index = 0; index < columnLevelTooltips.Length; index++)
            {
                _pairsImageCheckBoxDataGridView.Columns[index].HeaderCell.ToolTipText = columnLevelTooltips[index];
            }

            // All cells are cleared first, so only pairs found in the manager end up checked.
            _pairsImageCheckBoxDataGridView.UncheckAll();
            _pairsImageCheckBoxDataGridView.ClearSelection();

            var prohibitionManager = AttributeManager.ProhibitionManager;

            // For example, with _att1 = 4 and _att2 = 2, a stored pair (2, -1) with (4, 1) takes
            // the else branch. Row indices become {1} and column indices become every column, so
            // row 1 is fully checked.
            foreach (var pair in prohibitionManager.Where(x => x.IsPair()))
            {
                if (pair.IsPairwiseMatch(_att1, _att2))
                {
                    IEnumerable<int> rowIndices = null;
                    IEnumerable<int> colIndices = null;

                    // A stored pair may have either attribute first, so the entry for the row
                    // attribute is chosen to map levels to rows and to columns.
                    if (pair[0].Item1 == _att1)
                    {
                        // Allow for an empty att1 and/or att2 level, which indicates all levels in that attribute are prohibited
                        rowIndices = (pair[0].Item2 != -1 ? new[] {pair[0].Item2} : Enumerable.Range(0, _pairsImageCheckBoxDataGridView.RowCount));
                        colIndices = (pair[1].Item2 != -1 ? new[] {pair[1].Item2} : Enumerable.Range(0, _pairsImageCheckBoxDataGridView.ColumnCount));
                    }
                    else
                    {
                        // Allow for an empty att1 and/or att2 level, which indicates all levels in that attribute are prohibited
                        rowIndices = (pair[1].Item2 != -1 ? new[] {pair[1].Item2} : Enumerable.Range(0, _pairsImageCheckBoxDataGridView.RowCount));
                        colIndices = (pair[0].Item2 != -1 ? new[] {pair[0].Item2} : Enumerable.Range(0, _pairsImageCheckBoxDataGridView.ColumnCount));
                    }

                    foreach (var rowIdx in rowIndices)
                    {
                        foreach (var colIdx in colIndices)
                        {
                            _pairsImageCheckBoxDataGridView[colIdx, rowIdx] = true;
                        }
                    }
                }
            }

            // Cell writes are done, so later user changes reach SetPairwiseProhibitionsFromGrid
            // again.
            _suspendPairsButtonClickEvent = false;
        }

        /// <summary>
        /// The index att is both the list item index and the attribute index.
        /// </summary>
        private void RefreshAttributeIcon(int att)
        {
            _attributesListView.Items[att].ImageKey = AttributeManager[att].HasNullLevel() ? RedDotImageKey : NoneImageKey;
            _attributesListView.Invalidate();
        }

        /// <summary>
        /// Row items can be indexed by position because the row list holds every attribute in
        /// order. The column list leaves out the row attribute, so its attribute index is read from
        /// the "N. " prefix.
        /// </summary>
        private void RefreshProhibitedIcons()
        {
            var prohibitionManager = AttributeManager.ProhibitionManager;

            for (var i = 0; i < _prohibitRowListView.Items.Count; i++)
            {
                // The row icon is marked when the attribute appears in any pairwise prohibition,
                // paired with any other attribute.
                _prohibitRowListView.Items[i].ImageKey = prohibitionManager.Any(p => p.IsPair() && p.Any(x => x.Item1 == i)) ? RedDotImageKey : NoneImageKey;
            }

            // For example, with pairs (0, x)-(1, y) and (0, x)-(2, z) and row attribute 0 chosen,
            // row items 0, 1 and 2 are marked, and column items "2. …" and "3. …" are both marked.
            _prohibitRowListView.Invalidate();

            var regex = new Regex(@"^\d+");

            for (var i = 0; i < _prohibitColListView.Items.Count; i++)
            {
                var columnItem = _prohibitColListView.Items[i];
                var lAttIdx = int.Parse(regex.Match(columnItem.Text).Value) - 1;

                // The column icon is marked only for pairs that join exactly the selected row
                // attribute and this column attribute, in either order.
                columnItem.ImageKey = prohibitionManager.Any(p => p.IsPair() && p[0].Item1.IsOneOf(_att1, lAttIdx) && p[1].Item1.IsOneOf(_att1, lAttIdx) && p[0].Item1 != p[1].Item1) ? RedDotImageKey : NoneImageKey;
            }

            _prohibitColListView.Invalidate();
        }

        /// <summary>
        /// Shows only as much as the choices allow. With no row, the column list and grid are
        /// hidden. With a row and no column, only the column list shows. With both, the grid and
        /// the Uncheck All button show as well.
        /// </summary>
        private void RefreshVisibility()
        {
            if (_att1 == -1)
            {
                _rowAttributeLabel.Text = "Prohibit levels of (select one)";

                SetPairsColVisibility(false);
                SetPairsGridVisibility(false);
            }
            else
            {
                _rowAttributeLabel.Text = "Prohibit levels of";

                SetPairsColVisibility(true);
                if (_att2 == -1)
                {
                    _colAttributeLabel.Text = "from appearing with levels of (select one)";

                    SetPairsGridVisibility(false);
                }
                else
                {
                    _colAttributeLabel.Text = "from appearing with levels of";
                    SetPairsGridVisibility(true);
                }
            }

            void SetPairsColVisibility(bool bVisible)
            {
                _colAttributeLabel.Visible = bVisible;
                _prohibitColListView.Visible = bVisible;
            }

            void SetPairsGridVisibility(bool bVisible)
            {
                _pairsImageCheckBoxDataGridView.Visible = bVisible;
                _uncheckAllButton.Visible = bVisible;
            }
        }

        /// <summary>
        /// The advanced control is saved only when its check passes. The return value tells
        /// Tabs_Selected and Verify whether leaving or closing may go on.
        /// </summary>
        private bool VerifyAndSaveAdvancedTab()
        {
            if (_advancedProhibitionsControl.Verify(_verifyAdvancedTabSilent))
            {
                _advancedProhibitionsControl.Save();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The steps run in order: the current tab's own step, the null-level checks (which may
        /// switch to that tab), putting back the original tab, writing the null-level values, then
        /// the design-change checks. Each failing check puts focus on the related control and
        /// returns false.
        /// </summary>
        private bool Verify()
        {
            int nullLevelCount;
            // The tab selected at the start is saved so it can be restored after the checks have
            // moved to the null-level tab.
            TabPage originalTabIndex = _tabs.SelectedTab;

            if (ReferenceEquals(_tabs.SelectedTab, _prohibitedPairsTabPage))
            {
                // While this is false, the switch to the null-level tab and back does not reload
                // the pairs tab. It is set back to true in the tab-restore branch below.
                _loadPairsTab = false;
            }
            else if (ReferenceEquals(_tabs.SelectedTab, _advancedProhibitionsTabPage))
            {
                // Verification here is not silent, so the advanced control can show its messages
                // when OK or Print is pressed.
                _verifyAdvancedTabSilent = false;
                if (!VerifyAndSaveAdvancedTab())
                {
                    _verifyAdvancedTabSilent = true;
                    return false;
                }
                _verifyAdvancedTabSilent = true;
            }

            // These checks run only when the null-level tab exists and its feature is turned on.
            // With the box unchecked, the min, max and per-attribute checks are skipped.
            if (_prohibitionsUIConfiguration.NullLevelsTab && _useNullLevelProhibitionsCheckBox.Checked)
            {
                if (!ReferenceEquals(_tabs.SelectedTab, _nullLevelProhibitionsTabPage))
                {
                    _verifyDuringTabSettingsClick = false;
                    // The null-level tab is selected so that focus and selection on a failing
                    // field are visible to the user. _verifyDuringTabSettingsClick is cleared so
                    // this switch does not run the Advanced tab check again.
                    _tabs.SelectTab(_nullLevelProhibitionsTabPage);
                    _verifyDuringTabSettingsClick = true;
                }

                nullLevelCount = AttributeManager.GetAttributesWithNullLevelsCount();
                // With no null level set there is nothing for min and max to count, so the
                // remaining checks are not reached.
                if (nullLevelCount < 1)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present("In order to use Null Level Prohibitions there must be at least one attribute with a null level.");
                    _nullLevelsListView.Focus();
                    return false;
                }

                // Min must be at least 0 and Max at least 1. The label text is passed with each
                // bound.
                if (!_minNullLevelsNumericTextBox.VerifyGreaterThanOrEqual(_minNullLevelsLabel.Text, 0))
                {
                    _minNullLevelsNumericTextBox.Focus();
                    return false;
                }

                if (!_maxNullLevelsNumericTextBox.VerifyGreaterThanOrEqual(_maxNullLevelsLabel.Text, 1))
                {
                    _maxNullLevelsNumericTextBox.Focus();
                    return false;
                }

                // The maximum cannot be more than the number of attributes that have a null level.
                // For example, if 2 attributes have a null level, Max can be at most 2.
                if (Convert.ToInt32(_maxNullLevelsNumericTextBox.Value) > nullLevelCount)
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format(@"The value for ""{0}"" must be less than or equal to {1} (the number of attributes with a null level).", _maxNullLevelsLabel.Text, nullLevelCount));
                    _maxNullLevelsNumericTextBox.Focus();
                    return false;
                }

                // Min must be strictly less than Max. Together with the earlier checks this means
                // 0 <= Min < Max <= the number of attributes that have a null level.
                if (Convert.ToInt32(_minNullLevelsNumericTextBox.Value) >= Convert.ToInt32(_maxNullLevelsNumericTextBox.Value))
                {
                    LighthouseApplicationSingleton.Instance.DialogService.Present(@"The value for """ + _minNullLevelsLabel.Text + @""" must be less than " + _maxNullLevelsNumericTextBox.Text + @" (the value for """ + _maxNullLevelsLabel.Text + @""").");
                    _minNullLevelsNumericTextBox.Focus();
                    return false;
                }

                // For example, with 3 attributes that have a null level, Min 1 and Max 3 pass the
                // checks above, and Min 2 with Max 2 fails. This loop then makes sure no attribute
                // has two null levels.
                for (var i = 0; i < AttributeManager.Count; i++)
                {
                    var nullLevelMarker = 0;
                    for (var j = 0; j < AttributeManager[i].Count; j++)
                    {
                        if (AttributeManager[i][j].NullLevel)
                        {
                            // nullLevelMarker is set to -1 at the first null level it finds, so a second null
                            // level in the same attribute is reported. At most one null level per
                            // attribute is allowed.
                            if (nullLevelMarker != 0)
                            {
                                LighthouseApplicationSingleton.Instance.DialogService.Present(string.Format("Attribute {0} ({1}) has more than one null level.  Only one null level per attribute is allowed.", i + 1, AttributeManager[i].GetInternalLabelOrDisplayText()));
                                // Selecting the attribute makes its levels appear in the
                                // null-level list, so the user can see the two checked levels.
                                _attributesListView.Items[i].Selected = true;
                                _attributesListView.Focus();
                                return false;
                            }

                            nullLevelMarker = -1;
                        }
                    }
                }
            }

            // The tabs are compared by Name to decide whether the original tab must be selected
            // again. When they differ, _loadPairsTab is turned back on after the switch, so later
            // visits to the Pairs tab reload it.
            if (!_tabs.SelectedTab.Name.Equals(originalTabIndex.Name))
            {
                _verifyDuringTabSettingsClick = false;
                _tabs.SelectedTab = originalTabIndex;
                _verifyDuringTabSettingsClick = true;
                _loadPairsTab = true;
            }

            if (_prohibitionsUIConfiguration.NullLevelsTab)
            {
                // The null-level values are written to the manager here, before the design-change
                // checks, so that HaveNullLevelsChanged and ChangesConjointDesign see the edited
                // values.
                AttributeManager.ProhibitionManager.UseNullLevels = _useNullLevelProhibitionsCheckBox.Checked;

                var prohibitionManager = AttributeManager.ProhibitionManager;
                prohibitionManager.MinNullLevels = (int)_minNullLevelsNumericTextBox.Value;
                prohibitionManager.MaxNullLevels = (int)_maxNullLevelsNumericTextBox.Value;
            }

            // When the configuration does not allow the design file to be invalidated, any change
            // that affects the design blocks saving. No message is shown from here.
            if (AttributeManager.ProhibitionManager.ChangesConjointDesign(_originalAttributeManager.ProhibitionManager) && _prohibitionsUIConfiguration.AllowProhibitionsInvalidateDesignFile == false)
            {
                return false;
            }

            if (AttributeManager.HaveNullLevelsChanged(_originalAttributeManager) && _prohibitionsUIConfiguration.AllowProhibitionsInvalidateDesignFile == false)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Only the null-level fields are copied here. Pairwise prohibitions and level flags are
        /// already in the manager, and the advanced tab was saved by VerifyAndSaveAdvancedTab. When
        /// the box is unchecked, the align setting in the manager is left as it was.
        /// </summary>
        private void Save()
        {
            if (_prohibitionsUIConfiguration.NullLevelsTab)
            {
                var prohibitionManager = AttributeManager.ProhibitionManager;
                prohibitionManager.UseNullLevels = _useNullLevelProhibitionsCheckBox.Checked;

                if (_useNullLevelProhibitionsCheckBox.Checked)
                {
                    prohibitionManager.MinNullLevels = (int)_minNullLevelsNumericTextBox.Value;
                    prohibitionManager.MaxNullLevels = (int)_maxNullLevelsNumericTextBox.Value;
                    prohibitionManager.NullLevelsAlignCommonAttribs = _alignAttributesCheckBox.Checked;
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// components holds the tooltip and image list created with it, and they are disposed along
        /// with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Initialize Component

        /// <summary>
        /// Builds and lays out every control and wires the handlers used above, including the tab
        /// Selected, list selection, item check and grid events. The image list key set here must
        /// match RedDotImageKey.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProhibitionsForm));
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._uncheckAllButton = new System.Windows.Forms.Button();
            this._printButton = new System.Windows.Forms.Button();
            this._helpButton = new System.Windows.Forms.Button();
            this._prohibitColListView = new System.Windows.Forms.ListView();
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._iconImageList = new System.Windows.Forms.ImageList(this.components);
            this._prohibitRowListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._colAttributeLabel = new System.Windows.Forms.Label();
            this._rowAttributeLabel = new System.Windows.Forms.Label();
            this._cancelButton = new System.Windows.Forms.Button();
            this._okButton = new System.Windows.Forms.Button();
            this._attributesListView = new System.Windows.Forms.ListView();
            this.columnHeader3 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this._nullLevelsListView = new System.Windows.Forms.ListView();
            this._alignAttributesCheckBox = new System.Windows.Forms.CheckBox();
            this._useNullLevelProhibitionsCheckBox = new System.Windows.Forms.CheckBox();
            this._nullLevelsLabel = new System.Windows.Forms.Label();
            this._maxNullLevelsLabel = new System.Windows.Forms.Label();
            this._nullLevelProhibsNoteLabel = new System.Windows.Forms.Label();
            this._attributesLabel = new System.Windows.Forms.Label();
            this._minNullLevelsLabel = new System.Windows.Forms.Label();
            this._tabs = new System.Windows.Forms.TabControl();
            this._prohibitedPairsTabPage = new System.Windows.Forms.TabPage();
            this._prohibitionsSplitContainer = new System.Windows.Forms.SplitContainer();
            this._prohibitionAttributesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._prohibitionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._pairsImageCheckBoxDataGridView = new BRASATEC.Desktop.WinForms.Core.ImageCheckBoxDataGridView();
            this._advancedProhibitionsTabPage = new System.Windows.Forms.TabPage();
            this._advancedProhibitionsControl = new BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls.AdvancedProhibitionsControl();
            this._nullLevelProhibitionsTabPage = new System.Windows.Forms.TabPage();
            this._nullProhibitionsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._minMaxNullLevelsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._maxNullLevelsNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._minNullLevelsNumericTextBox = new BRASATEC.Desktop.WinForms.Core.NumericTextBox();
            this._mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._tabs.SuspendLayout();
            this._prohibitedPairsTabPage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._prohibitionsSplitContainer)).BeginInit();
            this._prohibitionsSplitContainer.Panel1.SuspendLayout();
            this._prohibitionsSplitContainer.Panel2.SuspendLayout();
            this._prohibitionsSplitContainer.SuspendLayout();
            this._prohibitionAttributesTableLayoutPanel.SuspendLayout();
            this._prohibitionsTableLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._pairsImageCheckBoxDataGridView)).BeginInit();
            this._advancedProhibitionsTabPage.SuspendLayout();
            this._nullLevelProhibitionsTabPage.SuspendLayout();
            this._nullProhibitionsTableLayoutPanel.SuspendLayout();
            this._minMaxNullLevelsTableLayoutPanel.SuspendLayout();
            this._mainTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _uncheckAllButton
            // 
            this._uncheckAllButton.Location = new System.Drawing.Point(3, 477);
            this._uncheckAllButton.Name = "_uncheckAllButton";
            this._uncheckAllButton.Size = new System.Drawing.Size(148, 25);
            this._uncheckAllButton.TabIndex = 1;
            this._uncheckAllButton.Text = "Uncheck All";
            this._toolTip.SetToolTip(this._uncheckAllButton, "Unchecks all cells.");
            this._uncheckAllButton.UseVisualStyleBackColor = true;
            this._uncheckAllButton.Click += new System.EventHandler(this.UncheckAllButton_Click);
            // 
            // _printButton
            // 
            this._printButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this._printButton.Image = global::LighthouseStudio.Core.Properties.Resources.printer_16;
            this._printButton.Location = new System.Drawing.Point(34, 546);
            this._printButton.Name = "_printButton";
            this._printButton.Size = new System.Drawing.Size(25, 25);
            this._printButton.TabIndex = 2;
            this._toolTip.SetToolTip(this._printButton, "Print Prohibitions to File");
            this._printButton.UseVisualStyleBackColor = true;
            this._printButton.Click += new System.EventHandler(this.PrintButton_Click);
            // 
            // _helpButton
            // 
            this._helpButton.DialogResult = System.Windows.Forms.DialogResult.None;
            this._helpButton.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
            this._helpButton.Location = new System.Drawing.Point(3, 546);
            this._helpButton.Name = "_helpButton";
            this._helpButton.Size = new System.Drawing.Size(25, 25);
            this._helpButton.TabIndex = 1;
            this._toolTip.SetToolTip(this._helpButton, "Help");
            this._helpButton.UseVisualStyleBackColor = true;
            this._helpButton.Click += new System.EventHandler(this.HelpButton_Click);
            // 
            // _prohibitColListView
            // 
            this._prohibitColListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this._prohibitColListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prohibitColListView.FullRowSelect = true;
            this._prohibitColListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._prohibitColListView.HideSelection = false;
            this._prohibitColListView.Location = new System.Drawing.Point(3, 273);
            this._prohibitColListView.Name = "_prohibitColListView";
            this._prohibitColListView.Size = new System.Drawing.Size(294, 229);
            this._prohibitColListView.SmallImageList = this._iconImageList;
            this._prohibitColListView.TabIndex = 3;
            this._prohibitColListView.UseCompatibleStateImageBehavior = false;
            this._prohibitColListView.View = System.Windows.Forms.View.Details;
            this._prohibitColListView.SelectedIndexChanged += new System.EventHandler(this.ProhibitColListView_SelectedIndexChanged);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "";
            this.columnHeader2.Width = 215;
            // 
            // _iconImageList
            // 
            this._iconImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_iconImageList.ImageStream")));
            this._iconImageList.Tag = "imgProhibitIcon";
            this._iconImageList.TransparentColor = System.Drawing.Color.Transparent;
            this._iconImageList.Images.SetKeyName(0, "red_dot");
            // 
            // _prohibitRowListView
            // 
            this._prohibitRowListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this._prohibitRowListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prohibitRowListView.FullRowSelect = true;
            this._prohibitRowListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._prohibitRowListView.HideSelection = false;
            this._prohibitRowListView.Location = new System.Drawing.Point(3, 16);
            this._prohibitRowListView.Name = "_prohibitRowListView";
            this._prohibitRowListView.Size = new System.Drawing.Size(294, 228);
            this._prohibitRowListView.SmallImageList = this._iconImageList;
            this._prohibitRowListView.TabIndex = 1;
            this._prohibitRowListView.UseCompatibleStateImageBehavior = false;
            this._prohibitRowListView.View = System.Windows.Forms.View.Details;
            this._prohibitRowListView.SelectedIndexChanged += new System.EventHandler(this.ProhibitRowListView_SelectedIndexChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "";
            this.columnHeader1.Width = 215;
            // 
            // _colAttributeLabel
            // 
            this._colAttributeLabel.AutoSize = true;
            this._colAttributeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._colAttributeLabel.Location = new System.Drawing.Point(3, 257);
            this._colAttributeLabel.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this._colAttributeLabel.Name = "_colAttributeLabel";
            this._colAttributeLabel.Size = new System.Drawing.Size(294, 13);
            this._colAttributeLabel.TabIndex = 2;
            this._colAttributeLabel.Text = "Attribute B";
            // 
            // _rowAttributeLabel
            // 
            this._rowAttributeLabel.AutoSize = true;
            this._rowAttributeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._rowAttributeLabel.Location = new System.Drawing.Point(3, 0);
            this._rowAttributeLabel.Name = "_rowAttributeLabel";
            this._rowAttributeLabel.Size = new System.Drawing.Size(294, 13);
            this._rowAttributeLabel.TabIndex = 0;
            this._rowAttributeLabel.Text = "Attribute A";
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(675, 546);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 10, 3);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(89, 25);
            this._cancelButton.TabIndex = 4;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _okButton
            // 
            this._okButton.Location = new System.Drawing.Point(580, 546);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(89, 25);
            this._okButton.TabIndex = 3;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.OkButton_Click);
            // 
            // _attributesListView
            // 
            this._attributesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            this._attributesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributesListView.FullRowSelect = true;
            this._attributesListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this._attributesListView.HideSelection = false;
            this._attributesListView.Location = new System.Drawing.Point(23, 160);
            this._attributesListView.MultiSelect = false;
            this._attributesListView.Name = "_attributesListView";
            this._attributesListView.Size = new System.Drawing.Size(356, 342);
            this._attributesListView.SmallImageList = this._iconImageList;
            this._attributesListView.TabIndex = 7;
            this._attributesListView.UseCompatibleStateImageBehavior = false;
            this._attributesListView.View = System.Windows.Forms.View.Details;
            this._attributesListView.SelectedIndexChanged += new System.EventHandler(this.AttributesListView_SelectedIndexChanged);
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "";
            this.columnHeader3.Width = 320;
            // 
            // _nullLevelsListView
            // 
            this._nullLevelsListView.CheckBoxes = true;
            this._nullLevelsListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nullLevelsListView.FullRowSelect = true;
            this._nullLevelsListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._nullLevelsListView.HideSelection = false;
            this._nullLevelsListView.Location = new System.Drawing.Point(395, 160);
            this._nullLevelsListView.MultiSelect = false;
            this._nullLevelsListView.Name = "_nullLevelsListView";
            this._nullLevelsListView.Size = new System.Drawing.Size(356, 342);
            this._nullLevelsListView.TabIndex = 8;
            this._nullLevelsListView.UseCompatibleStateImageBehavior = false;
            this._nullLevelsListView.View = System.Windows.Forms.View.List;
            this._nullLevelsListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.NullLevelsListView_ItemCheck);
            // 
            // _alignAttributesCheckBox
            // 
            this._alignAttributesCheckBox.AutoSize = true;
            this._alignAttributesCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._alignAttributesCheckBox.Location = new System.Drawing.Point(23, 117);
            this._alignAttributesCheckBox.Margin = new System.Windows.Forms.Padding(3, 3, 3, 10);
            this._alignAttributesCheckBox.Name = "_alignAttributesCheckBox";
            this._alignAttributesCheckBox.Size = new System.Drawing.Size(356, 17);
            this._alignAttributesCheckBox.TabIndex = 4;
            this._alignAttributesCheckBox.Text = "Align Common Attributes on the Same Row";
            this._alignAttributesCheckBox.UseVisualStyleBackColor = true;
            // 
            // _useNullLevelProhibitionsCheckBox
            // 
            this._nullProhibitionsTableLayoutPanel.SetColumnSpan(this._useNullLevelProhibitionsCheckBox, 4);
            this._useNullLevelProhibitionsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._useNullLevelProhibitionsCheckBox.Location = new System.Drawing.Point(3, 36);
            this._useNullLevelProhibitionsCheckBox.Name = "_useNullLevelProhibitionsCheckBox";
            this._useNullLevelProhibitionsCheckBox.Size = new System.Drawing.Size(748, 17);
            this._useNullLevelProhibitionsCheckBox.TabIndex = 1;
            this._useNullLevelProhibitionsCheckBox.Text = "Use Null Level Prohibitions";
            this._useNullLevelProhibitionsCheckBox.UseVisualStyleBackColor = true;
            this._useNullLevelProhibitionsCheckBox.CheckedChanged += new System.EventHandler(this.UseNullLevelProhibitions_CheckedChanged);
            // 
            // _nullLevelsLabel
            // 
            this._nullLevelsLabel.AutoSize = true;
            this._nullLevelsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nullLevelsLabel.Location = new System.Drawing.Point(395, 144);
            this._nullLevelsLabel.Name = "_nullLevelsLabel";
            this._nullLevelsLabel.Size = new System.Drawing.Size(356, 13);
            this._nullLevelsLabel.TabIndex = 6;
            this._nullLevelsLabel.Text = "Null Level (check one at most)";
            // 
            // _maxNullLevelsLabel
            // 
            this._maxNullLevelsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxNullLevelsLabel.Location = new System.Drawing.Point(3, 26);
            this._maxNullLevelsLabel.Name = "_maxNullLevelsLabel";
            this._maxNullLevelsLabel.Size = new System.Drawing.Size(177, 26);
            this._maxNullLevelsLabel.TabIndex = 2;
            this._maxNullLevelsLabel.Text = "Maximum Null Levels Per Concept";
            this._maxNullLevelsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _nullLevelProhibsNoteLabel
            // 
            this._nullProhibitionsTableLayoutPanel.SetColumnSpan(this._nullLevelProhibsNoteLabel, 4);
            this._nullLevelProhibsNoteLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nullLevelProhibsNoteLabel.Location = new System.Drawing.Point(3, 0);
            this._nullLevelProhibsNoteLabel.Name = "_nullLevelProhibsNoteLabel";
            this._nullLevelProhibsNoteLabel.Size = new System.Drawing.Size(748, 33);
            this._nullLevelProhibsNoteLabel.TabIndex = 0;
            this._nullLevelProhibsNoteLabel.Text = resources.GetString("_nullLevelProhibsNoteLabel.Text");
            // 
            // _attributesLabel
            // 
            this._attributesLabel.AutoSize = true;
            this._attributesLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._attributesLabel.Location = new System.Drawing.Point(23, 144);
            this._attributesLabel.Name = "_attributesLabel";
            this._attributesLabel.Size = new System.Drawing.Size(356, 13);
            this._attributesLabel.TabIndex = 5;
            this._attributesLabel.Text = "Attributes";
            // 
            // _minNullLevelsLabel
            // 
            this._minNullLevelsLabel.AutoSize = true;
            this._minNullLevelsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minNullLevelsLabel.Location = new System.Drawing.Point(3, 0);
            this._minNullLevelsLabel.Name = "_minNullLevelsLabel";
            this._minNullLevelsLabel.Size = new System.Drawing.Size(177, 26);
            this._minNullLevelsLabel.TabIndex = 0;
            this._minNullLevelsLabel.Text = "Minimum Null Levels Per Concept";
            this._minNullLevelsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _tabs
            // 
            this._mainTableLayoutPanel.SetColumnSpan(this._tabs, 6);
            this._tabs.Controls.Add(this._prohibitedPairsTabPage);
            this._tabs.Controls.Add(this._advancedProhibitionsTabPage);
            this._tabs.Controls.Add(this._nullLevelProhibitionsTabPage);
            this._tabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabs.Location = new System.Drawing.Point(3, 3);
            this._tabs.Name = "_tabs";
            this._tabs.SelectedIndex = 0;
            this._tabs.Size = new System.Drawing.Size(768, 537);
            this._tabs.TabIndex = 0;
            this._tabs.Selected += new System.Windows.Forms.TabControlEventHandler(this.Tabs_Selected);
            // 
            // _prohibitedPairsTabPage
            // 
            this._prohibitedPairsTabPage.Controls.Add(this._prohibitionsSplitContainer);
            this._prohibitedPairsTabPage.Location = new System.Drawing.Point(4, 22);
            this._prohibitedPairsTabPage.Name = "_prohibitedPairsTabPage";
            this._prohibitedPairsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._prohibitedPairsTabPage.Size = new System.Drawing.Size(760, 511);
            this._prohibitedPairsTabPage.TabIndex = 0;
            this._prohibitedPairsTabPage.Text = "Prohibited Pairs";
            // 
            // _prohibitionsSplitContainer
            // 
            this._prohibitionsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prohibitionsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this._prohibitionsSplitContainer.Location = new System.Drawing.Point(3, 3);
            this._prohibitionsSplitContainer.Name = "_prohibitionsSplitContainer";
            // 
            // _prohibitionsSplitContainer.Panel1
            // 
            this._prohibitionsSplitContainer.Panel1.Controls.Add(this._prohibitionAttributesTableLayoutPanel);
            this._prohibitionsSplitContainer.Panel1MinSize = 200;
            // 
            // _prohibitionsSplitContainer.Panel2
            // 
            this._prohibitionsSplitContainer.Panel2.Controls.Add(this._prohibitionsTableLayoutPanel);
            this._prohibitionsSplitContainer.Panel2MinSize = 200;
            this._prohibitionsSplitContainer.Size = new System.Drawing.Size(754, 505);
            this._prohibitionsSplitContainer.SplitterDistance = 300;
            this._prohibitionsSplitContainer.TabIndex = 0;
            // 
            // _prohibitionAttributesTableLayoutPanel
            // 
            this._prohibitionAttributesTableLayoutPanel.ColumnCount = 1;
            this._prohibitionAttributesTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._prohibitionAttributesTableLayoutPanel.Controls.Add(this._rowAttributeLabel, 0, 0);
            this._prohibitionAttributesTableLayoutPanel.Controls.Add(this._prohibitRowListView, 0, 1);
            this._prohibitionAttributesTableLayoutPanel.Controls.Add(this._prohibitColListView, 0, 3);
            this._prohibitionAttributesTableLayoutPanel.Controls.Add(this._colAttributeLabel, 0, 2);
            this._prohibitionAttributesTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prohibitionAttributesTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._prohibitionAttributesTableLayoutPanel.Name = "_prohibitionAttributesTableLayoutPanel";
            this._prohibitionAttributesTableLayoutPanel.RowCount = 4;
            this._prohibitionAttributesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._prohibitionAttributesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._prohibitionAttributesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._prohibitionAttributesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._prohibitionAttributesTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._prohibitionAttributesTableLayoutPanel.Size = new System.Drawing.Size(300, 505);
            this._prohibitionAttributesTableLayoutPanel.TabIndex = 0;
            // 
            // _prohibitionsTableLayoutPanel
            // 
            this._prohibitionsTableLayoutPanel.ColumnCount = 1;
            this._prohibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._prohibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._prohibitionsTableLayoutPanel.Controls.Add(this._pairsImageCheckBoxDataGridView, 0, 0);
            this._prohibitionsTableLayoutPanel.Controls.Add(this._uncheckAllButton, 0, 1);
            this._prohibitionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._prohibitionsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._prohibitionsTableLayoutPanel.Name = "_prohibitionsTableLayoutPanel";
            this._prohibitionsTableLayoutPanel.RowCount = 2;
            this._prohibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._prohibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._prohibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._prohibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._prohibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._prohibitionsTableLayoutPanel.Size = new System.Drawing.Size(450, 505);
            this._prohibitionsTableLayoutPanel.TabIndex = 1;
            // 
            // _pairsImageCheckBoxDataGridView
            // 
            this._pairsImageCheckBoxDataGridView.AllowUserToAddRows = false;
            this._pairsImageCheckBoxDataGridView.AllowUserToDeleteRows = false;
            this._pairsImageCheckBoxDataGridView.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            this._pairsImageCheckBoxDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._pairsImageCheckBoxDataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pairsImageCheckBoxDataGridView.GridColor = System.Drawing.SystemColors.Control;
            this._pairsImageCheckBoxDataGridView.Location = new System.Drawing.Point(3, 3);
            this._pairsImageCheckBoxDataGridView.Name = "_pairsImageCheckBoxDataGridView";
            this._pairsImageCheckBoxDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
            this._pairsImageCheckBoxDataGridView.ShowEditingIcon = false;
            this._pairsImageCheckBoxDataGridView.ShowRowNumbers = false;
            this._pairsImageCheckBoxDataGridView.Size = new System.Drawing.Size(444, 468);
            this._pairsImageCheckBoxDataGridView.TabIndex = 0;
            this._pairsImageCheckBoxDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.PairsImageCheckBoxDataGridView_CellFormatting);
            this._pairsImageCheckBoxDataGridView.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.PairsImageCheckBoxDataGridView_CellValueChanged);
            // 
            // _advancedProhibitionsTabPage
            // 
            this._advancedProhibitionsTabPage.Controls.Add(this._advancedProhibitionsControl);
            this._advancedProhibitionsTabPage.Location = new System.Drawing.Point(4, 22);
            this._advancedProhibitionsTabPage.Name = "_advancedProhibitionsTabPage";
            this._advancedProhibitionsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._advancedProhibitionsTabPage.Size = new System.Drawing.Size(760, 511);
            this._advancedProhibitionsTabPage.TabIndex = 1;
            this._advancedProhibitionsTabPage.Text = "Advanced Prohibitions";
            // 
            // _advancedProhibitionsControl
            // 
            this._advancedProhibitionsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._advancedProhibitionsControl.Location = new System.Drawing.Point(3, 3);
            this._advancedProhibitionsControl.Name = "_advancedProhibitionsControl";
            this._advancedProhibitionsControl.Size = new System.Drawing.Size(754, 505);
            this._advancedProhibitionsControl.TabIndex = 0;
            // 
            // _nullLevelProhibitionsTabPage
            // 
            this._nullLevelProhibitionsTabPage.Controls.Add(this._nullProhibitionsTableLayoutPanel);
            this._nullLevelProhibitionsTabPage.Location = new System.Drawing.Point(4, 22);
            this._nullLevelProhibitionsTabPage.Name = "_nullLevelProhibitionsTabPage";
            this._nullLevelProhibitionsTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._nullLevelProhibitionsTabPage.Size = new System.Drawing.Size(760, 511);
            this._nullLevelProhibitionsTabPage.TabIndex = 2;
            this._nullLevelProhibitionsTabPage.Text = "Null Level Prohibitions";
            // 
            // _nullProhibitionsTableLayoutPanel
            // 
            this._nullProhibitionsTableLayoutPanel.ColumnCount = 4;
            this._nullProhibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._nullProhibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._nullProhibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._nullProhibitionsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._minMaxNullLevelsTableLayoutPanel, 1, 2);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._nullLevelProhibsNoteLabel, 0, 0);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._nullLevelsListView, 3, 5);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._alignAttributesCheckBox, 1, 3);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._attributesListView, 1, 5);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._useNullLevelProhibitionsCheckBox, 0, 1);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._attributesLabel, 1, 4);
            this._nullProhibitionsTableLayoutPanel.Controls.Add(this._nullLevelsLabel, 3, 4);
            this._nullProhibitionsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._nullProhibitionsTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
            this._nullProhibitionsTableLayoutPanel.Name = "_nullProhibitionsTableLayoutPanel";
            this._nullProhibitionsTableLayoutPanel.RowCount = 6;
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._nullProhibitionsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._nullProhibitionsTableLayoutPanel.Size = new System.Drawing.Size(754, 505);
            this._nullProhibitionsTableLayoutPanel.TabIndex = 0;
            // 
            // _minMaxNullLevelsTableLayoutPanel
            // 
            this._minMaxNullLevelsTableLayoutPanel.AutoSize = true;
            this._minMaxNullLevelsTableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._minMaxNullLevelsTableLayoutPanel.ColumnCount = 3;
            this._minMaxNullLevelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._minMaxNullLevelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._minMaxNullLevelsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._minMaxNullLevelsTableLayoutPanel.Controls.Add(this._maxNullLevelsNumericTextBox, 1, 1);
            this._minMaxNullLevelsTableLayoutPanel.Controls.Add(this._maxNullLevelsLabel, 0, 1);
            this._minMaxNullLevelsTableLayoutPanel.Controls.Add(this._minNullLevelsNumericTextBox, 1, 0);
            this._minMaxNullLevelsTableLayoutPanel.Controls.Add(this._minNullLevelsLabel, 0, 0);
            this._minMaxNullLevelsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minMaxNullLevelsTableLayoutPanel.Location = new System.Drawing.Point(23, 59);
            this._minMaxNullLevelsTableLayoutPanel.Name = "_minMaxNullLevelsTableLayoutPanel";
            this._minMaxNullLevelsTableLayoutPanel.RowCount = 2;
            this._minMaxNullLevelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._minMaxNullLevelsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._minMaxNullLevelsTableLayoutPanel.Size = new System.Drawing.Size(356, 52);
            this._minMaxNullLevelsTableLayoutPanel.TabIndex = 2;
            // 
            // _maxNullLevelsNumericTextBox
            // 
            this._maxNullLevelsNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxNullLevelsNumericTextBox.Location = new System.Drawing.Point(186, 29);
            this._maxNullLevelsNumericTextBox.MaxLength = 9;
            this._maxNullLevelsNumericTextBox.Name = "_maxNullLevelsNumericTextBox";
            this._maxNullLevelsNumericTextBox.Size = new System.Drawing.Size(57, 20);
            this._maxNullLevelsNumericTextBox.TabIndex = 3;
            this._maxNullLevelsNumericTextBox.Text = "0";
            this._maxNullLevelsNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _minNullLevelsNumericTextBox
            // 
            this._minNullLevelsNumericTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._minNullLevelsNumericTextBox.Location = new System.Drawing.Point(186, 3);
            this._minNullLevelsNumericTextBox.MaxLength = 9;
            this._minNullLevelsNumericTextBox.Name = "_minNullLevelsNumericTextBox";
            this._minNullLevelsNumericTextBox.Size = new System.Drawing.Size(57, 20);
            this._minNullLevelsNumericTextBox.TabIndex = 1;
            this._minNullLevelsNumericTextBox.Text = "0";
            this._minNullLevelsNumericTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // _mainTableLayoutPanel
            // 
            this._mainTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayoutPanel.ColumnCount = 5;
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._mainTableLayoutPanel.Controls.Add(this._helpButton, 0, 1);
            this._mainTableLayoutPanel.Controls.Add(this._tabs, 0, 0);
            this._mainTableLayoutPanel.Controls.Add(this._cancelButton, 4, 1);
            this._mainTableLayoutPanel.Controls.Add(this._printButton, 1, 1);
            this._mainTableLayoutPanel.Controls.Add(this._okButton, 3, 1);
            this._mainTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayoutPanel.Location = new System.Drawing.Point(5, 5);
            this._mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            this._mainTableLayoutPanel.RowCount = 2;
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTableLayoutPanel.Size = new System.Drawing.Size(774, 574);
            this._mainTableLayoutPanel.TabIndex = 0;
            // 
            // ProhibitionsForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(784, 584);
            this.ControlBox = false;
            this.Controls.Add(this._mainTableLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "ProhibitionsForm";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Prohibitions";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ProhibitionsForm_HelpRequested);
            this._tabs.ResumeLayout(false);
            this._prohibitedPairsTabPage.ResumeLayout(false);
            this._prohibitionsSplitContainer.Panel1.ResumeLayout(false);
            this._prohibitionsSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._prohibitionsSplitContainer)).EndInit();
            this._prohibitionsSplitContainer.ResumeLayout(false);
            this._prohibitionAttributesTableLayoutPanel.ResumeLayout(false);
            this._prohibitionAttributesTableLayoutPanel.PerformLayout();
            this._prohibitionsTableLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._pairsImageCheckBoxDataGridView)).EndInit();
            this._advancedProhibitionsTabPage.ResumeLayout(false);
            this._nullLevelProhibitionsTabPage.ResumeLayout(false);
            this._nullProhibitionsTableLayoutPanel.ResumeLayout(false);
            this._nullProhibitionsTableLayoutPanel.PerformLayout();
            this._minMaxNullLevelsTableLayoutPanel.ResumeLayout(false);
            this._minMaxNullLevelsTableLayoutPanel.PerformLayout();
            this._mainTableLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion Initialize Component

        /// <summary>
        /// Reads the whole grid into a snapshot, rejects a fully checked row or column unless
        /// bypassed, then replaces every pair between _att1 and _att2 with one pair per checked
        /// cell. For example, in a 2 by 3 grid where all three cells of row 0 are checked, bRow[0]
        /// stays true and the change is refused.
        /// </summary>
        private void SetPairwiseProhibitionsFromGrid(bool bypassAlternativeSpecificCheck = false)
        {
            if (_att1 == -1 || _att2 == -1)
                return;

            // A row or column flag starts true and is cleared by any unchecked cell, so it stays
            // true only when every cell in that row or column is checked.
            var bRow = Enumerable.Repeat(true, _pairsImageCheckBoxDataGridView.RowCount).ToArray();
            var bCol = Enumerable.Repeat(true, _pairsImageCheckBoxDataGridView.ColumnCount).ToArray();
            // The cell states are copied before anything else happens, because on rejection the
            // grid is reloaded and its cells are rewritten.
            var bCell = new bool[_pairsImageCheckBoxDataGridView.RowCount, _pairsImageCheckBoxDataGridView.ColumnCount];
            for (var i = 0; i < _pairsImageCheckBoxDataGridView.RowCount; i++)
            {
                for (var j = 0; j < _pairsImageCheckBoxDataGridView.ColumnCount; j++)
                {
                    var isChecked = _pairsImageCheckBoxDataGridView[j, i];
                    bCell[i, j] = isChecked;
                    if (!isChecked)
                    {
                        bRow[i] = false;
                        bCol[j] = false;
                    }
                }
            }

            // When used by CBC or ACBC, prohibiting an entire row or column will render the conjoint design non-nominal.
            if (bypassAlternativeSpecificCheck == false)
            {
                // A fully checked row or column is rejected. The grid is reloaded from the
                // prohibition manager, which still holds the state from before the click, so the
                // click is undone and nothing is saved.
                if (bRow.Contains(true) || bCol.Contains(true))
                {
                    // LoadProhibitedPairsGrid sets _suspendPairsButtonClickEvent while it writes
                    // cells, so this reload does not call back into this method.
                    LoadProhibitedPairsGrid(); // restore the change that just happened to the grid
                    // The message comes after the reload, so when it appears the grid already
                    // shows the state from before the click.
                    LighthouseApplicationSingleton.Instance.DialogService.Present("Prohibiting entire rows or columns is not allowed. If using CBC or ACBC, consider using alternative-specific rules instead.");
                    // The return comes before the remove step, so the prohibition manager is not
                    // changed.
                    return;
                }
            }

            // remove all pairwise prohibitions between att1 and att2
            AttributeManager.ProhibitionManager.RemovePairsInvolvingAttributes(_att1, _att2);

            // Existing pairs for these two attributes have just been removed, so this loop adds
            // back exactly the checked cells. With 3 row levels and 2 column levels, at most 6
            // prohibitions are added, one per checked cell.
            for (var rowIdx = 0; rowIdx < _pairsImageCheckBoxDataGridView.RowCount; rowIdx++)
            {
                for (var colIdx = 0; colIdx < _pairsImageCheckBoxDataGridView.ColumnCount; colIdx++)
                {
                    if (bCell[rowIdx, colIdx])
                    {
                        // Grid row index is a level of _att1 and column index is a level of _att2,
                        // the same mapping LoadProhibitedPairsGrid uses when it fills the cells.
                        AddPairwiseProhibition(_att1, rowIdx, _att2, colIdx);
                    }
                }
            }
        }

        private void AddPairwiseProhibition(int att1, int lev1, int att2, int lev2)
        {
            // A prohibition is built with exactly two attribute and level entries, which is the
            // form IsPair and the pair readers expect.
            var newProhibition = new Prohibition();

            // The lower attribute index is always stored first, so a pair has one form no matter
            // which attribute was picked as the row. RefreshProhibitedIcons and the grid loader
            // read pair[0] and pair[1] relying on this order.
            if (att1 < att2)
            {
                newProhibition.Add(att1, lev1);
                newProhibition.Add(att2, lev2);
            }
            else
            {
                // For example, row attribute 4 level 1 with column attribute 2 level 0 takes this
                // branch and stores (2, 0) then (4, 1).
                newProhibition.Add(att2, lev2);
                newProhibition.Add(att1, lev1);
            }

            // The manager receives the new pair as built here. In SetPairwiseProhibitionsFromGrid
            // the earlier remove step keeps this from adding a second copy of the same pair.
            AttributeManager.ProhibitionManager.Add(newProhibition);
        }
    }
}
