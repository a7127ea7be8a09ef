/*
 * Turns a combination of loop export file type flags into one status line by joining the
 * description of each set flag with "; ".
 */
namespace BRASATEC.ZaldeVia.Modules
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using BRASATEC.Extensions.Core;

	[ExcludeFromCodeCoverage]
	public static class LoopExportFileTypesExtensions
	{

		public static string ToStatusString(this LoopExportFileTypes loopExportFileTypes)
        {
            List<string> exportFileTypes = new List<string>();

            // The flags are tested in this fixed order, so descriptions always appear in this
            // order, whatever order the caller combined them in.
            if (loopExportFileTypes.HasFlag(LoopExportFileTypes.ALL_ONE_LINE))
            {
                exportFileTypes.Add(LoopExportFileTypes.ALL_ONE_LINE.ToDescription());
            }
            if (loopExportFileTypes.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP))
            {
                exportFileTypes.Add(LoopExportFileTypes.ONE_LINE_PER_LOOP.ToDescription());
            }
            if (loopExportFileTypes.HasFlag(LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET))
            {
                exportFileTypes.Add(LoopExportFileTypes.ONE_LINE_PER_LOOP_WITH_COLUMN_SET.ToDescription());
            }
            // An empty list gives an empty string; two matches come out as "first; second".
            return string.Join("; ", exportFileTypes);
        }
	}
}
