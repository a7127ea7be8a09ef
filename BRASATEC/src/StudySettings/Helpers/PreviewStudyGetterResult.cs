/*
 * Carries the outcome of fetching a study preview: a success flag, the preview URL, and any error
 * messages.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace StudySettings.Helpers
{
	[ExcludeFromCodeCoverage]
	public class PreviewStudyGetterResult
	{

		public bool Success { get; set; }
		public string Url { get; set; }

		public IEnumerable<string> Errors { get; set; }
	}
}
