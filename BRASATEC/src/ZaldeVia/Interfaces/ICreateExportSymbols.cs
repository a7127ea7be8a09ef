/*
 * Declares export format options, with fixed widths read-only while the multiple-response format,
 * SPSS variable label source and HTML stripping can be set.
 */
using LighthouseStudio.Core.Abstractions;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface ICreateExportSymbols
	{
		bool FixedWidths { get; }
		ExportMultipleResponseFormat MultipleResponseFormat { get; set; }

		ExportVariableLabelSources SPSSVariableLabelSource { get; set; }
		bool StripHtmlFromLabels { get; set; }
	}
}
