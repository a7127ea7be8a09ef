/*
 * Shows a label beside a format button and lays the two out by a text position, or shrinks to just
 * the button when the label is hidden. The button opens a format dialog on a copy of FormattedText
 * and keeps the edited copy only on OK. Hovering the button lists the non-empty format settings in
 * a tooltip. UpdateUI redoes the layout on every resize and when ShowLabel or TextPosition
 * changes, except while the constructor is still setting defaults.
 */
using BRASATEC.LighthouseStudio.Modules;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Forms;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    [ToolboxItem(false)]
    public partial class TextFormatEditor : UserControl
    {
        /// <summary>
        /// True only inside the constructor, so the property setters called there skip UpdateUI and
        /// a single layout runs at the end.
        /// </summary>
        readonly private bool m_bInitializing;
        private EInputLabelPosition.Enum m_enumTextPosition;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Collections.Generic.List<int> AlignEnums { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public FormattedText FormattedText { get; set; }

        [System.ComponentModel.DefaultValue("Label")]
        public string Label
        {
            get => lblLabel.Text;
            set => lblLabel.Text = value;
        }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowAlign { get; set; }

        [System.ComponentModel.DefaultValue(true)]
        public bool ShowLabel
        {
            get => lblLabel.Visible;
            set
            {
                lblLabel.Visible = value;
                if (!m_bInitializing)
                {
                    UpdateUI();
                }
            }
        }

        [System.ComponentModel.DefaultValue(EInputLabelPosition.Enum.LEFT)]
        public EInputLabelPosition.Enum TextPosition
        {
            get => m_enumTextPosition;
            set
            {
                m_enumTextPosition = value;
                if (!m_bInitializing)
                {
                    UpdateUI();
                }
            }
        }

        public TextFormatEditor()
        {
            m_bInitializing = true;
            InitializeComponent();
            lblLabel.Text = "Label";
            lblLabel.Visible = true;
            ShowAlign = true;
            ShowLabel = true;
            TextPosition = EInputLabelPosition.Enum.LEFT;
            m_bInitializing = false;
            UpdateUI();
        }

        /// <summary>
        /// Starts with "Format" and appends one line per entry with a non-empty value, e.g. Font
        /// "Arial" and Color "" give "Format" followed by "Font: Arial".
        /// </summary>
        private string GetFormatDescription() => FormattedText.GetFormatAsDictionary(ShowAlign).Where(kvp => kvp.Value != "").Aggregate("Format", (current, kvp) => current + ("\r\n" + kvp.Key + ": " + kvp.Value));

        private void UpdateUI()
        {
            if (lblLabel.Visible)
            {
                cmdFormat.Dock = DockStyle.None;
                // For LEFT or TOP at 350x34 with a 33x33 button: button Left 317, Top (34-33)>>1 =
                // 0, and the label is 312 wide, ending 5 pixels short of the button. RIGHT mirrors
                // this with the label starting at 38. BOTTOM leaves everything where it is.
                switch (m_enumTextPosition)
                {
                    case EInputLabelPosition.Enum.BOTTOM:
                        break;
                    case EInputLabelPosition.Enum.TOP:
                    case EInputLabelPosition.Enum.LEFT:
                        cmdFormat.Left = Width - cmdFormat.Width;
                        cmdFormat.Top = (Height - cmdFormat.Height) >> 1;
                        lblLabel.Location = new System.Drawing.Point(0, 0);
                        lblLabel.Height = Height;
                        lblLabel.Width = cmdFormat.Left - 5;
                        lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
                        break;
                    case EInputLabelPosition.Enum.RIGHT:
                        cmdFormat.Left = 0;
                        cmdFormat.Top = (Height - cmdFormat.Height) >> 1;
                        lblLabel.Location = new System.Drawing.Point(cmdFormat.Right + 5, 0);
                        lblLabel.Height = Height;
                        lblLabel.Width = Width - (cmdFormat.Width + 5);
                        lblLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Without a label the control collapses to the button's size. The resulting resize
                // calls UpdateUI again, which lands in this branch and leaves the size unchanged.
                cmdFormat.Left = 0;
                cmdFormat.Top = 0;
                Height = cmdFormat.Height;
                Width = cmdFormat.Width;
            }
        }

        private void cmdFormat_Click(object sender, EventArgs e)
        {
            using (var dlgFormatEditor = new dlgFormatEditor())
            {
                // The dialog edits a clone, so cancelling leaves this control's FormattedText
                // untouched.
                dlgFormatEditor.FormattedText = FormattedText.Clone();
                // Without AlignEnums here, the dialog's AlignEnums is left as the dialog has it.
                if (AlignEnums != null)
                {
                    dlgFormatEditor.AlignEnums = AlignEnums;
                }
                dlgFormatEditor.ShowAlign = ShowAlign;
                if (JintMethods.ShowDialog(dlgFormatEditor, null) == DialogResult.OK)
                {
                    FormattedText = dlgFormatEditor.FormattedText;
                }
            }
        }

        private void cmdFormat_MouseHover(object sender, EventArgs e)
        {
            // Rebuilt on every hover so the tooltip reflects the latest FormattedText.
            tipMain.SetToolTip(cmdFormat, GetFormatDescription());
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            UpdateUI();
        }
    }
}
