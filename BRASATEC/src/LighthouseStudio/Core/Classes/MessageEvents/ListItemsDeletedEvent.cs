/*
 * Message naming a question, a list and the integer item positions concerned; Id returns a
 * constant string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsDeletedEvent : IMessageEvent
{
	public string Id => "ListItemsDeletedEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public IList<int> Items { get; set; }
}
