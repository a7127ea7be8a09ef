/*
 * Message naming an exercise and the integer attribute positions concerned; Id returns a constant
 * string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesDeletedEvent : IMessageEvent
{
	public string Id => "AttributesDeletedEvent";

	public string ExerciseId { get; set; }

	public IList<int> Attributes { get; set; }
}
