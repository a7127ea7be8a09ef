/*
 * Message naming an exercise, the integer attribute positions concerned and a MoveDirection value;
 * Id is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesMovedEvent : IMessageEvent
{
	public string Id => "AttributesMovedEvent";

	public string ExerciseId { get; set; }

	public IList<int> Attributes { get; set; }

	public MoveDirection Direction { get; set; }
}
