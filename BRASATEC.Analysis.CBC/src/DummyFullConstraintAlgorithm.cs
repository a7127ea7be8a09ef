/*
 * Enforces ordering and sign constraints on one respondent's dummy-coded part-worths.
 * ConstraintCheck rejects any constraint that touches an attribute used in an interaction.
 * Constrain unpacks the flat utility vector into per-attribute level arrays held in a field reused
 * across calls. It then repeatedly ties violating pairs or clamps violating values until a full
 * pass over the constraints changes nothing, and repacks each attribute relative to its last
 * level.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data;
using BRASATEC.Data.CBC;

namespace BRASATEC.Analysis.CBC
{
    public class DummyFullConstraintAlgorithm : ConstraintAlgorithm
    {
        /// <summary>
        /// One array per attribute, allocated on the first Constrain call and overwritten by later
        /// calls; constraint attributes and levels are 1-based, so they are indexed here minus one.
        /// </summary>
        private double[][] _respondentPartWorths;

        /// <summary>
        /// Returns an error message when any constraint names an attribute that appears in an
        /// interaction, and an empty string otherwise, including when the model has no
        /// interactions. GetInteraction yields 0-based attribute indexes, hence the minus one on
        /// each constraint attribute.
        /// </summary>
        override public string ConstraintCheck
        {
            get
            {
                for (int interaction = 0; interaction < this.Model.InteractionCount; interaction++)
                {
                    int v1 = 0, v2 = 0;
                    this.Model.GetInteraction(interaction, ref v1, ref v2);
                    foreach (Constraint c in this.Constraints)
                    {
                        bool violation = false;
                        switch (c.Type)
                        {
                            case ConstraintType.LevelConstraint:
                                LevelConstraint ml = c as LevelConstraint;
                                if ((ml.Attribute - 1 == v1) || (ml.Attribute - 1 == v2))
                                {
                                    violation = true;
                                }
                                break;
                            case ConstraintType.LinearZeroConstraint:
                                LinearZeroConstraint mz = c as LinearZeroConstraint;
                                if ((mz.Attribute - 1 == v1) || (mz.Attribute - 1 == v2))
                                {
                                    violation = true;
                                }
                                break;
                            case ConstraintType.TwoLinearsConstraint:
                                TwoLinearsConstraint m2 = c as TwoLinearsConstraint;
                                if ((m2.Attribute1 - 1 == v1) || (m2.Attribute1 - 1 == v2) || (m2.Attribute2 - 1 == v1) || (m2.Attribute2 - 1 == v2))
                                {
                                    violation = true;
                                }
                                break;
                        }
                        //  Variables involved in interactions cannot be constrained
                        if (violation)
                        {
                            return "Variables involved in interactions cannot be constrained when using dummy coding.";
                        }
                    }
                }
                return string.Empty;
            }
        }

        override public double[] Constrain(IEnumerable<Constraint> constraints, double[] adUtils)
        {
            bool bVerbose = true;
            int i;

            if (_respondentPartWorths == null)
            {
                _respondentPartWorths = new double[NumAttributes][];
                for (int attrib = 0; attrib < NumAttributes; attrib++)
                {
                    _respondentPartWorths[attrib] = new double[Model.GetCodedParameterCount(attrib, VariableCodingMethod.Dummy, false)];
                }
            }

            i = 0;
            for (int att = 0; att < NumAttributes; att++)
            {
                // Attributes with more than one coded parameter read one value per level, a
                // single-parameter attribute (constant or linear) reads one value, and attributes
                // with none read nothing, so i must consume adUtils in this same order.
                if (Model.GetCodedParameterCount(att, VariableCodingMethod.Dummy, false) > 1)
                {
                    for (int l = 0; l < NumLevels[att]; l++)
                    {
                        _respondentPartWorths[att][l] = adUtils[i++];
                    }
                }
                else if (Model.GetCodedParameterCount(att, VariableCodingMethod.Dummy, false) != 0)
                {								// constant or linear
                    _respondentPartWorths[att][0] = adUtils[i++];
                }
            }

            //  Now apply the constraints
            for (i = 0; i < MAXTRIES; i++)
            {
                // Each pass checks every constraint once; repairing one pair can break another
                // constraint sharing a level, so passes repeat until one finds no violation.
                bool bViol = false;
                foreach (Constraint c in constraints)
                {
                    switch (c.Type)
                    {
                        case ConstraintType.LevelConstraint:
                            LevelConstraint ml = c as LevelConstraint;
                            // Level1 must not be below Level2. A violating pair is replaced by its
                            // average plus and minus TyingOffsetValue, so Level1 ends 2 *
                            // TyingOffsetValue above; e.g. 1.0 and 3.0 with an offset of 0.01
                            // become 2.01 and 1.99.
                            if (_respondentPartWorths[ml.Attribute - 1][ml.Level1 - 1] < _respondentPartWorths[ml.Attribute - 1][ml.Level2 - 1])
                            {
                                double dav = (_respondentPartWorths[ml.Attribute - 1][ml.Level1 - 1] + _respondentPartWorths[ml.Attribute - 1][ml.Level2 - 1]) / 2;
                                _respondentPartWorths[ml.Attribute - 1][ml.Level1 - 1] = dav + TyingOffsetValue;
                                _respondentPartWorths[ml.Attribute - 1][ml.Level2 - 1] = dav - TyingOffsetValue;
                                // bVerbose is always true, so any repair marks the pass as having
                                // had a violation.
                                bViol |= bVerbose;
                            }
                            break;
                        case ConstraintType.LinearZeroConstraint:
                            LinearZeroConstraint mz = c as LinearZeroConstraint;
                            // GreaterThan forces a linear attribute's value to be non-negative and
                            // LessThan forces it non-positive, by clamping to zero.
                            if (mz.Comparator == ConstraintComparator.GreaterThan && _respondentPartWorths[mz.Attribute - 1][0] < 0)
                            {
                                _respondentPartWorths[mz.Attribute - 1][0] = 0;
                                bViol |= bVerbose;
                            }
                            else if (mz.Comparator == ConstraintComparator.LessThan && _respondentPartWorths[mz.Attribute - 1][0] > 0)
                            {
                                _respondentPartWorths[mz.Attribute - 1][0] = 0;
                                bViol |= bVerbose;
                            }
                            break;
                        case ConstraintType.TwoLinearsConstraint:
                            TwoLinearsConstraint m2 = c as TwoLinearsConstraint;
                            // GreaterThan requires Attribute1 at least Attribute2 and LessThan the
                            // reverse; both repair by the same averaging as level constraints,
                            // with the offset signs swapped.
                            if (m2.Comparator == ConstraintComparator.GreaterThan && _respondentPartWorths[m2.Attribute1 - 1][0] < _respondentPartWorths[m2.Attribute2 - 1][0])
                            {
                                double dav = (_respondentPartWorths[m2.Attribute1 - 1][0] + _respondentPartWorths[m2.Attribute2 - 1][0]) / 2;
                                _respondentPartWorths[m2.Attribute1 - 1][0] = dav + TyingOffsetValue;
                                _respondentPartWorths[m2.Attribute2 - 1][0] = dav - TyingOffsetValue;
                                bViol |= bVerbose;
                            }
                            else if(m2.Comparator== ConstraintComparator.LessThan && _respondentPartWorths[m2.Attribute2-1][0] < _respondentPartWorths[m2.Attribute1-1][0])
                            {
                                double dav = (_respondentPartWorths[m2.Attribute1 - 1][0] + _respondentPartWorths[m2.Attribute2 - 1][0]) / 2;
                                _respondentPartWorths[m2.Attribute1 - 1][0] = dav - TyingOffsetValue;
                                _respondentPartWorths[m2.Attribute2 - 1][0] = dav + TyingOffsetValue;
                                bViol |= bVerbose;
                            }
                            break;
                    }
                }
                if (!bViol)
                    break;
            }
            // i reaches MAXTRIES only when every pass made a change; a clean final pass breaks
            // with i one lower, so it does not throw.
            if (i == MAXTRIES)
            {
                throw new Exception("The contraints could not be satisfied.  Try using fewer constraints.");
            }

            //  Copy the partworths to the flat structure
            double[] adPartWorths = new double[adUtils.Length];
            i = 0;
            for (int attrib = 0; attrib < NumAttributes; attrib++)
            {
                // Here the counts are taken with the last argument true, unlike the unpacking
                // above. Multi-parameter attributes are written as NumLevels - 1 differences from
                // the last level, e.g. levels 2.0, 1.5, 0.5 become 1.5 and 1.0; single-parameter
                // attributes are copied as they are.
                if (Model.GetCodedParameterCount(attrib, VariableCodingMethod.Dummy, true) > 1)
                {
                    for (int l = 0; l < NumLevels[attrib] - 1; l++)
                    {
                        adPartWorths[i++] = _respondentPartWorths[attrib][l] - _respondentPartWorths[attrib][NumLevels[attrib] - 1];
                    }
                }
                else if (Model.GetCodedParameterCount(attrib, VariableCodingMethod.Dummy, true) == 1)
                {
                    adPartWorths[i++] = _respondentPartWorths[attrib][0];
                }
            }
            // The result has adUtils.Length entries; any position past those written keeps its
            // default zero.
            return adPartWorths;
        }
    }
}
