/*
 * Message holding (name, QuestionType) pairs; the tuple fields are unnamed, so readers use Item1
 * and Item2, and Id is the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionsCanDeleteEvent : IMessageEvent
{
	public string Id => "QuestionsCanDeleteEvent";

	public IEnumerable<(string, QuestionType)> Questions { get; set; }
}
