/*
 * Presents read, write and execute check boxes as one three-bit value with weights 4, 2 and 1, and
 * reports changes through CheckChanged.
 */
using System;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{
    public partial class UnixPermissionArea : UserControl
    {
        private bool m_bIgnoreEvents;

        public string Title
        {
            get => fraArea.Text;
            set => fraArea.Text = value;
        }

        public int Octal
        {
            // e.g. Read and Execute checked gives 4 + 1 = 5.
            get => (chkRead.Checked ? 4 : 0) + (chkWrite.Checked ? 2 : 0) + (chkExecute.Checked ? 1 : 0);
            set
            {
                m_bIgnoreEvents = true;
                // Only the low three bits count, e.g. 6 checks Read and Write and clears Execute.
                // The per-box events are muted, and then one event follows with a null sender and
                // the whole value.
                chkRead.Checked = (value & 4) == 4;
                chkWrite.Checked = (value & 2) == 2;
                chkExecute.Checked = (value & 1) == 1;
                m_bIgnoreEvents = false;
                FireCheckChanged(null, value);
            }
        }

        public UnixPermissionArea()
        {
            InitializeComponent();
        }

        private void FireCheckChanged(CheckBox sender, int iOctal)
        {
            if (CheckChanged != null && !m_bIgnoreEvents)
            {
                CheckChanged(sender, iOctal);
            }
        }

        public delegate void PermissionChangeHandler(CheckBox sender, int iOctal);

        [field: NonSerialized]
        public event PermissionChangeHandler CheckChanged;

        /// <summary>
        /// Each box reports its own bit weight, not the combined value, on both checking and
        /// unchecking.
        /// </summary>
        private void chkRead_CheckedChanged(object sender, EventArgs e)
        {
            FireCheckChanged(chkRead, 4);
        }

        private void chkWrite_CheckedChanged(object sender, EventArgs e)
        {
            FireCheckChanged(chkWrite, 2);
        }

        private void chkExecute_CheckedChanged(object sender, EventArgs e)
        {
            FireCheckChanged(chkExecute, 1);
        }
    }
}
