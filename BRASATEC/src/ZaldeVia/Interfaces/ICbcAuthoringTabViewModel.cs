/*
 * Exposes a CBC authoring tab's Prism event aggregator, preview form, exercise, tab index and
 * IsAdm flag, plus Verify and Save.
 */
using Prism.Events;
using BRASATEC.LighthouseStudio.Interfaces;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface ICbcAuthoringTabViewModel
	{
		IEventAggregator EventAggregator { get; }
		IPreviewableForm PreviewableForm { get; }
		CbcExercise Exercise { get; }
		int TabIndex { get; }
		bool IsAdm { get; }
		void Verify();
		void Save();
	}
}
