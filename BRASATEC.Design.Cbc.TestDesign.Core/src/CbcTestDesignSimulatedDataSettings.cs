using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// An instance of <see cref="CbcTestDesignSimulatedDataSettings"/> defines the
    /// setting information involved in simulating a LC respondent dataset
    /// </summary>
    public class CbcTestDesignSimulatedDataSettings
    {
        /// <summary>
        /// The desired maximum degree of parallelism for a simulation
        /// NOTE: determines the number of Tasks that will be attempted concurrently
        /// inside a single simulation
        /// </summary>
        public int MaxDegreeOfParallelism { get; set; } = -1;

        /// <summary>
        /// The count of simulated respondents
        /// </summary>
        public int SimulatedRespondentCount { get; set; }

        /// <summary>
        /// The percentage of tasks with none selection used in simulation
        /// </summary>
        public double NonePercentage { get; set; } = 0.15;

        /// <summary>
        /// The none option task setting
        /// </summary>
        public CbcChoiceTaskNoneOption NoneOption { get; set; }

        /// <summary>
        /// Is the simulation constant sum
        /// </summary>
        public bool IsConstantSum { get; set; }

        /// <summary>
        /// The conjoint attribute model
        /// </summary>
        public IAttributeModel AttributeModel { get; set; }
    }
}
