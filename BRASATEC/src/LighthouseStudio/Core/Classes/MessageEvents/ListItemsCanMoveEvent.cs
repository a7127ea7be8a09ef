/*
 * Message naming a question, a list, the integer positions of the items concerned and a
 * MoveDirection; Id returns the class name as a constant string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsCanMoveEvent : IMessageEvent
{
	public string Id => "ListItemsCanMoveEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public IList<int> Items { get; set; }

	public MoveDirection Direction { get; set; }
}
