/*
 * Holds the MaxDiff data-export options as plain settable properties: indirect flags, direct-logic
 * strings and the missing-item settings object.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using BRASATEC.ZaldeVia.Classes;

namespace LighthouseStudio.Core.Forms.MaxDiff
{
	[ExcludeFromCodeCoverage]
	public class MaxDiffDataExportSettingsViewModel
	{
		/// <summary>
		/// Starts with every flag off and both reference properties non-null, so a fresh instance
		/// can be read without null checks.
		/// </summary>
		public MaxDiffDataExportSettingsViewModel()
		{
			IndirectEnabled = false;
			UseIndirectInAnalysis = false;
			UseDirectLogicInAnalysis = false;
			DirectLogic = new List<string>();
			MissingItemSettings = new MaxDiffMissingItemSettings();
		}

		public bool IndirectEnabled { get; set; }
		public bool UseIndirectInAnalysis { get; set; }
		public bool UseDirectLogicInAnalysis { get; set; }
		public List<string> DirectLogic { get; set; }
		public MaxDiffMissingItemSettings MissingItemSettings { get; set; }
	}
}
