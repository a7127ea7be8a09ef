/*
 * Message naming a list along with its old and new parent list names; Id is a fixed string equal
 * to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ParentListChangedEvent : IMessageEvent
{
	public string Id => "ParentListChangedEvent";

	public string ListName { get; set; }

	public string OldParentListName { get; set; }

	public string NewParentListName { get; set; }
}
