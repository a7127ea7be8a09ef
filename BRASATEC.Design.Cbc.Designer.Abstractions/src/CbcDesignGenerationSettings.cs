using System.ComponentModel;

namespace BRASATEC.Design.Cbc.Designer.Abstractions
{
    /// <summary>
    /// Plain mutable options with no validation: counts may be set to zero or negative and nothing
    /// here rejects them. DesignType is not initialized, so it defaults to Standard, the enum
    /// member with value 0.
    /// </summary>
    public class CbcDesignGenerationSettings
    {
        /// <summary>
        /// Type of design to generate.
        /// </summary>
        public CbcDesignType DesignType { get; set; }
        /// <summary>
        /// Design generation method.
        /// </summary>
        public CbcDesignGenerationMethod GenerationMethod { get; set; } = CbcDesignGenerationMethod.BalancedOverlap;
        /// <summary>
        /// Number of versions to generate.
        /// </summary>
        public int VersionCount { get; set; } = 300;
        /// <summary>
        /// Number of tasks per version.
        /// </summary>
        public int TaskCount { get; set; } = 10;
        /// <summary>
        /// Number of concepts shown per task.
        /// </summary>
        public int ConceptsPerTask { get; set; } = 3;
        /// <summary>
        /// Random seed for reproducibility.
        /// </summary>
        public int RandomSeed { get; set; } = 1;
    }

    /// <summary>
    /// Recognized designer types.
    /// </summary>
    public enum CbcDesignType
    {
        /// <summary>
        /// The Description attribute holds the readable label for each member, so renaming a member
        /// does not change the label shown. Standard has value 0, which makes it what an unset
        /// DesignType holds.
        /// </summary>
        [Description("Standard")]
        Standard = 0,
        /// <summary>
        /// Generates versions used to extract AS Weights.
        /// </summary>
        [Description("Alternative Specific")]
        AlternativeSpecific = 1,
        /// <summary>
        /// Generates versions used to extract importance scores using a PP specification.
        /// </summary>
        [Description("Partial Profile")]
        PartialProfile = 2,
    }

    /// <summary>
    /// Members start at 1, so a default-initialized value of this type is 0 and matches no named
    /// method. The settings class avoids that by initializing GenerationMethod to BalancedOverlap.
    /// </summary>
    public enum CbcDesignGenerationMethod
    {
        /// <summary>
        /// Generates all possible combination of concepts. It is possible to easily exceed 1000s of tasks, and range into the millions. Here use caution, as processing tens or millions of tasks may not be feasibile.
        /// </summary>
        [Description("Complete Enumeration")]
        CompleteEnumeration = 1,
        /// <summary>
        /// Attempts to generate a near orthogonal design. Starts with a complete enumeration design, and progressively removes concept counts that are above the target average count. This approach works very well for simple standard CBC designs.
        /// </summary>
        [Description("Shortcut")]
        Shortcut = 2,
        /// <summary>
        /// Generates a design based upon the target number of versions and tasks. All versions and tasks are generated randomly. Because the randomization occurs at the global level, it may not always generate designs that are perfectly orthogonal or avoid dominant tasks at the sample level. 
        /// </summary>
        [Description("Random")]
        Random = 3,
        /// <summary>
        /// A domain specific algorithm that helps to balance overlapping versions. This attempts to ensure that random or otherwise unbalanced versions do not undermine the resulting design.
        /// </summary>
        [Description("Balanced Overlap")]
        BalancedOverlap = 4,
        /// <summary>
        /// Reads the design from a Sawtooth DEF file. This supports Standard CBC and Alternative Specific designs only.
        /// </summary>
        [Description("Imported")]
        Imported = 5,
    }
}
