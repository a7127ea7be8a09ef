/*
 * Message holding the names of the lists concerned; Id returns the class name as a constant
 * string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListsCanDeleteEvent : IMessageEvent
{
	public string Id => "ListsCanDeleteEvent";

	public IList<string> Items { get; set; }
}
