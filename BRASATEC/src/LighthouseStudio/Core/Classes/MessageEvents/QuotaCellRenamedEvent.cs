/*
 * Message holding a quota cell's old and new names; Id is a fixed string equal to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuotaCellRenamedEvent : IMessageEvent
{
	public string Id => "QuotaCellRenamedEvent";

	public string OldName { get; set; }

	public string NewName { get; set; }
}
