/*
 * Message holding a single list name; Id returns the class name as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListAddedEvent : IMessageEvent
{
	public string Id => "ListAddedEvent";

	public string ListName { get; set; }
}
