/*
 * Builds one placeholder conjoint task from an attribute table and settings, and returns it
 * wrapped in an operation result. The constructor turns the settings into a prohibitions checker
 * and creates a random generator. CreateDesign reseeds that generator and asks a single-concept or
 * pairwise generator for a pool of one task. If the pool is empty, it falls back to a newly
 * allocated task of concept rows by attribute columns. Cancellation and other exceptions come back
 * as Canceled and Failure results instead of propagating.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	public class CvaLegacyDummyDesigner
	{
		private readonly IAttributeTable _attributeTable;
		private readonly CvaLegacyDummyDesignGenerationSettings _settings;
		private readonly CvaProhibitionsChecker _prohibitionsChecker;
		private readonly MTUniformGenerator _random;

		public CvaLegacyDummyDesigner( IAttributeTable attributeTable, CvaLegacyDummyDesignGenerationSettings settings )
		{
			_attributeTable        = attributeTable;
			_settings              = settings;
			_prohibitionsChecker   = new CvaProhibitionsChecker( _settings.Prohibitions, _settings.GroupProhibitions, _settings.ThrowOutObvious, _attributeTable );
			_random                = new MTUniformGenerator();
		}
		
		public OperationResult<ConjointTask> CreateDesign( )
		{
			List<string> warnings = new List<string>();
			ConjointTask cvaTask;

			try
			{
				// Reseeding with a fixed value on every call makes each call start from the same
				// random sequence, so equal settings give equal tasks.
				_random.Seed( 1 );

				int conceptCount;
				IList<ConjointTask> cvaTasks;
				
				// Any task type other than SingleConcept falls through to the pairwise generator
				// and two concepts.
				if( _settings.TaskType == CvaTaskType.SingleConcept )
				{
					SingleConceptTaskGenerator cvaTaskGen = new SingleConceptTaskGenerator( _attributeTable, _random, _prohibitionsChecker );
					cvaTasks = cvaTaskGen.GeneratePool( 1, null, null, default, ref warnings);
					conceptCount = 1;
				}
				else
				{
					PairwiseTaskGenerator cvaTaskGen = new PairwiseTaskGenerator( _attributeTable, _random, _prohibitionsChecker );
					cvaTasks = cvaTaskGen.GeneratePool( 1, null, null, default, ref warnings );
					conceptCount = 2;
				}

				// An empty pool still ends in a Success result, carrying the freshly allocated
				// matrix rather than a generated task.
				if( cvaTasks.Count == 0 )
				{
					cvaTask = new ConjointTask
					{
						Concepts = MatrixExtensions.AllocateMatrix<double>( conceptCount, _attributeTable.Count ),
					};
				}
				else
				{
					cvaTask = cvaTasks[0];
				}
			}
			catch( OperationCanceledException )
			{
				return new OperationResult<ConjointTask>( OperationResultStatus.Canceled, null, null );
			}
			catch( Exception ex )
			{
				return new OperationResult<ConjointTask>( OperationResultStatus.Failure, ex.Message, null );
			}

			return new OperationResult<ConjointTask>( OperationResultStatus.Success, null, cvaTask );
		}
	}
}
