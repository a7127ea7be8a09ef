/*
 * A WinForms panel with six drop-down lists in three groups lets the user choose how partially
 * missing levels and entirely missing attributes are coded in a counts report. The constructor
 * fills each list with a fixed set of choices and then selects the items that match the settings
 * passed in. Save reads the selected indices back into a settings object. GetStatus compares that
 * result with a default settings object kept by the control, and Reset reapplies those defaults to
 * the lists. Save and MissingDataCodesToUI are inverse mappings, so the item order in the lists
 * and the enum cases in both methods must stay aligned.
 */
using System;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    
    public class AcbcConstructedListCodingControl : UserControl
    {
        /// <summary>
        /// Built once with the parameterless constructor and only read afterwards, it is the
        /// baseline that GetStatus compares against and the source of the values Reset shows.
        /// </summary>
        private readonly CAcbcCountsReportSettings m_oDefaultSettings;

        #region Constructor + Functions

        public AcbcConstructedListCodingControl(CAcbcCountsReportSettings oSettings)
        {
            // This must run first, because it creates the combo boxes that the Init helpers and
            // MissingDataCodesToUI use; before it they are null.
            InitializeComponent();
            m_oDefaultSettings = new CAcbcCountsReportSettings();

            // Items must exist before MissingDataCodesToUI sets SelectedIndex, since setting index
            // 1 on an empty list throws ArgumentOutOfRangeException. The BYO and tournament lists
            // get two items each, and the must-have lists get three.
            InitMissingsZeroMissing(cbByoPartiallyMissingLevs);
            InitMissingsZeroMissing(cbByoEntirelyMissingAtts);
            InitMissingsMhUnacc(cbMhUnaccPartiallyMissingLevs);
            InitMissingsMhUnacc(cbMhUnaccEntirelyMissingAtts);
            InitMissingsZeroMissing(cbTournamentPartiallyMissingLevs);
            InitMissingsZeroMissing(cbTournamentEntirelyMissingAtts);
            MissingDataCodesToUI(oSettings);
        }

        public string GetStatus()
        {
            // Called with no argument, Save builds a fresh object from the current selections. A
            // list with no selection (index -1) leaves that property at whatever the new object
            // starts with, so it compares equal to the default.
            CAcbcCountsReportSettings oSaved = Save();

            //if any setting doesnt match the default settings,
            //then we consider this a custom setting.
            if (oSaved.ByoPartiallyMissingLevs != m_oDefaultSettings.ByoPartiallyMissingLevs ||
                oSaved.ByoEntirelyMissingAtts != m_oDefaultSettings.ByoEntirelyMissingAtts ||
                oSaved.MhUnaccPartiallyMissingLevs != m_oDefaultSettings.MhUnaccPartiallyMissingLevs ||
                oSaved.MhUnaccEntirelyMissingAtts != m_oDefaultSettings.MhUnaccEntirelyMissingAtts ||
                oSaved.TournamentPartiallyMissingLevs != m_oDefaultSettings.TournamentPartiallyMissingLevs ||
                oSaved.TournamentEntirelyMissingAtts != m_oDefaultSettings.TournamentEntirelyMissingAtts)
            {
                return "Modified";
            }
            return "Default";
        }
        /// <summary>
        /// This only changes the visible selections; a caller needs to call Save afterwards to get
        /// the default values as an object.
        /// </summary>
        public void Reset()
        {
            MissingDataCodesToUI(m_oDefaultSettings);
        }

        /// <summary>
        /// When an object is passed in, it is filled in place and returned. An index outside the
        /// handled cases, such as -1 with nothing selected, leaves that property as it was, so a
        /// passed-in object keeps its earlier value for that field.
        /// </summary>
        public CAcbcCountsReportSettings Save(CAcbcCountsReportSettings oRs = null)
        {
            if (oRs == null)
            {
                oRs = new CAcbcCountsReportSettings();
            }
            // Index 0 maps to ZERO and index 1 to MISSING, matching the "0" and "Missing" items
            // added by InitMissingsZeroMissing.
            switch (cbByoPartiallyMissingLevs.SelectedIndex)
            {
                case 0:
                    oRs.ByoPartiallyMissingLevs = EAcbcReportMissingCode.Enum.ZERO;
                    break;
                case 1:
                    oRs.ByoPartiallyMissingLevs = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            switch (cbByoEntirelyMissingAtts.SelectedIndex)
            {
                case 0:
                    oRs.ByoEntirelyMissingAtts = EAcbcReportMissingCode.Enum.ZERO;
                    break;
                case 1:
                    oRs.ByoEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            // This is a three-way mapping: 0 is UNACCEPTABLE, 1 is ACCEPTABLE and 2 is MISSING,
            // which matches the "Not Known (Missing)" item. For example, picking "Acceptable"
            // gives index 1, and that stores ACCEPTABLE.
            switch (cbMhUnaccPartiallyMissingLevs.SelectedIndex)
            {
                case 0:
                    oRs.MhUnaccPartiallyMissingLevs = EAcbcReportMissingCode.Enum.UNACCEPTABLE;
                    break;
                case 1:
                    oRs.MhUnaccPartiallyMissingLevs = EAcbcReportMissingCode.Enum.ACCEPTABLE;
                    break;
                case 2:
                    oRs.MhUnaccPartiallyMissingLevs = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            switch (cbMhUnaccEntirelyMissingAtts.SelectedIndex)
            {
                case 0:
                    oRs.MhUnaccEntirelyMissingAtts = EAcbcReportMissingCode.Enum.UNACCEPTABLE;
                    break;
                case 1:
                    oRs.MhUnaccEntirelyMissingAtts = EAcbcReportMissingCode.Enum.ACCEPTABLE;
                    break;
                case 2:
                    oRs.MhUnaccEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            switch (cbTournamentPartiallyMissingLevs.SelectedIndex)
            {
                case 0:
                    oRs.TournamentPartiallyMissingLevs = EAcbcReportMissingCode.Enum.ZERO;
                    break;
                case 1:
                    oRs.TournamentPartiallyMissingLevs = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            switch (cbTournamentEntirelyMissingAtts.SelectedIndex)
            {
                case 0:
                    oRs.TournamentEntirelyMissingAtts = EAcbcReportMissingCode.Enum.ZERO;
                    break;
                case 1:
                    oRs.TournamentEntirelyMissingAtts = EAcbcReportMissingCode.Enum.MISSING;
                    break;
            }
            return oRs;
        }

        /// <summary>
        /// The order of these items defines the index mapping. Reordering them would require
        /// changing the matching switches in both Save and MissingDataCodesToUI.
        /// </summary>
        private void InitMissingsZeroMissing(ComboBox cbMissing)
        {
            cbMissing.Items.Add("0");
            cbMissing.Items.Add("Missing");
        }

        private void InitMissingsMhUnacc(ComboBox cbMhUnacc)
        {
            cbMhUnacc.Items.Add("Unacceptable");
            cbMhUnacc.Items.Add("Acceptable");
            cbMhUnacc.Items.Add("Not Known (Missing)");
        }


        /// <summary>
        /// A setting whose value is not covered by its switch, for example UNACCEPTABLE on a BYO
        /// field, leaves that list's selection unchanged. When called from the constructor, that
        /// means the list stays with no selection.
        /// </summary>
        private void MissingDataCodesToUI(CAcbcCountsReportSettings oSettings)
        {
            switch (oSettings.ByoPartiallyMissingLevs)
            {
                case EAcbcReportMissingCode.Enum.ZERO:
                    cbByoPartiallyMissingLevs.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbByoPartiallyMissingLevs.SelectedIndex = 1;
                    break;
            }
            switch (oSettings.ByoEntirelyMissingAtts)
            {
                case EAcbcReportMissingCode.Enum.ZERO:
                    cbByoEntirelyMissingAtts.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbByoEntirelyMissingAtts.SelectedIndex = 1;
                    break;
            }
            // Must-have fields accept three codes. ACCEPTABLE selects index 1, the "Acceptable"
            // item, so a following Save reads it back as ACCEPTABLE.
            switch (oSettings.MhUnaccPartiallyMissingLevs)
            {
                case EAcbcReportMissingCode.Enum.UNACCEPTABLE:
                    cbMhUnaccPartiallyMissingLevs.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.ACCEPTABLE:
                    cbMhUnaccPartiallyMissingLevs.SelectedIndex = 1;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbMhUnaccPartiallyMissingLevs.SelectedIndex = 2;
                    break;
            }
            switch (oSettings.MhUnaccEntirelyMissingAtts)
            {
                case EAcbcReportMissingCode.Enum.UNACCEPTABLE:
                    cbMhUnaccEntirelyMissingAtts.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.ACCEPTABLE:
                    cbMhUnaccEntirelyMissingAtts.SelectedIndex = 1;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbMhUnaccEntirelyMissingAtts.SelectedIndex = 2;
                    break;
            }
            switch (oSettings.TournamentPartiallyMissingLevs)
            {
                case EAcbcReportMissingCode.Enum.ZERO:
                    cbTournamentPartiallyMissingLevs.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbTournamentPartiallyMissingLevs.SelectedIndex = 1;
                    break;
            }
            switch (oSettings.TournamentEntirelyMissingAtts)
            {
                case EAcbcReportMissingCode.Enum.ZERO:
                    cbTournamentEntirelyMissingAtts.SelectedIndex = 0;
                    break;
                case EAcbcReportMissingCode.Enum.MISSING:
                    cbTournamentEntirelyMissingAtts.SelectedIndex = 1;
                    break;
            }
        }
        #endregion

        #region Dispose

        /// <summary>
        /// The designer container is disposed only on an explicit dispose (disposing true) and only
        /// when it is non-null; base disposal runs in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The lists use the DropDownList style, so the user can only pick existing items. Once a
        /// choice is made, SelectedIndex therefore stays within the ranges that Save handles.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupTournament = new System.Windows.Forms.GroupBox();
            this.cbTournamentEntirelyMissingAtts = new System.Windows.Forms.ComboBox();
            this.cbTournamentPartiallyMissingLevs = new System.Windows.Forms.ComboBox();
            this.lblTournamentPartiallyMissingLevs = new System.Windows.Forms.Label();
            this.lblTournamentEntirelyMissingAtts = new System.Windows.Forms.Label();
            this.groupMustHave = new System.Windows.Forms.GroupBox();
            this.cbMhUnaccEntirelyMissingAtts = new System.Windows.Forms.ComboBox();
            this.cbMhUnaccPartiallyMissingLevs = new System.Windows.Forms.ComboBox();
            this.lblMhUnaccEntirelyMissingAtts = new System.Windows.Forms.Label();
            this.lblMhUnaccPartiallyMissingLevs = new System.Windows.Forms.Label();
            this.groupBYO = new System.Windows.Forms.GroupBox();
            this.cbByoEntirelyMissingAtts = new System.Windows.Forms.ComboBox();
            this.cbByoPartiallyMissingLevs = new System.Windows.Forms.ComboBox();
            this.lblByoPartiallyMissingLevs = new System.Windows.Forms.Label();
            this.lblByoEntirelyMissingAtts = new System.Windows.Forms.Label();
            this.groupTournament.SuspendLayout();
            this.groupMustHave.SuspendLayout();
            this.groupBYO.SuspendLayout();
            this.SuspendLayout();
            //
            // groupTournament
            //
            this.groupTournament.Controls.Add(this.cbTournamentEntirelyMissingAtts);
            this.groupTournament.Controls.Add(this.cbTournamentPartiallyMissingLevs);
            this.groupTournament.Controls.Add(this.lblTournamentPartiallyMissingLevs);
            this.groupTournament.Controls.Add(this.lblTournamentEntirelyMissingAtts);
            this.groupTournament.Location = new System.Drawing.Point(18, 187);
            this.groupTournament.Name = "groupTournament";
            this.groupTournament.Size = new System.Drawing.Size(365, 80);
            this.groupTournament.TabIndex = 5;
            this.groupTournament.TabStop = false;
            this.groupTournament.Text = "Tournament Winners";
            //
            // cbTournamentEntirelyMissingAtts
            //
            this.cbTournamentEntirelyMissingAtts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTournamentEntirelyMissingAtts.FormattingEnabled = true;
            this.cbTournamentEntirelyMissingAtts.Location = new System.Drawing.Point(193, 45);
            this.cbTournamentEntirelyMissingAtts.Name = "cbTournamentEntirelyMissingAtts";
            this.cbTournamentEntirelyMissingAtts.Size = new System.Drawing.Size(159, 21);
            this.cbTournamentEntirelyMissingAtts.TabIndex = 3;
            //
            // cbTournamentPartiallyMissingLevs
            //
            this.cbTournamentPartiallyMissingLevs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTournamentPartiallyMissingLevs.FormattingEnabled = true;
            this.cbTournamentPartiallyMissingLevs.Location = new System.Drawing.Point(193, 19);
            this.cbTournamentPartiallyMissingLevs.Name = "cbTournamentPartiallyMissingLevs";
            this.cbTournamentPartiallyMissingLevs.Size = new System.Drawing.Size(159, 21);
            this.cbTournamentPartiallyMissingLevs.TabIndex = 1;
            //
            // lblTournamentPartiallyMissingLevs
            //
            this.lblTournamentPartiallyMissingLevs.BackColor = System.Drawing.SystemColors.Control;
            this.lblTournamentPartiallyMissingLevs.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTournamentPartiallyMissingLevs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTournamentPartiallyMissingLevs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTournamentPartiallyMissingLevs.Location = new System.Drawing.Point(13, 23);
            this.lblTournamentPartiallyMissingLevs.Name = "lblTournamentPartiallyMissingLevs";
            this.lblTournamentPartiallyMissingLevs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTournamentPartiallyMissingLevs.Size = new System.Drawing.Size(177, 17);
            this.lblTournamentPartiallyMissingLevs.TabIndex = 0;
            this.lblTournamentPartiallyMissingLevs.Text = "Report Partially Missing Levels As";
            this.lblTournamentPartiallyMissingLevs.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblTournamentEntirelyMissingAtts
            //
            this.lblTournamentEntirelyMissingAtts.BackColor = System.Drawing.SystemColors.Control;
            this.lblTournamentEntirelyMissingAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblTournamentEntirelyMissingAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTournamentEntirelyMissingAtts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblTournamentEntirelyMissingAtts.Location = new System.Drawing.Point(6, 49);
            this.lblTournamentEntirelyMissingAtts.Name = "lblTournamentEntirelyMissingAtts";
            this.lblTournamentEntirelyMissingAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTournamentEntirelyMissingAtts.Size = new System.Drawing.Size(184, 17);
            this.lblTournamentEntirelyMissingAtts.TabIndex = 2;
            this.lblTournamentEntirelyMissingAtts.Text = "Report Entirely Missing Attributes As";
            this.lblTournamentEntirelyMissingAtts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // groupMustHave
            //
            this.groupMustHave.Controls.Add(this.cbMhUnaccEntirelyMissingAtts);
            this.groupMustHave.Controls.Add(this.cbMhUnaccPartiallyMissingLevs);
            this.groupMustHave.Controls.Add(this.lblMhUnaccEntirelyMissingAtts);
            this.groupMustHave.Controls.Add(this.lblMhUnaccPartiallyMissingLevs);
            this.groupMustHave.Location = new System.Drawing.Point(18, 101);
            this.groupMustHave.Name = "groupMustHave";
            this.groupMustHave.Size = new System.Drawing.Size(365, 80);
            this.groupMustHave.TabIndex = 4;
            this.groupMustHave.TabStop = false;
            this.groupMustHave.Text = "Must Haves and Unacceptables";
            //
            // cbMhUnaccEntirelyMissingAtts
            //
            this.cbMhUnaccEntirelyMissingAtts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMhUnaccEntirelyMissingAtts.FormattingEnabled = true;
            this.cbMhUnaccEntirelyMissingAtts.Location = new System.Drawing.Point(193, 45);
            this.cbMhUnaccEntirelyMissingAtts.Name = "cbMhUnaccEntirelyMissingAtts";
            this.cbMhUnaccEntirelyMissingAtts.Size = new System.Drawing.Size(159, 21);
            this.cbMhUnaccEntirelyMissingAtts.TabIndex = 3;
            //
            // cbMhUnaccPartiallyMissingLevs
            //
            this.cbMhUnaccPartiallyMissingLevs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbMhUnaccPartiallyMissingLevs.FormattingEnabled = true;
            this.cbMhUnaccPartiallyMissingLevs.Location = new System.Drawing.Point(193, 19);
            this.cbMhUnaccPartiallyMissingLevs.Name = "cbMhUnaccPartiallyMissingLevs";
            this.cbMhUnaccPartiallyMissingLevs.Size = new System.Drawing.Size(159, 21);
            this.cbMhUnaccPartiallyMissingLevs.TabIndex = 1;
            //
            // lblMhUnaccEntirelyMissingAtts
            //
            this.lblMhUnaccEntirelyMissingAtts.BackColor = System.Drawing.SystemColors.Control;
            this.lblMhUnaccEntirelyMissingAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMhUnaccEntirelyMissingAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMhUnaccEntirelyMissingAtts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMhUnaccEntirelyMissingAtts.Location = new System.Drawing.Point(13, 49);
            this.lblMhUnaccEntirelyMissingAtts.Name = "lblMhUnaccEntirelyMissingAtts";
            this.lblMhUnaccEntirelyMissingAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMhUnaccEntirelyMissingAtts.Size = new System.Drawing.Size(177, 17);
            this.lblMhUnaccEntirelyMissingAtts.TabIndex = 2;
            this.lblMhUnaccEntirelyMissingAtts.Text = "Treat Entirely Missing Attributes As";
            this.lblMhUnaccEntirelyMissingAtts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblMhUnaccPartiallyMissingLevs
            //
            this.lblMhUnaccPartiallyMissingLevs.BackColor = System.Drawing.SystemColors.Control;
            this.lblMhUnaccPartiallyMissingLevs.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblMhUnaccPartiallyMissingLevs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMhUnaccPartiallyMissingLevs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblMhUnaccPartiallyMissingLevs.Location = new System.Drawing.Point(13, 23);
            this.lblMhUnaccPartiallyMissingLevs.Name = "lblMhUnaccPartiallyMissingLevs";
            this.lblMhUnaccPartiallyMissingLevs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblMhUnaccPartiallyMissingLevs.Size = new System.Drawing.Size(177, 17);
            this.lblMhUnaccPartiallyMissingLevs.TabIndex = 0;
            this.lblMhUnaccPartiallyMissingLevs.Text = "Treat Partially Missing Levels As";
            this.lblMhUnaccPartiallyMissingLevs.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // groupBYO
            //
            this.groupBYO.Controls.Add(this.cbByoEntirelyMissingAtts);
            this.groupBYO.Controls.Add(this.cbByoPartiallyMissingLevs);
            this.groupBYO.Controls.Add(this.lblByoPartiallyMissingLevs);
            this.groupBYO.Controls.Add(this.lblByoEntirelyMissingAtts);
            this.groupBYO.Location = new System.Drawing.Point(18, 15);
            this.groupBYO.Name = "groupBYO";
            this.groupBYO.Size = new System.Drawing.Size(365, 80);
            this.groupBYO.TabIndex = 3;
            this.groupBYO.TabStop = false;
            this.groupBYO.Text = "BYO";
            //
            // cbByoEntirelyMissingAtts
            //
            this.cbByoEntirelyMissingAtts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbByoEntirelyMissingAtts.FormattingEnabled = true;
            this.cbByoEntirelyMissingAtts.Location = new System.Drawing.Point(193, 44);
            this.cbByoEntirelyMissingAtts.Name = "cbByoEntirelyMissingAtts";
            this.cbByoEntirelyMissingAtts.Size = new System.Drawing.Size(159, 21);
            this.cbByoEntirelyMissingAtts.TabIndex = 3;
            //
            // cbByoPartiallyMissingLevs
            //
            this.cbByoPartiallyMissingLevs.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbByoPartiallyMissingLevs.FormattingEnabled = true;
            this.cbByoPartiallyMissingLevs.Location = new System.Drawing.Point(193, 19);
            this.cbByoPartiallyMissingLevs.Name = "cbByoPartiallyMissingLevs";
            this.cbByoPartiallyMissingLevs.Size = new System.Drawing.Size(159, 21);
            this.cbByoPartiallyMissingLevs.TabIndex = 1;
            //
            // lblByoPartiallyMissingLevs
            //
            this.lblByoPartiallyMissingLevs.BackColor = System.Drawing.SystemColors.Control;
            this.lblByoPartiallyMissingLevs.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblByoPartiallyMissingLevs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblByoPartiallyMissingLevs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblByoPartiallyMissingLevs.Location = new System.Drawing.Point(13, 23);
            this.lblByoPartiallyMissingLevs.Name = "lblByoPartiallyMissingLevs";
            this.lblByoPartiallyMissingLevs.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblByoPartiallyMissingLevs.Size = new System.Drawing.Size(177, 17);
            this.lblByoPartiallyMissingLevs.TabIndex = 0;
            this.lblByoPartiallyMissingLevs.Text = "Report Partially Missing Levels As";
            this.lblByoPartiallyMissingLevs.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // lblByoEntirelyMissingAtts
            //
            this.lblByoEntirelyMissingAtts.BackColor = System.Drawing.SystemColors.Control;
            this.lblByoEntirelyMissingAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblByoEntirelyMissingAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblByoEntirelyMissingAtts.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblByoEntirelyMissingAtts.Location = new System.Drawing.Point(13, 49);
            this.lblByoEntirelyMissingAtts.Name = "lblByoEntirelyMissingAtts";
            this.lblByoEntirelyMissingAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblByoEntirelyMissingAtts.Size = new System.Drawing.Size(177, 17);
            this.lblByoEntirelyMissingAtts.TabIndex = 2;
            this.lblByoEntirelyMissingAtts.Text = "Report Entirely Missing Attributes As";
            this.lblByoEntirelyMissingAtts.TextAlign = System.Drawing.ContentAlignment.TopRight;
            //
            // AcbcConstructedListCodingControl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.groupTournament);
            this.Controls.Add(this.groupMustHave);
            this.Controls.Add(this.groupBYO);
            this.Name = "AcbcConstructedListCodingControl";
            this.Size = new System.Drawing.Size(412, 285);
            this.groupTournament.ResumeLayout(false);
            this.groupMustHave.ResumeLayout(false);
            this.groupBYO.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and the null check in
        /// Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBox groupTournament;
        private ComboBox cbTournamentEntirelyMissingAtts;
        private ComboBox cbTournamentPartiallyMissingLevs;
        private Label lblTournamentPartiallyMissingLevs;
        private Label lblTournamentEntirelyMissingAtts;
        private GroupBox groupMustHave;
        private ComboBox cbMhUnaccEntirelyMissingAtts;
        private ComboBox cbMhUnaccPartiallyMissingLevs;
        private Label lblMhUnaccEntirelyMissingAtts;
        private Label lblMhUnaccPartiallyMissingLevs;
        private GroupBox groupBYO;
        private ComboBox cbByoEntirelyMissingAtts;
        private ComboBox cbByoPartiallyMissingLevs;
        private Label lblByoPartiallyMissingLevs;
        private Label lblByoEntirelyMissingAtts;


    }
}
