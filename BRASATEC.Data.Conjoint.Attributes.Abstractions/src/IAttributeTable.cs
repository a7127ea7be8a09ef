using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint.Attributes.Abstractions
{
	/// <summary>
	/// Interface for attribute tables: the attributes of a conjoint exercise, in order
	/// </summary>
	public interface IAttributeTable : IList<Attribute>
	{
	}
}
