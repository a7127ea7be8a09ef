/*
 * Declares what a latent class run consumes: a data provider exposing the attribute model, none
 * option, variable coding and respondents by index, plus a cancellable progress sink.
 */
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data;

namespace BRASATEC.Analysis.CBC
{
	public interface ILatentClassDataProvider
	{
		IAttributeModel AttributeModel { get; }
		ChoiceTaskNoneOption NoneOption { get; }
		VariableCodingMethod VariableCoding { get; }

		int RespondentCount { get; }
		BuildRespondent GetRespondent(int idx);
	}

	public interface ILatentClassProgress
	{
		void ShowProgress();
		void AddMessage(string strText, double dProgress);
		bool CheckForCancel();
		void HideProgress();
	}
}
