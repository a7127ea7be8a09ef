/*
 * Holds ACBC question texts, with the headers and footer as FormattedText but the error text as a
 * plain string, and declares a WinForms view over them.
 */
using BRASATEC.ZaldeVia.Classes;
using System.Windows.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IAcbcQuestionSettings
	{
		FormattedText Header1Text { get; set; }
		FormattedText Header2Text { get; set; }
		FormattedText FooterText { get; set; }
		string ErrorText { get; set; }
	}

	interface IAcbcQuestionSettingsView
	{
		string HelpId { get; }
		void Initialize(ILighthouseProject lighthouseProject, IAcbcQuestionSettings questionSettings, AcbcExercise exercise);
		/// <summary>
		/// Failure comes back through out parameters: the control that failed and an error string.
		/// </summary>
		bool Verify( out Control failedControl, out string error );
		void SaveToQuestionTemplate( IAcbcQuestionSettings questionSettings );
	}
}
