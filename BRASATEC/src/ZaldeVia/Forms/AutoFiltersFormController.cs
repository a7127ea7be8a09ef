/*
 * Builds filter definitions from variables, either as a previewed list of checked rows or directly
 * for several variables at once. On first activation a delegate runs on a worker thread and fills
 * the list box with two kinds of item: integer or numeric variables that have value labels, and
 * merged long variables with no null respondent values. Selecting one item fills the spread sheet
 * with one row per value label or per distinct merged value; selecting several hides the sheet. On
 * OK, m_iCurAutomaticFiltersSelIdx picks the path: either the checked sheet rows are validated and
 * then added, or filters are generated straight from every selected item. Created filters go into
 * FilterManager.Filters, and their names are registered with the shared name manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using FarPoint.Win;
using BRASATEC.ZaldeVia.Classes;
using static BRASATEC.ZaldeVia.Classes.ExportSymbol;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.Extensions.Core;
using static BRASATEC.ZaldeVia.Classes.GlobalVariablesSingleton;

namespace BRASATEC.ZaldeVia.Forms
{
    public partial class AutoFiltersForm : Form
    {
        
        #region constants
        
        /// <summary>
        /// Spread sheet column indexes, matching the designer's Create, Name, Logic and Comment
        /// columns. cmdOK_Click reads columns 1 to 3 by literal number, so those reads must change
        /// together with these values.
        /// </summary>
        const int m_iAutomaticCreateColumn = 0, m_iAutomaticNameColumn = 1, m_iAutomaticLogicColumn = 2, m_iAutomaticCommentColumn = 3;
        const string m_strAutomaticCreateWidthKey = "AutoCreate";
        const string m_strAutomaticNameWidthKey = "AutoName";
        const string m_strAutomaticLogicWidthKey = "AutoLogic";
        const string m_strAutomaticCommentWidthKey = "AutoComment";
        
        #endregion
        
        #region fields

        /// <summary>
        /// Data source of the list box. LoadAutomaticTab fills it with change events suppressed,
        /// and LoadAutomaticTabFinished resets the bindings.
        /// </summary>
        readonly BindingList< DataInfo > m_oAutomaticBindingList = new BindingList< DataInfo >();
        /// <summary>
        /// Activated fires on every activation, so these two flags make the background load start
        /// only once and not again while it is running.
        /// </summary>
        bool m_bHasNotLoaded = true;
        bool m_bLoading;
        #endregion
        
        #region properties
        
        /// <summary>
        /// Collects every filter created when OK is pressed.
        /// </summary>
        internal FilterManager FilterManager { get; }

        /// <summary>
        /// Must be set before the form is first activated, because LoadAutomaticTab iterates it and
        /// reads its Count for the progress bar.
        /// </summary>
        internal Dictionary< string, DataInfo > DataInfo { get; set; }

        /// <summary>
        /// Also needed before activation: it supplies the merged variable names and the respondent
        /// values.
        /// </summary>
        internal RespondentsDataTable Database { get; set; }

        /// <summary>
        /// Holds the list index when exactly one item is selected; -1 means none or several.
        /// cmdOK_Click uses it to choose between the sheet path and the direct-generation path.
        /// </summary>
        private int m_iCurAutomaticFiltersSelIdx = -1;

        #endregion
        
        public AutoFiltersForm()
        {
            InitializeComponent();
            lbAutomaticCreateFrom.DataSource = m_oAutomaticBindingList;
            lbAutomaticCreateFrom.ValueMember = "Name";
            FilterManager = new FilterManager(GlobalVariablesSingleton.EventManager);
            // Locks Name, Logic and Comment, so the Create check box is the only cell the user
            // changes.
            fpAutomaticFilters.ActiveSheet.Columns[1].Locked = true;
            fpAutomaticFilters.ActiveSheet.Columns[2].Locked = true;
            fpAutomaticFilters.ActiveSheet.Columns[3].Locked = true;
        }

        #region private methods

        private void cmdOK_Click(object sender, EventArgs e)
        {
            var iCreatedCnt = 0;
            // Single selection: only the rows the user left checked on the previewed sheet are
            // created.
            if (m_iCurAutomaticFiltersSelIdx != -1)
            {
                var rowsToCreate = new List< int >( fpAutomaticFilters_Sheet.RowCount );
                for (var i = 0; i < fpAutomaticFilters_Sheet.RowCount; i++)
                {
                    if ((bool) fpAutomaticFilters_Sheet.Cells[i, m_iAutomaticCreateColumn].Value)
                    {
                        rowsToCreate.Add( i );
                    }
                }
                
                if (rowsToCreate.Count == 0)
                {
                    MessageBox.Show( "Please check one or more filters to create.",
                        "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                    lbAutomaticCreateFrom.Focus();
                    return;
                }
                // Validation runs against a clone. Each accepted name is added to the clone, so
                // later rows are checked against names from earlier rows, while the real manager
                // stays unchanged unless every row passes.
                var oRealNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener( "NameManager" );
                var oNameManager = oRealNameManager.Clone();
                // First validate the whole list
                foreach (var iRow in rowsToCreate)
                {
                    var strName = fpAutomaticFilters_Sheet.GetCellValue( iRow, 1, true );
                    var strCompleteError = "";
                    if ( !oNameManager.AddNameIfVerified( strName, ENameType.Enum.FILTER, ref strCompleteError ) )
                    {
                        // Reports a 1-based row number, then focuses the offending Name cell.
                        MessageBox.Show( $"Please enter a valid name for the filter on row {iRow + 1}.  " + strCompleteError,
                            "Lighthouse Studio", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
                        fpAutomaticFilters.Focus();
                        fpAutomaticFilters_Sheet.SetActiveCell( iRow, 1 );
                        return;
                    }
                    
                }
                // This pass runs only after every checked row has validated. It re-registers each
                // name on the real manager, and the result is ignored because the clone already
                // accepted the name.
                foreach (var iRow in rowsToCreate)
                {
                    var strName = fpAutomaticFilters_Sheet.GetCellValue( iRow, 1, true );
                    var strLogic = fpAutomaticFilters_Sheet.GetCellValue( iRow, 2, true );
                    var strComment = fpAutomaticFilters_Sheet.GetCellValue( iRow, 3, true );
                    var oFilter = new Filter( strName, strLogic, strComment );
                    FilterManager.Filters.Add( oFilter );
                    var strCompleteError = "";
                    oRealNameManager.AddNameIfVerified( strName, ENameType.Enum.FILTER, ref strCompleteError );
                    iCreatedCnt++;
                }
            }
            else
            {
                // Several items (or none) selected: filters are built without a preview and
                // without validation, using the real name manager. With nothing selected, no
                // filter is made but the dialog still returns OK.
                var oNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener( "NameManager" );
                foreach (DataInfo oDI in lbAutomaticCreateFrom.SelectedItems)
                {
                    IList<ValueLabel> oValueLabels = oDI.Owner.GetValueLabels( GlobalVariablesSingleton.Study, oDI.Name );
                    if (oValueLabels != null)
                    {
                        fpAutomaticFilters_Sheet.RowCount += oValueLabels.Count;
                        foreach (var oValueLabel in oValueLabels)
                        {
                            var strLabel = oValueLabel.Label;
                            var strErrorMessage = "";
                            var strFilterName = "";
                            // Derives a filter name from the label and returns it through
                            // strFilterName; the error text is not used.
                            oNameManager.AddMangle( strLabel, ENameType.Enum.FILTER, ref strErrorMessage, ref strFilterName );
                            // For example, variable Q1 with value 2 labelled "Male" gives logic
                            // "Q1 = 2" and comment "Male" with line breaks removed.
                            var oFilter = new Filter( strFilterName, oDI.Name + " = " + oValueLabel.Value, StringHelpers.RemoveLineBreaks( strLabel ) );
                            FilterManager.Filters.Add( oFilter );
                            iCreatedCnt++;
                        }
                    }
                    else
                    {
                        // Falls back to merged values. The running count is passed through, so its
                        // rows follow those written for earlier items.
                        iCreatedCnt = AddRowsFromMerged( iCreatedCnt, oNameManager, oDI, false, true );
                    }
                }
            }
            
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// For a merged variable, writes one checked row per distinct value and, when bAddFilter is
        /// set, also creates the matching filter. iCreatedCnt is both the next row index and the
        /// returned running count. bInitZero restarts at row 0 and sizes the sheet to exactly the
        /// value count; otherwise rows are appended. A name that is not merged returns the count
        /// unchanged and leaves the sheet alone. Example: Q1 with values 1, 2, 3 and bInitZero true
        /// gives three rows, "Q1 = 1" to "Q1 = 3", and returns 3.
        /// </summary>
        private int AddRowsFromMerged( int iCreatedCnt, NameManager oNameManager, DataInfo oDI, bool bInitZero, bool bAddFilter )
        {
            // Check if the variable is merged
            if (Database.MergedVariableNames.Contains( oDI.Name ))
            {
                // The query is lazy, so Count() and the foreach each run it again over all
                // respondents.
                var iMergedVariableValues = GetDistinctValuesForMergedVariable( Database, oDI.Name );
                if (bInitZero)
                {
                    iCreatedCnt = 0;
                    fpAutomaticFilters_Sheet.RowCount = iMergedVariableValues.Count();
                }
                else
                {
                    fpAutomaticFilters_Sheet.RowCount += iMergedVariableValues.Count();
                }

                foreach (var iMergedValue in iMergedVariableValues)
                {
                    // Generate number like Q1[1].
                    var strValue = iMergedValue.ToString();
                    var strDisplayName = oDI.Name + strValue;
                    string strErrorMessage = "", strFilterName = "";
                    oNameManager.AddMangle( strDisplayName, ENameType.Enum.FILTER, ref strErrorMessage, ref strFilterName );
                    fpAutomaticFilters_Sheet.Cells[iCreatedCnt, m_iAutomaticCreateColumn].Value = true;
                    fpAutomaticFilters_Sheet.Cells[iCreatedCnt, m_iAutomaticNameColumn].Text = strFilterName;
                    fpAutomaticFilters_Sheet.Cells[iCreatedCnt, m_iAutomaticLogicColumn].Text = oDI.Name + " = " + strValue;
                    // The sheet comment stays empty, while a filter created below gets the display
                    // name, such as "Q12", as its comment.
                    fpAutomaticFilters_Sheet.Cells[iCreatedCnt, m_iAutomaticCommentColumn].Text = "";
                    if ( bAddFilter )
                    {
                        var oFilter = new Filter( strFilterName, oDI.Name + " = " + strValue, StringHelpers.RemoveLineBreaks( strDisplayName ) );
                        FilterManager.Filters.Add( oFilter );
                    }

                    iCreatedCnt++;
                }
            }

            return iCreatedCnt;
        }

        private static IEnumerable< long > GetDistinctValuesForMergedVariable( RespondentsDataTable oDatabase, string mergedname )
        {
            // Reads each respondent's value as Int64 and returns the distinct values in ascending
            // order; for example, 3, 1, 3, 2 gives 1, 2, 3.
            return oDatabase.Respondents.Select( r => r.GetInt64( mergedname ) ).Distinct().OrderBy( l => l );
        }

        /// <summary>
        /// Loads and shows/hides all the information for a selected browsable input.
        /// </summary>
        private void LoadSelectedAutomaticUI()
        {
            var oSelectedItems = lbAutomaticCreateFrom.SelectedItems;
            // Only a single selection gets a preview.
            if ( oSelectedItems.Count == 1 )
            {
                var oRealNameManager = (NameManager)GlobalVariablesSingleton.EventManager.GetListener( "NameManager" );
                // Preview names are mangled against a copy, so browsing items reserves nothing in
                // the real manager.
                var oNameManager = oRealNameManager.Clone();

                EnableAutomaticFilterSelection( true );

                // Get the selected item that's also mergable
                var oDI = oSelectedItems[0] as DataInfo;

                // For other data types the sheet keeps whatever rows it had, and the type label is
                // not updated.
                if ( oDI.DataType == LegacyDataType.Integer || oDI.DataType == LegacyDataType.Numeric )
                {
                    // First see if this item has value labels, a Q actually needs to have it
                    var oValueLabels = oDI.Owner.GetValueLabels( GlobalVariablesSingleton.Study, oDI.Name );
                    if ( oValueLabels != null )
                    {
                        fpAutomaticFilters_Sheet.Rows.Clear();
                        fpAutomaticFilters_Sheet.RowCount = oValueLabels.Count;
                        for ( var i = 0; i < oValueLabels.Count; i++ )
                        {
                            var strLabel = oValueLabels[ i ].Label;
                            var strErrorMessage = "";
                            var strFilterName = "";
                            oNameManager.AddMangle( strLabel, ENameType.Enum.FILTER, ref strErrorMessage, ref strFilterName );
                            fpAutomaticFilters_Sheet.Cells[i, m_iAutomaticCreateColumn].Value = true;
                            fpAutomaticFilters_Sheet.Cells[i, m_iAutomaticNameColumn].Text = strFilterName;
                            fpAutomaticFilters_Sheet.Cells[i, m_iAutomaticLogicColumn].Text = oDI.Name + " = " + oValueLabels[ i ].Value;
                            fpAutomaticFilters_Sheet.Cells[i, m_iAutomaticCommentColumn].Text = StringHelpers.RemoveLineBreaks( strLabel );
                        }
                    }
                    else
                    {
                        // Preview only: the sheet is reset to row 0 and no filter is created.
                        AddRowsFromMerged( 0, oNameManager, oDI, true, false );
                    }

                    lblAutomaticSelectedType.Text = "Selected type: " + oDI.Owner.Category.ToDescription();
                }
            }
            else
            {
                EnableAutomaticFilterSelection( false );
                lblAutomaticSelectedType.Text = "";
            }
        }

        /// <summary>
        /// Hides the list.  Used for when it's a multiselection.
        /// </summary>
        /// <param name="bEnable"></param>
        private void EnableAutomaticFilterSelection( bool bEnable )
        {
            lblAutomaticCreate.Visible = bEnable;
            fpAutomaticFilters.Visible = bEnable;
            // In place of the sheet, a multiselection shows the text explaining that OK creates
            // all filters.
            lblAutomaticCreateFromMultiselect.Visible = !bEnable;
        }

        private void lbAutomaticCreateFrom_SelectedValueChanged(object sender, EventArgs e)
        {
            // Re-selecting the same single item returns early, which keeps the user's check box
            // edits. A multiselection resets the index to -1 and hides the sheet.
            if (lbAutomaticCreateFrom.SelectedIndices.Count == 1)
            {
                if (lbAutomaticCreateFrom.SelectedIndex == m_iCurAutomaticFiltersSelIdx)
                    return;
                
                m_iCurAutomaticFiltersSelIdx = lbAutomaticCreateFrom.SelectedIndex;
            }
            else
            {
                m_iCurAutomaticFiltersSelIdx = -1;
            }
            LoadSelectedAutomaticUI();
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            // The designer also gives this button DialogResult.Cancel.
            this.Close();
        }

        private void AutoFilters_Activated(object sender, EventArgs e)
        {
            if (m_bHasNotLoaded && !m_bLoading)
            {
                m_bLoading = true;
                this.lblAutomaticCreateFrom.Visible = false;
                this.lblAutomaticCreate.Visible = false;
                this.lbAutomaticCreateFrom.Visible = false;
                this.fpAutomaticFilters.Visible = false;
                this.lblAutomaticSelectedType.Visible = false;
                this.lblAutomaticCreateFromMultiselect.Visible = false;
                this.pbAutomatic.Visible = true;
                this.lblAutomaticProgress.Visible = true;
                // The delegate's BeginInvoke runs LoadAutomaticTab on a thread pool thread, and
                // then calls LoadAutomaticTabFinished on that same thread. Meanwhile the controls
                // are hidden and only the progress bar and its label are shown.
                new Func< bool >( LoadAutomaticTab ).BeginInvoke( LoadAutomaticTabFinished, null );
            }

        }
        
        /// <summary>
        /// Runs off the UI thread, so every control update goes through Invoke. List change events
        /// are switched off while items are added, and the original setting is returned so the
        /// finishing callback can restore it.
        /// </summary>
        private bool LoadAutomaticTab()
        {
            m_iCurAutomaticFiltersSelIdx = -1;
            var bOrigRaiseListChangedValue = m_oAutomaticBindingList.RaiseListChangedEvents;
            m_oAutomaticBindingList.RaiseListChangedEvents = false;
            // Merged names are matched case-insensitively.
            var hsMergedVariableNames = new HashSet< string >( Database.MergedVariableNames, StringComparer.OrdinalIgnoreCase);
            // Starts at 1 so the bar reaches 100 on the last item; for example, 4 items give 25,
            // 50, 75 and 100.
            var iNumItems = 1;
            
            Invoke(
                new MethodInvoker(
                    delegate
                    {
                        lblAutomaticProgress.Text = "Loading information";
                    } ) );
            
            foreach (var oItem in DataInfo)
            {
                Invoke(
                    new MethodInvoker(
                        delegate
                        {
                            // The double cast avoids integer division, which would give 0 until
                            // the last item.
                            pbAutomatic.Value = (int) ( (double) iNumItems / DataInfo.Count * 100 );
                            System.Windows.Forms.Application.DoEvents();
                        } ) );

                iNumItems++;
                
                // Items without an owner are skipped, since value labels are fetched through the
                // owner.
                if (oItem.Value.Owner == null)
                    continue;

                if (oItem.Value.DataType == LegacyDataType.Integer || oItem.Value.DataType == LegacyDataType.Numeric)
                {
                    // Items with value labels are added here; the continue skips the merged check
                    // for them.
                    if (oItem.Value.Owner.GetValueLabels( GlobalVariablesSingleton.Study, oItem.Value.Name ) != null)
                    {
                        // first check if it's a question with value labels
                        m_oAutomaticBindingList.Add( oItem.Value );
                        continue;
                    }
                }

                // A merged item is listed only if its column is long and every respondent has a
                // value, because GetDistinctValuesForMergedVariable reads each one as Int64.
                if (hsMergedVariableNames.Contains( oItem.Value.Name ) && oItem.Value.DBInfo.DataType == typeof( long ) && Database.Respondents.All( r => !r.IsNull( oItem.Value.Name ) ) )
                {
                    // then check if it's a merged variable
                    m_oAutomaticBindingList.Add( oItem.Value );
                }
            }

            return bOrigRaiseListChangedValue;
        }

        private void LoadAutomaticTabFinished(IAsyncResult oAr)
        {
            // Recovers the Func through AsyncResult. EndInvoke returns LoadAutomaticTab's result
            // and rethrows any exception it raised.
            var oLoadDelegate = (Func< bool >) ((AsyncResult) oAr).AsyncDelegate;
            var bOrigRaiseListChangedValue = oLoadDelegate.EndInvoke( oAr );

            this.Invoke(new MethodInvoker(
                delegate
                {
                    lblAutomaticCreateFrom.Visible = true;
                    lblAutomaticCreate.Visible = true;
                    lbAutomaticCreateFrom.Visible = true;
                    fpAutomaticFilters.Visible = true;
                    lblAutomaticSelectedType.Visible = true;
                    lblAutomaticCreateFromMultiselect.Visible = true;
                    pbAutomatic.Visible = false;
                    lblAutomaticProgress.Visible = false;
                    // If change events were off to begin with, they stay off and no reset is
                    // raised.
                    if (bOrigRaiseListChangedValue)
                    {
                        m_oAutomaticBindingList.RaiseListChangedEvents = bOrigRaiseListChangedValue;
                        m_oAutomaticBindingList.ResetBindings();
                    }
                    // The flags are cleared last, on the UI thread, so a later Activated sees the
                    // load as finished.
                    m_bHasNotLoaded = false;
                    m_bLoading = false;
                }));
        }
        #endregion
    }
}
