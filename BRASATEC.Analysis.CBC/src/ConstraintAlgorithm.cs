/*
 * Base for adjusting a utility vector so that it obeys level-order and sign constraints, with one
 * subclass per variable coding. A factory picks the subclass from the coding, copies the attribute
 * and level counts out of the model, stores the constraint list, and then reads the subclass's
 * ConstraintCheck. A non-empty message from that check is thrown, so a returned instance has
 * passed it. Callers then pass utility vectors to Constrain, using either the stored constraints
 * or a list of their own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
    public abstract class ConstraintAlgorithm
    {
        protected int NumVariables { get; set; }        //Number of variables (different depending on whether or not dummy/effects coding is used.)
        protected IAttributeModel Model { get; set; }
        /// <summary>
        /// Level count per attribute, indexed from zero, filled from the model when the factory
        /// builds the instance.
        /// </summary>
        protected int[] NumLevels { get; set; }
        protected int NumAttributes  { get; set; }
        protected Constraint[] Constraints { get; set; }
        /// <summary>
        /// Upper bound on full passes over the constraint list; the subclasses throw if a change is
        /// still being made after this many passes.
        /// </summary>
        protected const int MAXTRIES = 10000;
        /// <summary>
        /// Half the gap left between two values after they are tied. A violating pair is moved to
        /// its average plus and minus this amount, so with the default the pair ends 0.0002 apart
        /// in the required order.
        /// </summary>
        public double TyingOffsetValue { get; set; } = .0001;

        public double[] Constrain(double[] adUtils)
        {
            // Uses the list fixed by the factory; an instance made without constraints holds an
            // empty array here.
            return Constrain(Constraints, adUtils);
        }

        /// <summary>
        /// Empty string when the stored constraints suit this coding, otherwise an error message;
        /// the factories throw that message.
        /// </summary>
        public abstract string ConstraintCheck { get; }
        public abstract double[] Constrain(IEnumerable<Constraint> constraints, double[] adUtils);

        #region Factory Methods

        /// <summary>
        /// Builds an instance with no constraints; the check still runs, against the empty list.
        /// </summary>
        public static ConstraintAlgorithm CreateConstraintAlgorithm(VariableCodingMethod varcoding, IAttributeModel model, int iNumVariables)
        {
            ConstraintAlgorithm alg = null;

            switch (varcoding)
            {
                case VariableCodingMethod.Effects:
                    alg = new EffectsConstraintAlgorithm();
                    break;
                case VariableCodingMethod.Dummy:
                    alg = new DummyConstraintAlgorithm();
                    break;
                case VariableCodingMethod.DummyFull:
                    alg = new DummyFullConstraintAlgorithm();
                    break;
                default:
                    // Only the three codings listed can be constrained; any other value ends here.
                    throw new System.Exception("A constraint algorithm cannot be created for the specified variable coding.");
            }
            if (alg != null)
            {
                alg.Model = model;
                alg.NumAttributes = alg.Model.AttributeCount;
                alg.NumLevels = new int[alg.Model.AttributeCount];
                for (int i = 0; i < alg.Model.AttributeCount; i++)
                {
                    alg.NumLevels[i] = alg.Model.GetAttributeLevelCount(i);
                }
                alg.NumVariables = iNumVariables;
                alg.Constraints = new Constraint[0];

                // Read only after Model and Constraints are set, since subclasses inspect both.
                string sCheck = alg.ConstraintCheck;
                if (!string.IsNullOrEmpty(sCheck))
                {
                    throw new Exception(sCheck);
                }
            }
            return alg;
        }

        public static ConstraintAlgorithm CreateConstraintAlgorithm(IEnumerable<Constraint> constraints, VariableCodingMethod varcoding, IAttributeModel model, int iNumVariables)
        {
            ConstraintAlgorithm alg = null;

            switch (varcoding)
            {
                case VariableCodingMethod.Effects:
                    alg = new EffectsConstraintAlgorithm();
                    break;
                case VariableCodingMethod.Dummy:
                    alg = new DummyConstraintAlgorithm();
                    break;
                case VariableCodingMethod.DummyFull:
                    alg = new DummyFullConstraintAlgorithm();
                    break;
                default:
                    throw new System.Exception("A constraint algorithm cannot be created for the specified variable coding.");
            }
            if (alg != null)
            {
                alg.Model = model;
                alg.NumAttributes = alg.Model.AttributeCount;
                alg.NumLevels = new int[alg.Model.AttributeCount];
                for (int i = 0; i < alg.Model.AttributeCount; i++)
                {
                    alg.NumLevels[i] = alg.Model.GetAttributeLevelCount(i);
                }
                alg.NumVariables = iNumVariables;

                // A null list is stored as an empty array, so later loops need no null test.
                if (constraints != null)
                {
                    // Copies the sequence, so later changes to the caller's collection do not
                    // reach this instance.
                    alg.Constraints = constraints.ToArray();
                }
                else
                {
                    alg.Constraints = new Constraint[0];
                }

                string sCheck = alg.ConstraintCheck;
                if (!string.IsNullOrEmpty(sCheck))
                {
                    throw new Exception(sCheck);
                }
            }
            return alg;
        }
        #endregion
    }
}
