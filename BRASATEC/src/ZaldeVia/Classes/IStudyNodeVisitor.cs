/*
 * Declares a visitor over the study tree with one Visit overload per node type, covering the
 * project, lists and questions, the conjoint managers, exercises and settings, and exports,
 * recodes, filters and weights. Any class that implements it must supply every overload, so adding
 * a node type here forces a new method in each implementer. IStudyNode.AcceptVisitor takes this
 * visitor, and VisitNodesRecursively takes an IStudyNode, the type that exposes
 * GetStudyNodeChildren.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
	public interface IStudyNodeVisitor
	{
		/// <summary>
		/// This is the only member that takes the general IStudyNode rather than a concrete type,
		/// so it can start from any node in the tree.
		/// </summary>
		void VisitNodesRecursively(IStudyNode node);

		void Visit(ILighthouseProject lighthouseProject);

		#region ListManagement.Core

		void Visit(IListManager listManager);
		void Visit(PredefinedList predefinedList);
		void Visit(ListItem listItem);
		void Visit(ConstructedList constructedList);

		#endregion

		#region Question Object types

		/// <summary>
		/// Overloads bind on the argument's compile-time type, so which one runs depends on how the
		/// caller types the node, not on its runtime class.
		/// </summary>
		void Visit(QuestionManager questionManager);
		void Visit(PageBreak pageBreak);
		void Visit(LoginQuestion loginQuestion);
		void Visit(SelectQuestion selectQuestion);
		void Visit(NumericQuestion numericQuestion);
		void Visit(OpenEndQuestion openEndQuestion);
		void Visit(ConstantSumQuestion constantSumQuestion);
		void Visit(RankingQuestion rankingQuestion);
		void Visit(SemanticDiffQuestion semanticDiffQuestion);
		void Visit(TextQuestion textQuestion);
		void Visit(GridQuestion gridQuestion);
		void Visit(GridVariable gridVariable);
		/// <summary>
		/// Each grid variable kind has its own overload beside the GridVariable one, and all of
		/// them use the parameter name gridVariable.
		/// </summary>
		void Visit(GridVariableSelect gridVariable);
		void Visit(GridVariableNumeric gridVariable);
		void Visit(GridVariableOpenEnd gridVariable);
		void Visit(GridVariableConstantSum gridVariable);
		void Visit(GridVariableRanking gridVariable);
		void Visit(FreeFormatQuestion freeFormatQuestion);
		/// <summary>
		/// Fully qualified to the Interfaces namespace, this overload takes the interface type,
		/// while the next six take concrete free format variable classes.
		/// </summary>
		void Visit(BRASATEC.ZaldeVia.Interfaces.IFreeFormatVariable freeFormatVariable);
		void Visit(FreeFormatVariableRadio freeFormatVariable);
		void Visit(FreeFormatVariableCheckBox freeFormatVariable);
		void Visit(FreeFormatVariableComboBox freeFormatVariable);
		void Visit(FreeFormatVariableNumeric freeFormatVariable);
		void Visit(FreeFormatVariableText freeFormatVariable);
		void Visit(FreeFormatVariableTextArea freeFormatVariable);
		void Visit(FreeFormatVariableHidden freeFormatVariable);
		void Visit(QuotaQuestion quotaQuestion);
		void Visit(QuotaCell quotaCell);
		void Visit(MaxDiffQuestion maxDiffQuestion);
		void Visit(CbcQuestion cbcQuestion);
		void Visit(AcbcQuestion acbcQuestion);
		void Visit(AcaQuestion acaQuestion);
		void Visit(CvaQuestion cvaQuestion);
		void Visit(TerminationQuestion terminatingQuestion);

		#endregion

		#region Skip visits


		void Visit(Skip skip);

		#endregion


		#region Maxdiff visits

		void Visit(MaxDiffManager maxDiffManager);
		void Visit(MaxDiffExercise maxDiffExercise);

		#endregion

		#region CBC visits

		void Visit(CbcManager cbcManager);
		void Visit(CbcExercise cbcExercise);
		void Visit(CbcTaskTemplate cbcTaskTemplate);
		void Visit(CbcNoneOptionSettings cbcNoneOptionSettings);
		void Visit(CbcConstantSumSettings cbcConstantSumSettings);
		void Visit(CbcShelfFacingDisplaySettings cbcShelfFacingDisplaySettings);

		#endregion

		#region ACBC visits

		void Visit(AcbcManager acbcManager);
		void Visit(AcbcExercise acbcExercise);
		void Visit(AcbcByoQuestionSettings byoSettings);
		void Visit(AcbcScreenerQuestionSettings screenerSettings);
		/// <summary>
		/// Fully qualified to the Models namespace, unlike the other ACBC settings types, so it
		/// binds to that namespace's type.
		/// </summary>
		void Visit(BRASATEC.ZaldeVia.Models.AcbcMustHaveQuestionSettings mustHaveSettings);
		void Visit(AcbcUnacceptableQuestionSettings unacceptableSettings);
		void Visit(AcbcTournamentQuestionSettings tournamentSettings);
		void Visit(AcbcCalibrationQuestionSettings calibrationSettings);

		#endregion

		#region ACA visits

		void Visit(AcaManager acaManager);
		void Visit(AcaExercise acaExercise);
		void Visit(AcaCalibrationsTemplate acaCalibrationTemplate);
		void Visit(AcaImportancesTemplate acaImportanceTemplate);
		void Visit(AcaPairsTemplate acaPairTemplate);
		void Visit(AcaRatingsTemplate acaRatingTemplate);

		#endregion

		#region CVA visits

		void Visit(CvaManager cvaManager);
		void Visit(CvaExercise cvaExercise);

		#endregion

		void Visit(AttributeManager attributeManager);
		/// <summary>
		/// The parameter is named attributeBase but typed LhsConjointAttribute; AttributeBase and
		/// Level get their own overloads after the LhsConjoint pair.
		/// </summary>
		void Visit(LhsConjointAttribute attributeBase);
		void Visit(LhsConjointLevel level);
		void Visit(AttributeBase attributeBase);
		void Visit(Level level);
		
		#region ACBC Lists

		void Visit(AcbcAttributeListManager attributeListManager);
		void Visit(AcbcListAttribute baseAttribute);
		/// <summary>
		/// Fully qualified to BRASATEC.ZaldeVia, so this names ListAttribute in that namespace
		/// rather than any same-named type in scope.
		/// </summary>
		void Visit(BRASATEC.ZaldeVia.ListAttribute listAttribute);

		#endregion

		void Visit(FormatSettings formatSettings);

		#region ErrorMessages

		void Visit(ErrorMessageManager errorMessageManager);
		void Visit(ErrorMessage errorMessage);
		#endregion
		void Visit(SurveyAccessManager surveyAccessManager);
		void Visit(ExportManager exportManager);
		void Visit(ExportJob exportJob);
		/// <summary>
		/// Typed RecodeMapList despite the parameter name; RecodeManager has its own overload, and
		/// FilterList and FilterManager are split the same way.
		/// </summary>
		void Visit(RecodeMapList recodeManager);
		void Visit(RecodeMap recodeMap);
		void Visit(RecodeManager recodeManager);
		void Visit(FilterList filterManager);
		void Visit(Filter filter);
		void Visit(FilterManager filterManager);
		void Visit(DataGeneratorSettings dataGeneratorSettings);
		void Visit(Weights weights);
		void Visit(WeightSettings weightSettings);
	}
}
