/*
 * Exposes an object's HbPopulationModelSettings through a read-only property.
 */
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface ISupportHbPopulationModelSettings
    {
        HbPopulationModelSettings PopulationModelSettings { get; }
    }
}
