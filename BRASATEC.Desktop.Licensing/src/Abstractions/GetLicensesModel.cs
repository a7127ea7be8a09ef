/*
 * Holds the reply to a license request: the licenses returned, plus a flag saying whether they
 * came from a cache. The list starts empty, never null.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Licensing.Abstractions.Models;

namespace BRASATEC.Desktop.Licensing.Abstractions
{
    public class GetLicensesModel
    {
        public GetLicensesModel()
        {
            Licenses = Enumerable.Empty<License>();
        }

        public bool LicensesCameFromCache { get; set; }

        public IEnumerable<License> Licenses { get; set; }
    }
}
