/*
 * Message naming an exercise, an attribute index, the integer positions of the levels concerned
 * and a MoveDirection; Id returns the class name as a fixed string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsCanMoveEvent : IMessageEvent
{
	public string Id => "AttributeLevelsCanMoveEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public IList<int> Levels { get; set; }

	public MoveDirection Direction { get; set; }
}
