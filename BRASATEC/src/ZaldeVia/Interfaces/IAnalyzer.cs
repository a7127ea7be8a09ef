/*
 * Declares a runner that runs an analysis asynchronously against a view model and a WPF Window,
 * returns an AnalyzerResult wrapped in OperationResult, and exposes its project.
 */
using LighthouseStudio.Core.ViewModels;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.OperationResult;
using System.Threading.Tasks;
using System.Windows;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IAnalyzer
	{
		ILighthouseProject LighthouseProject { get; }
		Task<OperationResult<AnalyzerResult>> Run(AnalysisManagerWindowViewModel analysisManagerWindowViewModel, Window window);
	}
}
