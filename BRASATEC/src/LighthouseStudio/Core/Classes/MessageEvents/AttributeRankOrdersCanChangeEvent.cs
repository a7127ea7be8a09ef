/*
 * Message pairing an exercise id with an AttributeRankOrder value and the integer indexes of the
 * selected attributes; Id returns the class name as a constant string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeRankOrdersCanChangeEvent : IMessageEvent
{
	public string Id => "AttributeRankOrdersCanChangeEvent";

	public string ExerciseId { get; set; }

	public AttributeRankOrder RankOrder { get; set; }

	public IList<int> SelectedAttributes { get; set; }
}
