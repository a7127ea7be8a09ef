/*
 * Message pairing an exercise id with an AttributeRankOrder value and a list of selected attribute
 * indexes; Id is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeRankOrdersChangedEvent : IMessageEvent
{
	public string Id => "AttributeRankOrdersChangedEvent";

	public string ExerciseId { get; set; }

	public AttributeRankOrder RankOrder { get; set; }

	public IList<int> SelectedAttributes { get; set; }
}
