/*
 * Adds a default-mode test and a copy of AlphaMatrixInfo built through its Xml properties.
 */
using System;
using System.Linq;

using BRASATEC.Extensions.Core;

namespace BRASATEC.Desktop.Data.AlphaMatrixInfo
{
    public static class AlphaMatrixInfoExtensions
    {
        public static bool IsDefault(this AlphaMatrixInfo matrix)
        {
            return matrix.XmlType == AlphaMatrixType.Default;
        }

        /// <summary>
        /// The copy starts clean and has its own covariate objects. Reading through the Xml
        /// properties turns a null means vector or matrix into an empty array before copying.
        /// </summary>
        public static AlphaMatrixInfo Clone(this AlphaMatrixInfo matrix)
        {
            return new AlphaMatrixInfo()
            {
                XmlType = matrix.XmlType,
                XmlPriorMeans = matrix.XmlPriorMeans.Copy(),
                XmlPriorVariances = matrix.XmlPriorVariances.Copy(),
                XmlCovariates = matrix.XmlCovariates.Select((info) => new CovariateVariableInfo(info.Include, info.Label, info.Type, info.CategoryCount)).ToArray()
            };
        }
    }
}
