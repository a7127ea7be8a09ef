/*
 * Message holding one quota cell name; Id returns a constant string equal to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuotaCellAddedEvent : IMessageEvent
{
	public string Id => "QuotaCellAddedEvent";

	public string Name { get; set; }
}
