/*
 * Message carrying an exercise id, an attribute index, an insert position and the LhsConjointLevel
 * objects concerned; its Id property always returns the class name as a fixed string.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class AttributeLevelsCanAddEvent : IMessageEvent
{
	public string Id => "AttributeLevelsCanAddEvent";

	public string ExerciseId { get; set; }

	public int AttributeIndex { get; set; }

	public int InsertIndex { get; set; }

	public IList<LhsConjointLevel> Levels { get; set; }
}
