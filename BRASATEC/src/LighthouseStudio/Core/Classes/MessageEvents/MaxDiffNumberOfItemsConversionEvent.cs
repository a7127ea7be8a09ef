/*
 * Message that only holds references to an ILighthouseProject and an IProjectConversion, plus a
 * constant Id equal to the class name, with no logic of its own.
 */
using System.Diagnostics.CodeAnalysis;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Shared.MessageEvents;

namespace BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;

[ExcludeFromCodeCoverage]
public class MaxDiffNumberOfItemsConversionEvent : IMessageEvent
{
	public string Id => "MaxDiffNumberOfItemsConversionEvent";

	public ILighthouseProject Project { get; set; }

	public IProjectConversion ProjectConversion { get; set; }
}
