/*
 * Extends IAttributeTable with settable attribute coding methods keyed by integer and a list of
 * pairwise attribute interactions.
 */
using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Interface for attribute models
	/// </summary>
	public interface IAttributeModel : IAttributeTable
	{
		IDictionary<int, AttributeCodingMethod> AttributeCodingMethods { get; set; }
		/// <summary>
		/// Each interaction stores the smaller index first, so (2, 0) and (0, 2) compare equal.
		/// </summary>
		IAttributeInteractions Interactions { get; set; }
	}
}
