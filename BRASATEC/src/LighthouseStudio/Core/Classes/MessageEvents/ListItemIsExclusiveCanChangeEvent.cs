/*
 * Message naming a list, the integer positions of its items concerned and an IsExclusive flag; Id
 * returns the class name as a constant.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemIsExclusiveCanChangeEvent : IMessageEvent
{
	public string Id => "ListItemIsExclusiveCanChangeEvent";

	public string ListName { get; set; }

	public IList<int> Items { get; set; }

	public bool IsExclusive { get; set; }
}
