/*
 * Lets a type set up the analysis settings form for a conjoint model and exercise, given the
 * navigation tree and multi-panel, and expose an IsDirty flag.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.WinForms.Core;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls;
using BRASATEC.Desktop.WinForms.Lighthouse.Core.Forms;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Interfaces
{
	interface IAnalysisSettingsFormConfiguration
	{
		void ConfigureSettingsForm(ILighthouseProject lighthouseProject, AnalysisSettingsForm analysisSettingsForm, IConjointAnalysisModel analysisModel, IExercise exercise, NavigationTreeView navigationTreeView, MultiPanel multiPanel);
		bool IsDirty { get; }
	}
}
