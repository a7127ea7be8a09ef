/*
 * Applies constraints directly to an effects-coded utility vector, where each part-worth attribute
 * stores every level but the last and the last is minus their sum. Level and sign constraints on
 * an attribute that interacts with another are handed to two helpers. These rebuild the full cell
 * table or per-level slopes, enforce the constraint there, and split the result back into main and
 * interaction effects. GetEffect and SetEffect translate attribute and level numbers into vector
 * positions through an index helper built from the model, filling in omitted levels from the
 * sum-to-zero rule. The interaction lookups and the index helper are computed on the first call
 * with constraints and then kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    public class EffectsConstraintAlgorithm : ConstraintAlgorithm
    {
        /// <summary>
        /// Set once the interaction map and index helper exist; both are built from Model on the
        /// first call with constraints and reused afterwards.
        /// </summary>
        private bool _initialized;
        /// <summary>
        /// For each attribute, whether it takes part in any interaction with another attribute.
        /// </summary>
        private bool[] _attHasInteraction;
        /// <summary>
        /// For each attribute, the zero-based numbers of the attributes it interacts with, in
        /// ascending order.
        /// </summary>
        private int[][] _attInteractions;
        private EffectsParameterIndexHelper _indexHelper;

        public override string ConstraintCheck
        {
            // Every combination of constraints and interactions is accepted for effects coding, so
            // the factories never throw for this subclass.
            get { return string.Empty; }
        }

        public override double[] Constrain(IEnumerable<Constraint> constraints, double[] adUtils)
        {
            // Stays true, so each violated constraint below marks the pass as changed.
            bool changed = true;

            try
            {
                // Works on a copy, so the caller's array is left as it was.
                double[] retvals = (double[])adUtils.Clone();

                // With no constraints the copy is returned at once, before any setup.
                if (constraints.Count() == 0)
                {
                    return retvals;
                }

                if (!_initialized)
                {
                    _attHasInteraction = new bool[NumAttributes];
                    _attInteractions = new int[NumAttributes][];
                    //Searching through for any interactions that this attribute participates in
                    for (int a1 = 0; a1 < NumAttributes; a1++)
                    {
                        _attHasInteraction[a1] = false;
                        List<int> interactions = new List<int>();
                        for (int a2 = 0; a2 < NumAttributes; a2++)
                        {
                            // Asks the model about each ordered pair, so each attribute of an
                            // interaction gets the other listed.
                            if (a1 != a2 && Model.DoesInteractionExist(a1, a2))
                            {
                                _attHasInteraction[a1] = true;
                                interactions.Add(a2);
                            }
                        }
                        _attInteractions[a1] = interactions.ToArray();
                    }
                    _indexHelper = EffectsParameterIndexHelper.Create(Model);

                    _initialized = true;
                }

                int iTries;
                // Passes repeat until a full pass over the constraints makes no change, up to
                // MAXTRIES passes.
                for (iTries = 0; iTries < MAXTRIES; iTries++)
                {
                    bool changeFlag = false;
                    foreach (Constraint cons in constraints)
                    {
                        switch (cons.Type)
                        {
                            case ConstraintType.LevelOrder:
                                LevelConstraint lc = cons as LevelConstraint;

                                // An attribute with interactions is handled by the helper, which
                                // also updates interaction terms; the plain tying below is skipped
                                // for it.
                                if (_attHasInteraction[lc.Attribute - 1])
                                {
                                    changeFlag |= ConstrainLevelsWithInteraction(lc, ref retvals);
                                    break;
                                }

                                // Ties Level1 just above Level2 when it is below it. If either
                                // level has no vector position, SetEffect skips that write, and
                                // the level's value then follows from the other coded levels.
                                if (GetEffect(retvals, lc.Attribute - 1, lc.Level1 - 1) < GetEffect(retvals, lc.Attribute - 1, lc.Level2 - 1))
                                {
                                    double dObserved = (GetEffect(retvals, lc.Attribute - 1, lc.Level1 - 1) + GetEffect(retvals, lc.Attribute - 1, lc.Level2 - 1)) / 2.0;
                                    SetEffect(retvals, lc.Attribute - 1, lc.Level1 - 1, dObserved + TyingOffsetValue);
                                    SetEffect(retvals, lc.Attribute - 1, lc.Level2 - 1, dObserved - TyingOffsetValue);
                                    changeFlag = changeFlag || changed;
                                }
                                break;
                            case ConstraintType.LinearZero:
                                LinearZeroConstraint lzc = cons as LinearZeroConstraint;
                                if (_attHasInteraction[lzc.Attribute - 1])
                                {
                                    changeFlag |= ConstrainLinearWithInteraction(lzc, ref retvals);
                                    break;
                                }

                                // Uses level 0, the single coefficient of a numeric attribute.
                                // LessThan lifts a negative value to zero and GreaterThan lowers a
                                // positive value to zero.
                                if (lzc.Comparator == ConstraintComparator.LessThan)
                                {
                                    if (GetEffect(retvals, lzc.Attribute -1, 0) < 0)
                                    {
                                        SetEffect(retvals, lzc.Attribute - 1, 0, 0);
                                        changeFlag = changeFlag || changed;
                                    }
                                }
                                else if (lzc.Comparator == ConstraintComparator.GreaterThan)
                                {
                                    if (GetEffect(retvals, lzc.Attribute - 1, 0) > 0)
                                    {
                                        SetEffect(retvals, lzc.Attribute - 1, 0, 0);
                                        changeFlag = changeFlag || changed;
                                    }
                                }
                                break;
                            case ConstraintType.TwoLinears:
                                TwoLinearsConstraint tlc = cons as TwoLinearsConstraint;
                                // Two-attribute constraints are applied to main coefficients only,
                                // even when either attribute has interactions.
                                if (cons.Comparator == ConstraintComparator.LessThan)
                                {
                                    if (GetEffect(retvals, tlc.Attribute1 - 1, 0) < GetEffect(retvals, tlc.Attribute2 - 1, 0))
                                    {
                                        double dObserved = (GetEffect(retvals, tlc.Attribute1 - 1, 0) + GetEffect(retvals, tlc.Attribute2 - 1, 0)) / 2.0;
                                        SetEffect(retvals, tlc.Attribute1 - 1, 0, dObserved + TyingOffsetValue);
                                        SetEffect(retvals, tlc.Attribute2 - 1, 0, dObserved - TyingOffsetValue);
                                        changeFlag = changeFlag || changed;
                                    }
                                }
                                else if (cons.Comparator == ConstraintComparator.GreaterThan)
                                {
                                    if (GetEffect(retvals, tlc.Attribute2 - 1, 0) < GetEffect(retvals, tlc.Attribute1 - 1, 0))
                                    {
                                        double dObserved = (GetEffect(retvals, tlc.Attribute1 - 1, 0) + GetEffect(retvals, tlc.Attribute2 - 1, 0)) / 2.0;
                                        SetEffect(retvals, tlc.Attribute1 - 1, 0, dObserved - TyingOffsetValue);
                                        SetEffect(retvals, tlc.Attribute2 - 1, 0, dObserved + TyingOffsetValue);
                                        changeFlag = changeFlag || changed;
                                    }
                                }
                                break;
                        }
                    }
                    if (!changeFlag)
                    {
                        break;
                    }
                }
                // Reached only when the last allowed pass still changed something.
                if (iTries == MAXTRIES)
                {
                    throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
                }
                return retvals;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Enforces Level1 at or above Level2 for the constrained attribute together with each
        /// attribute it interacts with, and returns whether any value moved. adMain1 holds the full
        /// main effects, last level included, and carries changes from one partner to the next; it
        /// is written back once at the end.
        /// </summary>
        private bool ConstrainLevelsWithInteraction(LevelConstraint con, ref double[] adUtils)
        {
            int iOrigLevelCnt = NumLevels[con.Attribute - 1];

            int iTries = 0;
            int l = 0;
            int m = 0;
            double dSum = 0;
            double dValue = 0;

            //Whether or not we have made a change.
            bool bChanged = false;
            bool bAnyChanged = false;

            double[] adMain1 = GetMainEffects(adUtils, con.Attribute - 1);

            foreach (int i in _attInteractions[con.Attribute - 1])
            {
                // A part-worth partner needs the whole cell table; any other partner gets only the
                // main effects tied.
                if (Model.GetAttributeCodingMethod(i) == AttributeCodingMethod.Include_In_Model)
                {
                    //Reading in interaction effects for this combinationand then changing to dummy coding
                    double[] adMain2 = GetMainEffects(adUtils, i);
                    int iOrigLevelCnt2 = NumLevels[i];

                    // Cell [l, m] is the total utility of level l with partner level m: the
                    // interaction plus both main effects, with omitted levels filled in by
                    // GetEffect. Example: main1 of 0.4 and -0.4, main2 of 0.1 and -0.1, and an
                    // interaction of 0.05 for cell [0,0] give cell [0,0] = 0.55.
                    double[,] input1 = new double[iOrigLevelCnt, iOrigLevelCnt2];
                    for (l = 0; l < iOrigLevelCnt; l++)
                    {
                        for (m = 0; m < iOrigLevelCnt2; m++)
                        {
                            input1[l, m] = GetEffect(adUtils, con.Attribute - 1, l, i, m)
                                        + adMain1[l] + adMain2[m];
                        }
                    }

                    // Ties the two rows column by column, so the order must hold at every partner
                    // level, not only on average. A tied column satisfies the order, so the loop
                    // normally ends on the pass after the first change.
                    for (iTries = 0; iTries < MAXTRIES; iTries++)
                    {
                        bChanged = false;       //Looking for one change - (one change may be multiple)
                        for (m = 0; m < iOrigLevelCnt2; m++)
                        {
                            if (input1[con.Level1 - 1, m] < input1[con.Level2 - 1, m])
                            {
                                dValue = (input1[con.Level1 - 1, m] + input1[con.Level2 - 1, m]) / 2.0;
                                input1[con.Level1 - 1, m] = dValue + TyingOffsetValue;
                                input1[con.Level2 - 1, m] = dValue - TyingOffsetValue;
                                bChanged = true;
                                bAnyChanged = true;
                            }
                        }
                        if (!bChanged)
                        {
                            break;
                        }
                    }
                    if (iTries == MAXTRIES)
                    {
                        throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
                    }

                    // Re-splits the table: each row's average becomes the new main effect of that
                    // level of the constrained attribute.
                    for (l = 0; l < iOrigLevelCnt; l++)
                    {
                        dSum = 0.0;
                        for (m = 0; m < iOrigLevelCnt2; m++)
                        {
                            dSum += input1[l, m];
                        }
                        adMain1[l] = dSum / iOrigLevelCnt2;
                    }

                    // Each column's average becomes the partner's new main effect for that level.
                    for (m = 0; m < iOrigLevelCnt2; m++)
                    {
                        dSum = 0.0;
                        for (l = 0; l < iOrigLevelCnt; l++)
                        {
                            dSum += input1[l, m];
                        }
                        adMain2[m] = dSum / iOrigLevelCnt;
                    }

                    // Whatever the two averages do not explain is stored as the interaction;
                    // SetEffect skips writes to cells that have no vector position.
                    for (l = 0; l < iOrigLevelCnt; l++)
                    {
                        for (m = 0; m < iOrigLevelCnt2; m++)
                        {
                            SetEffect(adUtils, con.Attribute - 1, l, i, m,
                                input1[l, m] - adMain1[l] - adMain2[m]);
                        }
                    }
                    // The partner's main effects are written now; SetMainEffects stores only the
                    // levels before the last.
                    SetMainEffects(adUtils, i, adMain2);
                }
                else
                {
                    // With a numeric or other single-coefficient partner, only the main effects of
                    // the two levels are tied, as in the no-interaction case.
                    if (adMain1[con.Level1 - 1] < adMain1[con.Level2 - 1])
                    {
                        dValue = (adMain1[con.Level1 - 1] + adMain1[con.Level2 - 1]) / 2.0;
                        adMain1[con.Level1 - 1] = dValue + TyingOffsetValue;
                        adMain1[con.Level2 - 1] = dValue - TyingOffsetValue;
                        bAnyChanged = true;
                    }
                }
            }
            // Later constraints in the same pass read these updated values.
            SetMainEffects(adUtils, con.Attribute - 1, adMain1);
            return bAnyChanged;
        }

        /// <summary>
        /// Enforces the sign of a numeric attribute's coefficient at each level of every part-worth
        /// attribute it interacts with, and returns whether any value was clamped.
        /// </summary>
        private bool ConstrainLinearWithInteraction(LinearZeroConstraint con, ref double[] adUtils)
        {
            bool bChanged = true;
            bool bAnyChanged = false;   //track overall changes

            int iOldNumLevels = 0;
            int l = 0;
            double dOffset = 0.0;   //keeping track of the common offset

            foreach (int i in _attInteractions[con.Attribute - 1])
            {
                if (Model.GetAttributeCodingMethod(i) == AttributeCodingMethod.Include_In_Model)
                {
                    // The main coefficient acts as the common slope; adding the interaction for
                    // partner level l gives the slope at that level.
                    dOffset = GetEffect(adUtils, con.Attribute - 1, 0);
                    iOldNumLevels = NumLevels[i];
                    double[] input1 = new double[iOldNumLevels];
                    for (l = 0; l < iOldNumLevels; l++)
                    {
                        input1[l] = GetEffect(adUtils, con.Attribute - 1, 0, i, l) + dOffset;
                    }

                    // Clamps each level separately. Example with LessThan: a slope of 0.5 and
                    // interactions of -0.8, 0.3 and 0.5 give slopes of -0.3, 0.8 and 1.0, and the
                    // first becomes 0.
                    if (con.Comparator == ConstraintComparator.LessThan)
                    {
                        for (l = 0; l < iOldNumLevels; l++)
                        {
                            if (input1[l] < 0)
                            {
                                input1[l] = 0;
                                bAnyChanged = bAnyChanged || bChanged;
                            }
                        }
                    }
                    else if (con.Comparator == ConstraintComparator.GreaterThan)
                    {
                        for (l = 0; l < iOldNumLevels; l++)
                        {
                            if (input1[l] > 0)
                            {
                                input1[l] = 0;
                                bAnyChanged = bAnyChanged || bChanged;
                            }
                        }
                    }
                    // bAnyChanged accumulates over partners, so once any clamp has happened, this
                    // partner's slopes are also split back even if none of its own changed.
                    if (bAnyChanged)
                    {
                        dOffset = 0.0;
                        //Need to calculate new common offset
                        for (l = 0; l < iOldNumLevels; l++)
                        {
                            dOffset += input1[l];
                        }
                        // Continuing the example, the mean of 0, 0.8 and 1.0 is 0.6, which becomes
                        // the main coefficient, and the interactions become -0.6, 0.2 and 0.4.
                        dOffset /= iOldNumLevels;

                        //Set main new common offset
                        SetEffect(adUtils, con.Attribute - 1, 0, dOffset);

                        for (l = 0; l < iOldNumLevels; l++)
                        {
                            SetEffect(adUtils, con.Attribute - 1, 0, i, l, input1[l] - dOffset);
                        }
                    }
                }
                else
                {
                    // A partner that is not part-worth coded has no per-level slopes, so only the
                    // main coefficient is clamped.
                    if (con.Comparator == ConstraintComparator.LessThan)
                    {
                        if (GetEffect(adUtils, con.Attribute - 1, 0) < 0)
                        {
                            SetEffect(adUtils, con.Attribute - 1, 0, 0);
                            bAnyChanged = bAnyChanged || bChanged;
                        }
                    }
                    else if (con.Comparator == ConstraintComparator.GreaterThan)
                    {
                        if (GetEffect(adUtils, con.Attribute - 1, 0) > 0)
                        {
                            SetEffect(adUtils, con.Attribute - 1, 0, 0);
                            bAnyChanged = bAnyChanged || bChanged;
                        }
                    }
                }
            }
            return bAnyChanged;
        }

        /// <summary>
        /// Returns the main effect of one level. A position of -1 from the index helper marks an
        /// omitted level. For the last level the value is minus the sum of the coded ones, so 0.4
        /// and -0.1 give -0.3; any other omitted level reads as 0.
        /// </summary>
        private double GetEffect(double[] adUtils, int iAtt, int iLev)
        {
            double dRetVal = 0.0;
            int iIndex = _indexHelper.GetIndex(iAtt, iLev);
            if (iIndex == -1)
            {
                int iLcnt = NumLevels[iAtt] - 1;

                if (iLev == iLcnt)
                {
                    iIndex = _indexHelper.GetIndex(iAtt, 0);
                    for (int i = 0; i < iLcnt; i++)
                    {
                        // Relies on an attribute's coded levels lying in consecutive positions,
                        // starting at level 0's index.
                        dRetVal -= adUtils[iIndex + i];
                    }
                }
            }
            else
            {
                dRetVal = adUtils[iIndex];
            }
            return dRetVal;
        }

        /// <summary>
        /// Writes nothing when the level has no position, so a write to a level that GetEffect
        /// derives from the others leaves the vector unchanged.
        /// </summary>
        private void SetEffect(double[] adUtils, int iAtt, int iLev, double dValue)
        {
            int iIndex = _indexHelper.GetIndex(iAtt, iLev);
            if (iIndex != -1)
            {
                adUtils[iIndex] = dValue;
            }
        }

        /// <summary>
        /// Returns one interaction cell, deriving omitted cells from the rule that the interaction
        /// terms sum to zero across each level set.
        /// </summary>
        private double GetEffect(double[] adUtils, int iAtt1, int iLev1, int iAtt2, int iLev2)
        {
            double dRetVal = 0.0;       //Default Value will be the common offset

            int iIndex = _indexHelper.GetIndex(iAtt1, iLev1, iAtt2, iLev2);
            if (iIndex == -1)
            {
                // When the first attribute has a single coefficient, the missing cell is minus the
                // sum of that coefficient's coded interactions with the partner's levels.
                if (Model.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.Attribute_Sum_To_Zero
                    || Model.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.User_Coded_Numeric
                    || Model.GetAttributeCodingMethod(iAtt1) == AttributeCodingMethod.Exclude_From_Model)
                {
                    int iLimit = Model.GetCodedParameterCount(iAtt2, VariableCodingMethod.Effects, false);
                    for (int i = 0; i < iLimit; i++)
                    {
                        dRetVal -= adUtils[_indexHelper.GetIndex(iAtt1, iLev1, iAtt2, i)];
                    }
                }
                else if (Model.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.Attribute_Sum_To_Zero
                         || Model.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.User_Coded_Numeric
                         || Model.GetAttributeCodingMethod(iAtt2) == AttributeCodingMethod.Exclude_From_Model)
                {
                    int iLimit = Model.GetCodedParameterCount(iAtt1, VariableCodingMethod.Effects, false);
                    for (int i = 0; i < iLimit; i++)
                    {
                        dRetVal -= adUtils[_indexHelper.GetIndex(iAtt1, i, iAtt2, iLev2)];
                    }
                }
                else if (iLev1 < NumLevels[iAtt1] - 1 && iLev2 == NumLevels[iAtt2] - 1)
                {
                    for (int i = 0; i < NumLevels[iAtt2] - 1; i++)
                    {
                        dRetVal -= adUtils[_indexHelper.GetIndex(iAtt1, iLev1, iAtt2, i)];
                    }
                }
                else if (iLev1 == NumLevels[iAtt1] - 1 && iLev2 < NumLevels[iAtt2] - 1)
                {
                    for (int i = 0; i < NumLevels[iAtt1] - 1; i++)
                    {
                        dRetVal -= adUtils[_indexHelper.GetIndex(iAtt1, i, iAtt2, iLev2)];
                    }
                }
                else
                {
                    // Both levels are the last: the cell is the sum of every coded cell, since the
                    // row rule and the column rule each flip the sign once.
                    for (int i = 0; i < NumLevels[iAtt2] - 1; i++)
                    {
                        for (int j = 0; j < NumLevels[iAtt1] - 1; j++)
                        {
                            dRetVal += adUtils[_indexHelper.GetIndex(iAtt1, j, iAtt2, i)];
                        }
                    }
                }
            }
            else
            {
                dRetVal = adUtils[iIndex];
            }
            return dRetVal;
        }

        /// <summary>
        /// As in the single-level setter, a cell without a position is not written.
        /// </summary>
        private void SetEffect(double[] adUtils, int iAtt1, int iLev1, int iAtt2, int iLev2, double dValue)
        {
            int iIndex = _indexHelper.GetIndex(iAtt1, iLev1, iAtt2, iLev2);
            if (iIndex != -1)
            {
                adUtils[iIndex] = dValue;
            }
        }

        /// <summary>
        /// Returns every level of an attribute's main effects, the last computed as minus the sum
        /// of the stored ones; it reads consecutive positions starting at level 0's index.
        /// </summary>
        private double[] GetMainEffects(double[] adUtils, int iAtt)
        {
            int iIndex = _indexHelper.GetIndex(iAtt, 0);

            double[] retval = new double[NumLevels[iAtt]];
            
            for (int i = 0, j = NumLevels[iAtt] - 1; i < j; i++ )
            {
                retval[i] = adUtils[iIndex + i];
                retval[j] -= adUtils[iIndex + i];
            }
            return retval;
        }

        /// <summary>
        /// Stores every level but the last, so a changed last value survives only through the
        /// stored ones; adEffects must have at least NumLevels-1 entries.
        /// </summary>
        private void SetMainEffects(double[] adUtils, int iAtt, double[] adEffects)
        {
            int iIndex = _indexHelper.GetIndex(iAtt, 0);
            for (int i = 0, j = NumLevels[iAtt] - 1; i < j; i++)
            {
                adUtils[iIndex + i] = adEffects[i];
            }
        }
    }
}
