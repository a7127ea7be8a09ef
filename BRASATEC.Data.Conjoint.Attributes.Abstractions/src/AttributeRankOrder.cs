using System.ComponentModel;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Order the Attribute has been ranked
	/// </summary>
	public enum AttributeRankOrder
	{
		/// <summary>
		/// Unordered
		/// </summary>
		[Description("None")]
		None,
		/// <summary>
		/// Rank order when ordered from most preferred to least preferred
		/// </summary>
		[Description("Best to Worst")]
		BestToWorst,
		/// <summary>
		/// Rank order when ordered from least preferred to most preferred
		/// </summary>
		[Description("Worst to Best")]
		WorstToBest
	}
}
