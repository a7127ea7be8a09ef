/*
 * Picks how utilities get constrained. An empty or null constraint list gives the no-op algorithm.
 * Otherwise the dummy flag chooses the dummy-coded or full-coded variant, and the same attribute
 * model and list go to either one.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Analysis.Cva.Constraints
{
    [ExcludeFromCodeCoverage]
    public static class CvaConstraintAlgorithmFactory
    {
        public static ICvaConstraintAlgorithm Create(IAttributeModel attributeModel, int variableCount, IList<CvaConstraint> constraints, bool usesDummyCoding)
        {
            if (constraints != null && constraints.Count > 0)
            {
                // The two variants lay out the utility vector differently, so the flag must match
                // the coding of the vectors later passed to Constrain.
                if (usesDummyCoding)
                {
                    return new CvaDummyConstraintAlgorithm(attributeModel, variableCount, constraints);
                }
                else
                {
                    return new CvaFullConstraintAlgorithm(attributeModel, variableCount, constraints);
                }
            }
            else
            {
                return new CvaDefaultConstraintAlgorithm();
            }
        }
    }
}
