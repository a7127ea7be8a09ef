/*
 * Groups survey question types into the exercises they belong to. One extension answers whether a
 * type is part of any such exercise, and the other names which one: CVA, ACA, CBC, MXD or ACBC.
 * Both switches list the same fifteen types, so IsConjointType returns true exactly when
 * GetExerciseType returns something other than UNDEFINED. A new type has to be added to both
 * switches to keep them in step.
 */
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Extensions
{
    public static class QuestionTypeExtensions
    {
        /// <summary>
        /// Returns true for the CVA, ACA, CBC, MAXDIFF and ACBC question types; any value not
        /// listed here, including UNDEFINED, falls to the default and returns false.
        /// </summary>
        public static bool IsConjointType(this EQuestionType.Enum type)
        {
            switch (type)
            {
                case EQuestionType.Enum.CVA:
                case EQuestionType.Enum.ACA_RATING:
                case EQuestionType.Enum.ACA_IMPORTANCE:
                case EQuestionType.Enum.ACA_PAIR:
                case EQuestionType.Enum.ACA_CALIBRATION:
                case EQuestionType.Enum.ACA_UNACCEPTABLE:
                case EQuestionType.Enum.CBC_RANDOM_TASK:
                case EQuestionType.Enum.CBC_FIXED_TASK:
                case EQuestionType.Enum.MAXDIFF:
                case EQuestionType.Enum.ACBC_BYO:
                case EQuestionType.Enum.ACBC_SCREENING:
                case EQuestionType.Enum.ACBC_MUST_HAVE:
                case EQuestionType.Enum.ACBC_UNACCEPTABLE:
                case EQuestionType.Enum.ACBC_CHOICE_TASK:
                case EQuestionType.Enum.ACBC_CALIBRATION:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Several question types share one exercise: for example ACA_PAIR and ACA_RATING both give
        /// ACA, and CBC_FIXED_TASK gives CBC.
        /// </summary>
        public static EExerciseType.Enum GetExerciseType(this EQuestionType.Enum type)
        {
            switch (type)
            {
                case EQuestionType.Enum.CVA:
                    return EExerciseType.Enum.CVA;
                case EQuestionType.Enum.ACA_RATING:
                case EQuestionType.Enum.ACA_IMPORTANCE:
                case EQuestionType.Enum.ACA_PAIR:
                case EQuestionType.Enum.ACA_CALIBRATION:
                case EQuestionType.Enum.ACA_UNACCEPTABLE:
                    return EExerciseType.Enum.ACA;
                case EQuestionType.Enum.CBC_RANDOM_TASK:
                case EQuestionType.Enum.CBC_FIXED_TASK:
                    return EExerciseType.Enum.CBC;
                case EQuestionType.Enum.MAXDIFF:
                    return EExerciseType.Enum.MXD;
                case EQuestionType.Enum.ACBC_BYO:
                case EQuestionType.Enum.ACBC_SCREENING:
                case EQuestionType.Enum.ACBC_MUST_HAVE:
                case EQuestionType.Enum.ACBC_UNACCEPTABLE:
                case EQuestionType.Enum.ACBC_CHOICE_TASK:
                case EQuestionType.Enum.ACBC_CALIBRATION:
                    return EExerciseType.Enum.ACBC;

                // Types outside the fifteen listed above yield UNDEFINED rather than an exception,
                // so callers need to test for that value.
                default:
                    return EExerciseType.Enum.UNDEFINED;
            }
        }
    }
}
