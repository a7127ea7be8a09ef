using System;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
    /// <summary>
    ///     A collection of CBC constraints and enable/disable state.
    /// </summary>
    public class ConstraintInfoBinaryFormatter
    {
        /// <summary>
        ///     Gets or sets a value indicating whether the constraints are to be applied or not.
        /// </summary>
        /// <value>True if constraints are enabled, false if not.</value>
        public bool Enabled { get; set; }

        /// <summary>
        ///     Gets or sets the constraints.
        /// </summary>
        /// <value>The constraints.</value>
        public CbcConstraintBinaryFormatter[] Constraints { get; set; }
    }

    /// <summary>
    ///     A constraint on the levels of an attribute in a CBC task.
    /// </summary>
    public abstract class CbcConstraintBinaryFormatter
    {
    }

    /// <summary>
    ///     A constraint that constrains the amount of a variable, the choice alternatives must satisfy.
    /// </summary>
    /// <seealso cref="BRASATEC.LighthouseStudio.BinaryFormatter.CbcConstraintBinaryFormatter" />
    public sealed class CbcLevelConstraintBinaryFormatter : CbcConstraintBinaryFormatter
    {
        /// <summary>
        ///     Gets or sets the attribute.
        /// </summary>
        /// <value>The attribute.</value>
        public int Attribute { get; set; }

        /// <summary>
        ///     Gets or sets the level1.
        /// </summary>
        /// <value>The level1.</value>
        public int Level1 { get; set; }

        /// <summary>
        ///     Gets or sets the level2.
        /// </summary>
        /// <value>The level2.</value>
        public int Level2 { get; set; }
    }

    /// <summary>
    ///     A constraint that constrains a set of attributes to be greater than or less than zero. This constraint is for linear
    ///     predictors.
    /// </summary>
    /// <seealso cref="BRASATEC.LighthouseStudio.BinaryFormatter.CbcConstraintBinaryFormatter" />
    public sealed class CbcLinearZeroConstraintBinaryFormatter : CbcConstraintBinaryFormatter
    {
        /// <summary>
        ///     Gets or sets the attribute.
        /// </summary>
        /// <value>The attribute.</value>
        public int Attribute { get; set; }

        /// <summary>
        ///     Gets or sets the comparator.
        /// </summary>
        /// <value>The comparator.</value>
        public CbcConstraintComparatorBinaryFormatter Comparator { get; set; }
    }

    /// <summary>
    ///     A constraint that constrains one set of attributes to be greater than or less than another set.
    /// </summary>
    /// <seealso cref="BRASATEC.LighthouseStudio.BinaryFormatter.CbcConstraintBinaryFormatter" />
    public sealed class CbcTwoLinearsConstraintBinaryFormatter : CbcConstraintBinaryFormatter
    {
        /// <summary>
        ///     Gets or sets the attribute1.
        /// </summary>
        /// <value>The attribute1.</value>
        public int Attribute1 { get; set; }

        /// <summary>
        ///     Gets or sets the attribute2.
        /// </summary>
        /// <value>The attribute2.</value>
        public int Attribute2 { get; set; }

        /// <summary>
        ///     Gets or sets the comparator.
        /// </summary>
        /// <value>The comparator.</value>
        public CbcConstraintComparatorBinaryFormatter Comparator { get; set; }
    }
}
