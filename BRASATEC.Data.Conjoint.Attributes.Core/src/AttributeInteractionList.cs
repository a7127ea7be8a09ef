/*
 * Holds attribute interactions as a list that re-sorts itself after the copying constructor, Add
 * and the interface AddRange. Equals and GetHashCode both walk the elements position by position,
 * so both rely on that sorted order.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.Data.Conjoint.Attributes.Core
{
	public class AttributeInteractionList : List<AttributeInteraction>, IAttributeInteractions
	{
		public AttributeInteractionList() : base () { }
		public AttributeInteractionList(IEnumerable<AttributeInteraction> collection) : base(collection) => Sort();

		/// <summary>
		/// Hides List.Add rather than overriding it, so a call made through a
		/// List&lt;AttributeInteraction&gt; reference does not sort.
		/// </summary>
		public void Add(AttributeInteraction interaction)
		{
			base.Add(interaction);
			Sort();
		}

		public override bool Equals(object obj)
		{
			var lst = obj as AttributeInteractionList;
			if (lst == null)
			{
				return false;
			}

			if (this.Count != lst.Count)
			{
				return false;
			}

			for (int i = 0; i < this.Count; i++)
			{
				if (!this[i].Equals(lst[i]))
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// The fold depends on order: element hashes 1 then 2 give (17*31+1)*31+2 = 16370.
		/// </summary>
		public override int GetHashCode()
		{
			var hash = 17;

			foreach (AttributeInteraction interaction in this)
			{
				hash = hash * 31 + interaction.GetHashCode();
			}

			return hash;
		}

		/// <summary>
		/// Explicit AddRange goes to List.AddRange and then re-sorts the list.
		/// </summary>
		void IAttributeInteractions.AddRange(IEnumerable<AttributeInteraction> attributeInteractions)
		{
			this.AddRange(attributeInteractions);
			Sort();
		}
	}
}
