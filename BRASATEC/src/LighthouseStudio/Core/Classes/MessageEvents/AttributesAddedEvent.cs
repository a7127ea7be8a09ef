/*
 * Message naming an exercise, an insert position and the LhsConjointAttribute objects concerned;
 * Id returns a constant string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesAddedEvent : IMessageEvent
{
	public string Id => "AttributesAddedEvent";

	public string ExerciseId { get; set; }

	public int InsertIndex { get; set; }

	public IList<LhsConjointAttribute> Attributes { get; set; }
}
