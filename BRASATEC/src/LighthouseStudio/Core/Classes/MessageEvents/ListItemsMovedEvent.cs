/*
 * Message naming a question, a list, the integer item positions concerned and a MoveDirection
 * value; Id is a fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsMovedEvent : IMessageEvent
{
	public string Id => "ListItemsMovedEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public IList<int> Items { get; set; }

	public MoveDirection Direction { get; set; }
}
