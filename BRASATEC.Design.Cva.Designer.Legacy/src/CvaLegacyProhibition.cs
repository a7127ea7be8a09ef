/*
 * Describes prohibitions as lists of 1-based attribute and level pairs; a prohibition spanning
 * ConceptCount concepts stores AttributeCount pairs for each concept, one concept after another.
 */
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	public class AttributeLevelPair
	{
		public int Attribute { get; set; }
		public int Level { get; set; }
	}

	public class CvaLegacyProhibition
	{
		private readonly List<AttributeLevelPair> _pairs;

		public CvaLegacyProhibition( int attributeCount, int conceptCount, IList<AttributeLevelPair> pairs )
		{
			AttributeCount = attributeCount;
			ConceptCount   = conceptCount;
			_pairs         = pairs.ToList();
		}

		public int ConceptCount { get; private set; }

		public int AttributeCount { get; private set; }

		public int AttributeLevelPairsCount => _pairs.Count;

		public AttributeLevelPair this[ int index ] => _pairs[ index ];
		/// <summary>
		/// Pairs are laid out concept by concept: with AttributeCount 2, concept 1 and attribute 0
		/// read pair 2.
		/// </summary>
		public AttributeLevelPair this[int concept, int att] 
			=> _pairs[concept * AttributeCount + att];
	}
}
