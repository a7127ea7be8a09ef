/*
 * Message naming an exercise, an insert position and a list of LhsConjointAttribute objects; its
 * Id property returns the class name as a fixed string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributesCanAddEvent : IMessageEvent
{
	public string Id => "AttributesCanAddEvent";

	public string ExerciseId { get; set; }

	public int InsertIndex { get; set; }

	public IList<LhsConjointAttribute> Attributes { get; set; }
}
