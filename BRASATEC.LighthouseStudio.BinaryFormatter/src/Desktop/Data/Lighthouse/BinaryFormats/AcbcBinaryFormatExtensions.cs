/*
 * Converts serialized ACBC enum values into their data-abstraction counterparts. Each switch maps
 * members by name, so the two enums' numeric order need not match. A value with no case ends in
 * NotImplementedException.
 */
using System;

using BRASATEC.Data.Acbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.LighthouseStudio.BinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public static class AcbcBinaryFormatExtensions
    {
        /// <summary>
        /// All four serialized options have a case and map to the same-named option. Only an
        /// integer cast from out-of-range data falls through to the throw below.
        /// </summary>
        public static AcbcOmittedLevelOption ToAcbcOmittedLevelOption(this AcbcOmittedLevelOptionBinaryFormatter bfMissing)
        {
            switch (bfMissing)
            {
                case AcbcOmittedLevelOptionBinaryFormatter.NoLevelsOmitted:
                    return AcbcOmittedLevelOption.NoLevelsOmitted;
                case AcbcOmittedLevelOptionBinaryFormatter.WorstLevelsOmitted:
                    return AcbcOmittedLevelOption.WorstLevelsOmitted;
                case AcbcOmittedLevelOptionBinaryFormatter.NotAvailableOmitted:
                    return AcbcOmittedLevelOption.NotAvailableOmitted;
                case AcbcOmittedLevelOptionBinaryFormatter.LevelsOmitted:
                    return AcbcOmittedLevelOption.LevelsOmitted;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Undefined is the first member of the serialized ACBC enum and has no case here. It
        /// reaches NotImplementedException, as does any out-of-range integer. The six named codings
        /// map one to one by name.
        /// </summary>
        public static AttributeCodingMethod ToAttributeCodingMethod(this AcbcAttributeCodingMethodBinaryFormatter bfCoding)
        {
            switch (bfCoding)
            {
                case AcbcAttributeCodingMethodBinaryFormatter.Excluded:
                    return AttributeCodingMethod.Excluded;
                case AcbcAttributeCodingMethodBinaryFormatter.Linear:
                    return AttributeCodingMethod.Linear;
                case AcbcAttributeCodingMethodBinaryFormatter.LogLinear:
                    return AttributeCodingMethod.LogLinear;
                case AcbcAttributeCodingMethodBinaryFormatter.PartWorth:
                    return AttributeCodingMethod.PartWorth;
                case AcbcAttributeCodingMethodBinaryFormatter.Piecewise:
                    return AttributeCodingMethod.Piecewise;
                case AcbcAttributeCodingMethodBinaryFormatter.UserSpecified:
                    return AttributeCodingMethod.UserSpecified;
            }

            throw new NotImplementedException();
        }
    }
}
