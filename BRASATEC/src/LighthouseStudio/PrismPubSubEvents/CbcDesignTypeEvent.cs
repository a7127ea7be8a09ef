using Prism.Events;

namespace BRASATEC.LighthouseStudio.PrismPubSubEvents
{
    /// <summary>
    /// Event class that carries the selected CBC design type.
    /// </summary>
    public class CbcDesignTypeEvent : PubSubEvent<BRASATEC.ZaldeVia.Modules.ECbcDesignType.Enum>
    {
    }
}
