/*
 * Message naming a question, a list and the integer positions of the items concerned; Id is a
 * fixed string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class ListItemsCanDeleteEvent : IMessageEvent
{
	public string Id => "ListItemsCanDeleteEvent";

	public string QuestionName { get; set; }

	public string ListName { get; set; }

	public IList<int> Items { get; set; }
}
