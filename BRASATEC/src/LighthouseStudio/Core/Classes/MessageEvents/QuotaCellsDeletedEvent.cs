/*
 * Message holding the names of the quota cells concerned; Id returns the class name as a constant
 * string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class QuotaCellsDeletedEvent : IMessageEvent
{
	public string Id => "QuotaCellsDeletedEvent";

	public IList<string> QuotaCellNames { get; set; }
}
