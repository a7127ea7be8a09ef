using System;

namespace BRASATEC.Data.CBC
{
    public enum ChoiceTaskNoneOption { NotPresent, Present, DualResponse }
    public enum ChoiceTaskResponseType {PerTask, PerConcept, PerContext, BestWorst}
    public enum ChoiceTaskType { Random, Fixed }
    /// <summary>
    /// The enum order does not follow the file codes, which are 1 for WouldChoose and 2 for
    /// WouldNotChoose.
    /// </summary>
    public enum DualNoneResponse { Missing, WouldNotChoose, WouldChoose }
    public enum ConstraintComparator { LessThan, GreaterThan }
    public enum ConstraintType { Level, LinearZero, TwoLinears }
}
