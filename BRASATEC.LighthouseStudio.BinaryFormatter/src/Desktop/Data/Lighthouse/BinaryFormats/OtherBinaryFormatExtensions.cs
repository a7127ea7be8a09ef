/*
 * Converts the remaining serialized settings: variable coding, the alpha matrix description with
 * its covariates, the prior covariance matrix and the graph data option. ToAlphaMatrixInfo
 * composes ToAlphaMatrixType and ToCovariateVariableInfo, which in turn uses ToCovariateType; the
 * other methods stand alone. Enum converters map members by name and throw NotImplementedException
 * for values without a case.
 */
using System;
using System.Linq;

using BRASATEC.Analysis.LegacyHb;
using BRASATEC.Data.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.LighthouseStudio.BinaryFormatter;

namespace BRASATEC.Desktop.Data.Lighthouse.BinaryFormats
{
    public static class OtherBinaryFormatExtensions
    {
        /// <summary>
        /// All eleven serialized codings, from None through Excluded, have a case and map to the
        /// same-named VariableCodingMethod. Only an out-of-range integer reaches the throw.
        /// </summary>
        public static VariableCodingMethod ToVariableCoding(this VariableCodingMethodBinaryFormatter bfMethod)
        {
            switch (bfMethod)
            {
                case VariableCodingMethodBinaryFormatter.None:
                    return VariableCodingMethod.None;
                case VariableCodingMethodBinaryFormatter.CategoricalEffects:
                    return VariableCodingMethod.CategoricalEffects;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyLastOmitted:
                    return VariableCodingMethod.CategoricalDummyLastOmitted;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyFirstOmitted:
                    return VariableCodingMethod.CategoricalDummyFirstOmitted;
                case VariableCodingMethodBinaryFormatter.CategoricalDummyFull:
                    return VariableCodingMethod.CategoricalDummyFull;
                case VariableCodingMethodBinaryFormatter.CategoricalLinear:
                    return VariableCodingMethod.CategoricalLinear;
                case VariableCodingMethodBinaryFormatter.CategoricalLogLinear:
                    return VariableCodingMethod.CategoricalLogLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousLinear:
                    return VariableCodingMethod.ContinuousLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousLogLinear:
                    return VariableCodingMethod.ContinuousLogLinear;
                case VariableCodingMethodBinaryFormatter.ContinuousPiecewise:
                    return VariableCodingMethod.ContinuousPiecewise;
                case VariableCodingMethodBinaryFormatter.Excluded:
                    return VariableCodingMethod.Excluded;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// XmlCovariates must be non-null because it is projected with Select into a new array in
        /// the same order. The prior means and variances are assigned directly, without conversion.
        /// </summary>
        public static BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixInfo ToAlphaMatrixInfo(this AlphaMatrixInfoBinaryFormatter bfInfo)
        {
            return new BRASATEC.Desktop.Data.AlphaMatrixInfo.AlphaMatrixInfo
            {
                XmlType = bfInfo.XmlType.ToAlphaMatrixType(),
                XmlCovariates = bfInfo.XmlCovariates.Select(c => c.ToCovariateVariableInfo()).ToArray(),
                XmlPriorMeans = bfInfo.XmlPriorMeans,
                XmlPriorVariances = bfInfo.XmlPriorVariances
            };
        }

        /// <summary>
        /// All three serialized matrix types have a case, so only an out-of-range integer reaches
        /// the throw.
        /// </summary>
        public static AlphaMatrixType ToAlphaMatrixType(this AlphaMatrixTypeBinaryFormatter bfType)
        {
            switch (bfType)
            {
                case AlphaMatrixTypeBinaryFormatter.Default:
                    return AlphaMatrixType.Default;
                case AlphaMatrixTypeBinaryFormatter.CustomPrior:
                    return AlphaMatrixType.CustomPrior;
                case AlphaMatrixTypeBinaryFormatter.Covariates:
                    return AlphaMatrixType.Covariates;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Include, Label and NumCategories pass straight through. Only the type is converted, by
        /// ToCovariateType.
        /// </summary>
        public static CovariateVariableInfo ToCovariateVariableInfo(this CovariateVariableInfoBinaryFormatter bfInfo)
        {
            return new CovariateVariableInfo(
                bfInfo.Include,
                bfInfo.Label,
                bfInfo.Type.ToCovariateType(),
                bfInfo.NumCategories);
        }

        /// <summary>
        /// A covariate type is either categorical or continuous, so this maps onto just two
        /// VariableType members. The Text and logic types cannot come from a covariate.
        /// </summary>
        public static VariableType ToCovariateType(this CovariateTypeBinaryFormatter bfType)
        {
            switch (bfType)
            {
                case CovariateTypeBinaryFormatter.Categorical:
                    return VariableType.Categorical;
                case CovariateTypeBinaryFormatter.Continuous:
                    return VariableType.Continuous;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Enabled and Matrix are assigned as read, with no conversion and no check of the matrix
        /// shape.
        /// </summary>
        public static Desktop.Data.PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo ToPriorCovarianceMatrixInfo(this PriorCovarianceMatrixInfoBinaryFormatter bfInfo)
        {
            return new Desktop.Data.PriorCovarianceMatrixInfo.PriorCovarianceMatrixInfo
            {
                Enabled = bfInfo.Enabled,
                Matrix = bfInfo.Matrix
            };
        }

        /// <summary>
        /// Undefined and Normal both give PopulationAverages. Only ExponentialAverages selects the
        /// exponential moving-average series.
        /// </summary>
        public static GraphData ToGraphData(this GraphDataBinaryFormatter bfOption)
        {
            switch (bfOption)
            {
                case GraphDataBinaryFormatter.Undefined:
                    return GraphData.PopulationAverages;
                case GraphDataBinaryFormatter.Normal:
                    return GraphData.PopulationAverages;
                case GraphDataBinaryFormatter.ExponentialAverages:
                    return GraphData.PopulationExponentialMovingAverages;
            }

            throw new NotImplementedException();
        }
    }
}
