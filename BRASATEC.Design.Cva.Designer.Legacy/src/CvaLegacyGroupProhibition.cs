/*
 * Holds attribute-level pairs with a minimum and maximum count; the prohibitions checker rejects a
 * concept whose number of matching pairs falls outside that inclusive range.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	public class CvaLegacyGroupProhibition
	{
		private readonly List<AttributeLevelPair> _pairs;
	
		public CvaLegacyGroupProhibition( int minAllowed, int maxAllowed, IList<AttributeLevelPair> pairs )
		{
			MinAllowedAttributes = minAllowed;
			MaxAllowedAttributes = maxAllowed;
			_pairs               = pairs.ToList();
		}

		public int MinAllowedAttributes { get; }

		public int MaxAllowedAttributes { get; }

		public int AttributeLevelPairsCount => _pairs.Count;

		public AttributeLevelPair this[ int idx ] => _pairs[ idx ];
	}
}
