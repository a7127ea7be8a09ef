/*
 * Edits the export file formats and column sets of an ExportLoop in a modal dialog. On Load the
 * list view is filled from ExportLoop.LoopColumnSets, and each item keeps its LoopColumnSet in
 * Tag, with the label as both Text and Name. The settings text boxes and the filter dialog write
 * straight into the Tag object of the single selected item. Cut, copy and paste go through the
 * project clipboard. OK checks the choices and rebuilds ExportLoop from the list view. The
 * m_bIgnoreEvents flag is shared by every handler that changes the list, so the selection and text
 * handlers stay quiet during bulk changes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Media;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using BRASATEC.Desktop.WinForms.Core.Extensions;
using BRASATEC.Desktop.Application.Abstractions;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

/// <summary>
/// ExportLoop and FilterManager must be assigned before the form is shown, because Load and
/// GetColumnSetLogic read them without null checks.
/// </summary>
[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
public class LoopExportFilesForm :
Form
{
	/// <summary>
	/// Set true around programmatic list and text changes; the selection handler and both
	/// TextChanged handlers return at once while it is set.
	/// </summary>
	private bool m_bIgnoreEvents;
	/// <summary>
	/// Used for clipboard copies and as the source of the clone handed to the filter dialog.
	/// </summary>
	private readonly ILighthouseProject _lighthouseProject;

	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.Button cmdCancel;
	private System.Windows.Forms.Button cmdOK;
	private System.Windows.Forms.GroupBox fraColumnSetSettings;
	private System.Windows.Forms.TextBox txtLoopComment;
	private System.Windows.Forms.Label lblComment;
	private System.Windows.Forms.TextBox txtLoopLogic;
	private System.Windows.Forms.Label lblLogic;
	private System.Windows.Forms.TextBox txtLoopLabel;
	private System.Windows.Forms.Label lblLabel;
	private System.Windows.Forms.Button cmdEditLoopFilters;
	private System.Windows.Forms.Button cmdDeleteLoopSet;
	private System.Windows.Forms.Button cmdAddLoopSet;
	private System.Windows.Forms.ListView lvLoopSets;
	private System.Windows.Forms.ColumnHeader columnHeader1;
	private System.Windows.Forms.ColumnHeader columnHeader2;
	private System.Windows.Forms.ColumnHeader columnHeader3;
	private System.Windows.Forms.Button cmdCopyLoopColumn;
	private System.Windows.Forms.Button cmdCutLoopColumn;
	private System.Windows.Forms.Button cmdPasteLoopColumn;
	private System.Windows.Forms.Button cmdMoveLoopDown;
	private System.Windows.Forms.Button cmdMoveLoopUp;
	private System.Windows.Forms.CheckBox chkGroupedColumns;
	private System.Windows.Forms.CheckBox chkOnePerLoop;
	private System.Windows.Forms.CheckBox chkOneLine;

	/// <summary>
	/// Read on Load and overwritten by Save when OK passes Verify; Cancel never calls Save.
	/// </summary>
	public ExportLoop ExportLoop { get; set; }
	/// <summary>
	/// Only used to check that a filter name resolves before it is shown in the Logic column.
	/// </summary>
	public FilterList FilterManager { get; set; }

	public LoopExportFilesForm( ILighthouseProject lighthouseProject )
	{
		_lighthouseProject = lighthouseProject;
		InitializeComponent();
	}

	/// <summary>
	/// Up is disabled when row 0 is among the selected rows. Example: with 4 rows and rows 1 and 3
	/// selected, Up stays enabled and Down is disabled because 3 is the last index.
	/// </summary>
	private void RefreshUpDownBtns()
	{
		if( lvLoopSets.SelectedItems.Count >= 1 )
		{
			cmdMoveLoopUp.Enabled = !lvLoopSets.Items[ 0 ].Selected;

			int iLastCol = lvLoopSets.Items.Count - 1;
			// SelectedIndices is in ascending order, so its last entry is the lowest selected row;
			// Down is disabled once that row is last.
			int iCol = lvLoopSets.SelectedIndices[ lvLoopSets.SelectedIndices.Count - 1 ];
			cmdMoveLoopDown.Enabled = !( iCol == iLastCol );
		}
		else
		{
			cmdMoveLoopUp.Enabled = false;
			cmdMoveLoopDown.Enabled = false;
		}
	}

	/// <summary>
	/// Filters ["F1","F2"] both resolving gives "F1 OR F2"; an empty filter list gives an empty
	/// string.
	/// </summary>
	private string GetColumnSetLogic( LoopColumnSet oColSet )
	{
		// Filter names that FilterManager cannot resolve are dropped from the displayed logic, but
		// they stay in oColSet.Filters.
		return string.Join( " OR ", oColSet.Filters.Where( f => FilterManager.FilterByName( f ) != null ) );
	}

	/// <summary>
	/// Tries 1, 2, 3 and so on, converts each to letters and returns the first name not already
	/// used as an item Name. Example for 28: modulo (27 % 26) = 1 gives 'B', dividend becomes (28 -
	/// 1) / 26 = 1, then modulo 0 gives 'A', so the name is "AB".
	/// </summary>
	private string CreateColumnName()
	{
		for( int i = 1; i < int.MaxValue; i++ )
		{
			int dividend = i;
			int modulo;
			string strColumn = "";
			while( dividend > 0 )
			{
				// Bijective base-26 (no zero digit): 1 -> A, 26 -> Z, 27 -> AA, 28 -> AB.
				// Subtracting 1 before the modulo makes 26 map to 'Z' instead of carrying into a
				// new digit.
				modulo = ( dividend - 1 ) % 26;
				strColumn = Convert.ToChar( 65 + modulo ).ToString() + strColumn;
				dividend = ( dividend - modulo ) / 26;
			}
			// The first generated name with no list item of that Name wins, so deleting B from
			// A,B,C makes the next Add produce B again.
			if( lvLoopSets.Items.Find( strColumn, false ).Length == 0 )
			{
				return strColumn;
			}
		}

		return "";
	}

	/// <summary>
	/// Shows a message and returns false on the first failed check; cmdOK_Click then leaves the
	/// dialog open.
	/// </summary>
	private bool Verify()
	{
		if( !chkOneLine.Checked && !chkOnePerLoop.Checked && !chkGroupedColumns.Checked )
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present( "Please choose at least one file type to export." );
			return ( false );
		}

		// Column sets are required only for the grouped layout; the other layouts save with an
		// empty list.
		if( chkGroupedColumns.Checked && lvLoopSets.Items.Count == 0 )
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present( "Please create at least one column set." );
			cmdAddLoopSet.Focus();
			return ( false );
		}

		return true;
	}

	/// <summary>
	/// Column sets are written even when the grouped layout is unchecked, so sets created earlier
	/// are kept.
	/// </summary>
	private void Save()
	{
		// The list view is the only source on save: sets are rebuilt from item Tags in on-screen
		// order, so reordering and deletes take effect only here.
		ExportLoop.LoopColumnSets.Clear();

		// fix loop export file type flags for save
		ExportLoop.LoopExportFileFormat = LoopExportFileTypes.None;
		// Each checked box ORs in its own flag. Example: one-line and grouped checked gives
		// ALL_ONE_LINE | ONE_LINE_PER_LOOP_WITH_COLUMN_SET.
		ExportLoop.LoopExportFileFormat |= chkOneLine.Checked ? LoopExportFileTypes.ALL_ONE_LINE : 0;
		ExportLoop.LoopExportFileFormat |= chkOnePerLoop.Checked ? LoopExportFileTypes.ONE_LINE_PER_LOOP : 0;
		ExportLoop.LoopExportFileFormat |= chkGroupedColumns.Checked ? LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET : 0;

		foreach( ListViewItem lvi in lvLoopSets.Items )
		{
			// The cast holds because Load, Add and Paste set every item's Tag to a LoopColumnSet.
			ExportLoop.LoopColumnSets.Add( ( LoopColumnSet ) lvi.Tag );
		}
	}

	/// <summary>
	/// Both sequences are deferred LINQ queries over the current selection, read when the clipboard
	/// call enumerates them. The returned value lets the cut handler decide whether to remove the
	/// items.
	/// </summary>
	private bool CopySelectedLoopColumns()
	{
		var loopColumns = lvLoopSets.SelectedItems.Cast<ListViewItem>().Select( x => ( LoopColumnSet ) x.Tag );
		var objectNames = lvLoopSets.SelectedItems.Cast<ListViewItem>().Select( x => x.Text );

		return _lighthouseProject.CopyObjectsToClipboard( loopColumns, objectNames );
	}

	/// <summary>
	/// Each item's Name is set to the label so that Items.Find by label works in CreateColumnName
	/// and txtLoopLabel_TextChanged.
	/// </summary>
	private void LoopExportFilesForm_Load( object sender, EventArgs e )
	{
		foreach( LoopColumnSet oColSet in ExportLoop.LoopColumnSets )
		{
			var item = lvLoopSets.Items.Add( oColSet.Label );
			item.Name = oColSet.Label;
			item.SubItems.Add( GetColumnSetLogic( oColSet ) );
			item.SubItems.Add( oColSet.Comment );
			item.Tag = oColSet;
		}

		chkOneLine.Checked = ExportLoop.LoopExportFileFormat.HasFlag( LoopExportFileTypes.ALL_ONE_LINE );
		chkOnePerLoop.Checked = ExportLoop.LoopExportFileFormat.HasFlag( LoopExportFileTypes.ONE_LINE_PER_LOOP );
		chkGroupedColumns.Checked = ExportLoop.LoopExportFileFormat.HasFlag( LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET );

		// Run by hand because setting Checked to its existing value raises no event, and the panel
		// visibility and height must match the loaded state.
		chkGroupedColumns_CheckedChanged( null, null );
		lvLoopSets_SelectedIndexChanged( null, null );
	}

	/// <summary>
	/// Also called directly from Load with null arguments, so it must not rely on sender or e.
	/// </summary>
	private void chkGroupedColumns_CheckedChanged( object sender, EventArgs e )
	{
		lvLoopSets.Visible = chkGroupedColumns.Checked;
		cmdCutLoopColumn.Visible = chkGroupedColumns.Checked;
		cmdCopyLoopColumn.Visible = chkGroupedColumns.Checked;
		cmdPasteLoopColumn.Visible = chkGroupedColumns.Checked;
		cmdMoveLoopUp.Visible = chkGroupedColumns.Checked;
		cmdMoveLoopDown.Visible = chkGroupedColumns.Checked;
		cmdAddLoopSet.Visible = chkGroupedColumns.Checked;
		cmdDeleteLoopSet.Visible = chkGroupedColumns.Checked;
		fraColumnSetSettings.Visible = chkGroupedColumns.Checked;

		// 478 is the full height with the set editor shown; otherwise the form shrinks to 100
		// pixels below the grouped checkbox.
		Height = chkGroupedColumns.Checked ? 478 : chkGroupedColumns.Bottom + 100;

		RefreshUpDownBtns();
	}

	private void lvLoopSets_SelectedIndexChanged( object sender, EventArgs e )
	{
		// Guards against re-entry: programmatic selection changes and the text box resets below
		// would otherwise fire this handler and the TextChanged handlers again.
		if( m_bIgnoreEvents ) { return; }

		m_bIgnoreEvents = true;

		// The panel is enabled only for exactly one selected item. That is why the TextChanged and
		// filter handlers can read SelectedItems[0] without a count check. Zero or several
		// selections clear the boxes.
		if( lvLoopSets.SelectedIndices.Count == 1 )
		{
			fraColumnSetSettings.Enabled = true;
			LoopColumnSet oColSet = ( LoopColumnSet ) lvLoopSets.SelectedItems[ 0 ].Tag;
			txtLoopComment.Text = oColSet.Comment;
			txtLoopLabel.Text = oColSet.Label;
			// The logic text is copied from the list's Logic column rather than rebuilt, so both
			// show the same string.
			txtLoopLogic.Text = lvLoopSets.SelectedItems[ 0 ].SubItems[ 1 ].Text;
			txtLoopLogic.BackColor = SystemColors.Window;
		}
		else
		{
			txtLoopComment.ResetText();
			txtLoopLabel.ResetText();
			txtLoopLogic.ResetText();
			txtLoopLogic.BackColor = SystemColors.Control;
			fraColumnSetSettings.Enabled = false;
		}

		m_bIgnoreEvents = false;

		RefreshUpDownBtns();
	}

	/// <summary>
	/// Runs only while the panel is enabled, which needs exactly one selected item.
	/// </summary>
	private void txtLoopLabel_TextChanged( object sender, EventArgs e )
	{
		if( m_bIgnoreEvents ) { return; }

		// A label that matches any existing item Name, including the selected item's own, is not
		// written back. An edit that would duplicate a label leaves the stored label at its last
		// unique value while the text box shows the duplicate.
		if( string.IsNullOrEmpty( txtLoopLabel.Text ) || lvLoopSets.Items.Find( txtLoopLabel.Text, false ).Length != 0 )
		{
			return;
		}

		( ( LoopColumnSet ) lvLoopSets.SelectedItems[ 0 ].Tag ).Label = txtLoopLabel.Text;

		lvLoopSets.BeginUpdate();
		lvLoopSets.SelectedItems[ 0 ].SubItems[ 0 ].Text = txtLoopLabel.Text;
		lvLoopSets.SelectedItems[ 0 ].Name = txtLoopLabel.Text;
		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
	}

	/// <summary>
	/// Unlike the label, an empty comment is written back, and duplicate comments are allowed.
	/// </summary>
	private void txtLoopComment_TextChanged( object sender, EventArgs e )
	{
		if( m_bIgnoreEvents ) { return; }

		( ( LoopColumnSet ) lvLoopSets.SelectedItems[ 0 ].Tag ).Comment = txtLoopComment.Text;

		lvLoopSets.BeginUpdate();
		lvLoopSets.SelectedItems[ 0 ].SubItems[ 2 ].Text = txtLoopComment.Text;
		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
	}

	/// <summary>
	/// The Filter button sits inside the settings panel, so it can be clicked only while one item
	/// is selected.
	/// </summary>
	private void cmdEditLoopFilters_Click( object sender, EventArgs e )
	{
		LoopColumnSet oColSet = ( LoopColumnSet ) lvLoopSets.SelectedItems[ 0 ].Tag;

		// The filter dialog edits a clone of the project. Changes are copied back only when the
		// dialog returns true, so cancelling leaves the project untouched.
		var lighthouseProject = _lighthouseProject.Clone();

		RespondentFilterForm frm = new RespondentFilterForm();
		frm.Initialize( lighthouseProject, oColSet.Filters );

		if( LighthouseApplicationSingleton.Instance.DialogService.Show( frm, true ) == true )
		{
			_lighthouseProject.UpdateFromClone( lighthouseProject, true );

			// The set gets a new list built from the dialog's result, and its Logic cell is then
			// recomputed through FilterManager.
			oColSet.Filters = frm.RespondentFilters.ToList();

			lvLoopSets.BeginUpdate();
			lvLoopSets.SelectedItems[ 0 ].SubItems[ 1 ].Text = GetColumnSetLogic( oColSet );
			lvLoopSets.EndUpdate();
			lvLoopSets.Select();
		}
	}

	/// <summary>
	/// Selection events are suppressed while the item is inserted and selected, so the handler does
	/// not run against a half-built item.
	/// </summary>
	private void cmdAddLoopSet_Click( object sender, EventArgs e )
	{
		m_bIgnoreEvents = true;
		lvLoopSets.BeginUpdate();

		// New sets go right after the last selected item, or at the end when nothing is selected.
		int idx = lvLoopSets.SelectedIndices.Count == 0 ? lvLoopSets.Items.Count : lvLoopSets.SelectedIndices[ lvLoopSets.SelectedIndices.Count - 1 ] + 1;

		// Example: with A, B and C present the new set is labelled D; its filters and comment
		// start empty.
		LoopColumnSet oColSet = new LoopColumnSet { Label = CreateColumnName() };
		var item = lvLoopSets.Items.Insert( idx, oColSet.Label );
		item.SubItems.Add( "" );
		item.SubItems.Add( "" );
		item.Name = oColSet.Label;
		item.Tag = oColSet;
		lvLoopSets.SelectedIndices.Clear(); //deselect already selected item
		item.Selected = true;

		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
		m_bIgnoreEvents = false;

		// Called with events re-enabled so the settings panel picks up the new selection, which
		// was changed while the handler was suppressed.
		lvLoopSets_SelectedIndexChanged( null, null );
	}

	/// <summary>
	/// Also reached from the Delete key through lvLoopSets_KeyDown.
	/// </summary>
	private void cmdDeleteLoopSet_Click( object sender, EventArgs e )
	{
		if( lvLoopSets.SelectedIndices.Count == 0 )
		{
			SystemSounds.Beep.Play();
			return;
		}

		string strConfirmMessage = "Are you sure you want to delete ";
		if( lvLoopSets.SelectedItems.Count == 1 )
		{
			strConfirmMessage += "the column set '" + lvLoopSets.SelectedItems[ 0 ].Text + "'?";
		}
		else
		{
			// Example: three selected sets produce "Are you sure you want to delete 3 selected
			// column sets?".
			strConfirmMessage += string.Format( "{0} selected column sets?", lvLoopSets.SelectedItems.Count );
		}

		// Only an explicit No cancels; any other result goes on to remove the selection.
		if( LighthouseApplicationSingleton.Instance.DialogService.Present( strConfirmMessage, "Lighthouse Studio", BRASATEC.Desktop.Application.Abstractions.UserInteractionOption.YesNo, BRASATEC.Desktop.Application.Abstractions.UserInteractionIcon.Question, null ) ==
			BRASATEC.Desktop.Application.Abstractions.UserInteractionResult.No )
		{
			return;
		}

		m_bIgnoreEvents = true;
		lvLoopSets.BeginUpdate();
		// Removing an item drops it from SelectedItems, so index 0 is taken again until none are
		// left.
		while( lvLoopSets.SelectedItems.Count != 0 )
		{
			lvLoopSets.SelectedItems[ 0 ].Remove();
		}
		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
		m_bIgnoreEvents = false;

		lvLoopSets_SelectedIndexChanged( null, null );
	}

	/// <summary>
	/// Setting DialogResult closes the modal dialog. Cancel closes through the DialogResult set on
	/// cmdCancel and never runs Save.
	/// </summary>
	private void cmdOK_Click( object sender, EventArgs e )
	{
		if( Verify() == false )
		{
			return;
		}

		Save();

		DialogResult = DialogResult.OK;
	}

	private void cmdCutLoopColumn_Click( object sender, EventArgs e )
	{
		if( lvLoopSets.SelectedIndices.Count == 0 )
		{
			SystemSounds.Beep.Play();
			return;
		}

		// Items are removed only after the clipboard copy succeeds, so a failed cut loses nothing.
		if( CopySelectedLoopColumns() == false )
		{
			SystemSounds.Beep.Play();
			return;
		}

		// This removal loop is the same as in Delete, but runs without a confirmation prompt.
		m_bIgnoreEvents = true;
		lvLoopSets.BeginUpdate();
		while( lvLoopSets.SelectedItems.Count != 0 )
		{
			lvLoopSets.SelectedItems[ 0 ].Remove();
		}
		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
		m_bIgnoreEvents = false;

		lvLoopSets_SelectedIndexChanged( null, null );
	}

	/// <summary>
	/// The copy result is ignored here, so a failed copy gives no beep.
	/// </summary>
	private void cmdCopyLoopColumn_Click( object sender, EventArgs e )
	{
		if( lvLoopSets.SelectedIndices.Count == 0 )
		{
			SystemSounds.Beep.Play();
			return;
		}

		CopySelectedLoopColumns();
	}

	/// <summary>
	/// Pasted sets go in after the last selected item, or at the end of the list when nothing is
	/// selected.
	/// </summary>
	private void cmdPasteLoopColumn_Click( object sender, EventArgs e )
	{
		Cursor.Current = Cursors.WaitCursor;

		List<LoopColumnSet> colSets = ClipboardExtensions.GetObjectsFromClipboard<LoopColumnSet>();

		// An empty result, for example when the clipboard holds no column sets, only beeps and
		// restores the cursor.
		if( colSets.Count == 0 )
		{
			SystemSounds.Beep.Play();
			Cursor.Current = Cursors.Default;
			return;
		}

		m_bIgnoreEvents = true;
		lvLoopSets.BeginUpdate();
		int item_index = lvLoopSets.SelectedIndices.Count == 0 ? lvLoopSets.Items.Count : lvLoopSets.SelectedIndices[ lvLoopSets.SelectedIndices.Count - 1 ] + 1;
		// The insertion point is taken before the selection is cleared, so the pasted sets go in
		// right after the last selected item, in clipboard order.
		lvLoopSets.SelectedIndices.Clear();
		// A snapshot of Names taken before the insert loop starts.
		var alreadyHaveLabels = new HashSet<string>( lvLoopSets.Items.Cast<ListViewItem>().Select( x => x.Name ), StringComparer.OrdinalIgnoreCase );
		foreach( LoopColumnSet colset in colSets )
		{
			string baseName = colset.Label;
			int count = 1;
			// Pasted labels are renamed against labels already in the list, matching without
			// regard to case: "A" becomes "A1", then "A2", and so on. Labels from the same paste
			// are not added to this set, so two pasted sets can still share a label.
			while( alreadyHaveLabels.Contains( colset.Label ) )
			{
				colset.Label = baseName + count.ToString();
				++count;
			}

			var item = lvLoopSets.Items.Insert( item_index, colset.Label );
			item.SubItems.Add( GetColumnSetLogic( colset ) );
			item.SubItems.Add( colset.Comment );
			item.Name = colset.Label;
			item.Tag = colset;
			++item_index;
		}

		lvLoopSets.EndUpdate();
		lvLoopSets.Select();
		m_bIgnoreEvents = false;

		// The selection was cleared before inserting, so this disables and clears the settings
		// panel; the pasted items are left unselected.
		lvLoopSets_SelectedIndexChanged( null, null );

		Cursor.Current = Cursors.Default;
	}

	/// <summary>
	/// Ctrl+X, Ctrl+C and Ctrl+V call the same click handlers as the buttons, so the beep and
	/// confirmation rules are the same.
	/// </summary>
	private void lvLoopSets_KeyDown( object sender, KeyEventArgs e )
	{
		if( e.KeyCode == Keys.X && e.Control )
		{
			cmdCutLoopColumn_Click( null, EventArgs.Empty );
		}
		else if( e.KeyCode == Keys.C && e.Control )
		{
			cmdCopyLoopColumn_Click( null, EventArgs.Empty );
		}
		else if( e.KeyCode == Keys.V && e.Control )
		{
			cmdPasteLoopColumn_Click( null, EventArgs.Empty );
		}
		else if( e.KeyCode == Keys.Delete )
		{
			// Delete also asks for confirmation when pressed on the keyboard, and beeps when
			// nothing is selected.
			cmdDeleteLoopSet_Click( null, EventArgs.Empty );
		}
	}

	/// <summary>
	/// Also shows a message instead of beeping when nothing is selected, unlike cut, copy and
	/// delete.
	/// </summary>
	private void cmdMoveLoopUp_Click( object sender, EventArgs e )
	{
		if( lvLoopSets.SelectedItems.Count < 1 )
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present( "Please select one or more items to move up." );
			return;
		}

		// Moving items changes the selection, so selection events are suppressed while
		// MoveSelectedUp runs.
		m_bIgnoreEvents = true;

		lvLoopSets.MoveSelectedUp();

		m_bIgnoreEvents = false;

		// Called directly because the suppressed selection handler did not refresh the buttons.
		RefreshUpDownBtns();
	}

	/// <summary>
	/// Mirrors cmdMoveLoopUp_Click, using MoveSelectedDown.
	/// </summary>
	private void cmdMoveLoopDown_Click( object sender, EventArgs e )
	{
		if( lvLoopSets.SelectedItems.Count < 1 )
		{
			LighthouseApplicationSingleton.Instance.DialogService.Present( "Please select one or more items to move down." );
			return;
		}

		m_bIgnoreEvents = true;

		lvLoopSets.MoveSelectedDown();

		m_bIgnoreEvents = false;

		RefreshUpDownBtns();
	}

	/// <summary>
	/// Disposes the designer container, when one exists, before the base form is disposed.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		if( disposing && components != null )
		{
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	/// <summary>
	/// Sets up the layout and connects the handlers. Only chkGroupedColumns has a CheckedChanged
	/// handler, so the other two boxes affect the form only through Verify and Save.
	/// </summary>
	private void InitializeComponent()
	{
		this.cmdCancel = new System.Windows.Forms.Button();
		this.cmdOK = new System.Windows.Forms.Button();
		this.fraColumnSetSettings = new System.Windows.Forms.GroupBox();
		this.txtLoopComment = new System.Windows.Forms.TextBox();
		this.lblComment = new System.Windows.Forms.Label();
		this.txtLoopLogic = new System.Windows.Forms.TextBox();
		this.lblLogic = new System.Windows.Forms.Label();
		this.txtLoopLabel = new System.Windows.Forms.TextBox();
		this.lblLabel = new System.Windows.Forms.Label();
		this.cmdEditLoopFilters = new System.Windows.Forms.Button();
		this.cmdDeleteLoopSet = new System.Windows.Forms.Button();
		this.cmdAddLoopSet = new System.Windows.Forms.Button();
		this.lvLoopSets = new System.Windows.Forms.ListView();
		this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
		this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
		this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
		this.cmdCopyLoopColumn = new System.Windows.Forms.Button();
		this.cmdCutLoopColumn = new System.Windows.Forms.Button();
		this.cmdPasteLoopColumn = new System.Windows.Forms.Button();
		this.cmdMoveLoopDown = new System.Windows.Forms.Button();
		this.cmdMoveLoopUp = new System.Windows.Forms.Button();
		this.chkGroupedColumns = new System.Windows.Forms.CheckBox();
		this.chkOnePerLoop = new System.Windows.Forms.CheckBox();
		this.chkOneLine = new System.Windows.Forms.CheckBox();
		this.fraColumnSetSettings.SuspendLayout();
		this.SuspendLayout();
		// 
		// cmdCancel
		// 
		this.cmdCancel.Anchor = ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
		this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		this.cmdCancel.Location = new System.Drawing.Point( 602, 409 );
		this.cmdCancel.Name = "cmdCancel";
		this.cmdCancel.Size = new System.Drawing.Size( 89, 25 );
		this.cmdCancel.TabIndex = 17;
		this.cmdCancel.Text = "&Cancel";
		this.cmdCancel.UseVisualStyleBackColor = true;
		// 
		// cmdOK
		// 
		this.cmdOK.Anchor = ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) );
		this.cmdOK.Location = new System.Drawing.Point( 507, 409 );
		this.cmdOK.Name = "cmdOK";
		this.cmdOK.Size = new System.Drawing.Size( 89, 25 );
		this.cmdOK.TabIndex = 16;
		this.cmdOK.Text = "&OK";
		this.cmdOK.UseVisualStyleBackColor = true;
		this.cmdOK.Click += new System.EventHandler( this.cmdOK_Click );
		// 
		// fraColumnSetSettings
		// 
		this.fraColumnSetSettings.Controls.Add( this.txtLoopComment );
		this.fraColumnSetSettings.Controls.Add( this.lblComment );
		this.fraColumnSetSettings.Controls.Add( this.txtLoopLogic );
		this.fraColumnSetSettings.Controls.Add( this.lblLogic );
		this.fraColumnSetSettings.Controls.Add( this.txtLoopLabel );
		this.fraColumnSetSettings.Controls.Add( this.lblLabel );
		this.fraColumnSetSettings.Controls.Add( this.cmdEditLoopFilters );
		this.fraColumnSetSettings.Location = new System.Drawing.Point( 6, 296 );
		this.fraColumnSetSettings.Name = "fraColumnSetSettings";
		this.fraColumnSetSettings.Size = new System.Drawing.Size( 689, 103 );
		this.fraColumnSetSettings.TabIndex = 78;
		this.fraColumnSetSettings.TabStop = false;
		this.fraColumnSetSettings.Text = "Column Set Settings";
		// 
		// txtLoopComment
		// 
		this.txtLoopComment.HideSelection = false;
		this.txtLoopComment.Location = new System.Drawing.Point( 62, 71 );
		this.txtLoopComment.Name = "txtLoopComment";
		this.txtLoopComment.Size = new System.Drawing.Size( 523, 20 );
		this.txtLoopComment.TabIndex = 15;
		this.txtLoopComment.TextChanged += new System.EventHandler( this.txtLoopComment_TextChanged );
		// 
		// lblComment
		// 
		this.lblComment.AutoSize = true;
		this.lblComment.Location = new System.Drawing.Point( 8, 75 );
		this.lblComment.Name = "lblComment";
		this.lblComment.Size = new System.Drawing.Size( 51, 13 );
		this.lblComment.TabIndex = 64;
		this.lblComment.Text = "Comment";
		// 
		// txtLoopLogic
		// 
		this.txtLoopLogic.BackColor = System.Drawing.SystemColors.Window;
		this.txtLoopLogic.HideSelection = false;
		this.txtLoopLogic.Location = new System.Drawing.Point( 62, 45 );
		this.txtLoopLogic.Name = "txtLoopLogic";
		this.txtLoopLogic.ReadOnly = true;
		this.txtLoopLogic.Size = new System.Drawing.Size( 523, 20 );
		this.txtLoopLogic.TabIndex = 14;
		// 
		// lblLogic
		// 
		this.lblLogic.AutoSize = true;
		this.lblLogic.Location = new System.Drawing.Point( 23, 49 );
		this.lblLogic.Name = "lblLogic";
		this.lblLogic.Size = new System.Drawing.Size( 33, 13 );
		this.lblLogic.TabIndex = 62;
		this.lblLogic.Text = "Logic";
		// 
		// txtLoopLabel
		// 
		this.txtLoopLabel.HideSelection = false;
		this.txtLoopLabel.Location = new System.Drawing.Point( 62, 19 );
		this.txtLoopLabel.Name = "txtLoopLabel";
		this.txtLoopLabel.Size = new System.Drawing.Size( 523, 20 );
		this.txtLoopLabel.TabIndex = 12;
		this.txtLoopLabel.TextChanged += new System.EventHandler( this.txtLoopLabel_TextChanged );
		// 
		// lblLabel
		// 
		this.lblLabel.AutoSize = true;
		this.lblLabel.Location = new System.Drawing.Point( 23, 22 );
		this.lblLabel.Name = "lblLabel";
		this.lblLabel.Size = new System.Drawing.Size( 33, 13 );
		this.lblLabel.TabIndex = 60;
		this.lblLabel.Text = "Label";
		// 
		// cmdEditLoopFilters
		// 
		this.cmdEditLoopFilters.Anchor = ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) );
		this.cmdEditLoopFilters.BackColor = System.Drawing.SystemColors.Control;
		this.cmdEditLoopFilters.Cursor = System.Windows.Forms.Cursors.Default;
		this.cmdEditLoopFilters.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.cmdEditLoopFilters.ForeColor = System.Drawing.SystemColors.ControlText;
		this.cmdEditLoopFilters.Location = new System.Drawing.Point( 594, 43 );
		this.cmdEditLoopFilters.Name = "cmdEditLoopFilters";
		this.cmdEditLoopFilters.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.cmdEditLoopFilters.Size = new System.Drawing.Size( 89, 25 );
		this.cmdEditLoopFilters.TabIndex = 13;
		this.cmdEditLoopFilters.Text = "Filter";
		this.cmdEditLoopFilters.UseVisualStyleBackColor = true;
		this.cmdEditLoopFilters.Click += new System.EventHandler( this.cmdEditLoopFilters_Click );
		// 
		// cmdDeleteLoopSet
		// 
		this.cmdDeleteLoopSet.Location = new System.Drawing.Point( 112, 265 );
		this.cmdDeleteLoopSet.Name = "cmdDeleteLoopSet";
		this.cmdDeleteLoopSet.Size = new System.Drawing.Size( 89, 25 );
		this.cmdDeleteLoopSet.TabIndex = 6;
		this.cmdDeleteLoopSet.Text = "Delete";
		this.cmdDeleteLoopSet.UseVisualStyleBackColor = true;
		this.cmdDeleteLoopSet.Click += new System.EventHandler( this.cmdDeleteLoopSet_Click );
		// 
		// cmdAddLoopSet
		// 
		this.cmdAddLoopSet.Location = new System.Drawing.Point( 10, 265 );
		this.cmdAddLoopSet.Name = "cmdAddLoopSet";
		this.cmdAddLoopSet.Size = new System.Drawing.Size( 89, 25 );
		this.cmdAddLoopSet.TabIndex = 5;
		this.cmdAddLoopSet.Text = "Add";
		this.cmdAddLoopSet.UseVisualStyleBackColor = true;
		this.cmdAddLoopSet.Click += new System.EventHandler( this.cmdAddLoopSet_Click );
		// 
		// lvLoopSets
		// 
		this.lvLoopSets.Columns.AddRange( new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2,
            this.columnHeader3} );
		this.lvLoopSets.FullRowSelect = true;
		this.lvLoopSets.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.lvLoopSets.HideSelection = false;
		this.lvLoopSets.Location = new System.Drawing.Point( 10, 83 );
		this.lvLoopSets.Name = "lvLoopSets";
		this.lvLoopSets.Size = new System.Drawing.Size( 647, 176 );
		this.lvLoopSets.TabIndex = 3;
		this.lvLoopSets.UseCompatibleStateImageBehavior = false;
		this.lvLoopSets.View = System.Windows.Forms.View.Details;
		this.lvLoopSets.SelectedIndexChanged += new System.EventHandler( this.lvLoopSets_SelectedIndexChanged );
		this.lvLoopSets.KeyDown += new System.Windows.Forms.KeyEventHandler( this.lvLoopSets_KeyDown );
		// 
		// columnHeader1
		// 
		this.columnHeader1.Text = "Label";
		this.columnHeader1.Width = 150;
		// 
		// columnHeader2
		// 
		this.columnHeader2.Text = "Logic";
		this.columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.columnHeader2.Width = 300;
		// 
		// columnHeader3
		// 
		this.columnHeader3.Text = "Comment";
		this.columnHeader3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.columnHeader3.Width = 193;
		// 
		// cmdCopyLoopColumn
		// 
		this.cmdCopyLoopColumn.FlatAppearance.BorderSize = 0;
		this.cmdCopyLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cmdCopyLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_copy_16;
		this.cmdCopyLoopColumn.Location = new System.Drawing.Point( 597, 58 );
		this.cmdCopyLoopColumn.Name = "cmdCopyLoopColumn";
		this.cmdCopyLoopColumn.Size = new System.Drawing.Size( 24, 24 );
		this.cmdCopyLoopColumn.TabIndex = 8;
		this.cmdCopyLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
		this.cmdCopyLoopColumn.UseVisualStyleBackColor = true;
		this.cmdCopyLoopColumn.Click += new System.EventHandler( this.cmdCopyLoopColumn_Click );
		// 
		// cmdCutLoopColumn
		// 
		this.cmdCutLoopColumn.FlatAppearance.BorderSize = 0;
		this.cmdCutLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cmdCutLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_cut_16;
		this.cmdCutLoopColumn.Location = new System.Drawing.Point( 567, 58 );
		this.cmdCutLoopColumn.Name = "cmdCutLoopColumn";
		this.cmdCutLoopColumn.Size = new System.Drawing.Size( 24, 24 );
		this.cmdCutLoopColumn.TabIndex = 7;
		this.cmdCutLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
		this.cmdCutLoopColumn.UseVisualStyleBackColor = true;
		this.cmdCutLoopColumn.Click += new System.EventHandler( this.cmdCutLoopColumn_Click );
		// 
		// cmdPasteLoopColumn
		// 
		this.cmdPasteLoopColumn.FlatAppearance.BorderSize = 0;
		this.cmdPasteLoopColumn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.cmdPasteLoopColumn.Image = global::LighthouseStudio.Core.Properties.Resources.clipboard_paste_16;
		this.cmdPasteLoopColumn.Location = new System.Drawing.Point( 627, 58 );
		this.cmdPasteLoopColumn.Name = "cmdPasteLoopColumn";
		this.cmdPasteLoopColumn.Size = new System.Drawing.Size( 24, 24 );
		this.cmdPasteLoopColumn.TabIndex = 9;
		this.cmdPasteLoopColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
		this.cmdPasteLoopColumn.UseVisualStyleBackColor = true;
		this.cmdPasteLoopColumn.Click += new System.EventHandler( this.cmdPasteLoopColumn_Click );
		// 
		// cmdMoveLoopDown
		// 
		this.cmdMoveLoopDown.BackColor = System.Drawing.SystemColors.Control;
		this.cmdMoveLoopDown.Cursor = System.Windows.Forms.Cursors.Default;
		this.cmdMoveLoopDown.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.cmdMoveLoopDown.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdMoveLoopDown.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_down_24;
		this.cmdMoveLoopDown.Location = new System.Drawing.Point( 663, 123 );
		this.cmdMoveLoopDown.Name = "cmdMoveLoopDown";
		this.cmdMoveLoopDown.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.cmdMoveLoopDown.Size = new System.Drawing.Size( 33, 33 );
		this.cmdMoveLoopDown.TabIndex = 11;
		this.cmdMoveLoopDown.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		this.cmdMoveLoopDown.UseVisualStyleBackColor = true;
		this.cmdMoveLoopDown.Click += new System.EventHandler( this.cmdMoveLoopDown_Click );
		// 
		// cmdMoveLoopUp
		// 
		this.cmdMoveLoopUp.BackColor = System.Drawing.SystemColors.Control;
		this.cmdMoveLoopUp.Cursor = System.Windows.Forms.Cursors.Default;
		this.cmdMoveLoopUp.Font = new System.Drawing.Font( "Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 0 ) ) );
		this.cmdMoveLoopUp.ForeColor = System.Drawing.SystemColors.ControlText;
        this.cmdMoveLoopUp.Image = global::LighthouseStudio.Core.Properties.Resources.symbol_arrow_up_24;
		this.cmdMoveLoopUp.Location = new System.Drawing.Point( 663, 83 );
		this.cmdMoveLoopUp.Name = "cmdMoveLoopUp";
		this.cmdMoveLoopUp.RightToLeft = System.Windows.Forms.RightToLeft.No;
		this.cmdMoveLoopUp.Size = new System.Drawing.Size( 33, 33 );
		this.cmdMoveLoopUp.TabIndex = 10;
		this.cmdMoveLoopUp.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
		this.cmdMoveLoopUp.UseVisualStyleBackColor = true;
		this.cmdMoveLoopUp.Click += new System.EventHandler( this.cmdMoveLoopUp_Click );
		// 
		// chkGroupedColumns
		// 
		this.chkGroupedColumns.AutoSize = true;
		this.chkGroupedColumns.Location = new System.Drawing.Point( 12, 58 );
		this.chkGroupedColumns.Name = "chkGroupedColumns";
		this.chkGroupedColumns.Size = new System.Drawing.Size( 529, 17 );
		this.chkGroupedColumns.TabIndex = 2;
		this.chkGroupedColumns.Text = "Export loop file format as one line per loop list item per respondent, group vari" +
    "ables by logic into column sets";
		this.chkGroupedColumns.UseVisualStyleBackColor = true;
		this.chkGroupedColumns.Visible = false;
		this.chkGroupedColumns.CheckedChanged += new System.EventHandler( this.chkGroupedColumns_CheckedChanged );
		// 
		// chkOnePerLoop
		// 
		this.chkOnePerLoop.AutoSize = true;
		this.chkOnePerLoop.Location = new System.Drawing.Point( 12, 35 );
		this.chkOnePerLoop.Name = "chkOnePerLoop";
		this.chkOnePerLoop.Size = new System.Drawing.Size( 452, 17 );
		this.chkOnePerLoop.TabIndex = 1;
		this.chkOnePerLoop.Text = "Export loop file format as one line per loop list item per respondent, one column" +
    " per variable";
		this.chkOnePerLoop.UseVisualStyleBackColor = true;
		// 
		// chkOneLine
		// 
		this.chkOneLine.AutoSize = true;
		this.chkOneLine.Location = new System.Drawing.Point( 12, 12 );
		this.chkOneLine.Name = "chkOneLine";
		this.chkOneLine.Size = new System.Drawing.Size( 407, 17 );
		this.chkOneLine.TabIndex = 0;
		this.chkOneLine.Text = "Export loop file format as one line per respondent record, one column per variable" +
    "";
		this.chkOneLine.UseVisualStyleBackColor = true;
		// 
		// LoopExportFilesForm
		// 
		this.AcceptButton = this.cmdOK;
		this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
		this.AutoScaleMode = AutoScaleMode.Inherit;
		this.CancelButton = this.cmdCancel;
		this.ClientSize = new System.Drawing.Size( 703, 446 );
		this.ControlBox = false;
		this.Controls.Add( this.fraColumnSetSettings );
		this.Controls.Add( this.cmdDeleteLoopSet );
		this.Controls.Add( this.cmdAddLoopSet );
		this.Controls.Add( this.lvLoopSets );
		this.Controls.Add( this.cmdCopyLoopColumn );
		this.Controls.Add( this.cmdCutLoopColumn );
		this.Controls.Add( this.cmdPasteLoopColumn );
		this.Controls.Add( this.cmdMoveLoopDown );
		this.Controls.Add( this.cmdMoveLoopUp );
		this.Controls.Add( this.chkGroupedColumns );
		this.Controls.Add( this.chkOnePerLoop );
		this.Controls.Add( this.chkOneLine );
		this.Controls.Add( this.cmdCancel );
		this.Controls.Add( this.cmdOK );
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.Name = "LoopExportFilesForm";
		this.ShowIcon = false;
		this.ShowInTaskbar = false;
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		this.Text = "Loop Export File Formats";
		this.Load += new System.EventHandler( this.LoopExportFilesForm_Load );
		this.fraColumnSetSettings.ResumeLayout( false );
		this.fraColumnSetSettings.PerformLayout();
		this.ResumeLayout( false );
		this.PerformLayout();

	}
}
