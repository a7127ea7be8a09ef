/*
 * Shows a read-only table of the signed-in user's licenses, one row per license, grouped by
 * licensing mode in the order the license manager lists them and sorted by product within each
 * mode. A caller must pass the license manager through Initialize before the form loads, because
 * the Load handler reads it at once. If no user is signed in, Load first opens a sign-in window
 * and waits for it before filling the list.
 */
using BRASATEC.Desktop.Licensing.LicenseManager;
using BRASATEC.Extensions.Core;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Licensing
{
    [ExcludeFromCodeCoverage]
    public partial class LicenseListForm : Form
    {
        /// <summary>
        /// Index of the "License Suite" column, matching its fourth position in the designer's
        /// column order.
        /// </summary>
        private const int LicensingModeColumn = 3;

        private ILicenseManager _licenseManager;

        public LicenseListForm()
        {
            InitializeComponent();
        }

        public void Initialize(ILicenseManager licenseManager)
        {
            _licenseManager = licenseManager;
        }

        private async void LicenseListForm_Load(object sender, EventArgs e)
        {
            // signin if needed.
            if (!_licenseManager.IsUserSignedIn)
            {
                var requestSignInWindow = new RequestSignInForm();
                await _licenseManager.SignInAsync(requestSignInWindow);
            }

            Cursor = Cursors.WaitCursor;

            // if single licensing mode, hide columns to avoid confusion
            if (_licenseManager.LicensingModes.Count == 1)
            {
                // A width of zero hides the mode column without removing it, so every row still
                // carries four subitems.
                lvLicenses.Columns[LicensingModeColumn].Width = 0;
            }

            // BeginUpdate defers repainting until EndUpdate, so adding many rows redraws the list
            // once.
            lvLicenses.BeginUpdate();
            lvLicenses.Items.Clear();

            // enumerate all licensing modes
            foreach (var licensingMode in _licenseManager.LicensingModes)
            {
                foreach (var license in _licenseManager.GetLicensesForMode(licensingMode).OrderBy(x => x.Product))
                {
                    var item = new ListViewItem(new[]
                    {
                        license.Product,
                        license.Size,
                        license.GetLocalizedExpirationString(_licenseManager.Locale),
                        licensingMode.ToDescription()
                    });

                    lvLicenses.Items.Add(item);
                }
            }

            lvLicenses.EndUpdate();

            Cursor = Cursors.Default;
        }
    }
}
