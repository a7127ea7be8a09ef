/*
 * Edits how missing MaxDiff items are treated, using a global reason combo, a per-item sheet of
 * reason and variable choices, and an unavailable-utility value. The per-item sheet is shown only
 * when the global reason is Custom. Sheet cells hold combo indices rather than text: reason cells
 * use 0 to 3 in the same order as the global combo, and variable cells index into
 * _referenceVariables. Initialize must run before GetSettings, VerifySettings or the variable
 * menu, because it fills _referenceVariables and the sheet rows. GetSettings turns those indices
 * back into a settings object.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Wpf.Application;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using HelpProvider = BRASATEC.Desktop.Wpf.Application.HelpProvider;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;

[ExcludeFromCodeCoverage]
public class MaxDiffMissingItemView : UserControl
{
    /// <summary>
    /// Reference variable names with an empty string inserted at slot 0, so a variable cell value
    /// of 0 means no variable and any higher value names a real variable.
    /// </summary>
    private List<string> _referenceVariables;

    /// <summary>
    /// Indices shared by comboGlobalReason and the reason column's combo, which list their items in
    /// the same order; UpdateControlVisibility relies on Unavailable and Custom being the two
    /// highest.
    /// </summary>
    private const int RandomIndex = 0;
    private const int InferiorIndex = 1;
    private const int UnavailableIndex = 2;
    private const int CustomIndex = 3;

    /// <summary>
    /// Column positions in the per-item sheet.
    /// </summary>
    private const int ItemLabelIndex = 0;
    private const int ReasonColumnIndex = 1;
    private const int VariableColumnIndex = 2;

    /// <summary>
    /// Variable cell value that points at the blank slot of _referenceVariables.
    /// </summary>
    private const int VariableBlankIndex = 0;

    private IContainer components;
    private Label label1;
    private TableLayoutPanel tableLayoutPanel1;
    private ComboBox comboGlobalReason;
    private FarPoint.Win.Spread.FpSpread customItemTreatments;
    private FarPoint.Win.Spread.SheetView customItemTreatments_Sheet1;
    private ContextMenuStrip menuTreatment;
    private ToolStripMenuItem menuInferior;
    private ToolStripMenuItem menuRandom;
    private ToolStripMenuItem menuUnavailable;
    private ToolStripMenuItem menuVariable;
    private ContextMenuStrip menuTreatmentVariable;
    private ToolStripMenuItem menuTreatmentVariableSelection;
    private MaxDiffUnavailableUtilityView unavailableUtilityValue;
    private Label rightClickMessage;
    private Label variableHelpLabel;
    private Button missingTreatmentHelp;

    /// <summary>
    /// Primary constructor
    /// </summary>
    public MaxDiffMissingItemView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Loads saved settings. An item with no PerItemReasons entry defaults to Random with a blank
    /// variable. A saved variable name that is empty or not in referenceVariables is shown as
    /// blank. An unknown global reason throws ArgumentException.
    /// </summary>
    public void Initialize(IList<string> itemLabels, MaxDiffMissingItemSettings settings, IList<string> referenceVariables)
    {
        _referenceVariables = referenceVariables.ToList();
        // The blank slot shifts every real name up by one: references [A, B] become ["", A, B], so
        // B is stored in cells as 2.
        _referenceVariables.Insert(0, string.Empty);

        comboGlobalReason.SelectedIndex = settings.GlobalMissingReason switch
        {
            MaxDiffMissingItemReasonSource.MissingAtRandom => RandomIndex,
            MaxDiffMissingItemReasonSource.MissingInferior => InferiorIndex,
            MaxDiffMissingItemReasonSource.MissingUnavailable => UnavailableIndex,
            MaxDiffMissingItemReasonSource.CustomOrFromVariable => CustomIndex,
            _ => throw new ArgumentException("invalid global reason"),
        };
        // SelectedIndexChanged fires only when the index actually changes, so visibility is also
        // refreshed directly here.
        UpdateControlVisibility();

        // With EditorValue set to Index, a cell stores the chosen item's position, so cell values
        // line up with RandomIndex through CustomIndex.
        var comboBoxCellType = new FarPoint.Win.Spread.CellType.ComboBoxCellType()
        {
            Items = new string[] { "Random", "Inferior", "Unavailable", "Variable" },
            EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index,
        };
        customItemTreatments_Sheet1.Columns[1].CellType = comboBoxCellType;

        var variableCell = new FarPoint.Win.Spread.CellType.ComboBoxCellType()
        {
            Items = _referenceVariables.ToArray(),
            EditorValue = FarPoint.Win.Spread.CellType.EditorValue.Index,
        };
        customItemTreatments_Sheet1.Columns[2].CellType = variableCell;

        customItemTreatments_Sheet1.RowCount = itemLabels.Count;
        for (int i = 0; i < itemLabels.Count; i++)
        {
            customItemTreatments_Sheet1.Cells[i, ItemLabelIndex].Value = itemLabels[i];

            if (settings.PerItemReasons.TryGetValue(i, out var missingReason))
            {
                // The reason is stored as its integer value, so the enum's values must match the
                // combo order 0 to 3.
                customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value = (int)missingReason.reason;
                if (!string.IsNullOrEmpty(missingReason.variableName) && _referenceVariables.Contains(missingReason.variableName))
                {
                    customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value = _referenceVariables.IndexOf(missingReason.variableName);
                }
                else
                {
                    customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value = VariableBlankIndex;
                }
            }
            else
            {
                customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value = RandomIndex;
                customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value = VariableBlankIndex;
            }
            // The variable cell is editable only for Custom (3); reasons 0 to 2 lock it.
            customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Locked = (int)customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value < CustomIndex;
        }

        unavailableUtilityValue.Value = settings.UnavailableUtility;
    }

    /// <summary>
    /// Used to create settigns from user supplied input
    /// </summary>
    public MaxDiffMissingItemSettings GetSettings()
    {
        // Every row gets a PerItemReasons entry keyed by its row index, even when the global
        // reason is not Custom. An unknown global index throws.
        var settings = new MaxDiffMissingItemSettings();
        settings.GlobalMissingReason = comboGlobalReason.SelectedIndex switch
        {
            RandomIndex => MaxDiffMissingItemReasonSource.MissingAtRandom,
            InferiorIndex => MaxDiffMissingItemReasonSource.MissingInferior,
            UnavailableIndex => MaxDiffMissingItemReasonSource.MissingUnavailable,
            CustomIndex => MaxDiffMissingItemReasonSource.CustomOrFromVariable,
            _ => throw new Exception("The selected index is invalid"),
        };

        for (int i = 0; i < customItemTreatments_Sheet1.RowCount; i++)
        {
            // A reason cell outside 0 to 3 throws NotImplementedException.
            var missingReason = (int)customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value switch
            {
                RandomIndex => MaxDiffMissingItemReasonSource.MissingAtRandom,
                InferiorIndex => MaxDiffMissingItemReasonSource.MissingInferior,
                UnavailableIndex => MaxDiffMissingItemReasonSource.MissingUnavailable,
                CustomIndex => MaxDiffMissingItemReasonSource.CustomOrFromVariable,
                _ => throw new NotImplementedException()
            };

            var variableIndex = (int)customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value;

            // Index 0 yields the empty string. For example, index 2 with ["", A, B] yields B.
            settings.PerItemReasons[i] = (missingReason, _referenceVariables[variableIndex]);
        }
        settings.UnavailableUtility = unavailableUtilityValue.Value;
        return settings;
    }

    /// <summary>
    /// Resets the control to it's initial values
    /// </summary>
    public void ResetSettings()
    {
        // Restores the defaults: Random globally, and Random with a blank, locked variable on
        // every row. The utility goes back to -20, the same value the designer sets.
        comboGlobalReason.SelectedIndex = RandomIndex;
        for (int i = 0; i < customItemTreatments_Sheet1.RowCount; i++)
        {
            customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value = RandomIndex;
            customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value = VariableBlankIndex;
            customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Locked = true;
        }
        unavailableUtilityValue.Value = -20;
    }

    /// <summary>
    /// Gets the name of the status column to use
    /// </summary>
    public string GetStatus()
    {
        // Returns a short name for the global reason. Any other index throws, including -1 when
        // nothing is selected.
        return comboGlobalReason.SelectedIndex switch
        {
            RandomIndex => "Random",
            InferiorIndex => "Inferior",
            UnavailableIndex => "Unavailable",
            CustomIndex => "Custom",
            _ => throw new NotImplementedException(),
        };
    }

    /// <summary>
    /// Verifies that all the required settings are present
    /// </summary>
    public string VerifySettings()
    {
        // Rows are checked only when the global reason is Custom. The method returns the message
        // for the first row set to Variable with a blank variable, or null when every row passes.
        if (comboGlobalReason.SelectedIndex == CustomIndex)
        {
            for (int i = 0; i < customItemTreatments_Sheet1.RowCount; i++)
            {
                if ((int)customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value == CustomIndex && (int)customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value == VariableBlankIndex)
                {
                    var itemLabel = (string)customItemTreatments_Sheet1.Cells[i, ItemLabelIndex].Value;
                    return $"The item '{itemLabel}' is set to use 'Variable' for the missing treatment, however no variable is specified.";
                }
            }
        }
        return null!;
    }

    private void ComboGlobalReason_SelectedIndexChanged(object sender, EventArgs e)
    {
        UpdateControlVisibility();
    }

    private void CustomItemTreatments_ComboSelChange(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
    {
        // Only reason-column changes matter here. The variable cell is relocked with the same rule
        // used in Initialize.
        if (e.Column == ReasonColumnIndex)
        {
            customItemTreatments_Sheet1.Cells[e.Row, VariableColumnIndex].Locked = (int)customItemTreatments_Sheet1.Cells[e.Row, ReasonColumnIndex].Value < CustomIndex;
        }
    }

    private void CustomItemTreatments_SizeChanged(object sender, EventArgs e)
    {
        // This is the width left for the label column after the two 100-pixel columns and a
        // vertical scroll bar. For a 479-pixel sheet and a 17-pixel bar, that is 262.
        var customItemsWidth = customItemTreatments.Width - customItemTreatments_Sheet1.Columns[1].Width - customItemTreatments_Sheet1.Columns[2].Width - SystemInformation.VerticalScrollBarWidth;

        //this control hasn't been initialized yet
        if (customItemsWidth < 0)
        {
            return;
        }

        // this bit resizes the label column to be as wide as possible, that avoids the need for
        // a horizontal scroll bar, and multiline column names
        var labelWidth = Math.Min(customItemTreatments_Sheet1.Columns[ItemLabelIndex].GetPreferredWidth(), customItemsWidth);
        // The label column is never narrower than 100 pixels, even if that brings back horizontal
        // scrolling.
        labelWidth = Math.Max(100, labelWidth);
        customItemTreatments_Sheet1.Columns[0].Width = labelWidth;
    }

    private void CustomItemTreatments_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            // The click point is offset by the sheet's location so that the menu opens in this
            // control's coordinates.
            var mousePositionX = e.X + customItemTreatments.Location.X;
            var mousePositionY = e.Y + customItemTreatments.Location.Y;
            // The Treatment column opens the set-all-reasons menu and the Variable column opens
            // the set-all-variables menu; other columns and left clicks do nothing.
            if (e.Column == ReasonColumnIndex)
            {
                menuTreatment.Show(this, new Point(mousePositionX, mousePositionY), ToolStripDropDownDirection.BelowRight);
            }
            else if (e.Column == VariableColumnIndex)
            {
                menuTreatmentVariable.Show(this, new Point(mousePositionX, mousePositionY), ToolStripDropDownDirection.BelowRight);
            }
        }
    }

    /// <summary>
    /// Shows and hides controls based on the missing reason selections
    /// </summary>
    private void UpdateControlVisibility()
    {
        // Layout rows 2 and 3 hold the sheet and the right-click hint. Giving them an absolute
        // height of zero collapses their space.
        var showCustomItems = comboGlobalReason.SelectedIndex == CustomIndex;
        customItemTreatments.Visible = showCustomItems;
        rightClickMessage.Visible = showCustomItems;
        if (showCustomItems)
        {
            tableLayoutPanel1.RowStyles[2].SizeType = SizeType.AutoSize;
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.AutoSize;
        }
        else
        {
            tableLayoutPanel1.RowStyles[2].SizeType = SizeType.Absolute;
            tableLayoutPanel1.RowStyles[2].Height = 0;
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Absolute;
            tableLayoutPanel1.RowStyles[3].Height = 0;
        }

        // This is true for Unavailable and Custom. The block below sets row 3's final size,
        // overriding the one chosen above.
        var showUnavailableUtility = comboGlobalReason.SelectedIndex >= UnavailableIndex;
        unavailableUtilityValue.Visible = showUnavailableUtility;
        if (showUnavailableUtility)
        {
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.AutoSize;
        }
        else
        {
            tableLayoutPanel1.RowStyles[3].SizeType = SizeType.Absolute;
            tableLayoutPanel1.RowStyles[3].Height = 0;
        }
    }

    /// <summary>
    /// Each menu handler passes a reason index: 0 Random, 1 Inferior, 2 Unavailable, 3 Variable.
    /// </summary>
    private void MenuInferior_Click(object sender, EventArgs e)
    {
        SetAllCustomTreatments(1);
    }

    private void MenuRandom_Click(object sender, EventArgs e)
    {
        SetAllCustomTreatments(0);
    }

    private void MenuUnavailable_Click(object sender, EventArgs e)
    {
        SetAllCustomTreatments(2);
    }

    private void MenuVariable_Click(object sender, EventArgs e)
    {
        SetAllCustomTreatments(3);
    }

    /// <summary>
    /// Applies the provided custom treatment for all of the rows
    /// </summary>
    private void SetAllCustomTreatments(int reason)
    {
        // Every row gets the same reason, and its variable cell is locked unless the reason is
        // Custom. Existing variable choices are kept, not cleared.
        for (int i = 0; i < customItemTreatments_Sheet1.RowCount; i++)
        {
            customItemTreatments_Sheet1.Cells[i, ReasonColumnIndex].Value = reason;
            customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Locked = reason != CustomIndex;
        }
    }

    private void MenuTreatmentVariableSelection_Click(object sender, EventArgs e)
    {
        var form = new MaxDiffMissingItemTreatmentVariableForm();

        // The blank slot is dropped so that the dialog lists only real variable names.
        var variables = new List<string>(_referenceVariables);
        variables.RemoveAt(0);

        if (variables.Count == 0)
        {
            LighthouseApplicationSingleton.Instance.DialogService.Present(
                "There are no variables which can be used as treatment variables",
                "Select Variable",
                UserInteractionOption.OK);
            return;
        }

        //get the currently selected variable if all the values are the same
        bool showCurrentVariable = true;
        // The current variable is preselected only when every row holds row 0's variable value and
        // that value is not blank.
        for (int i = 1; i < customItemTreatments_Sheet1.RowCount; i++)
        {
            if (!Equals(customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value, customItemTreatments_Sheet1.Cells[0, VariableColumnIndex].Value))
            {
                showCurrentVariable = false;
                break;
            }
        }

        string selectedVariable = null!;
        var currentVariableIndex = (int)customItemTreatments_Sheet1.Cells[0, VariableColumnIndex].Value;
        if (showCurrentVariable && currentVariableIndex > 0)
        {
            //get the variable thats currently selected
            selectedVariable = _referenceVariables[currentVariableIndex];
        }

        form.Initialize(variables, selectedVariable);
        if (LighthouseApplicationSingleton.Instance.DialogService.Show(form, true) == true)
        {
            var variable = form.SelectedVariable;
            // The index is looked up in the full list including the blank slot, so it matches the
            // variable combo. Reasons and locks are left unchanged.
            var variableIndex = _referenceVariables.IndexOf(variable);
            for (int i = 0; i < customItemTreatments_Sheet1.RowCount; i++)
            {
                customItemTreatments_Sheet1.Cells[i, VariableColumnIndex].Value = variableIndex;
            }
        }
    }

    private void MissingTreatmentHelp_Click(object sender, EventArgs e)
    {
        HelpProvider.ShowHelpTopic("maxdiff-how-missing-items-are-treated");
    }

    protected override void Dispose(bool disposing)
    {
        // The designer container owns the two context menus, so disposing it releases them.
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Builds the five-row layout: the heading, the global combo and help button, the item sheet
    /// with variable help beside it, the right-click hint, and the utility control. In the sheet,
    /// the item column is locked and locked cells use the system control colour.
    /// </summary>
    private void InitializeComponent()
    {
        components = new Container();
        label1 = new Label();
        tableLayoutPanel1 = new TableLayoutPanel();
        comboGlobalReason = new ComboBox();
        customItemTreatments = new FarPoint.Win.Spread.FpSpread();
        customItemTreatments_Sheet1 = new FarPoint.Win.Spread.SheetView();
        unavailableUtilityValue = new MaxDiffUnavailableUtilityView();
        rightClickMessage = new Label();
        variableHelpLabel = new Label();
        missingTreatmentHelp = new Button();
        menuTreatment = new ContextMenuStrip(components);
        menuInferior = new ToolStripMenuItem();
        menuRandom = new ToolStripMenuItem();
        menuUnavailable = new ToolStripMenuItem();
        menuVariable = new ToolStripMenuItem();
        menuTreatmentVariable = new ContextMenuStrip(components);
        menuTreatmentVariableSelection = new ToolStripMenuItem();
        tableLayoutPanel1.SuspendLayout();
        ((ISupportInitialize)customItemTreatments).BeginInit();
        ((ISupportInitialize)customItemTreatments_Sheet1).BeginInit();
        menuTreatment.SuspendLayout();
        menuTreatmentVariable.SuspendLayout();
        SuspendLayout();
        // 
        // label1
        // 
        label1.AutoSize = true;
        tableLayoutPanel1.SetColumnSpan(label1, 2);
        label1.Location = new Point(0, 5);
        label1.Margin = new Padding(0, 5, 0, 5);
        label1.Name = "label1";
        label1.Size = new Size(113, 13);
        label1.TabIndex = 0;
        label1.Text = "Treat Missing Items As";
        // 
        // tableLayoutPanel1
        // 
        tableLayoutPanel1.ColumnCount = 3;
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
        tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
        tableLayoutPanel1.Controls.Add(label1, 0, 0);
        tableLayoutPanel1.Controls.Add(comboGlobalReason, 0, 1);
        tableLayoutPanel1.Controls.Add(customItemTreatments, 0, 2);
        tableLayoutPanel1.Controls.Add(unavailableUtilityValue, 0, 4);
        tableLayoutPanel1.Controls.Add(rightClickMessage, 0, 3);
        tableLayoutPanel1.Controls.Add(variableHelpLabel, 2, 2);
        tableLayoutPanel1.Controls.Add(missingTreatmentHelp, 1, 1);
        tableLayoutPanel1.Dock = DockStyle.Fill;
        tableLayoutPanel1.Location = new Point(0, 0);
        tableLayoutPanel1.Name = "tableLayoutPanel1";
        tableLayoutPanel1.RowCount = 5;
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
        tableLayoutPanel1.RowStyles.Add(new RowStyle());
        tableLayoutPanel1.Size = new Size(660, 400);
        tableLayoutPanel1.TabIndex = 1;
        // 
        // comboGlobalReason
        // 
        comboGlobalReason.DropDownStyle = ComboBoxStyle.DropDownList;
        comboGlobalReason.FormattingEnabled = true;
        comboGlobalReason.Items.AddRange(new object[] {
            "Missing at Random (Imputed from Population)",
            "Inferior to Included Items",
            "Unavailable (Zero Probability of Choice)",
            "Custom"});
        comboGlobalReason.Location = new Point(5, 28);
        comboGlobalReason.Margin = new Padding(5, 5, 5, 20);
        comboGlobalReason.Name = "comboGlobalReason";
        comboGlobalReason.Size = new Size(287, 21);
        comboGlobalReason.TabIndex = 1;
        comboGlobalReason.SelectedIndexChanged += new EventHandler(ComboGlobalReason_SelectedIndexChanged);
        // 
        // customItemTreatments
        // 
        customItemTreatments.AccessibleDescription = "customItemTreatments, Sheet1, Row 0, Column 1, ";
        tableLayoutPanel1.SetColumnSpan(customItemTreatments, 2);
        customItemTreatments.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
        customItemTreatments.Dock = DockStyle.Fill;
        customItemTreatments.HorizontalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        customItemTreatments.Location = new Point(20, 72);
        customItemTreatments.Margin = new Padding(20, 3, 3, 3);
        customItemTreatments.Name = "customItemTreatments";
        customItemTreatments.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.AsNeeded;
        customItemTreatments.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            customItemTreatments_Sheet1});
        customItemTreatments.Size = new Size(479, 229);
        customItemTreatments.TabIndex = 4;
        customItemTreatments.VerticalScrollBarPolicy = FarPoint.Win.Spread.ScrollBarPolicy.AsNeeded;
        customItemTreatments.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(CustomItemTreatments_CellClick);
        customItemTreatments.ComboSelChange += new FarPoint.Win.Spread.EditorNotifyEventHandler(CustomItemTreatments_ComboSelChange);
        customItemTreatments.SizeChanged += new EventHandler(CustomItemTreatments_SizeChanged);
        // 
        // customItemTreatments_Sheet1
        // 
        customItemTreatments_Sheet1.Reset();
        customItemTreatments_Sheet1.SheetName = "Sheet1";
        customItemTreatments_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
        customItemTreatments_Sheet1.ColumnCount = 3;
        customItemTreatments_Sheet1.ActiveColumnIndex = 1;
        customItemTreatments_Sheet1.ColumnHeader.Cells.Get(0, 0).Value = "Item";
        customItemTreatments_Sheet1.ColumnHeader.Cells.Get(0, 1).Value = "Treatment*";
        customItemTreatments_Sheet1.ColumnHeader.Cells.Get(0, 2).Value = "Variable*";
        customItemTreatments_Sheet1.Columns.Get(0).Label = "Item";
        customItemTreatments_Sheet1.Columns.Get(0).Locked = true;
        customItemTreatments_Sheet1.Columns.Get(0).ShowSortIndicator = false;
        customItemTreatments_Sheet1.Columns.Get(0).Width = 180F;
        customItemTreatments_Sheet1.Columns.Get(1).Label = "Treatment*";
        customItemTreatments_Sheet1.Columns.Get(1).ShowSortIndicator = false;
        customItemTreatments_Sheet1.Columns.Get(1).Width = 100F;
        customItemTreatments_Sheet1.Columns.Get(2).Label = "Variable*";
        customItemTreatments_Sheet1.Columns.Get(2).ShowSortIndicator = false;
        customItemTreatments_Sheet1.Columns.Get(2).Width = 100F;
        customItemTreatments_Sheet1.LockBackColor = SystemColors.Control;
        customItemTreatments_Sheet1.RowHeader.Columns.Default.Resizable = false;
        customItemTreatments_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
        // 
        // unavailableUtilityValue
        // 
        unavailableUtilityValue.Location = new Point(20, 327);
        unavailableUtilityValue.Margin = new Padding(20, 3, 3, 3);
        unavailableUtilityValue.Name = "unavailableUtilityValue";
        unavailableUtilityValue.Size = new Size(155, 70);
        unavailableUtilityValue.TabIndex = 7;
        unavailableUtilityValue.Value = -20D;
        // 
        // rightClickMessage
        // 
        rightClickMessage.AutoSize = true;
        rightClickMessage.Location = new Point(20, 307);
        rightClickMessage.Margin = new Padding(20, 3, 3, 3);
        rightClickMessage.Name = "rightClickMessage";
        rightClickMessage.Size = new Size(243, 13);
        rightClickMessage.TabIndex = 8;
        rightClickMessage.Text = "*Right-click column header to edit all rows at once";
        // 
        // variableHelpLabel
        // 
        variableHelpLabel.Dock = DockStyle.Fill;
        variableHelpLabel.Location = new Point(505, 69);
        variableHelpLabel.Name = "variableHelpLabel";
        variableHelpLabel.Size = new Size(152, 235);
        variableHelpLabel.TabIndex = 9;
        variableHelpLabel.Text = "Variable Help\r\n\r\nSelect a variable to determine the missing reason.\r\n\r\nVariable values should be one of the following:\r\n1 - Random\r\n2 - Inferior\r\n3 - Unavailable";
        // 
        // missingTreatmentHelp
        // 
        missingTreatmentHelp.Image = global::LighthouseStudio.Core.Properties.Resources.button_help_16;
        missingTreatmentHelp.Location = new Point(300, 26);
        missingTreatmentHelp.Name = "missingTreatmentHelp";
        missingTreatmentHelp.Size = new Size(24, 24);
        missingTreatmentHelp.TabIndex = 10;
        missingTreatmentHelp.UseVisualStyleBackColor = true;
        missingTreatmentHelp.Click += new EventHandler(MissingTreatmentHelp_Click);
        // 
        // menuTreatment
        // 
        menuTreatment.Items.AddRange(new ToolStripItem[] {
            menuInferior,
            menuRandom,
            menuUnavailable,
            menuVariable});
        menuTreatment.Name = "menuTreatment";
        menuTreatment.Size = new Size(190, 92);
        // 
        // menuInferior
        // 
        menuInferior.Name = "menuInferior";
        menuInferior.Size = new Size(189, 22);
        menuInferior.Text = "Set all to 'Inferior'";
        menuInferior.Click += new EventHandler(MenuInferior_Click);
        // 
        // menuRandom
        // 
        menuRandom.Name = "menuRandom";
        menuRandom.Size = new Size(189, 22);
        menuRandom.Text = "Set all to 'Random'";
        menuRandom.Click += new EventHandler(MenuRandom_Click);
        // 
        // menuUnavailable
        // 
        menuUnavailable.Name = "menuUnavailable";
        menuUnavailable.Size = new Size(189, 22);
        menuUnavailable.Text = "Set all to 'Unavailable'";
        menuUnavailable.Click += new EventHandler(MenuUnavailable_Click);
        // 
        // menuVariable
        // 
        menuVariable.Name = "menuVariable";
        menuVariable.Size = new Size(189, 22);
        menuVariable.Text = "Set all to 'Variable'";
        menuVariable.Click += new EventHandler(MenuVariable_Click);
        // 
        // menuTreatmentVariable
        // 
        menuTreatmentVariable.Items.AddRange(new ToolStripItem[] {
            menuTreatmentVariableSelection});
        menuTreatmentVariable.Name = "menuTreatmentVariable";
        menuTreatmentVariable.Size = new Size(173, 26);
        // 
        // menuTreatmentVariableSelection
        // 
        menuTreatmentVariableSelection.Name = "menuTreatmentVariableSelection";
        menuTreatmentVariableSelection.Size = new Size(172, 22);
        menuTreatmentVariableSelection.Text = "Set all to variable...";
        menuTreatmentVariableSelection.Click += new EventHandler(MenuTreatmentVariableSelection_Click);
        // 
        // MaxDiffMissingItemView
        // 
        AutoScaleDimensions = new SizeF(96F, 96F);
        AutoScaleMode = AutoScaleMode.Dpi;
        Controls.Add(tableLayoutPanel1);
        Margin = new Padding(2);
        Name = "MaxDiffMissingItemView";
        Size = new Size(660, 400);
        tableLayoutPanel1.ResumeLayout(false);
        tableLayoutPanel1.PerformLayout();
        ((ISupportInitialize)customItemTreatments).EndInit();
        ((ISupportInitialize)customItemTreatments_Sheet1).EndInit();
        menuTreatment.ResumeLayout(false);
        menuTreatmentVariable.ResumeLayout(false);
        ResumeLayout(false);
    }
}
