/*
 * Message holding a question name and its QuestionType; Id returns a constant string equal to the
 * class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionAddedEvent : IMessageEvent
{
	public string Id => "QuestionAddedEvent";

	public string Name { get; set; }

	public QuestionType QuestionType { get; set; }
}
