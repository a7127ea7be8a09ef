/*
 * Builds a CVA design test report for a set of design versions. It loads the versions into a
 * CvaTestDesign, runs its test once, then writes a Summary tab with header rows, an optional
 * warning and efficiency tables, followed by a one-way and a two-way frequency tab. The local
 * functions capture reportGrid, attributeTable, versions and testDesign, so they read results only
 * after TestDesign has run. Frequency data is indexed with 0 for the combined figures labelled
 * Total or all versions, and v + 1 for version v. Columns follow a flat level index that counts
 * every level of every attribute in table order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

using BRASATEC.Shared.ReportGrid.Abstractions;

using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
    public static class CvaTestDesignReportGenerator
    {
        /// <summary>
        /// Written when DegreesOfFreedom is negative; it takes precedence over the determinant
        /// message.
        /// </summary>
        private const string DegreesOfFreedomMessage = "Warning: There were not enough tasks to compute efficiencies.";
        /// <summary>
        /// Written when Determinant is NaN, and only if DegreesOfFreedom is not negative.
        /// </summary>
        private const string DeterminantZeroMessage = "Warning: Could not compute attribute efficiencies (the determinant was zero).";

        /// <summary>
        /// Writes the whole report between BeginWriting and FinishedWriting. isImported only picks
        /// the Design Source label, and additionalProjectInfo, when not null, adds one header row
        /// per key in the dictionary's enumeration order.
        /// </summary>
        public static void Generate(IReportGrid reportGrid, IAttributeTable attributeTable, IList<CvaDesignVersion> versions, CvaLegacyDesignGenerationSettings generationSettings, bool isImported, IDictionary<string,object> additionalProjectInfo = null)
        {
            // Created before the local functions so they can capture it; it is filled and tested
            // further down, before any of them runs.
            CvaTestDesign testDesign = new CvaTestDesign(attributeTable);

            void WriteDesignEfficiencies()
            {
                reportGrid.Write("Design Version Efficiencies", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, 14, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);

                reportGrid.Write("Version", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                reportGrid.Write("Efficiency", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(1);

                // Efficiencies is read by version index, so it needs at least versions.Count
                // entries or the loop throws IndexOutOfRangeException.
                double[] efficiencies = testDesign.Efficiencies.ToArray();
                for (int v = 0; v < versions.Count; ++v)
                {
                    reportGrid.Write(String.Format("Version {0}", v + 1), ReportGridContentType.Text, null, ReportGridAlignment.Left);
                    reportGrid.Write(efficiencies[v], ReportGridContentType.Text, 5, ReportGridAlignment.Right);
                    reportGrid.LineFeed(1);
                }

                reportGrid.LineFeed(2);
            }

            void WriteAttributeEfficiencies()
            {
                reportGrid.Write("Attribute Efficiencies (all versions)", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, 14, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(1);

                reportGrid.LineFeed(1);

                reportGrid.Write("Attribute", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                reportGrid.Write("Efficiency", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(1);

                // One efficiency per attribute, read in attributeTable order, so the array needs
                // at least attributeTable.Count entries.
                double[] attEfficiencies = testDesign.AttributeEfficiencies.ToArray();
                for (int a = 0; a < attributeTable.Count; ++a)
                {
                    reportGrid.Write(attributeTable[a].Label, ReportGridContentType.Text, null, ReportGridAlignment.Left);
                    reportGrid.Write(attEfficiencies[a], ReportGridContentType.Text, 3, ReportGridAlignment.Right);
                    reportGrid.LineFeed(1);
                }

                reportGrid.LineFeed(2);
            }

            void WriteOneWayFrequenciesTab()
            {
                reportGrid.AddTab("One-Way Frequencies");

                reportGrid.Write("One-Way Frequencies", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, 14, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);

                reportGrid.Write("Attribute", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                reportGrid.Write("Level", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);

                // The Total header and the Total cells in each row use the same condition, so the
                // value columns stay under their headers.
                if (versions.Count > 1)
                {
                    reportGrid.Write("Total", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                }

                for (int v = 0; v < versions.Count; ++v)
                {
                    reportGrid.Write(String.Format("Version {0}", v + 1), ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                }

                reportGrid.LineFeed(1);

                // Flat level index shared by all attributes: with attributes of 3 and 2 levels, k
                // runs 0 to 4 and the second attribute's first level is k = 3.
                int k = 0;
                for (int a = 0; a < attributeTable.Count; ++a)
                {
                    for (int l = 0; l < attributeTable[a].Count; ++l)
                    {
                        reportGrid.Write(attributeTable[a].Label, ReportGridContentType.Text, null, ReportGridAlignment.Left);
                        reportGrid.Write(attributeTable[a][l].Label, ReportGridContentType.Text, null, ReportGridAlignment.Left);

                        if (versions.Count > 1)
                        {
                            reportGrid.Write(testDesign.OneWayFrequencies[0, k], ReportGridContentType.Text, null, ReportGridAlignment.Right);
                        }

                        for (int v = 0; v < versions.Count; ++v)
                        {
                            reportGrid.Write(testDesign.OneWayFrequencies[v + 1, k], ReportGridContentType.Text, null, ReportGridAlignment.Right);
                        }

                        reportGrid.LineFeed(1);
                        ++k;
                    }

                    // Leaves a blank row between the levels of one attribute and the next.
                    reportGrid.LineFeed(1);
                }
            }

            // Writes one square table of level-by-level counts. version is the first index into
            // TwoWayFrequencies: 0 for the combined table, v + 1 for version v.
            void WriteTwoWayFrequenciesTable(int version, string tableLabel)
            {
                reportGrid.Write("Two-Way Frequencies (" + tableLabel + ")", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, 14, ReportGridFontStyles.Bold);
                reportGrid.LineFeed(2);

                reportGrid.Write("Att/Lev", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);

                for (int a = 0; a < attributeTable.Count; ++a)
                {
                    for (int l = 0; l < attributeTable[a].Count; ++l)
                    {
                        // Column labels are 1-based attribute/level pairs, so the second level of
                        // the first attribute shows as 1/2.
                        reportGrid.Write($"{a + 1}/{l + 1}", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);
                    }
                }

                reportGrid.LineFeed(1);

                // Number of columns per row, matching the final value of k. With 3 and 2 levels it
                // gives 5, which makes a 5 by 5 table.
                int totalLevels = attributeTable.Sum(v => v.Count);

                int k = 0;
                for (int a = 0; a < attributeTable.Count; ++a)
                {
                    for (int l = 0; l < attributeTable[a].Count; ++l)
                    {
                        reportGrid.Write($"{a + 1}/{l + 1}", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.Bold);

                        for (int k2 = 0; k2 < totalLevels; ++k2)
                        {
                            // Row k and column k2 use the same flat level numbering, so the cell
                            // pairs the level in this row with the level in this column.
                            reportGrid.Write(testDesign.TwoWayFrequencies[version, k, k2], ReportGridContentType.Text, null, ReportGridAlignment.Right);
                        }

                        reportGrid.LineFeed(1);

                        ++k;
                    }
                }

                reportGrid.LineFeed(2);
            }

            void WriteTwoWayFrequenciesTab()
            {
                reportGrid.AddTab("Two-Way Frequencies");

                // A combined table is only written when there is more than one version, in the
                // same way as the Total column in the one-way tab.
                if (versions.Count > 1)
                {
                    WriteTwoWayFrequenciesTable(0, "all versions");
                }

                for (int v = 0; v < versions.Count; ++v)
                {
                    WriteTwoWayFrequenciesTable(v + 1, String.Format("Version {0}", v + 1));
                }
            }

            // Both calls must come before any writing, because every local function reads results
            // that TestDesign computes. No progress handler or cancellation is passed.
            testDesign.AddRange(versions);
            testDesign.TestDesign(null, System.Threading.CancellationToken.None);

            // Opens the report with its first tab, Summary. The later AddTab calls start the
            // frequency tabs after it.
            reportGrid.BeginWriting(true, "Summary");

            reportGrid.Write("CVA Design Test", ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, 14, ReportGridFontStyles.Bold);
            reportGrid.LineFeed(1);
            if (additionalProjectInfo != null)
            {
                foreach (string key in additionalProjectInfo.Keys)
                {
                    WriteHeaderItem(reportGrid, key, additionalProjectInfo[key]);
                }
            }
            if (isImported)
            {
                WriteHeaderItem(reportGrid, "Design Source", "Imported");
            }
            else
            {
                WriteHeaderItem(reportGrid, "Design Source", "Generated");
            }
            if (generationSettings.TaskType == CvaTaskType.SingleConcept)
            {
                WriteHeaderItem(reportGrid, "Task Type", "Single Concept");
            }
            else
            {
                WriteHeaderItem(reportGrid, "Task Type", "Pairwise");
            }
            WriteHeaderItem(reportGrid, "Version Count", versions.Count);
            WriteHeaderItem(reportGrid, "Tasks per version", generationSettings.TaskCount);
            // Only one warning is written: the degrees-of-freedom check comes first and hides the
            // determinant check.
            if (testDesign.DegreesOfFreedom < 0)
            {
                WriteWarningOrError(reportGrid, DegreesOfFreedomMessage);
            }
            else if (Double.IsNaN(testDesign.Determinant))
            {
                WriteWarningOrError(reportGrid, DeterminantZeroMessage);
            }
            reportGrid.LineFeed(2);

            // Version efficiencies are written even when a warning was shown above.
            WriteDesignEfficiencies();

            // This is the reverse of the two warning conditions, so attribute efficiencies are
            // left out whenever either warning was written.
            if (testDesign.DegreesOfFreedom >= 0 && !Double.IsNaN(testDesign.Determinant))
            {
                WriteAttributeEfficiencies();
            }

            WriteOneWayFrequenciesTab();

            WriteTwoWayFrequenciesTab();

            // Called once, after the last tab has been written.
            reportGrid.FinishedWriting();
        }

        private static void WriteHeaderItem(IReportGrid reportGrid, string key, object value)
        {
            reportGrid.Write(key);
            ReportGridAlignment a = ReportGridAlignment.Left;
            // Numeric values of type int or double are right-aligned, and every other value, such
            // as a string, stays left-aligned.
            if (value is int || value is double) { a = ReportGridAlignment.Right; }
            reportGrid.Write(value, ReportGridContentType.Text, null, a);
            reportGrid.LineFeed(1);
        }
        private static void WriteWarningOrError(IReportGrid reportGrid, string message)
        {
            // Warnings use the normal font in dark red to set them apart from the header rows
            // around them.
            reportGrid.Write(message, ReportGridContentType.Text, null, ReportGridAlignment.Left, ReportGridCellStyles.None, null, ReportGridFontStyles.None, Color.DarkRed);
            reportGrid.LineFeed(1);
        }
    }
}
