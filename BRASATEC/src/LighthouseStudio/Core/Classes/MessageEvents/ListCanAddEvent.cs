/*
 * Message holding a single list name; Id is a fixed string equal to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListCanAddEvent : IMessageEvent
{
	public string Id => "ListCanAddEvent";

	public string ListName { get; set; }
}
