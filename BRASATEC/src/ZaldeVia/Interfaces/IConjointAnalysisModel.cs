/*
 * Extends IAnalysisModel with conjoint settings: the exercise id and type, respondent numbering
 * method and variable, filters, the none parameter, utility scaling and importances, plus reading
 * and updating the attribute model.
 */
using BRASATEC.Analysis.Utilities.Conjoint.UtilityConversion;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IConjointAnalysisModel : IAnalysisModel
	{
		string ExerciseId { get; }
		ExerciseType ExerciseType { get; }
		RespondentNumberingMethod RespondentNumberingMethod { get; set; }
		string RespondentNumberingVariable { get; set; }
		List<string> RespondentFilters { get; set; }
		/// <summary>
		/// The optional flag defaults to false, so a call with no argument is the same as passing
		/// false.
		/// </summary>
		IAttributeModel GetAttributeModel(bool expandSummedPriceToPartWorth=false);
		void UpdateAttributeTable(IAttributeTable updatedAttributeTable, bool updateLevelValues);
		bool HasNoneParameter { get; set; }
		ConjointUtilityScalingMethod UtilityScalingMethod { get; set; }
		bool IncludeImportances { get; set; }
	}
}
