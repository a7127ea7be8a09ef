namespace BRASATEC.Data.MaxDiff.Abstractions
{
    using System.ComponentModel;

    /// <summary>
    /// Max Diff configured data schema
    /// </summary>
    public class MaxDiffRespondent
    {
        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the weight.
        /// </summary>
        /// <value>
        /// The weight.
        /// </value>
        public double Weight { get; set; }

        /// <summary>
        /// Gets or sets the demographics.
        /// </summary>
        /// <value>
        /// The demographics.
        /// </value>
        public double[] Demographics { get; set; }

        /// <summary>
        /// Gets or sets the tasks.
        /// </summary>
        /// <value>
        /// The tasks.
        /// </value>
        public MaxDiffTask[] Tasks { get; set; }

        /// <summary>
        /// Gets or sets the item anchor responses.
        /// </summary>
        /// <value>
        /// The item anchor responses.
        /// </value>
        public MaxDiffBinaryAnchorResponse[] ItemAnchorResponses { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffRespondent"/> class.
        /// </summary>
        public MaxDiffRespondent()
        {
            // Each respondent starts with a weight of 1 rather than the double default of 0. A
            // respondent whose weight is never set therefore counts once, not zero times, in any
            // sum weighted by this value.
            this.Weight = 1;
        }
    }

    /// <summary>
    /// Max diff task
    /// </summary>
    public class MaxDiffTask
    {
        /// <summary>
        /// Gets the value of a missing response.
        /// </summary>
        public const int MissingResponse = -1;

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        public int[] Items { get; set; }

        /// <summary>
        /// Gets or sets the best.
        /// </summary>
        /// <value>
        /// The best.
        /// </value>
        public int Best { get; set; }

        /// <summary>
        /// Gets or sets the worst.
        /// </summary>
        /// <value>
        /// The worst.
        /// </value>
        public int Worst { get; set; }

        /// <summary>
        /// Gets or sets the anchor response.
        /// </summary>
        /// <value>
        /// The anchor response.
        /// </value>
        public MaxDiffDualAnchorResponse AnchorResponse { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxDiffTask"/> class.
        /// </summary>
        public MaxDiffTask()
        {
            // Best and Worst start at MissingResponse (-1) instead of the int default of 0, so a
            // task with no pick can be told apart from one whose pick holds the value 0. Any code
            // that reads Best or Worst should compare against MissingResponse before using the
            // value as an item.
            this.Best = MissingResponse;
            // Worst follows the same rule as Best, and each is set on its own. A task may have a
            // best pick and still hold MissingResponse for worst, or the reverse.
            this.Worst = MissingResponse;
            // Missing is already the enum's zero value, so this line keeps the same state the
            // default would give. It makes the "not asked" starting state explicit, matching Best
            // and Worst.
            this.AnchorResponse = MaxDiffDualAnchorResponse.Missing;
        }
    }

    /// <summary>
    /// Indicates the method that will be used for anchor questions.
    /// </summary>
    public enum MaxDiffAnchorMethod
    {
        /// <summary>
        /// No anchor will be used.
        /// </summary>
        None = 0,

        /// <summary>
        /// A binary question will be asked after every task.
        /// </summary>
        DirectBinary = 1,

        /// <summary>
        /// A dual question will be asked after every task.
        /// </summary>
        DualResponse = 2,

        /// <summary>
        /// Both methods will be used.
        /// </summary>
        Both = 3
    }

    /// <summary>
    /// Represents the response a respondent can provide to a direct binary question based on magnitude.
    /// </summary>
    public enum MaxDiffBinaryAnchorResponse
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Greater than value.
        /// </summary>
        GreaterThan = 1,

        /// <summary>
        /// Less than value.
        /// </summary>
        LessThan = 2
    }

    /// <summary>
    /// Represents the response a respondent can provide to a dual question based on magnitude.
    /// </summary>
    public enum MaxDiffDualAnchorResponse
    {
        /// <summary>
        /// The anchor was not asked.
        /// </summary>
        Missing = 0,

        /// <summary>
        /// All of the items are important.
        /// </summary>
        AllAreImportant = 1,

        /// <summary>
        /// Some of the items are important.
        /// </summary>
        SomeAreImportant = 2,

        /// <summary>
        /// None of the items are important.
        /// </summary>
        NoneAreImportant = 3
    }

    /// <summary>
    /// Indicates which responses will be included for modeling.
    /// </summary>
    public enum MaxDiffIncludedResponses
    {
        /// <summary>
        /// Best and worst. The default.
        /// </summary>
        [Description("Best and Worst")]
        BestAndWorst = 0,

        /// <summary>
        /// Only best responses.
        /// </summary>
        [Description("Best Only")]
        BestOnly = 1,

        /// <summary>
        /// Only worst responses.
        /// </summary>
        [Description("Worst Only")]
        WorstOnly = 2
    }

    /// <summary>
    /// The reason why an item (in a task), would have an unknown value.
    /// </summary>
    public enum MaxDiffItemMissingReason
    {
        /// <summary>
        /// These members have no explicit values, so they are numbered 0, 1 and 2 in declaration
        /// order. Reordering them or inserting a new one ahead of the others changes the number of
        /// every member after it, and any stored or serialized value would then map to a different
        /// reason.
        /// </summary>
        MissingAtRandom,
        MissingInferior,
        MissingUnavailable
    }
}
