/*
 * Message identifying an exercise by ExerciseType plus string id; the Id property returns the
 * class name as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ExerciseDeletionRequestedEvent : IMessageEvent
{
	public string Id => "ExerciseDeletionRequestedEvent";

	public ExerciseType ExerciseType { get; set; }

	public string ExerciseId { get; set; }
}
