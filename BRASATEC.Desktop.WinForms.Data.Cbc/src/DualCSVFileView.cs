/*
 * A WinForms user control that collects a design CSV path, a response CSV path and two choice-task
 * settings, exposing them as properties. The file properties forward to two FileBrowser children,
 * and the two enum properties map the selected index of a drop-down list to an enum value and
 * back. When either browser holds a valid file, its handler points the other browser's start
 * folder at that file's directory. FileNameChanged and MouseClick fan each handler out to several
 * child controls. The constructor must run InitializeComponent before touching any child.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Desktop.WinForms.Application;
using BRASATEC.Desktop.WinForms.Core;
namespace BRASATEC.Desktop.WinForms.Data.Cbc;

[ExcludeFromCodeCoverage]
public class DualCSVFileView : UserControl
{
	private IContainer components;

	private Label lblDesignFile;

	/// <summary>
	/// Backs DesignFile and the DefaultFolder getter.
	/// </summary>
	private FileBrowser browserDesignFile;

	private Label lblResponseFile;

	private FileBrowser browserResponseFile;

	private GroupPanel groupDataInfo;

	private Label lblResponseType;

	private ComboBox cbResponseType;

	private Label lblNoneType;

	private ComboBox cbNoneOption;

	private TableLayoutPanel tableLayoutPanel2;

	private TableLayoutPanel tableLayoutPanel1;

	/// <summary>
	/// Hidden from the designer and never serialized, so the value lives only in the child browser
	/// at run time.
	/// </summary>
	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string DesignFile
	{
		get
		{
			return browserDesignFile.FileName;
		}
		set
		{
			browserDesignFile.FileName = value;
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string ResponseFile
	{
		get
		{
			return browserResponseFile.FileName;
		}
		set
		{
			browserResponseFile.FileName = value;
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public string DefaultFolder
	{
		get
		{
			// Reads only the design browser, whose folder also follows the response file once a
			// valid one is picked.
			return browserDesignFile.DefaultFolder;
		}
		set
		{
			// Both browsers start from the same folder.
			browserDesignFile.DefaultFolder = value;
			browserResponseFile.DefaultFolder = value;
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public CbcChoiceTaskResponseType ResponseType
	{
		get
		{
			// The index follows the order of the items added to cbResponseType in
			// InitializeComponent, so reordering those items changes the mapping. With nothing
			// selected the index is -1 and this throws.
			return cbResponseType.SelectedIndex switch
			{
				0 => CbcChoiceTaskResponseType.PerTask, 
				1 => CbcChoiceTaskResponseType.PerConcept, 
				2 => CbcChoiceTaskResponseType.BestWorst, 
				_ => throw new Exception("Internal error: Report this to Fabrikam Labs.  Somebody really screwed up."), 
			};
		}
		set
		{
			// A value outside these three cases leaves the current selection unchanged.
			switch (value)
			{
			case CbcChoiceTaskResponseType.PerTask:
				cbResponseType.SelectedIndex = 0;
				break;
			// For example, setting PerConcept selects index 1, the chip allocation item, and
			// reading ResponseType then maps 1 back to PerConcept.
			case CbcChoiceTaskResponseType.PerConcept:
				cbResponseType.SelectedIndex = 1;
				break;
			case CbcChoiceTaskResponseType.BestWorst:
				cbResponseType.SelectedIndex = 2;
				break;
			}
		}
	}

	[Browsable(false)]
	[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
	public CbcChoiceTaskNoneOption NoneOption
	{
		get
		{
			// The index follows the item order of cbNoneOption. With nothing selected the index is
			// -1 and this throws.
			return cbNoneOption.SelectedIndex switch
			{
				0 => CbcChoiceTaskNoneOption.NotPresent, 
				1 => CbcChoiceTaskNoneOption.Present, 
				2 => CbcChoiceTaskNoneOption.DualResponse, 
				_ => throw new Exception("Internal error: Report this to Fabrikam Labs.  Somebody really screwed up."), 
			};
		}
		set
		{
			// A value outside these three cases leaves the current selection unchanged.
			switch (value)
			{
			case CbcChoiceTaskNoneOption.NotPresent:
				cbNoneOption.SelectedIndex = 0;
				break;
			case CbcChoiceTaskNoneOption.Present:
				cbNoneOption.SelectedIndex = 1;
				break;
			case CbcChoiceTaskNoneOption.DualResponse:
				cbNoneOption.SelectedIndex = 2;
				break;
			}
		}
	}

	/// <summary>
	/// Reports the browser's own validity check, the same check the FileNameChanged handlers use
	/// before moving a start folder.
	/// </summary>
	public bool IsValidDesignFile => browserDesignFile.IsValid;

	public bool IsValidResponseFile => browserResponseFile.IsValid;

	/// <summary>
	/// One handler is attached to both browsers, so the argument alone does not say which file
	/// changed.
	/// </summary>
	public event Action<string> FileNameChanged
	{
		add
		{
			browserDesignFile.FileNameChanged += value;
			browserResponseFile.FileNameChanged += value;
		}
		remove
		{
			browserDesignFile.FileNameChanged -= value;
			browserResponseFile.FileNameChanged -= value;
		}
	}

	/// <summary>
	/// Hides the base event so that a click on the control itself or on any listed child reaches
	/// the same handler.
	/// </summary>
	public new event MouseEventHandler MouseClick
	{
		add
		{
			base.MouseClick += value;
			lblDesignFile.MouseClick += value;
			browserDesignFile.MouseClick += value;
			lblResponseFile.MouseClick += value;
			browserResponseFile.MouseClick += value;
			groupDataInfo.MouseClick += value;
			cbResponseType.MouseClick += value;
			cbNoneOption.MouseClick += value;
		}
		// This list must match the add list, or a handler stays attached to any control left out.
		remove
		{
			base.MouseClick -= value;
			lblDesignFile.MouseClick -= value;
			browserDesignFile.MouseClick -= value;
			lblResponseFile.MouseClick -= value;
			browserResponseFile.MouseClick -= value;
			groupDataInfo.MouseClick -= value;
			cbResponseType.MouseClick -= value;
			cbNoneOption.MouseClick -= value;
		}
	}

	/// <summary>
	/// Every property here reads a child control, so no member may be used before
	/// InitializeComponent has created them.
	/// </summary>
	public DualCSVFileView()
	{
		InitializeComponent();
		// Set after InitializeComponent because it assigns an empty filter to both browsers.
		browserDesignFile.FileFilter = "Comma-separated values (*.csv)|*.csv";
		browserResponseFile.FileFilter = "Comma-separated values (*.csv)|*.csv";
	}

	private void browserDesignFile_FileNameChanged(string strFileName)
	{
		if (browserDesignFile.IsValid)
		{
			// Only a valid name moves the other browser's start folder. For example, picking
			// C:\data\design.csv points the response browser to C:\data.
			browserResponseFile.DefaultFolder = System.IO.Path.GetDirectoryName(browserDesignFile.FileName);
		}
	}

	/// <summary>
	/// Mirrors the design handler. A valid response file also changes what DefaultFolder returns,
	/// since that getter reads the design browser.
	/// </summary>
	private void browserResponseFile_FileNameChanged(string strFileName)
	{
		if (browserResponseFile.IsValid)
		{
			browserDesignFile.DefaultFolder = System.IO.Path.GetDirectoryName(browserResponseFile.FileName);
		}
	}

	/// <summary>
	/// Components are released only on an explicit dispose, not from a finalizer. base.Dispose then
	/// disposes the child controls.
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
	/// Builds a five-row layout: design label, design browser, response label, response browser,
	/// and a group holding the two combo boxes. The last row takes the remaining height. Layout is
	/// suspended while properties are set and resumed at the end. Both browsers get FileMustExist
	/// and an empty filter here, and the FileNameChanged handlers are wired. The order of the combo
	/// items defines the enum mapping, and neither combo gets an initial selection, so both indexes
	/// stay -1 until a value is assigned.
	/// </summary>
	private void InitializeComponent()
	{
		lblDesignFile = new Label();
		lblResponseFile = new Label();
		groupDataInfo = new GroupPanel();
		cbNoneOption = new System.Windows.Forms.ComboBox();
		lblNoneType = new Label();
		lblResponseType = new Label();
		cbResponseType = new System.Windows.Forms.ComboBox();
		browserResponseFile = new FileBrowser();
		browserDesignFile = new FileBrowser();
		tableLayoutPanel1 = new TableLayoutPanel();
		tableLayoutPanel2 = new TableLayoutPanel();
		groupDataInfo.SuspendLayout();
		tableLayoutPanel1.SuspendLayout();
		tableLayoutPanel2.SuspendLayout();
		SuspendLayout();
		lblDesignFile.AutoSize = true;
		lblDesignFile.Location = new System.Drawing.Point(5, 0);
		lblDesignFile.Margin = new Padding(5, 0, 5, 0);
		lblDesignFile.Name = "lblDesignFile";
		lblDesignFile.Size = new System.Drawing.Size(102, 25);
		lblDesignFile.TabIndex = 2;
		lblDesignFile.Text = "Design file";
		lblResponseFile.AutoSize = true;
		lblResponseFile.Location = new System.Drawing.Point(5, 95);
		lblResponseFile.Margin = new Padding(5, 0, 5, 0);
		lblResponseFile.Name = "lblResponseFile";
		lblResponseFile.Size = new System.Drawing.Size(129, 25);
		lblResponseFile.TabIndex = 6;
		lblResponseFile.Text = "Response file";
		groupDataInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		groupDataInfo.BackColor = System.Drawing.SystemColors.Window;
		groupDataInfo.Controls.Add(tableLayoutPanel2);
		groupDataInfo.Location = new System.Drawing.Point(5, 195);
		groupDataInfo.Margin = new Padding(5, 5, 5, 5);
		groupDataInfo.Name = "groupDataInfo";
		groupDataInfo.Padding = new Padding(0, 12, 0, 0);
		groupDataInfo.ShowClose = false;
		groupDataInfo.Size = new System.Drawing.Size(990, 500);
		groupDataInfo.TabIndex = 8;
		groupDataInfo.TabStop = false;
		groupDataInfo.Text = "Additional data information";
		cbNoneOption.DropDownStyle = ComboBoxStyle.DropDownList;
		cbNoneOption.FormattingEnabled = true;
		cbNoneOption.Items.AddRange(new object[3] { "A 'none' option is not included", "A 'none' option is included", "A 'dual response none' option is included" });
		cbNoneOption.Location = new System.Drawing.Point(165, 66);
		cbNoneOption.Margin = new Padding(5, 5, 5, 5);
		cbNoneOption.Name = "cbNoneOption";
		cbNoneOption.Size = new System.Drawing.Size(522, 32);
		cbNoneOption.TabIndex = 13;
		lblNoneType.AutoSize = true;
		lblNoneType.Location = new System.Drawing.Point(5, 61);
		lblNoneType.Margin = new Padding(5, 0, 5, 0);
		lblNoneType.Name = "lblNoneType";
		lblNoneType.Size = new System.Drawing.Size(122, 25);
		lblNoneType.TabIndex = 12;
		lblNoneType.Text = "None Option";
		lblResponseType.AutoSize = true;
		lblResponseType.Location = new System.Drawing.Point(5, 0);
		lblResponseType.Margin = new Padding(5, 0, 5, 0);
		lblResponseType.Name = "lblResponseType";
		lblResponseType.Size = new System.Drawing.Size(150, 25);
		lblResponseType.TabIndex = 11;
		lblResponseType.Text = "Response Type";
		cbResponseType.DropDownStyle = ComboBoxStyle.DropDownList;
		cbResponseType.FormattingEnabled = true;
		cbResponseType.Items.AddRange(new object[3] { "Discrete choice (single response per task)", "Chip allocation (response for each concept)", "Best/Worst (best and worst responses for each task)" });
		cbResponseType.Location = new System.Drawing.Point(165, 5);
		cbResponseType.Margin = new Padding(5, 5, 5, 5);
		cbResponseType.Name = "cbResponseType";
		cbResponseType.Size = new System.Drawing.Size(522, 32);
		cbResponseType.TabIndex = 10;
		browserResponseFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		browserResponseFile.BrowseButtonText = "Browse...";
		browserResponseFile.BrowseDialogTitle = "Select response file";
		browserResponseFile.DefaultFolder = "";
		browserResponseFile.ErrorColor = System.Drawing.Color.Red;
		browserResponseFile.FileFilter = "";
		browserResponseFile.FileMustExist = true;
		browserResponseFile.FileName = "";
		browserResponseFile.FileNotFoundText = "The file does not exist.";
		browserResponseFile.InvalidCharactersText = "The filename has invalid characters.";
		browserResponseFile.InvalidExtensionText = "The file does not have a correct extension.";
		browserResponseFile.Location = new System.Drawing.Point(9, 129);
		browserResponseFile.Margin = new Padding(9, 9, 9, 9);
		browserResponseFile.Name = "browserResponseFile";
		browserResponseFile.Size = new System.Drawing.Size(982, 52);
		browserResponseFile.TabIndex = 7;
		browserResponseFile.TextColor = System.Drawing.SystemColors.WindowText;
		browserResponseFile.FileNameChanged += new System.Action<string>(browserResponseFile_FileNameChanged);
		browserDesignFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		browserDesignFile.BrowseButtonText = "Browse...";
		browserDesignFile.BrowseDialogTitle = "Select design file";
		browserDesignFile.DefaultFolder = "";
		browserDesignFile.ErrorColor = System.Drawing.Color.Red;
		browserDesignFile.FileFilter = "";
		browserDesignFile.FileMustExist = true;
		browserDesignFile.FileName = "";
		browserDesignFile.FileNotFoundText = "The file does not exist.";
		browserDesignFile.InvalidCharactersText = "The filename has invalid characters.";
		browserDesignFile.InvalidExtensionText = "The file does not have a correct extension.";
		browserDesignFile.Location = new System.Drawing.Point(9, 34);
		browserDesignFile.Margin = new Padding(9, 9, 9, 9);
		browserDesignFile.Name = "browserDesignFile";
		browserDesignFile.Size = new System.Drawing.Size(982, 52);
		browserDesignFile.TabIndex = 3;
		browserDesignFile.TextColor = System.Drawing.SystemColors.WindowText;
		browserDesignFile.FileNameChanged += new System.Action<string>(browserDesignFile_FileNameChanged);
		tableLayoutPanel1.ColumnCount = 1;
		tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
		tableLayoutPanel1.Controls.Add(lblDesignFile, 0, 0);
		tableLayoutPanel1.Controls.Add(groupDataInfo, 0, 4);
		tableLayoutPanel1.Controls.Add(browserDesignFile, 0, 1);
		tableLayoutPanel1.Controls.Add(browserResponseFile, 0, 3);
		tableLayoutPanel1.Controls.Add(lblResponseFile, 0, 2);
		tableLayoutPanel1.Dock = DockStyle.Fill;
		tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
		tableLayoutPanel1.Name = "tableLayoutPanel1";
		tableLayoutPanel1.RowCount = 5;
		tableLayoutPanel1.RowStyles.Add(new RowStyle());
		tableLayoutPanel1.RowStyles.Add(new RowStyle());
		tableLayoutPanel1.RowStyles.Add(new RowStyle());
		tableLayoutPanel1.RowStyles.Add(new RowStyle());
		tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
		tableLayoutPanel1.Size = new System.Drawing.Size(1000, 700);
		tableLayoutPanel1.TabIndex = 9;
		tableLayoutPanel2.ColumnCount = 2;
		tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanel2.ColumnStyles.Add(new ColumnStyle());
		tableLayoutPanel2.Controls.Add(lblResponseType, 0, 0);
		tableLayoutPanel2.Controls.Add(cbNoneOption, 1, 1);
		tableLayoutPanel2.Controls.Add(lblNoneType, 0, 1);
		tableLayoutPanel2.Controls.Add(cbResponseType, 1, 0);
		tableLayoutPanel2.Location = new System.Drawing.Point(5, 37);
		tableLayoutPanel2.Name = "tableLayoutPanel2";
		tableLayoutPanel2.RowCount = 2;
		tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
		tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Percent, 50f));
		tableLayoutPanel2.Size = new System.Drawing.Size(705, 122);
		tableLayoutPanel2.TabIndex = 14;
		base.AutoScaleDimensions = new System.Drawing.SizeF(168f, 168f);
		base.AutoScaleMode = AutoScaleMode.Dpi;
		base.Controls.Add(tableLayoutPanel1);
		base.Margin = new Padding(0);
		base.Name = "DualCSVFileView";
		base.Size = new System.Drawing.Size(1000, 700);
		groupDataInfo.ResumeLayout(false);
		tableLayoutPanel1.ResumeLayout(false);
		tableLayoutPanel1.PerformLayout();
		tableLayoutPanel2.ResumeLayout(false);
		tableLayoutPanel2.PerformLayout();
		ResumeLayout(false);
	}
}
