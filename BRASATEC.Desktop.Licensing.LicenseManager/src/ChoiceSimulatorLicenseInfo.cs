/*
 * Maps a Choice Simulator license's size text onto a numeric GeneralSize tier from 1 to 4, while
 * the respondent limit comes from the LicenseInfo constructor.
 */
namespace BRASATEC.Desktop.Licensing.LicenseManager
{
    using Abstractions.Models;

    internal class ChoiceSimulatorLicenseInfo : LicenseInfo
    {
        private const string Standard = "Standard";
        private const string Advanced = "Advanced";

        public ChoiceSimulatorLicenseInfo(License license)
             : base(license)
        {
            if (license != null)
            {
                // A null license or a size that matches none of the four labels leaves GeneralSize
                // at its default of 0; for example, "Academic" gives 2.
                switch (license.Size)
                {
                    case Standard:
                        this.GeneralSize = 1;
                        break;

                    case "Academic":
                        this.GeneralSize = 2;
                        break;

                    case "Academic Research":
                        this.GeneralSize = 3;
                        break;

                    case Advanced:
                        this.GeneralSize = 4;
                        break;
                }
            }
        }
    }
}
