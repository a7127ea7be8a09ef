using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Interface for attribute interactions
	/// </summary>
	public interface IAttributeInteractions : IList<AttributeInteraction>
	{
		/// <summary>
		/// Appends multiple objects to the end of the list
		/// </summary>
		/// <param name="attributeInteractions"></param>
		void AddRange(IEnumerable<AttributeInteraction> attributeInteractions);
	}
}
