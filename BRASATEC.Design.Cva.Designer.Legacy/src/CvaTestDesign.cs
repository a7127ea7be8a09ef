/*
 * Evaluates a design held as a list of versions. The constructor maps each attribute level to a
 * flat level index, and each level except level 0 to a coded variable index. TestDesign counts
 * one-way and two-way level frequencies, and fills in any missing version efficiencies. It then
 * builds the covariance of the coded task vectors and, from its correlation form, derives the
 * determinant and per-attribute efficiencies. The result properties are set only by TestDesign.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Mathematics.Statistics;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	public class CvaTestDesign : List<CvaDesignVersion>
	{

		private readonly IAttributeTable _attributeTable;
		private readonly int _totalLevels;
		private readonly int _variableCount;
		/// <summary>
		/// The level helper numbers every level in turn; the variable helper skips level 0 of each
		/// attribute, mapping it to int.MinValue. For attributes of 3 and 2 levels, levels get 0 to
		/// 4, and (0,1), (0,2), (1,1) get variables 0, 1, 2.
		/// </summary>
		private readonly Dictionary<(int attrIdx, int levelIdx), int> _levelIndexHelper;
		private readonly Dictionary<(int attrIdx, int levelIdx), int> _variableIndexHelper;

		public CvaTestDesign( IAttributeTable attributeTable )
		{
			_attributeTable = attributeTable;

			_totalLevels = attributeTable.Sum( a => a.Count );

			_variableCount = _totalLevels - attributeTable.Count;

			_levelIndexHelper = new Dictionary<(int attrIdx, int levelIdx), int>();
			int varIdx = 0;

			for( int i = 0; i < attributeTable.Count; i++ )
			{
				for( int j = 0; j < attributeTable[ i ].Count; j++ )
				{
					_levelIndexHelper[ (i, j) ] = varIdx;
					varIdx++;
				}
			}

			_variableIndexHelper = new Dictionary<(int attrIdx, int levelIdx), int>();
			int codedIdx = 0;

			for( int i = 0; i < attributeTable.Count; i++ )
			{
				_variableIndexHelper[ ( i, 0 ) ] = int.MinValue;
				for( int j = 1; j < attributeTable[ i ].Count; j++ )
				{
					_variableIndexHelper[ (i, j) ] = codedIdx;
					codedIdx++;
				}
			}
		}

		public IEnumerable<double> Efficiencies => this.Select( v => v.Efficiency );

		public int DegreesOfFreedom { get; private set; }

		public double Determinant { get; private set; }

		public IEnumerable<double> AttributeEfficiencies { get; private set; }

		public int[,] OneWayFrequencies { get; private set; }
		public int[,,] TwoWayFrequencies { get; private set; }

		public void TestDesign( IProgress<ProgressUpdate> progress, System.Threading.CancellationToken cancellationToken )
		{
			// Row 0 accumulates over all versions and row v+1 over version v, hence Count + 1
			// rows.
			OneWayFrequencies = new int[Count + 1, _totalLevels];
			TwoWayFrequencies = new int[Count + 1, _totalLevels, _totalLevels];
			
			double[] means = new double[ _variableCount ];
			double[,] omega = new double[_variableCount, _variableCount];

			Lazy<DesignEfficiency> designEfficiencyCalculator =
				new Lazy<DesignEfficiency>( ()=>new DesignEfficiency(_attributeTable));

			for( int v = 0; v < Count; v++ )
			{
				CvaDesignVersion version = this[ v ];

				// The efficiency calculator is only created when the first version with a NaN
				// efficiency appears.
				if( double.IsNaN( version.Efficiency ) )
				{
					version.Efficiency = designEfficiencyCalculator.Value.ComputeEfficiency( version );
				}

				foreach( var task in version )
				{
					double[] values = new double[ _variableCount ];

					for( int c = 0; c < task.ConceptCount; c++ )
					{
						List<int> presentLevels = new List<int>();
						for( int i = 0; i < task.AttributeCount; i++ )
						{
							int level = ( int )task[ c ][ i ];

							if( level == -1)
							{
								continue;
							}

							int idx = _levelIndexHelper[ ( i,level ) ];

							OneWayFrequencies[ 0, idx ]++;
							OneWayFrequencies[ v + 1, idx ]++;

							presentLevels.Add( idx );
						}

						for ( int i = 0; i < presentLevels.Count; i++)
						{
							for ( int j = 0; j < presentLevels.Count; j++)
							{
								TwoWayFrequencies[0, presentLevels[i], presentLevels[j]]++;
								TwoWayFrequencies[v + 1, presentLevels[i], presentLevels[j]]++;
							}
						}

						// A level shown in both concepts ends at -1, because concept 1 is written
						// after concept 0.
						double sign = ( c == 1 ) ? -1 : 1; //inverting the sign
						for( int i = 0; i < task.AttributeCount; i++ )
						{
							int codedIdx = ( int )task[ c ][ i ] == -1 ? int.MinValue : _variableIndexHelper[ ( i, (int)task[ c ][ i ] ) ];
							if( codedIdx != int.MinValue )
							{
								values[ codedIdx ] = sign;
							}
						}
					}

					for( int i = 0; i < _variableCount; i++ )
					{
						means[ i ] += values[ i ];
					}

					for( int i = 0; i < _variableCount; i++ )
					{
						for( int j = 0; j < _variableCount; j++ )
						{
							omega[ i, j ] += values[ i ] * values[ j ];
						}
					}
				}
				progress?.Report( v, 0, Count, "Testing design, please wait...");
				cancellationToken.ThrowIfCancellationRequested();
			}

			int tasks = this.Sum( v => v.TaskCount );

			// Degrees of freedom are total tasks minus coded variables minus one; below zero the
			// determinant becomes NaN and the efficiencies are not recomputed.
			DegreesOfFreedom = tasks - _variableCount - 1;

			if( DegreesOfFreedom < 0 )
			{
				Determinant = double.NaN;
				return;
			}

			for( int i = 0; i < _variableCount; i++ )
			{
				// Dividing the sums by the task count and subtracting products of means turns
				// omega into the population covariance of the coded variables.
				means[ i ] /= tasks;
			}

			for( int i = 0; i < _variableCount; i++ )
			{
				for( int j = 0; j < _variableCount; j++ )
				{
					omega[ i, j ] /= tasks;
					omega[ i, j ] -= means[ i ] * means[ j ];
				}
			}

			double[] stdevs = omega.DiagonalOf().Select( x => Math.Sqrt( x ) ).ToArray();

			double sumVif = 0;

			for( int i = 0; i < _variableCount; i++ )
			{
				for( int j = 0; j < _variableCount; j++ )
				{
					omega[ i, j ] /= stdevs[ i ] * stdevs[ j ];

					if( i == j )
					{
						continue;
					}

					sumVif += omega[ i, j ] * omega[ i, j ];
				}
			}

			sumVif /= _variableCount * ( _variableCount - 1 );
			sumVif =  Math.Sqrt(sumVif + 0.0000000001);

			double det = LinearAlgebra.Determinant( omega );

			// A determinant below 1e-50 gives NaN and skips the attribute efficiencies.
			if( det < 1e-50 )
			{
				Determinant = double.NaN;
				return;
			}

			Determinant = det;

			double[,] inverse = LinearAlgebra.Inverse( omega );

			double[] attVif = new double[_attributeTable.Count];
			double s1       = 0;
			double m1       = 0;
			double s2       = 0;
			var fs          = new double[_attributeTable.Count];

			int x = 0; //omega index
			int xi = 0; //attribute index

			// x marks where attribute xi's block of nLevels - 1 coded variables starts in the
			// inverse. Each pair i <= j in the block adds inverse[i,i] when i equals j, and
			// otherwise inverse[i,i] + inverse[j,j] - 2 inverse[i,j]. Each pair also adds
			// 2(nLevels - 1)/nLevels to fs. For 3 levels, fij is 4/3 over the pairs (0,0), (0,1),
			// (1,1).
			for( ; xi < _attributeTable.Count; xi++ )
			{
				int nLevels = _attributeTable[xi].Count;
				int k = x + nLevels - 1;

				double fij      = 2 * ( nLevels - 1.0 );
				fij            /= nLevels;

				for( int i = x; i < k; i++ )
				{
					for( int j = i; j < k; j++ )
					{
						if( i == j )
						{
							m1 = inverse[ i, i ];
						}
						else
						{
							m1 = inverse[ i, i ] + inverse[ j, j ] - 2 * inverse[ i, j ];
						}

						attVif[ xi ] += m1;
						s1           += m1;

						fs[ xi ]     += fij;
						s2           += fij;
					}
				}

				x += nLevels - 1;
			}

			for( int i = 0; i < _attributeTable.Count; i++ )
			{
				if( attVif[i] > 0 )
				{
					// A one-level attribute has no coded variables, so its entry stays 0.
					attVif[i] = fs[i] / attVif[i];
				}
			}

			AttributeEfficiencies = attVif;
		}
	}
}
