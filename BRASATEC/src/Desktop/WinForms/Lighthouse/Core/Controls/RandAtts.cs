/*
 * A WinForms user control for choosing how attributes are randomized: not at all, all of them, or
 * a range of them. A drop-down list holds the choice, and the RandType property maps its selected
 * index to an ERandType value. The range bounds are kept in FirstRandomAtt and LastRandomAtt and
 * are edited in a modal dlgRandAttRange, opened by a Settings button that is enabled only while
 * the range choice is selected. Initialize must run before Verify or the Settings button is used,
 * because both rely on the dialog service it stores.
 */
using System.Windows.Forms;
using System.ComponentModel;
using BRASATEC.ZaldeVia.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public class RandAtts : UserControl
    {
        /// <summary>
        /// Set only by Initialize and null until then; Verify and Settings_Click both use it.
        /// </summary>
        private IDialogService _dialogService;

        private System.ComponentModel.IContainer components;

        [Browsable(false)]
        public int FirstRandomAtt {get;set;}

        [Browsable(false)]
        public int LastRandomAtt { get; set; }

        /// <summary>
        /// The getter reads indexes 0, 1 and 2 as NONE, ALL and RANGE. Any other index, including
        /// -1 when nothing is selected, reads as UNDEFINED. The setter ignores any value other than
        /// those three and leaves the selection unchanged. Setting SelectedIndex raises
        /// SelectedIndexChanged, which updates the Settings button.
        /// </summary>
        [Browsable(false)]
        public ERandType.Enum RandType
        {
            get 
            {
                var eRandType = ERandType.Enum.UNDEFINED;
                switch(cboRandAtts.SelectedIndex)
                {
                    case 0:
                    {
                        eRandType = ERandType.Enum.NONE;
                        break;
                    }
                    case 1:
                    {
                        eRandType = ERandType.Enum.ALL;
                        break;
                    }
                    case 2:
                    {
                        eRandType = ERandType.Enum.RANGE;
                        break;
                    }
                }

                return eRandType;
            }
            set
            {
                switch(value)
                {
                    case ERandType.Enum.NONE:
                    {
                        cboRandAtts.SelectedIndex = 0;
                        break;
                    }
                    case ERandType.Enum.ALL:
                    {
                        cboRandAtts.SelectedIndex = 1;
                        break;
                    }
                    case ERandType.Enum.RANGE:
                    {
                        cboRandAtts.SelectedIndex = 2;
                        break;
                    }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        public RandAtts()
        {
            InitializeComponent();

            // Prevent from setting properties/adding event handlers in desiger 
            // for time being. Comment this as needed.
            if (DesignMode) return;

            // The items must stay in this order, because RandType maps each value to a fixed
            // index.
            this.cboRandAtts.Items.Add("No Randomization");
            this.cboRandAtts.Items.Add("Randomize all");
            this.cboRandAtts.Items.Add("Randomize a subset");
        }

        /// <summary>
        /// Both bounds start at 0, so Verify rejects the range choice until the Settings dialog has
        /// supplied valid values.
        /// </summary>
        public void Initialize(IDialogService dialogService)
        {
            _dialogService = dialogService;

            this.LastRandomAtt = 0;
            this.FirstRandomAtt = 0;
        }

        /// <summary>
        /// Only the RANGE choice is checked; NONE, ALL and UNDEFINED return true at once. Each
        /// failure moves focus to the control at fault, shows one message and returns false, so at
        /// most one problem is reported per call.
        /// </summary>
        public bool Verify(int lNumAtts)
        {
            if(this.RandType == ERandType.Enum.RANGE)
            {
                if(lNumAtts < 2)
                {
                    this.cboRandAtts.Focus();
                    this._dialogService.Present
                    (
                        "Randomizing a subset of the attributes is not allowed when fewer than two attributes are defined.",
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Information
                    );

                    return false;
                }

                // The validator is reused for both bounds, changing only Description and Text. It
                // requires a whole, non-negative, non-empty number.
                NumericValidator numValidator = new NumericValidator();;
                numValidator.AllowDecimal = false;
                numValidator.AllowEmpty = false;
                numValidator.AllowScript = false;
                numValidator.AllowNegative = false;
                numValidator.Description = "First Randomized Attribute";
                numValidator.Text = this.FirstRandomAtt.ToString();
                // With 5 attributes, the first bound is checked against 1 and 4, leaving room for
                // at least one later attribute.
                if(!numValidator.VerifyBetween(1, (lNumAtts - 1)))
                {
                    this.cmdSettings.Focus();
                    this._dialogService.Present
                    (
                        numValidator.LastError,
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Information
                    );

                    return false;
                }

                numValidator.Description = "Last Randomized Attribute";
                numValidator.Text = this.LastRandomAtt.ToString();
                // The lower limit follows the first bound: with 5 attributes and FirstRandomAtt =
                // 2, the last bound is checked against 3 and 5, so a range covers at least two
                // attributes.
                if(!numValidator.VerifyBetween(FirstRandomAtt + 1, lNumAtts))
                {
                    this.cmdSettings.Focus();
                    this._dialogService.Present
                    (
                        numValidator.LastError,
                        "Lighthouse Studio",
                        UserInteractionOption.OK,
                        UserInteractionIcon.Information
                    );

                    return false;
                }
            }
            return true;
        }

        #region Non-Generated Event Handlers

        private void RandAtts_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The range bounds only matter for index 2 (RANGE), so Settings is disabled for every
            // other choice.
            this.cmdSettings.Enabled = cboRandAtts.SelectedIndex == 2 ? true : false;
        }

        /// <summary>
        /// The current bounds are copied into the dialog, and they are copied back only when Show
        /// returns true. A false or null result keeps the old values. The using block disposes the
        /// dialog either way.
        /// </summary>
        private void Settings_Click(object sender, System.EventArgs e)
        {
            using (var dlg = new dlgRandAttRange(this._dialogService))
            {
                dlg.FirstRandomAtt = this.FirstRandomAtt;
                dlg.LastRandomAtt = this.LastRandomAtt; 

                bool? result = this._dialogService.Show(dlg);

                if (result == true)
                {
                    this.FirstRandomAtt = dlg.FirstRandomAtt;
                    this.LastRandomAtt = dlg.LastRandomAtt;
                }
            }
        }
        #endregion

        #region Generated Buggy Designer Code

        // NOTE: The following procedure is required by the Windows Forms Designer
        // It can be modified using the Windows Forms Designer.  
        // Do not modify it using the code editor.
        internal System.Windows.Forms.Button cmdSettings;
        internal ComboBox cboRandAtts;
        private ToolTip ToolTipMain;

        /// <summary>
        /// components owns the ToolTip, so disposing the container releases the ToolTip as well.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool Disposing)
        {
            if (Disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(Disposing);
        }

        /// <summary>
        /// The combo box uses DropDownList, so the user can only pick one of the three added items.
        /// Its SelectedIndexChanged handler and the Settings button's Click handler are wired here.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTipMain = new System.Windows.Forms.ToolTip(components);
            this.cboRandAtts = new System.Windows.Forms.ComboBox();
            this.cmdSettings = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            //cboRandAtts
            //
            this.cboRandAtts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboRandAtts.BackColor = System.Drawing.SystemColors.Window;
            this.cboRandAtts.Cursor = System.Windows.Forms.Cursors.Default;
            this.cboRandAtts.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRandAtts.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cboRandAtts.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cboRandAtts.Location = new System.Drawing.Point(0, 2);
            this.cboRandAtts.Name = "cboRandAtts";
            this.cboRandAtts.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cboRandAtts.Size = new System.Drawing.Size(196, 21);
            this.cboRandAtts.TabIndex = 0;
            this.cboRandAtts.SelectedIndexChanged += new System.EventHandler(this.RandAtts_SelectedIndexChanged);
            //
            //cmdSettings
            //
            this.cmdSettings.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.cmdSettings.BackColor = System.Drawing.SystemColors.Control;
            this.cmdSettings.Cursor = System.Windows.Forms.Cursors.Default;
            this.cmdSettings.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cmdSettings.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cmdSettings.Location = new System.Drawing.Point(202, 0);
            this.cmdSettings.Name = "cmdSettings";
            this.cmdSettings.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cmdSettings.Size = new System.Drawing.Size(73, 25);
            this.cmdSettings.TabIndex = 1;
            this.cmdSettings.Text = "Settings...";
            this.cmdSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.cmdSettings.UseVisualStyleBackColor = true;
            this.cmdSettings.Click += new System.EventHandler(this.Settings_Click);
            //
            //RandAtts
            //
            this.Controls.Add(this.cboRandAtts);
            this.Controls.Add(this.cmdSettings);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "RandAtts";
            this.Size = new System.Drawing.Size(278, 42);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
