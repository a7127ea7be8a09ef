using System.Windows.Forms;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
    /// <summary>
    /// The ACBC counts page that chooses which sections (BYO, must-have/unacceptable, screeners,
    /// tournament) the counts include (the newer settings' twin of AcbcSectionsToIncludeControl).
    /// Save reads the boxes into the Include properties; the caller writes those back into its settings.
    /// </summary>
    public class AcbcSectionsToIncludeView : UserControl
    {
        private CheckBox _byoCheckBox;
        private CheckBox _mustHaveUnaccCheckBox;
        private CheckBox _screenersCheckBox;
        private CheckBox _tournamentCheckBox;
        private FlowLayoutPanel _layoutPanel;

        public AcbcSectionsToIncludeView(AcbcCountsSettings settings)
        {
            InitializeComponent();
            SettingsToUI(settings ?? new AcbcCountsSettings());
        }

        public bool IncludeBYO { get; private set; }

        public bool IncludeMhUnacc { get; private set; }

        public bool IncludeScreeners { get; private set; }

        public bool IncludeTournament { get; private set; }

        /// <summary>
        /// Summarises the checkbox states for display, as the older AcbcSectionsToIncludeControl does.
        /// </summary>
        public string GetStatus()
        {
            if (_byoCheckBox.Checked && _mustHaveUnaccCheckBox.Checked && _screenersCheckBox.Checked && _tournamentCheckBox.Checked)
                return "Include All Types";

            if (!_byoCheckBox.Checked && !_mustHaveUnaccCheckBox.Checked && !_screenersCheckBox.Checked && !_tournamentCheckBox.Checked)
                return "Exclude All Types";

            string value = "Include: ";
            if (_byoCheckBox.Checked)
                value += "BYO, ";
            if (_mustHaveUnaccCheckBox.Checked)
                value += "MustHaves, Unacceptables, ";
            if (_screenersCheckBox.Checked)
                value += "Screeners, ";
            if (_tournamentCheckBox.Checked)
                value += "Tournament, ";

            return value.Substring(0, value.Length - 2);
        }

        /// <summary>
        /// Turns all four checkboxes on; the Include properties keep their values until Save.
        /// </summary>
        public void Reset()
        {
            _byoCheckBox.Checked = _mustHaveUnaccCheckBox.Checked = _screenersCheckBox.Checked = _tournamentCheckBox.Checked = true;
        }

        public void Save()
        {
            IncludeBYO = _byoCheckBox.Checked;
            IncludeMhUnacc = _mustHaveUnaccCheckBox.Checked;
            IncludeScreeners = _screenersCheckBox.Checked;
            IncludeTournament = _tournamentCheckBox.Checked;
        }

        private void SettingsToUI(AcbcCountsSettings settings)
        {
            _byoCheckBox.Checked = settings.IncludeByo;
            _mustHaveUnaccCheckBox.Checked = settings.IncludeMustHaveAndUnacceptables;
            _screenersCheckBox.Checked = settings.IncludeScreeners;
            _tournamentCheckBox.Checked = settings.IncludeTournament;
        }

        private void InitializeComponent()
        {
            _layoutPanel = new FlowLayoutPanel();
            _byoCheckBox = new CheckBox { AutoSize = true, Name = "ByoCheckBox", Text = "Build Your Own (BYO)" };
            _mustHaveUnaccCheckBox = new CheckBox { AutoSize = true, Name = "MustHaveUnaccCheckBox", Text = "Must Haves and Unacceptables" };
            _screenersCheckBox = new CheckBox { AutoSize = true, Name = "ScreenersCheckBox", Text = "Screeners" };
            _tournamentCheckBox = new CheckBox { AutoSize = true, Name = "TournamentCheckBox", Text = "Choice Tournament" };
            _layoutPanel.SuspendLayout();
            SuspendLayout();

            _layoutPanel.Dock = DockStyle.Fill;
            _layoutPanel.FlowDirection = FlowDirection.TopDown;
            _layoutPanel.WrapContents = false;
            _layoutPanel.Controls.Add(_byoCheckBox);
            _layoutPanel.Controls.Add(_mustHaveUnaccCheckBox);
            _layoutPanel.Controls.Add(_screenersCheckBox);
            _layoutPanel.Controls.Add(_tournamentCheckBox);

            Controls.Add(_layoutPanel);
            Name = "AcbcSectionsToIncludeView";
            Size = new System.Drawing.Size(514, 480);

            _layoutPanel.ResumeLayout(false);
            _layoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
