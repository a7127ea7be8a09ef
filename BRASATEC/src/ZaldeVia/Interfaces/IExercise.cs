/*
 * Declares a conjoint exercise with identity, name and attribute manager, analysis model creation,
 * license and analysis checks, attribute table and count, and merged row groups; it also listens
 * for message events and supports survey preview mode.
 */
using BRASATEC.Analysis.Simulation.Conjoint.Abstractions;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IExercise : IConjointExerciseSimulationInfo, IMessageEventListener, ISupportSurveyPreviewMode
	{
		string ExerciseId { get; }
		ExerciseType ExerciseType { get; }
		string Name { get; set; }
		AttributeManager AttManager { get; set; }
		IConjointAnalysisModel CreateAnalysisModel();
		/// <summary>
		/// errorMessage is an out parameter, so every implementation must assign it before
		/// returning, whatever the result.
		/// </summary>
		bool IsLicenseExceeded(out string errorMessage);
		/// <summary>
		/// errorMessage is passed by ref, so the caller must assign it before the call, and the
		/// method may read or replace it.
		/// </summary>
		bool VerifyForAnalysis(AnalysisType analysisType, IConjointAnalysisModel analysisModel, ref string errorMessage);
		IAttributeTable GetAttributeTable();
		MergedRowGroupList MergedRowManager { get; set; }
		int AttributeCount { get; }
		bool IsAltSpecOrPartialProfileAttribute(int attributeIndex);
		/// <summary>
		/// Returns through out a list of string keys, each paired with a list of strings, rather
		/// than a dictionary type.
		/// </summary>
		void GetNewLabelsDictionary(out System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<string, System.Collections.Generic.List<string>>> dictAttLabels);
	}
}
