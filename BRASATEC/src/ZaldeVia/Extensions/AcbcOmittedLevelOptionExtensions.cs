/*
 * Maps AcbcOmittedLevelOption values to and from the integer indexes used in legacy storage. The
 * two methods are inverses over the four known values, and anything else throws
 * NotImplementedException.
 */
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
        /// Legacy indexes are not in enum order: LevelsOmitted is 3 and the two
        /// others that omit levels are 1 and 2.
        /// </summary>
        public static int AcbcOmittedLevelOptionToLegacyIndex(this AcbcOmittedLevelOption option)
        {
            switch (option)
            {
                case AcbcOmittedLevelOption.NoLevelsOmitted:
                     return 0;

                case AcbcOmittedLevelOption.LevelsOmitted:
                    return 3;

                case AcbcOmittedLevelOption.WorstLevelsOmitted:
                    return 1;

                case AcbcOmittedLevelOption.NotAvailableOmitted:
                    return 2;

                // An option outside the four listed cases throws, so a new enum member needs a
                // case here and in the reverse method to round-trip.
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Inverse of AcbcOmittedLevelOptionToLegacyIndex: for example 3 maps back to LevelsOmitted
        /// and 1 to WorstLevelsOmitted, so a round trip returns the starting option.
        /// </summary>
        public static AcbcOmittedLevelOption LegacyIndexToAcbcOmittedLevelOption(this int index)
        {
            switch (index)
            {
                case 0:
                    return AcbcOmittedLevelOption.NoLevelsOmitted;

                case 1:
                    return AcbcOmittedLevelOption.WorstLevelsOmitted;

                case 2:
                    return AcbcOmittedLevelOption.NotAvailableOmitted;

                case 3:
                    return AcbcOmittedLevelOption.LevelsOmitted;

                // Indexes outside 0 to 3, including negative ones, throw rather than falling back
                // to a default option.
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
