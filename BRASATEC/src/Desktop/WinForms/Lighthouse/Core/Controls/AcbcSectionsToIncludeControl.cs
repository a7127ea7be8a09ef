/*
 * Shows four checkboxes that choose which report sections to include, with their first states
 * taken from a counts-report settings object. Save copies the choices into the public properties,
 * and GetStatus builds a summary text from the live boxes.
 */
using BRASATEC.ZaldeVia.Classes;
using System.Windows.Forms;
using BRASATEC.ZaldeVia.Models;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    public partial class AcbcSectionsToIncludeControl : UserControl
    {
        /// <summary>
        /// The boxes start from oSettings, but the four public properties stay false until Save
        /// runs.
        /// </summary>
        public AcbcSectionsToIncludeControl(CAcbcCountsReportSettings oSettings)
        {
            InitializeComponent();

            ckIncludeBYO.Checked = oSettings.IncludeByo;
            ckIncludeMustHave.Checked = oSettings.IncludeMhUnacc;
            ckIncludeScreeners.Checked = oSettings.IncludeScreeners;
            ckIncludeTournament.Checked = oSettings.IncludeTournament;
        }

        public bool IncludeBYO { get; set; }
        public bool IncludeMhUnacc { get; set; }
        public bool IncludeScreeners { get; set; }
        public bool IncludeTournament { get; set; }
            
        public void Save()
        {
            IncludeBYO = ckIncludeBYO.Checked;
            IncludeMhUnacc = ckIncludeMustHave.Checked;
            IncludeScreeners = ckIncludeScreeners.Checked;
            IncludeTournament = ckIncludeTournament.Checked;
        }

        /// <summary>
        /// Reads the checkboxes directly, so the text reflects unsaved changes; for example, if
        /// only BYO and Screeners are checked, the result is "Include: BYO, Screeners".
        /// </summary>
        public string GetStatus()
        {
            if (ckIncludeBYO.Checked && ckIncludeMustHave.Checked && ckIncludeScreeners.Checked && ckIncludeTournament.Checked)
                return "Include All Types";
            
            if (ckIncludeBYO.Checked == false && ckIncludeMustHave.Checked == false && ckIncludeScreeners.Checked == false && ckIncludeTournament.Checked == false)
                return "Exclude All Types";

            string value = "Include: ";
            if (ckIncludeBYO.Checked)
                value += "BYO, ";
            if (ckIncludeMustHave.Checked)
                value += "MustHaves, Unacceptables, ";
            if (ckIncludeScreeners.Checked)
                value += "Screeners, ";
            if (ckIncludeTournament.Checked)
                value += "Tournament, ";

            // At least one box is checked on this path, so value always ends in ", " and dropping
            // the last two characters removes that trailing separator.
            return value.Substring(0, value.Length - 2);
        }

        /// <summary>
        /// Only the boxes change; the properties keep their last saved values until Save is called.
        /// </summary>
        public void Reset()
        {
            ckIncludeBYO.Checked = ckIncludeMustHave.Checked = ckIncludeScreeners.Checked = ckIncludeTournament.Checked = true;
        }
    }
}
