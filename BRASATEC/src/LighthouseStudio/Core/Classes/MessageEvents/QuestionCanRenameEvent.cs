/*
 * Message holding a question's old and new names; Id returns the class name as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuestionCanRenameEvent : IMessageEvent
{
	public string Id => "QuestionCanRenameEvent";

	public string OldName { get; set; }

	public string NewName { get; set; }
}
