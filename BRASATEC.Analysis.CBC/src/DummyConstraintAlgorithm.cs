/*
 * Applies constraints to a dummy-coded utility vector by unpacking it into per-attribute
 * part-worths, adjusting those, and packing them back. For part-worth attributes the vector holds
 * one value per level except the last, which is taken as zero. Numeric and sum-to-zero attributes
 * hold a single coefficient. The part-worth buffer is built on the first call and reused by later
 * calls on the same instance, so calls must not overlap. Constraints are swept repeatedly until a
 * pass makes no change, and the result is re-expressed relative to each attribute's last level.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    public class DummyConstraintAlgorithm : ConstraintAlgorithm
    {
        /// <summary>
        /// Jagged buffer with one row per attribute, sized by the model's dummy parameter count
        /// with the last flag true; row values are overwritten on every call.
        /// </summary>
        double[][] _respondentPartWorths;

        public override string ConstraintCheck
        {
            get
            {
                // Constraint attributes are one-based while interaction attributes are zero-based,
                // hence the minus one in each comparison. With no interactions this loop is
                // skipped and the check passes.
                for (int i = 0; i < Model.InteractionCount; i++)
                {
                    int iAtt1 = 0, iAtt2 = 0;
                    Model.GetInteraction(i, ref iAtt1, ref iAtt2);

                    foreach (Constraint con in Constraints)
                    {
                        bool bError = false;
                        switch (con.Type)
                        {
                            case ConstraintType.LevelOrder:
                                LevelConstraint lc = con as LevelConstraint;
                                if (lc.Attribute - 1 == iAtt1 || lc.Attribute - 1 == iAtt2)
                                {
                                    bError = true;
                                }
                                break;
                            case ConstraintType.LinearZero:
                                LinearZeroConstraint lzc = con as LinearZeroConstraint;
                                if (lzc.Attribute - 1 == iAtt1 || lzc.Attribute - 1 == iAtt2)
                                {
                                    bError = true;
                                }
                                break;
                            case ConstraintType.TwoLinears:
                                TwoLinearsConstraint tlc = con as TwoLinearsConstraint;
                                // A two-attribute constraint fails if either of its attributes
                                // takes part in the interaction.
                                if (tlc.Attribute1 - 1 == iAtt1 || tlc.Attribute1 - 1 == iAtt2 ||
                                    tlc.Attribute2 - 1 == iAtt1 || tlc.Attribute2 - 1 == iAtt2)
                                {
                                    bError = true;
                                }
                                break;
                        }
                        if (bError)
                        {
                            // Stops at the first clash; later constraints are not examined.
                            return "Variables involved in interactions cannot be constrained when using dummy coding.";
                        }
                    }
                }
                return string.Empty;
            }
        }

        public override double[] Constrain(IEnumerable<Constraint> constraints, double[] adUtils)
        {
            bool changed = true;
            int iOrigIdx = 0;
            int iTries = 0;
            double[] retval;

            // Allocated once with sizes taken from the model, so the instance assumes the same
            // model on every call.
            if (_respondentPartWorths == null)
            {
                _respondentPartWorths = new double[NumAttributes][];
                for(int i = 0; i < NumAttributes; i++)
                {
                    _respondentPartWorths[i] = new double[Model.GetCodedParameterCount(i, VariableCodingMethod.Dummy, true)];
                }
            }

            //Pulling in utilities into the respondent part worths
            iOrigIdx = 0;
            // Reads adUtils in order, consuming NumLevels-1 values for each part-worth attribute
            // and one for each numeric or sum-to-zero attribute; attributes with any other coding
            // consume nothing.
            for (int i = 0; i < NumAttributes; i++)
            {
                AttributeCodingMethod codingMethod = Model.GetAttributeCodingMethod(i);

                switch (codingMethod)
                {
                    case AttributeCodingMethod.Include_In_Model:
                        int j = 0;
                        for (j = 0; j < NumLevels[i] - 1; j++)
                        {
                            _respondentPartWorths[i][j] = adUtils[iOrigIdx++];    
                        }
                        // After the loop j equals NumLevels-1, so the reference level gets zero.
                        // For example, 3 levels with coded values 0.4 and -0.2 give part-worths
                        // 0.4, -0.2, 0.
                        _respondentPartWorths[i][j] = 0.0;
                        break;
                    case AttributeCodingMethod.Attribute_Sum_To_Zero:
                    case AttributeCodingMethod.User_Coded_Numeric:
                        _respondentPartWorths[i][0] = adUtils[iOrigIdx++];    
                        break;
                }
            }

            // do the constraining
            for (iTries = 0; iTries < MAXTRIES; iTries++)
            {
                // Each pass applies every constraint once. Fixing one may break another, so passes
                // repeat until one pass leaves everything as it was.
                changed = false;
                foreach (Constraint cons in constraints)
                {
                    switch (cons.Type)
                    {
                        case ConstraintType.LevelOrder:
                            LevelConstraint lc = cons as LevelConstraint;

                            // Forces Level1 to be at least Level2. Example: 0.2 and 0.5 are in the
                            // wrong order, their average is 0.35, so Level1 becomes 0.3501 and
                            // Level2 becomes 0.3499 with the default offset.
                            if (_respondentPartWorths[lc.Attribute - 1][lc.Level1 - 1] < _respondentPartWorths[lc.Attribute - 1][lc.Level2 - 1])
                            {
                                double dObserved = (_respondentPartWorths[lc.Attribute - 1][lc.Level1 - 1] + _respondentPartWorths[lc.Attribute - 1][lc.Level2 - 1]) / 2.0;

                                _respondentPartWorths[lc.Attribute - 1][lc.Level1 - 1] = dObserved + TyingOffsetValue;
                                _respondentPartWorths[lc.Attribute - 1][lc.Level2 - 1] = dObserved - TyingOffsetValue;
                                changed = changed || true;
                            }
                            break;
                        case ConstraintType.LinearZero:
                            LinearZeroConstraint lzc = cons as LinearZeroConstraint;
                            // LessThan lifts a negative coefficient up to zero and GreaterThan
                            // lowers a positive one down to zero. Only index 0 of the row is used,
                            // since these attributes carry one coefficient.
                            if (lzc.Comparator == ConstraintComparator.LessThan)
                            {
                                if (_respondentPartWorths[lzc.Attribute - 1][0] < 0.0)
                                {
                                    _respondentPartWorths[lzc.Attribute - 1][0] = 0;
                                    changed = changed || true;
                                }
                            }
                            else if (lzc.Comparator == ConstraintComparator.GreaterThan)
                            {
                                if (_respondentPartWorths[lzc.Attribute - 1][0] > 0.0)
                                {
                                    _respondentPartWorths[lzc.Attribute - 1][0] = 0;
                                    changed = changed || true;
                                }
                            }
                            break;
                        case ConstraintType.TwoLinears:
                            TwoLinearsConstraint tlc = cons as TwoLinearsConstraint;
                            // With LessThan, the first coefficient is tied just above the second
                            // when it falls below it; with GreaterThan, the second is tied just
                            // above the first.
                            if (tlc.Comparator == ConstraintComparator.LessThan)
                            {
                                if (_respondentPartWorths[tlc.Attribute1 - 1][0] < _respondentPartWorths[tlc.Attribute2 - 1][0])
                                {
                                    double dObserved = (_respondentPartWorths[tlc.Attribute1 - 1][0] + _respondentPartWorths[tlc.Attribute2 - 1][0]) / 2.0;

                                    _respondentPartWorths[tlc.Attribute1 - 1][0] = dObserved + TyingOffsetValue;
                                    _respondentPartWorths[tlc.Attribute2 - 1][0] = dObserved - TyingOffsetValue;
                                    changed = changed || true;
                                }
                            }
                            else if (tlc.Comparator == ConstraintComparator.GreaterThan)
                            {
                                if (_respondentPartWorths[tlc.Attribute2 - 1][0] < _respondentPartWorths[tlc.Attribute1 - 1][0])
                                {
                                    double dObserved = (_respondentPartWorths[tlc.Attribute1 - 1][0] + _respondentPartWorths[tlc.Attribute2 - 1][0]) / 2.0;

                                    _respondentPartWorths[tlc.Attribute1 - 1][0] = dObserved - TyingOffsetValue;
                                    _respondentPartWorths[tlc.Attribute2 - 1][0] = dObserved + TyingOffsetValue;
                                    changed = changed || true;
                                }
                            }
                            break;
                    }
                }
                if (!changed)
                {
                    break;
                }
            }
            // Reached only when every allowed pass still made a change.
            if (iTries == MAXTRIES)
            {
                throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
            }

            //Storing the respondent part worths back into the return utility values
            retval = new double[adUtils.Length];
            iOrigIdx = 0;

            for (int i = 0; i < NumAttributes; i++)
            {
                // Chooses the write layout by parameter count, not by the coding method that was
                // used when reading.
                if (Model.GetCodedParameterCount(i, VariableCodingMethod.Dummy, true) > 1)
                {
                    for (int j = 0; j < NumLevels[i] - 1; j++)
                    {
                        // Shifts each level by the last level's part-worth, so the reference stays
                        // at zero in the output. Example: part-worths 0.3501, 0.3499, 0.1 become
                        // 0.2501 and 0.2499.
                        retval[iOrigIdx++] = _respondentPartWorths[i][j] - _respondentPartWorths[i][NumLevels[i] - 1];
                    }
                }
                else if (Model.GetCodedParameterCount(i, VariableCodingMethod.Dummy, true) == 1)
                {
                    retval[iOrigIdx++] = _respondentPartWorths[i][0];       
                }
            }
            return retval;
        }
    }
}
