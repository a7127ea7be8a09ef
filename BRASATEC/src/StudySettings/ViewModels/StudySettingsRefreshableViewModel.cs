/*
 * Base class that gives derived settings view models RefreshPreview, which publishes
 * RefreshStudySettingsPreviewEvent with the Normal delay through the application's event
 * aggregator.
 */
using LighthouseStudio.Core;
using Prism.Mvvm;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;
using System;

namespace StudySettings.ViewModels
{
    [Obsolete("Refactor this out -- unneccesary complexity")]
    public abstract class StudySettingsRefreshableViewModel : BindableBase
    {
        public StudySettingsRefreshableViewModel()
            : base()
        { }

        public void RefreshPreview()
        {
            LighthouseApplicationSingleton.Instance.EventAggregator.GetEvent<RefreshStudySettingsPreviewEvent>()
                .Publish(RefreshStudySettingsDelay.Normal);
        }
    }
}
