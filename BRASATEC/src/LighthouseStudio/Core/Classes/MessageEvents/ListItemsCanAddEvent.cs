/*
 * Message naming a question, a list, an insert position and an item count; Id returns the class
 * name as a constant string.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsCanAddEvent : IMessageEvent
{
	public string Id => "ListItemsCanAddEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public int InsertIndex { get; set; }

	public int InsertCount { get; set; }
}
