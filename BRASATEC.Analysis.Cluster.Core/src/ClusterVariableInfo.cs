/*
 * Describes one clustering variable's type and category count and checks both when it is built.
 * Only continuous or categorical types are accepted, and a categorical variable needs at least two
 * categories; any other input throws ArgumentException.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Data.Abstractions;
using System;

namespace BRASATEC.Analysis.Cluster.Core
{
    public class ClusterVariableInfo
    {
        public ClusterVariableInfo(VariableType variableType = VariableType.Continuous, int categoryCount = 0)
        {
            if (!variableType.IsOneOf(VariableType.Continuous, VariableType.Categorical))
            {
                throw new ArgumentException("Invalid variable type for clustering", nameof(variableType));
            }

            VariableType = variableType;
            if (VariableType == VariableType.Categorical)
            {
                if (categoryCount < 2)
                {
                    throw new ArgumentException("Category count must be at least 2 for categorical variables", nameof(categoryCount));
                }
                CategoryCount = categoryCount;
            }
        }

        public VariableType VariableType { get; }

        /// <summary>
        /// Stays 0 for continuous variables because the passed count is ignored for them; for
        /// example, (Continuous, 5) gives 0.
        /// </summary>
        public int CategoryCount { get; }
    }
}
