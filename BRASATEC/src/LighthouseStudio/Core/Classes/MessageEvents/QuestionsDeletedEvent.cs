/*
 * Message holding (name, QuestionType) pairs with unnamed tuple fields read as Item1 and Item2; Id
 * is a constant equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionsDeletedEvent : IMessageEvent
{
	public string Id => "QuestionsDeletedEvent";

	public IEnumerable<(string, QuestionType)> Questions { get; set; }
}
