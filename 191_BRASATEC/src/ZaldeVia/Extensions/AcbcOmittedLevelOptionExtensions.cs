using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;

namespace BRASATEC.ZaldeVia.Extensions
{
    internal static class AcbcOmittedLevelOptionExtensions
    {
        /// <summary>
        /// Legacy indexes are not in enum order: MaintainUpToOnePerAlternative is 3 and the two
        /// opt-in options are 1 and 2.
        /// </summary>
        public static int AcbcOmittedLevelOptionToLegacyIndex(this AcbcOmittedLevelOption option)
        {
            switch (option)
            {
                case AcbcOmittedLevelOption.AlwaysKeepLevels:
                     return 0;

                case AcbcOmittedLevelOption.MaintainUpToOnePerAlternative:
                    return 3;

                case AcbcOmittedLevelOption.MaintainUpToOneForOptIn:
                    return 1;

                case AcbcOmittedLevelOption.MaintainUpToTwoForOptInAndOptOut:
                    return 2;

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Inverse of AcbcOmittedLevelOptionToLegacyIndex; both switches must change together or
        /// stored values round-trip to a different option. Indexes outside 0 to 3 throw.
        /// </summary>
        public static AcbcOmittedLevelOption LegacyIndexToAcbcOmittedLevelOption(int index)
        {
            switch (index)
            {
                case 0:
                    return AcbcOmittedLevelOption.AlwaysKeepLevels;

                case 1:
                    return AcbcOmittedLevelOption.MaintainUpToOneForOptIn;

                case 2:
                    return AcbcOmittedLevelOption.MaintainUpToTwoForOptInAndOptOut;

                case 3:
                    return AcbcOmittedLevelOption.MaintainUpToOnePerAlternative;

                default:
                    throw new NotImplementedException();
            }
        }
    }
}
