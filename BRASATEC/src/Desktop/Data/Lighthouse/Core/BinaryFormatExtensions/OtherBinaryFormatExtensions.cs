/*
 * Shared converters from binary formatter types to model types, used by the MaxDiff converters for
 * respondent numbering, constraint tuple lists and HB population settings. Each method builds a
 * new model object and fills it from the formatter it is given.
 */
using BRASATEC.Desktop.Data.Lighthouse.BinaryFormats;
using BRASATEC.LighthouseStudio.BinaryFormatter;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.Desktop.Data.Lighthouse.Core.BinaryFormatExtensions
{
    public static class OtherBinaryFormatExtensions
    {
        /// <summary>
        /// Undefined, the two unused placeholders and Internal all collapse to Internal, so the
        /// original choice among them cannot be recovered later.
        /// </summary>
        public static RespondentNumberingMethod ToRespondentNumberingMethod(
            this ERespondentNumberingBinaryFormatter.Enum bfNumbering)
        {
            // Any value outside the six named members throws NotImplementedException.
            return bfNumbering switch
            {
                ERespondentNumberingBinaryFormatter.Enum.UNDEFINED => RespondentNumberingMethod.Internal,
                ERespondentNumberingBinaryFormatter.Enum.NOT_USED1 => RespondentNumberingMethod.Internal,
                ERespondentNumberingBinaryFormatter.Enum.NOT_USED2 => RespondentNumberingMethod.Internal,
                ERespondentNumberingBinaryFormatter.Enum.INTERNAL => RespondentNumberingMethod.Internal,
                ERespondentNumberingBinaryFormatter.Enum.SEQUENTIAL => RespondentNumberingMethod.Sequential,
                ERespondentNumberingBinaryFormatter.Enum.OTHER => RespondentNumberingMethod.Other,
                _ => throw new System.NotImplementedException()
            };
        }

        /// <summary>
        /// Converts each stored tuple in order, so the list keeps the array's count and ordering.
        /// An empty array yields an empty list.
        /// </summary>
        public static IntegerTupleList ToIntegerTupleList(this TupleArrayBinaryFormatter bfArray)
        {
            IntegerTupleList integerTupleList = new IntegerTupleList();

            foreach (TupleBinaryFormatter bfTuple in bfArray.Tuples)
            {
                integerTupleList.Add(bfTuple.ToTuple());
            }

            return integerTupleList;
        }

        public static IntegerTuple ToTuple(this TupleBinaryFormatter bfTuple)
        {
            IntegerTuple integerTuple = new IntegerTuple();
            // Only the first Count entries of Indices are copied, so Indices may be longer than
            // the tuple. For example, Count 2 with Indices {4, 7, 0} yields the tuple (4, 7).
            for (int i = 0; i < bfTuple.Count; ++i)
            {
                integerTuple.Add(bfTuple.Indices[i]);
            }

            return integerTuple;
        }

        public static HbPopulationModelSettings ToCovariatesSettings(
            this CovariatesSettingsBinaryFormatter bfSettings)
        {
            // Fills only the prior degrees of freedom, prior variance and alpha matrix.
            // ToMaxDiffHbSettings attaches the prior covariance info afterward, and
            // ToAnalysisModel may overwrite both prior values again.
            var settings = new HbPopulationModelSettings
            {
                PriorDegreesOfFreedom = {Value = bfSettings.PriorDegreesOfFreedom},
                PriorVariance = {Value = bfSettings.PriorVariance},
                AlphaMatrixInfo = bfSettings.AlphaMatrixInfo.ToAlphaMatrixInfo()
            };

            return settings;
        }
    }
}
