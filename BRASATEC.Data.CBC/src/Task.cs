/*
 * Enumerations shared by the choice data readers and writers: none handling, response types, task
 * types, dual-none answers and constraint kinds. Several carry alias names that share the
 * underlying value of a primary member.
 */
using System;

namespace BRASATEC.Data.CBC
{
    public enum ChoiceTaskNoneOption
    {
        NotPresent, Present, DualResponse,
        // the older engines' names: no none, a none concept within the task, a none asked apart
        None = NotPresent, NotApplicable = NotPresent, NotIncluded = NotPresent, Off = NotPresent,
        Explicit = Present, ExplicitAnOption = Present, PartWorth = Present, Allow = Present,
        NoneOutside = DualResponse, Alternative = DualResponse, Always = DualResponse
    }
    public enum ChoiceTaskResponseType {PerTask, PerConcept, PerContext, BestWorst, Discrete = PerTask}
    public enum ChoiceTaskType { Random, Fixed }
    public enum DualNoneResponse
    {
        /// <summary>
        /// The legacy file codes differ from this member order: the reader and writer map 1 to
        /// WouldChoose and 2 to WouldNotChoose.
        /// </summary>
        Missing, WouldNotChoose, WouldChoose,
        DualResponseMissing = Missing, DualResponseWouldNotChoose = WouldNotChoose, Normal = WouldChoose
    }
    public enum ConstraintComparator { LessThan, GreaterThan }
    public enum ConstraintType
    {
        Level, LinearZero, TwoLinears,
        LevelOrder = Level, LevelConstraint = Level,
        OneLinear = LinearZero, LinearZeroConstraint = LinearZero,
        TwoLinear = TwoLinears, TwoLinearsConstraint = TwoLinears
    }
}
