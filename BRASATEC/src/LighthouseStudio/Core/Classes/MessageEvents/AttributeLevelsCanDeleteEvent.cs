/*
 * Message naming an exercise, an attribute index and the integer positions of the levels
 * concerned; Id is a constant string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsCanDeleteEvent : IMessageEvent
{
	public string Id => "AttributeLevelsCanDeleteEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public IList<int> Levels { get; set; }
}
