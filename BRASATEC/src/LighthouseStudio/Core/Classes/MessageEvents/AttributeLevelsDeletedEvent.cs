/*
 * Message naming an exercise, an attribute index and the integer positions of the levels
 * concerned; Id returns the class name as a constant string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsDeletedEvent : IMessageEvent
{
	public string Id => "AttributeLevelsDeletedEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public IList<int> Levels { get; set; }
}
