/*
 * Message naming a list, the integer item positions concerned and the IsExclusive flag value; Id
 * is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemIsExclusiveChangedEvent : IMessageEvent
{
	public string Id => "ListItemIsExclusiveChangedEvent";

	public string ListName { get; set; }

	public IList<int> Items { get; set; }

	public bool IsExclusive { get; set; }
}
