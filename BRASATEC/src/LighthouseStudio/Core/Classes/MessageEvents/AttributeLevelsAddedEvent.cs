/*
 * Message payload naming an exercise, an attribute index, an insert position and a list of
 * LhsConjointLevel objects; Id returns a constant string equal to the class name.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsAddedEvent : IMessageEvent
{
	public string Id => "AttributeLevelsAddedEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public int InsertIndex { get; set; }

	public IList<LhsConjointLevel> Levels { get; set; }
}
