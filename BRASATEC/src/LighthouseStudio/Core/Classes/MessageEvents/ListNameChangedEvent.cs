/*
 * Message holding a list's old name and its new name; Id is a fixed string equal to the class
 * name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListNameChangedEvent : IMessageEvent
{
	public string Id => "ListNameChangedEvent";

	public string OldListName { get; set; }

	public string NewListName { get; set; }
}
