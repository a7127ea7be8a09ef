/*
 * Message holding unnamed (name, QuestionType) tuple pairs plus a RemoveEmptyPages flag; Id
 * returns the class name as a constant string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionsDeletionRequestedEvent : IMessageEvent
{
	public string Id => "QuestionsDeletionRequestedEvent";

	public IEnumerable<(string, QuestionType)> Questions { get; set; }

	public bool RemoveEmptyPages { get; set; }
}
