/*
 * Decides whether a generated conjoint task breaks the configured rules, and can mark banned level
 * pairs in a joint frequency matrix. The constructor splits prohibitions by ConceptCount:
 * single-concept ones are tested on each concept alone, and the rest across all concepts of a
 * task. IsProhibited runs its checks in order and stops at the first hit. Prohibitions use 1-based
 * attributes and levels, while task concepts hold 0-based levels, with -1 for an absent attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	internal class CvaProhibitionsChecker
	{
		/// <summary>
		/// A task is obvious when the mean score per attribute exceeds this in absolute value; with
		/// 4 attributes a sum of 3 gives 0.75 and passes, while 2 gives 0.5 and does not.
		/// </summary>
		private const double ObviousThreshold = 0.749;

		private readonly List<CvaLegacyProhibition> _withinConceptProhibs;
		private readonly List<CvaLegacyProhibition> _betweenConceptProhibs;
		private readonly List<CvaLegacyGroupProhibition> _groupProhibitions;
		private readonly bool _checkObvious;
		private readonly IAttributeTable _attributeTable;

		public CvaProhibitionsChecker(
			IEnumerable<CvaLegacyProhibition> prohibitions, 
			IEnumerable<CvaLegacyGroupProhibition> groupProhibitions,
			bool checkObvious,
			IAttributeTable attributeTable)
		{
			_withinConceptProhibs  = new List<CvaLegacyProhibition>();
			_betweenConceptProhibs = new List<CvaLegacyProhibition>();

			if( ( prohibitions != null ) && ( prohibitions.Any() ) )
			{
				foreach( CvaLegacyProhibition prohib in prohibitions )
				{
					if( prohib.ConceptCount == 1 )
					{
						_withinConceptProhibs.Add( prohib );
					}
					else
					{
						_betweenConceptProhibs.Add( prohib );
					}
				}
			}
			
			_groupProhibitions = groupProhibitions?.ToList() ?? new List<CvaLegacyGroupProhibition>();
			_checkObvious      = checkObvious;
			_attributeTable    = attributeTable;
		}

		/// <summary>
		/// Only within-concept prohibitions of exactly two attributes are applied; each banned
		/// level combination is set to int.MaxValue in both orders, keeping the matrix symmetric.
		/// </summary>
		public void EditJointFrequencies( JointFrequencyMatrix jointFrequencyMatrix )
		{
			foreach( CvaLegacyProhibition prohib in _withinConceptProhibs )
			{
				if( prohib.AttributeCount == 2 )
				{
					int a0 = prohib[ 0 ].Attribute - 1;
					int a1 = prohib[ 1 ].Attribute - 1;
					// A level of 0 or less matches every level of that attribute.
					int first0 = prohib[ 0 ].Level > 0 ? prohib[ 0 ].Level - 1 : 0;
					int last0  = prohib[ 0 ].Level > 0 ? prohib[ 0 ].Level - 1 : _attributeTable[ a0 ].Count - 1;
					int first1 = prohib[ 1 ].Level > 0 ? prohib[ 1 ].Level - 1 : 0;
					int last1  = prohib[ 1 ].Level > 0 ? prohib[ 1 ].Level - 1 : _attributeTable[ a1 ].Count - 1;

					// Example: attribute 1 level 2 with attribute 3 level 0 marks level index 1 of
					// attribute index 0 against every level of attribute index 2.
					for( int l0 = first0; l0 <= last0; l0++ )
					{
						for( int l1 = first1; l1 <= last1; l1++ )
						{
							jointFrequencyMatrix[ a0, l0, a1, l1 ] = int.MaxValue;
							jointFrequencyMatrix[ a1, l1, a0, l0 ] = int.MaxValue;
						}
					}
				}
			}
		}

		public bool IsProhibited( ConjointTask task, bool checkGroups = true )
		{
			if( _checkObvious )
			{
				if( IsObvious( task ) )
				{
					return true;
				}
			}

			// Only a two-concept task is compared across concepts: showing the same level of any
			// attribute in both concepts rejects it, unless either side is -1.
			if( task.ConceptCount == 2 )
			{
				for( int i = 0; i < _attributeTable.Count; i++ )
				{
					if( ( task[ 0 ][ i ] != -1 ) && ( task[ 1 ][ i ] != -1 ) && ( task[ 0 ][ i ] == task[ 1 ][ i ] ) )
					{
						return true;
					}
				}
			}

			for( int c = 0; c < task.ConceptCount; c++ )
			{
				if( IsProhibited( task[ c ] ) )
				{
					return true;
				}

				if( checkGroups && IsGroupProhibited( task[c] ) )
				{
					return true;
				}
			}

			if( IsBetweenProhibited( task ) )
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// A prohibition matches when all its pairs match; an absent attribute (-1) breaks the
		/// match, and a pair level of 0 or less accepts any present level.
		/// </summary>
		private bool IsProhibited( double[] concept )
		{
			foreach( CvaLegacyProhibition prohib in _withinConceptProhibs )
			{
				bool prohibited = true;

				for( int p = 0; p < prohib.AttributeCount; p++ )
				{
                    int  taskLevel  = Convert.ToInt32(concept[ prohib[ p ].Attribute - 1 ] );
					int  prohibited0BaseLevel = prohib[p].Level - 1;

					if( taskLevel == -1 )
					{
						prohibited = false;
						break;
					}

					if( ( prohibited0BaseLevel >= 0 ) && ( taskLevel != prohibited0BaseLevel ) )
					{
						prohibited = false;
						break;
					}
				}

				if( prohibited )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Counts the pairs the concept shows and rejects when the count leaves the allowed range;
		/// with min 1 and max 2, zero or three matches are both prohibited.
		/// </summary>
		private bool IsGroupProhibited( double[] concept )
		{
			foreach (CvaLegacyGroupProhibition prohibition in _groupProhibitions)
			{
				int count = 0;

				for( int p = 0; p < prohibition.AttributeLevelPairsCount; p++ )
				{
					AttributeLevelPair pair = prohibition[p];
					if( concept[ pair.Attribute - 1 ] == pair.Level - 1 )
					{
						count++;
					}
				}

				if( count > prohibition.MaxAllowedAttributes || count < prohibition.MinAllowedAttributes )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// A between-concept prohibition is hit once every one of its ConceptCount patterns has
		/// been matched by some concept of the task; one concept may satisfy several patterns.
		/// </summary>
		private bool IsBetweenProhibited( ConjointTask task )
		{
			foreach( CvaLegacyProhibition prohib in _betweenConceptProhibs )
			{
				int   size                     = prohib.ConceptCount;
				bool[] prohibitedConceptsFound = new bool[ size ];

				for( int i = 0; i < task.ConceptCount; i++ )
				{
					MatchConcept( prohib, task[ i ], ref prohibitedConceptsFound );
				}

				if( prohibitedConceptsFound.Count( x => x ) == size )
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Sets the flag of each pattern j whose pairs all equal this concept's levels; flags from
		/// earlier concepts stay set, so calls accumulate over a task.
		/// </summary>
		private static bool MatchConcept( CvaLegacyProhibition prohibition, double[] concept, ref bool[] conceptFound )
		{
			int size  = prohibition.ConceptCount;

			for( int j = 0; j < size; j++ )
			{
				bool match = true;

				for( int att = 0; att < prohibition.AttributeCount; att++ )
				{
					AttributeLevelPair pair = prohibition[ j, att ];
					if( concept[ pair.Attribute - 1 ] != pair.Level - 1 )
					{
						match = false;
						break;
					}
				}

				if( match )
				{
					conceptFound[ j ] = true;
				}
			}

			return conceptFound.Any();
		}

		/// <summary>
		/// For one concept, each ranked attribute scores +1 at its best level, -1 at its worst, and
		/// 0 in between. For two concepts, each ranked attribute scores -1 when concept 1 is better
		/// and +1 otherwise, ties included.
		/// </summary>
		private bool IsObvious( ConjointTask task )
		{
			double sum = 0;

			if( task.ConceptCount == 1 )
			{
				for( int i = 0; i < _attributeTable.Count; i++ )
				{
					if( _attributeTable[i].RankOrder == AttributeRankOrder.WorstToBest )
					{
						if( task[ 0 ][ i ] == 0 )
						{
							sum--;
						}
						else if( task[ 0 ][ i ] == ( _attributeTable[ i ].Count - 1 ) )
						{
							sum++;
						}
					}
					else if( _attributeTable[i].RankOrder == AttributeRankOrder.BestToWorst )
					{
						if( task[ 0 ][ i ] == 0 )
						{
							sum++;
						}
						else if( task[ 0 ][ i ] == ( _attributeTable[ i ].Count - 1 ) )
						{
							sum--;
						}
					}
				}
			}
			else
			{
				for( int i = 0; i < _attributeTable.Count; i++ )
				{
					if ((task[0][i] == -1) || (task[1][i] == -1))
					{
						return false;
					}

					if( _attributeTable[i].RankOrder == AttributeRankOrder.WorstToBest )
					{
						if (task[0][i] < task[1][i])
						{
							sum--;
						}
						else
						{
							sum++;
						}
					}
					else if( _attributeTable[i].RankOrder == AttributeRankOrder.BestToWorst )
					{
						if (task[0][i] > task[1][i])
						{
							sum--;
						}
						else
						{
							sum++;
						}
					}
				}
			}

			// The sum is divided by all attributes, unranked ones included: 3 ranked attributes
			// all favouring one concept out of 5 gives 0.6, below the threshold.
			return Math.Abs( sum / _attributeTable.Count ) > ObviousThreshold;
		}
	}
}
