/*
 * Enforces ordering constraints in place on a dummy-coded utility vector, which holds no slot for
 * each attribute's level 0. Constrain unpacks the vector into a per-attribute matrix, pulls each
 * violated pair together until a pass finds no violation, then repacks it relative to level 0. The
 * matrix and flags are instance buffers reused by every call.
 */
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Cva.Constraints
{
    internal class CvaDummyConstraintAlgorithm : ICvaConstraintAlgorithm
    {
        private readonly IAttributeModel _attributeModel;
        private readonly int _variableCount;
        private readonly IList<CvaConstraint> _constraints;
        /// <summary>
        /// Rows are attributes and columns are levels, sized to the largest level count, so shorter
        /// attributes leave trailing cells unused.
        /// </summary>
        private readonly double[][] _expandedUtils;
        private readonly bool[] _constrained;
        /// <summary>
        /// Counts, per constraint, the calls in which it had to be enforced; it is never reset
        /// between calls.
        /// </summary>
        private readonly int[] _violationCounts;

        public CvaDummyConstraintAlgorithm(IAttributeModel attributeModel, int variableCount, IList<CvaConstraint> constraints)
        {
            _attributeModel = attributeModel;
            _variableCount = variableCount;
            _constraints = constraints;
            _expandedUtils = MatrixExtensions.AllocateMatrix<double>(_attributeModel.Count, _attributeModel.Max(x => x.Count));
            _constrained = new bool[_constraints.Count];
            _violationCounts = new int[_constraints.Count];
        }

        public void Constrain(ref double[] utilities)
        {
            // Initialize arrays
            _expandedUtils.Initialize(0);
            _constrained.Initialize(false);

            //Convert dense format to expanded format
            int offset = 0;
            for (int a = 0; a < _attributeModel.Count; a++)
            {
                // Starting at 1 skips the reference level, which keeps the zero set above; the
                // vector must hold the sum of (level count - 1) over all attributes.
                for (int l = 1; l < _attributeModel[a].Count; l++)
                {
                    _expandedUtils[a][l] = utilities[offset];
                    offset++;
                }
            }

            // Apply constraints
            bool constrained = true;
            // Fixing one pair can break one fixed earlier in the pass, so passes repeat until one
            // changes nothing, up to 15000.
            for (int endlessGuard = 0; endlessGuard < 15000 && constrained; endlessGuard++)
            {
                constrained = false;
                for (int i = 0; i < _constraints.Count; i++)
                {
                    int attIndex = _constraints[i].Attribute;
                    int level1Index = _constraints[i].Level1;
                    int level2Index = _constraints[i].Level2;
                    if (_expandedUtils[attIndex][level1Index] < _expandedUtils[attIndex][level2Index])
                    {
                        // The pair ends 0.02 apart around its midpoint: 1 and 3 become 2.01 and
                        // 1.99.
                        double n = (_expandedUtils[attIndex][level1Index] + _expandedUtils[attIndex][level2Index]) / 2;
                        _expandedUtils[attIndex][level1Index] = n + 0.01;
                        _expandedUtils[attIndex][level2Index] = n - 0.01;
                        constrained = true;
                        _constrained[i] = true;
                    }
                }
            }
            // Still true only if the last allowed pass made a change.
            if (constrained)
            {
                throw new CvaNotEnoughDataException("The constraints are too constrictive. Calculation cannot continue.");
            }

            // Record violations
            for (int i = 0; i < _constraints.Count; i++)
            {
                if (_constrained[i])
                {
                    _violationCounts[i]++;
                }
            }

            // Convert Expanded to dense format
            offset = 0;
            for (int a = 0; a < _attributeModel.Count; a++)
            {
                for (int l = 1; l < _attributeModel[a].Count; l++)
                {
                    // Constraints may have moved level 0, so each level is restated as its
                    // difference from level 0 to keep that level as the zero reference.
                    utilities[offset] = _expandedUtils[a][l] - _expandedUtils[a][0];
                    offset++;
                }
            }
        }
    }
}
