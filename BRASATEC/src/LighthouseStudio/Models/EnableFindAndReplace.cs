/*
 * Defines a Prism event with no payload, which is published and subscribed to through the event
 * aggregator.
 */
using Prism.Events;

namespace BRASATEC.LighthouseStudio.Models
{
    public class EnableFindAndReplace : PubSubEvent { }
}
