/*
 * Message naming a list together with its old and new parent list names; Id returns the class name
 * as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ParentListCanChangeEvent : IMessageEvent
{
	public string Id => "ParentListCanChangeEvent";

	public string ListName { get; set; }

	public string OldParentListName { get; set; }

	public string NewParentListName { get; set; }
}
