/*
 * Message naming an exercise, an attribute index, the integer level positions concerned and a
 * MoveDirection value; Id is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsMovedEvent : IMessageEvent
{
	public string Id => "AttributeLevelsMovedEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public IList<int> Levels { get; set; }

	public MoveDirection Direction { get; set; }
}
