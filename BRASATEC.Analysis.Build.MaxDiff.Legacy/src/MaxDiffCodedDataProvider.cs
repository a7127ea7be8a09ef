/*
 * Exposes coded respondents held in a memory-mapped list, together with the study facts an
 * estimator reads: anchor method, item labels, parameter count and items per set. Respondents are
 * fetched by index through the list's indexer, and ExportToFile writes every coded task to a
 * comma-separated text file.
 */
using BRASATEC.Analysis.MaxDiff.Abstractions;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.SpecializedCollections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace BRASATEC.Analysis.Build.MaxDiff.Legacy
{
    public interface IMaxDiffCodedDataProvider
    {
        MaxDiffAnchorMethod AnchorMethod { get; }

        IList<string> ItemLabels { get; }

        int VariableCount { get; }

        int ItemsPerSet { get; }

        int RespondentCount { get; }

        MaxDiffCodedBuildRespondent GetRespondent(int idx);
    }

    public class MaxDiffCodedDataProvider : MemoryMappedList<MaxDiffCodedBuildRespondent>, IMaxDiffCodedDataProvider
    {
        /// <summary>
        /// Writes one line per alternative row: the respondent ID, the 1-based task number, the
        /// 1-based row number, the row's X values and then its Y value. The file is overwritten,
        /// and the invariant culture keeps the decimal separator as '.' so it never clashes with
        /// the commas.
        /// </summary>
        public void ExportToFile(string fileName)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false))
            {
                for (int i = 0; i < this.RespondentCount; ++i)
                {
                    MaxDiffCodedBuildRespondent resp = this[i];

                    for (int j = 0; j < resp.Tasks.Length; ++j)
                    {
                        MaxDiffCodedBuildRespondent.Task task = resp.Tasks[j];
                        for (int k = 0; k < task.X.RowCount(); ++k)
                        {
                            writer.Write(string.Format("{0},{1},{2}", resp.ID, j + 1, k + 1));
                            for (int l = 0; l < task.X.ColumnCount(); ++l)
                                writer.Write(string.Format(CultureInfo.InvariantCulture, ",{0}", task.X[k][l]));

                            writer.WriteLine(string.Format(CultureInfo.InvariantCulture, ",{0}", task.Y[k]));
                        }
                    }
                }
            }
        }

        public MaxDiffAnchorMethod AnchorMethod { get; }

        public IList<string> ItemLabels { get; }

        public int VariableCount { get; }

        public int ItemsPerSet { get; }

        public int RespondentCount => Count;

        public MaxDiffCodedBuildRespondent GetRespondent(int idx) => this[idx];

        public MaxDiffCodedDataProvider(IList<string> itemLabels, int itemsPerSet, MaxDiffAnchorMethod anchorMethod, IMaxDiffMissingItemInfo missingData)
        {
            this.ItemLabels = itemLabels;
            this.AnchorMethod = anchorMethod;

            // Matches Code in MaxDiffCodedBuild: with no anchor, the last item is the zero
            // reference and gets no column. Example: 10 labels, no anchor and MissingInferior
            // among the reasons give 9 + 1 = 10 variables.
            if (this.AnchorMethod == MaxDiffAnchorMethod.None)
                this.VariableCount = itemLabels.Count - 1;
            else
                this.VariableCount = itemLabels.Count;

            // With a null missing-data source the comparison is not true, so no threshold column
            // is added; otherwise the call blocks on the async reasons.
            if (missingData?.GetUniqueReasonsAsync().GetAwaiter().GetResult().Contains(MaxDiffItemMissingReason.MissingInferior) == true)
                ++VariableCount;

            this.ItemsPerSet = itemsPerSet;
        }
    }
}
