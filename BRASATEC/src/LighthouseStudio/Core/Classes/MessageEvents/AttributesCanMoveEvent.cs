/*
 * Message naming an exercise, the integer positions of the attributes concerned and a
 * MoveDirection; Id returns the class name as a fixed string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesCanMoveEvent : IMessageEvent
{
	public string Id => "AttributesCanMoveEvent";

	public string ExerciseId { get; set; }

	public IList<int> Attributes { get; set; }

	public MoveDirection Direction { get; set; }
}
