/*
 * Message holding a question name and its QuestionType; the Id property returns the class name as
 * a fixed string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionCanAddEvent : IMessageEvent
{
	public string Id => "QuestionCanAddEvent";

	public string Name { get; set; }

	public QuestionType QuestionType { get; set; }
}
