/*
 * Message holding a list's old and new names; Id returns the class name as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListNameCanChangeEvent : IMessageEvent
{
	public string Id => "ListNameCanChangeEvent";

	public string OldListName { get; set; }

	public string NewListName { get; set; }
}
