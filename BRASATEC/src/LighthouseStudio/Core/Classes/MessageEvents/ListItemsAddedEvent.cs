/*
 * Message naming a question and a list, plus an insert position and item count; Id is a fixed
 * string equal to the class name.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsAddedEvent : IMessageEvent
{
	public string Id => "ListItemsAddedEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public int InsertIndex { get; set; }

	public int InsertCount { get; set; }
}
