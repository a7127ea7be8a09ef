/*
 * Describes a latent class project as one contract. It inherits the estimation settings and
 * VAL-file export above, along with the project, error-query, application-settings and dirty-event
 * contracts, and exposes the data, attribute, constraint, filter and weight sources an estimation
 * reads.
 */
using Prism.Events;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Cbc.Constraints;
using BRASATEC.Desktop.Data.Cbc.DataFileInfo;
using BRASATEC.Desktop.Data.RespondentFilterInfo;
using BRASATEC.Desktop.Data.RespondentWeightInfo;
using BRASATEC.Desktop.Legacy.Demographics;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public interface ILClassProject : IProject, ISupportErrorQueries, IEstimationSettings, IExportLegacyFiles, IRequireApplicationSettings, ISupportDirtyEvents
    {
        /// <summary>
        /// Prism's event aggregator, through which components publish and subscribe to events
        /// without holding references to each other.
        /// </summary>
        IEventAggregator EventAggregator { get; }

        void UIInitialize(bool bInitialize);
        void BuildAttributesFromDataFile();

        ICBCData DataInfo { get; }
        IDemographicData DemographicData { get; }
        ICbcChoiceTaskListItemList TaskListInfo { get; }
        IAttributeModel AttributeInfo { get; }
        IConstraintInfo ConstraintInfo { get; }
        IRespondentFilterInfo RespondentFilterInfo { get; }
        IRespondentWeightInfo RespondentWeightInfo { get; }
    }
}
