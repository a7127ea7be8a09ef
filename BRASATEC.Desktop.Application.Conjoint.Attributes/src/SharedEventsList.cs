/*
 * Declares Prism events that carry no payload, one for each kind of change to an attribute, its
 * levels, the interactions or the active attribute. Subscribers learn only that a change happened
 * and must read the current state themselves.
 */
using Prism.Events;

namespace BRASATEC.Desktop.Application.Conjoint.Attributes
{
    public class AttributeLabelChangedEvent : PubSubEvent
    {
    }

    public class AttributeVariableTypeChangedEvent : PubSubEvent
    {
    }

    public class AttributeRankOrderChangedEvent : PubSubEvent
    {
    }

    public class AttributeIsPriceChangedEvent : PubSubEvent
    {
    }

    public class AttributeCodingMethodChangedEvent : PubSubEvent
    {

    }

    public class AttributeLevelLabelChangedEvent : PubSubEvent
    {
    }

    public class AttributeLevelValueChangedEvent : PubSubEvent
    {
    }

    public class AttributeInteractionChangedEvent : PubSubEvent
    {
    }

    public class ActiveAttributeChangedEvent : PubSubEvent
    {
    }
}
