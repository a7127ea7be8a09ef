/*
 * Message identifying an exercise by its ExerciseType and its string id; Id returns the class name
 * as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ExerciseCanDeleteEvent : IMessageEvent
{
	public string Id => "ExerciseCanDeleteEvent";

	public ExerciseType ExerciseType { get; set; }

	public string ExerciseId { get; set; }
}
