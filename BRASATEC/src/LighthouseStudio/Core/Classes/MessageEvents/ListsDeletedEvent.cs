/*
 * Message holding the names of the lists concerned; Id is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListsDeletedEvent : IMessageEvent
{
	public string Id => "ListsDeletedEvent";

	public IList<string> Items { get; set; }
}
