using System.ComponentModel;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Method for coding the Attribute
	/// </summary>
	public enum AttributeCodingMethod
	{
		/// <summary>
		/// Part-worth
		/// </summary>
		[Description("Part-worth")]
		PartWorth,
		/// <summary>
		/// Linear
		/// </summary>
		[Description("Linear")]
		Linear,
		/// <summary>
		/// User-specified
		/// </summary>
		[Description("User-specified")]
		UserSpecified,
		/// <summary>
		/// Log-linear
		/// </summary>
		[Description("Log-linear")]
		LogLinear,
		/// <summary>
		/// Piecewise
		/// </summary>
		[Description("Piecewise")]
		Piecewise,
		/// <summary>
		/// Members take their integer values from their position, so adding new members anywhere
		/// but the end changes stored values.
		/// </summary>
		[Description("Excluded")]
		Excluded
	}
}
