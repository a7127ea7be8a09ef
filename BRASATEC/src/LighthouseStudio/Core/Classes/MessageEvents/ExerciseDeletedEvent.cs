/*
 * Message identifying an exercise by its ExerciseType and its string id; Id is a fixed string
 * equal to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ExerciseDeletedEvent : IMessageEvent
{
	public string Id => "ExerciseDeletedEvent";

	public ExerciseType ExerciseType { get; set; }

	public string ExerciseId { get; set; }
}
