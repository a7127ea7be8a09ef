/*
 * Extension methods that compare logit estimation settings with their defaults and build copies of
 * settings, constraint sets, attribute models and attributes. Copying works top-down: a
 * ConstraintInfo copy clones each constraint through the CbcConstraint overload, and an
 * AttributeModel copy clones each attribute through the Attribute overload. Each copy is a new
 * container, filled in the same order as the source.
 */
using System.Linq;
using BRASATEC.Analysis.Cbc.Constraints;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.Logit.Project;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.ZaldeVia.Classes
{
    public static class CbcExerciseAnaSettingsExtensions
    {
        /// <summary>
        /// True only when all six settings equal their defaults. ConvergenceLimit, MaxIterations
        /// and StepValue are compared with the Value of their Defaults members, and the other three
        /// with a plain default property.
        /// </summary>
        public static bool IsDefault(this LogitProjectSettings lps)
        {
            return lps.BestWorstTaskType == lps.BestWorstTaskTypeDefault &&
                   lps.ConvergenceLimit == lps.ConvergenceLimitDefaults.Value &&
                   lps.EstimateNoneIfPresent == lps.EstimateNoneIfPresentDefault &&
                   lps.MaxIterations == lps.MaxIterationsDefaults.Value &&
                   lps.StepValue == lps.StepValueDefaults.Value &&
                   lps.UseRespondentWeights == lps.UseRespondentWeightsDefault;
        }

        /// <summary>
        /// Only these six properties are carried over, so any other member of the copy keeps
        /// whatever the parameterless constructor gives it.
        /// </summary>
        public static LogitProjectSettings Clone(this LogitProjectSettings lps)
        {
            return new LogitProjectSettings
                   {
                       BestWorstTaskType = lps.BestWorstTaskType,
                       ConvergenceLimit = lps.ConvergenceLimit,
                       EstimateNoneIfPresent = lps.EstimateNoneIfPresent,
                       MaxIterations = lps.MaxIterations,
                       StepValue = lps.StepValue,
                       UseRespondentWeights = lps.UseRespondentWeights
                   };
        }

        /// <summary>
        /// The copy keeps the Enabled flag and gets a new array with one cloned entry per
        /// constraint. A constraint whose Type the overload below does not handle becomes a null
        /// entry rather than being dropped.
        /// </summary>
        public static ConstraintInfo Clone(this ConstraintInfo info)
        {
            return new ConstraintInfo
                   {
                       Enabled = info.Enabled,
                       Constraints = info.Constraints
                                         .Select(
                                                 c =>
                                                 {
                                                     return c.Clone();
                                                 }
                                                )
                                         .ToArray()
                   };
        }

        public static CbcConstraint Clone(this CbcConstraint constraint)
        {
            // The Type tag picks the subclass to cast to, so a constraint whose tag does not match
            // its runtime class throws InvalidCastException here.
            switch (constraint.Type)
            {
                case CbcConstraintType.Level:
                {
                    var levelConstraint = (CbcLevelConstraint)constraint;
                    return new CbcLevelConstraint
                           {
                               Attribute = levelConstraint.Attribute,
                               Comparator = levelConstraint.Comparator,
                               Level1 = levelConstraint.Level1,
                               Level2 = levelConstraint.Level2
                           };
                }
                case CbcConstraintType.LinearZero:
                {
                    var linearConstraint = (CbcLinearZeroConstraint)constraint;
                    return new CbcLinearZeroConstraint(linearConstraint.Attribute, linearConstraint.Comparator);
                }
                case CbcConstraintType.TwoLinears:
                {
                    var twoLinears = (CbcTwoLinearsConstraint)constraint;
                    return new CbcTwoLinearsConstraint(twoLinears.Attribute1, twoLinears.Comparator, twoLinears.Attribute2);
                }
                // Any other Type value yields null instead of an exception.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Attributes are cloned one by one through the overload below and keep their order. The
        /// coding-method dictionary is a new instance, but its entries hold the same keys and
        /// values as the source.
        /// </summary>
        public static AttributeModel Clone(this AttributeModel model)
        {
            var returnValue = new AttributeModel();
            returnValue.AddRange(model.Select(
                                              a =>
                                              {
                                                  return a.Clone();
                                              }
                                             ));
            returnValue.Interactions.AddRange(model.Interactions.Select(i => i.Clone()));
            returnValue.AttributeCodingMethods = model.AttributeCodingMethods.ToDictionary(kv => kv.Key, kv => kv.Value);
            return returnValue;
        }

        /// <summary>
        /// The new attribute copies Label and RankOrder and gets a fresh AttributeLevel for each
        /// level, with the same label and value, in the same order.
        /// </summary>
        public static Attribute Clone(this Attribute attribute)
        {
            var newAttribute = new Attribute { Label = attribute.Label, RankOrder = attribute.RankOrder };
            newAttribute.AddRange(
                                  attribute.Select(
                                                   l =>
                                                   {
                                                       return new AttributeLevel(l.Label, l.Value);
                                                   }
                                                  )
                                 );
            return newAttribute;
        }
    }
}
