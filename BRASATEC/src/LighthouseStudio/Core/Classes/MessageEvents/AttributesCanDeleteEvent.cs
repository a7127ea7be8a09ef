/*
 * Message naming an exercise and the integer positions of the attributes concerned; Id is a
 * constant string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesCanDeleteEvent : IMessageEvent
{
	public string Id => "AttributesCanDeleteEvent";

	public string ExerciseId { get; set; }

	public IList<int> Attributes { get; set; }
}
