/*
 * Builds a CBC design-test report on an IReportGrid from results that were computed elsewhere,
 * together with the attribute model and the generation settings. The only arithmetic done here is
 * a per-version frequency ratio and a design strength taken from a covariance determinant.
 * Generate is the single entry point. It opens the grid and writes a header of project info and
 * design counts, followed by any deficiency warnings. It then writes the frequency tables and the
 * optional logit and legacy tabs, and closes the grid. Every section appends cells and line feeds
 * to the grid, whose writing position is shared across all the helpers, so the order of the calls
 * decides the layout.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using BRASATEC.Analysis.Conjoint.Core;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Design.Cbc.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.ReportGrid.Abstractions;

namespace BRASATEC.Design.Cbc.TestDesign.Core
{
    /// <summary>
    /// Writes the test-design report: a Frequencies tab, plus optional Standard Errors and Legacy
    /// (OLS) tabs. Tabs are added in call order after the first one, which BeginWriting opens.
    /// </summary>
    public static class CbcTestDesignReportGenerator
    {
        /// <summary>
        /// Threshold at or above which a standard error is treated as unestimable and shown as
        /// asterisks instead of a value.
        /// </summary>
        private const double StandardErrorOutOfBounds = 100;

        /// <summary>
        /// Light red fill that marks standard errors at or above StandardErrorOutOfBounds, used in
        /// both the logit table and the legacy table.
        /// </summary>
        private static readonly Color _redBackgroundColor = Color.FromArgb(251, 223, 222);

        /// <summary>
        /// Written in the Frequencies header, and again at the top of the Standard Errors tab,
        /// whenever GetIsLogitIllConditioned returns true.
        /// </summary>
        private const string IsLogitIllConditionedMessage = "Warning: The design is deficient and does not " +
                                                            "support utility estimation due to the prohibitions " +
                                                            "specified. Do not proceed with data collection. " +
                                                            "Click on the ? icon on the bottom left for more information.";

        /// <summary>
        /// The text is identical to the logit message. In the header it appears only when the logit
        /// check did not already warn, while the Legacy tab shows it whenever
        /// IsLegacyIllConditioned is set.
        /// </summary>
        private const string IsLegacyIllConditionedMessage = "Warning: The design is deficient and does not " +
                                                             "support utility estimation due to the prohibitions " +
                                                             "specified. Do not proceed with data collection. " +
                                                             "Click on the ? icon on the bottom left for more information.";

        /// <summary>
        /// Header-only warning, written when HasZeroOneWayFrequency returns true.
        /// </summary>
        private const string HasZeroOneWayFrequencyMessage = "Warning: The design is deficient and does not " +
                                                             "support utility estimation. Do not proceed with data collection. " +
                                                             "One or more levels is never shown due to the prohibitions specified. " +
                                                             "Click on the ? icon on the bottom left for more information.";

        /// <summary>
        /// Header-only warning, written when HasOneWayFrequencyImbalance returns true. It can
        /// appear together with the zero-frequency warning.
        /// </summary>
        private const string HasOneWayFrequencyImbalanceMessage = "Warning: Some attribute levels appear significantly fewer times than others (within the same attribute). " +
                                                                 "Please consider removing prohibitions for a better utility model. " +
                                                                 "Click on the ? icon on the bottom left for more information.";

        /// <summary>
        /// Header-only warning, written when HasZeroTwoWayFrequency returns true for the given
        /// attribute model.
        /// </summary>
        private const string HasZeroTwoWayFrequencyMessage = "Warning: You have specified prohibitions/alternative-specific rules between two or " +
                                                             "more attributes and will not be able to estimate an interaction effect between these attributes. " +
                                                             "Click on the ? icon on the bottom left for more information.";

        /// <summary>
        /// The results must hold a one-way entry for every (attribute, level) pair and a two-way
        /// entry for every lower-triangle pair of the model, because the tables index them
        /// directly. LogitResults is needed only when showLogitResults is true, and
        /// LegacyEfficiencies only when showLegacyEfficiencies is true. simulatedDataSettings is
        /// read only by the logit tab. additionalProjectInfo may be null, in which case no
        /// project-info rows are written.
        /// </summary>
        public static void Generate(
            IReportGrid reportGrid,
            CbcTestDesignResultsModel results,
            IAttributeModel attributeModel,
            CbcDesignGenerationSettings generationSettings,
            bool showLegacyEfficiencies,
            bool showLogitResults,
            CbcTestDesignSimulatedDataSettings simulatedDataSettings,
            IDictionary<string, object> additionalProjectInfo = null)
        {
            // Opens the grid on its first tab. The header, the warnings and both frequency tables
            // all land here, before any AddTab call moves output to a new tab.
            reportGrid.BeginWriting(true, "Frequencies");
            reportGrid.Write("CBC Design Test", styles: ReportGridFontStyles.Bold, fontSize: 14);
            reportGrid.LineFeed();

            // Write project info
            if (additionalProjectInfo != null)
            {
                // Each project-info entry becomes one header row, in the dictionary's enumeration
                // order, ahead of the fixed design rows.
                foreach (var key in additionalProjectInfo.Keys)
                {
                    WriteHeaderItem(reportGrid, key, additionalProjectInfo[key]);
                }
            }

            // Tasks per version comes from the generation settings, while version count and
            // concepts per task come from the results. ToDescription turns the generation method
            // into display text.
            WriteHeaderItem(reportGrid, "Generation Method", generationSettings.GenerationMethod.ToDescription());
            WriteHeaderItem(reportGrid, "Version Count", results.VersionCount);
            WriteHeaderItem(reportGrid, "Tasks per version", generationSettings.TaskCount);
            WriteHeaderItem(reportGrid, "Concepts per task", results.ConceptsPerTask);

            // warn about ill conditioning
            if (results.GetIsLogitIllConditioned())
            {
                // At most one ill-conditioning warning appears in the header: the logit result
                // takes precedence, and the legacy warning is the fallback.
                WriteWarningOrError(reportGrid,
                                    IsLogitIllConditionedMessage);
            }
            else if (results.IsLegacyIllConditioned)
            {
                WriteWarningOrError(reportGrid,
                                    IsLegacyIllConditionedMessage);
            }

            // Write Test Warnings if they exist
            if (results.HasZeroOneWayFrequency())
            {
                WriteWarningOrError(reportGrid,
                                    HasZeroOneWayFrequencyMessage);
            }
            // The three frequency checks are independent of each other and of the ill-conditioning
            // branch, so any combination of their warnings may follow it.
            if (results.HasOneWayFrequencyImbalance())
            {
                WriteWarningOrError(reportGrid,
                                    HasOneWayFrequencyImbalanceMessage);
            }
            // Unlike the one-way checks, this one needs the attribute model, presumably to know
            // how the two-way table is laid out.
            if (results.HasZeroTwoWayFrequency(attributeModel))
            {
                WriteWarningOrError(reportGrid,
                                    HasZeroTwoWayFrequencyMessage);
            }

            // Two blank rows separate the header block from the first table.
            reportGrid.LineFeed(2);

            // Write the basic counting stuff
            ShowBasicFrequencies(reportGrid, results, attributeModel, showLogitResults);

            // tabs
            if (showLogitResults)
            {
                // Added before the legacy tab, so when both flags are set the Standard Errors tab
                // comes second and the Legacy tab third.
                ShowLogitResults(reportGrid, results, attributeModel, simulatedDataSettings);
            }

            // Written last, so its tab always follows any Standard Errors tab.
            if (showLegacyEfficiencies)
            {
                ShowLegacyEfficiencies(reportGrid, results, attributeModel);
            }

            // Ends the writing session after every requested tab has been filled.
            reportGrid.FinishedWriting();
        }

        /// <summary>
        /// Fills the Frequencies tab. It writes the one-way table with one row per level and a
        /// blank row after each attribute, then the two-way lower-triangle matrix, then closing
        /// advice whose wording depends on showLogitResults. Attributes and levels are zero-based
        /// in the lookups and printed one-based.
        /// </summary>
        private static void ShowBasicFrequencies(IReportGrid reportGrid,
                                                 CbcTestDesignResultsModel results,
                                                 IAttributeModel attributeModel,
                                                 bool showLogitResults)
        {
            reportGrid.Write("One-way Frequency Balance", styles: ReportGridFontStyles.Bold, fontSize: 14);
            reportGrid.LineFeed();

            reportGrid.Write("Attribute", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Level", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Frequency", styles: ReportGridFontStyles.Bold);
            // Only the Freq/Design heading is underlined. That column holds the per-version ratio,
            // written with four decimals.
            reportGrid.Write("Freq/Design", styles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.Underline);
            reportGrid.Write("Label", styles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                for (var level = 0; level < attributeModel[attribute].Count; level++)
                {
                    // The same zero-based key is read again for the Frequency column, so both
                    // cells show one entry.
                    var tempFreq = results.OneWayFrequencies[(attribute, level)];
                    // Frequency per version. Example: a level shown 60 times across 20 versions
                    // gives 3.0000.
                    var tempFreqDivVerCount = ((double)tempFreq) / results.VersionCount;

                    // Cells go left to right: attribute number, level number, raw count, count per
                    // version, then the level label.
                    reportGrid.Write(attribute + 1);
                    reportGrid.Write(level + 1);
                    reportGrid.Write(results.OneWayFrequencies[(attribute, level)], alignment: ReportGridAlignment.Right);
                    reportGrid.Write(tempFreqDivVerCount, decimalPlaces: 4, alignment: ReportGridAlignment.Right);
                    reportGrid.Write(attributeModel[attribute][level].Label);

                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
            }

            reportGrid.LineFeed();
            reportGrid.Write("Two-Way Frequency Balance", styles: ReportGridFontStyles.Bold, fontSize: 14);
            reportGrid.LineFeed();

            // The column headers follow the same attribute-then-level order as the row loop below,
            // so row k and column k refer to the same level.
            reportGrid.Write("Att/Level");
            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                for (var level = 0; level < attributeModel[attribute].Count; level++)
                {
                    reportGrid.Write(string.Format("{0}/{1}", attribute + 1, level + 1));
                }
            }
            reportGrid.LineFeed();

            // Writes the lower triangle, including the diagonal. A column is skipped when its
            // attribute comes later, or when it is the same attribute with a higher level, so each
            // pair is written once. The diagonal holds the level's own count, shown bold.
            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                for (var level = 0; level < attributeModel[attribute].Count; level++)
                {
                    reportGrid.Write(string.Format("{0}/{1}", attribute + 1, level + 1));

                    // Skipping later attributes makes rows grow longer as they go down. With
                    // attributes of 2 and 3 levels, row 2/2 writes 1/1, 1/2, 2/1 and 2/2 (four
                    // cells), and row 2/3 writes five.
                    for (var attribute2 = 0; attribute2 < attributeModel.Count; attribute2++)
                    {
                        if (attribute2 > attribute)
                        {
                            continue;
                        }

                        for (var level2 = 0; level2 < attributeModel[attribute2].Count; level2++)
                        {
                            if (attribute2 == attribute && level2 > level)
                            {
                                continue;
                            }

                            // Both style choices test the same condition: the cell where a level
                            // meets itself, which also carries left and right borders.
                            var tempStyle = attribute == attribute2 && level == level2 ? ReportGridFontStyles.Bold : ReportGridFontStyles.None;
                            var tempCellStyle = attribute == attribute2 && level == level2 ? ReportGridCellStyles.BorderLeft | ReportGridCellStyles.BorderRight : ReportGridCellStyles.None;
                            // Top borders begin each attribute block of columns, and bottom
                            // borders close each block of rows, which outlines the
                            // attribute-by-attribute sub-tables.
                            if (level2 == 0)
                            {
                                tempCellStyle = tempCellStyle | ReportGridCellStyles.BorderTop;
                            }
                            if (level == (attributeModel[attribute].Count - 1))
                            {
                                tempCellStyle = tempCellStyle | ReportGridCellStyles.BorderBottom;
                            }

                            // The key is (row attribute, row level, column attribute, column
                            // level), and the column attribute never exceeds the row attribute, so
                            // only lower-triangle keys are read.
                            reportGrid.Write(results.TwoWayFrequencies[(attribute, level, attribute2, level2)], alignment: ReportGridAlignment.Right, cellStyles: tempCellStyle, styles: tempStyle);
                        }
                    }

                    reportGrid.LineFeed();
                }
            }

            reportGrid.LineFeed();

            reportGrid.Write("This counting test reports how balanced the design is in terms of frequencies.");
            reportGrid.LineFeed();

            // The closing advice points to the Standard Errors tab when that tab is produced in
            // this run, and otherwise suggests running the logit report.
            if (showLogitResults)
            {
                reportGrid.Write("To assess how precisely this design can estimate utilities given your " +
                                 "expected sample size we recommend you refer to the Standard Errors tab.");
            }
            else
            {
                reportGrid.Write("To assess how precisely this design can estimate utilities given your " +
                                 "expected sample size we recommend you run Test Design with the Advanced Test/Logit Efficiencies report.");
            }

            reportGrid.LineFeed();
        }

        /// <summary>
        /// Adds the Standard Errors tab. It writes a model description, the respondent count, an
        /// ill-conditioning warning if needed, and a table of standard errors from the best
        /// single-class replication. It closes with a design strength derived from the covariance
        /// matrix. Table rows follow the coefficient order (main effects, then interactions, then
        /// None), matching the standard-error vector.
        /// </summary>
        private static void ShowLogitResults(
            IReportGrid reportGrid,
            CbcTestDesignResultsModel testDesignResults,
            IAttributeModel attributeModel,
            CbcTestDesignSimulatedDataSettings simulatedDataSettings)
        {
            // From here on, all writes go to the new tab.
            reportGrid.AddTab("Standard Errors");
            reportGrid.Write("Logit Efficiencies", styles: ReportGridFontStyles.Bold, fontSize: 14);
            reportGrid.LineFeed();

            // The short "main effects only" line is shown only when no attribute is excluded and
            // there are no interactions; otherwise the included attributes and the interactions
            // are listed one by one.
            if (!attributeModel.AttributeCodingMethods.Any(m => m.Value == AttributeCodingMethod.Excluded) && attributeModel.Interactions.Count == 0)
            {
                reportGrid.Write("Using main effects only");
                reportGrid.LineFeed();
            }
            else
            {
                // Example: with attribute 1 excluded and attributes 0 and 2 included, this builds
                // " 1 3", which Trim turns into "1 3".
                var mainEffectsDescription = string.Empty;
                foreach (var kvp in attributeModel.AttributeCodingMethods)
                {
                    if (kvp.Value != AttributeCodingMethod.Excluded)
                    {
                        mainEffectsDescription += string.Format(" {0}", kvp.Key + 1);
                    }
                }
                WriteHeaderItem(reportGrid, "Main effects", mainEffectsDescription.Trim());

                var interactionsDescription = string.Empty;

                foreach (var interaction in attributeModel.Interactions)
                {
                    // Each interaction is written one-based as AxB, so attributes 0 and 2 give
                    // "1x3". If there are none, the row reads "None", which happens when only an
                    // exclusion triggered this branch.
                    interactionsDescription += string.Format(" {0}x{1}", interaction.Attribute1 + 1, interaction.Attribute2 + 1);
                }
                WriteHeaderItem(reportGrid, "Interactions",
                                string.IsNullOrWhiteSpace(interactionsDescription)
                                    ? "None"
                                    : interactionsDescription.Trim());
            }

            // The respondent count comes from the simulated-data settings, not from the results.
            WriteHeaderItem(reportGrid, "Respondent Count", simulatedDataSettings.SimulatedRespondentCount);

            reportGrid.LineFeed();

            if (testDesignResults.GetIsLogitIllConditioned())
            {
                WriteWarningOrError(reportGrid,
                                    IsLogitIllConditionedMessage);
            }

            var tempResults = testDesignResults.LogitResults;
            // Only the first class of the best replication is used, so StandardErrors[0] and
            // Covariances[0] are the single-class results.
            var selectedSummary = tempResults.GetBestReplication(groupcount: 1);

            reportGrid.Write("Attribute", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Level", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Std.  Error", styles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.Underline);
            reportGrid.Write("Label", styles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed();
            // The None flag must match the coefficient layout used above, otherwise the
            // interaction labels are offset from their standard errors.
            var expandedLabels =
                EffectsCodingHelpers.GetExpandedVariableLabels(attributeModel,
                                                               hasNoneAttribute: tempResults.NoneOption !=
                                                                                 CbcChoiceTaskNoneOption.NotPresent,
                                                               dirtyLabels: false).ToList();
            // index walks the flat standard-error vector in coefficient order: part-worth
            // attributes take one entry per level, coded attributes one entry each, excluded
            // attributes none, then interaction terms, then None last. Every branch below must
            // advance it the same way, or later rows read the wrong standard error.
            int index = 0;
            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                // Every attribute index needs a coding-method entry. A method not listed in the
                // switch writes no row and leaves index unchanged; only the blank line below is
                // written.
                var attCodingMethod = attributeModel.AttributeCodingMethods[attribute];
                switch (attCodingMethod)
                {
                    case AttributeCodingMethod.PartWorth:
                        for (var level = 0; level < attributeModel[attribute].Count; level++)
                        {
                            reportGrid.Write(attribute + 1);
                            reportGrid.Write(level + 1);
                            // Standard errors at or above 100 are printed as a red-shaded *******
                            // placeholder instead of a number.
                            if (selectedSummary.StandardErrors[0][index] < StandardErrorOutOfBounds)
                            {
                                reportGrid.Write(selectedSummary.StandardErrors[0][index], decimalPlaces: 5,
                                                 alignment: ReportGridAlignment.Right);
                            }
                            else
                            {
                                reportGrid.Write("*******", backgroundColor: _redBackgroundColor,
                                                 alignment: ReportGridAlignment.Right);
                            }
                            reportGrid.Write(attributeModel[attribute][level].Label);
                            reportGrid.LineFeed();

                            index++;
                        }

                        break;
                    case AttributeCodingMethod.Linear:
                    case AttributeCodingMethod.UserSpecified:
                    case AttributeCodingMethod.LogLinear:
                        // Coded attributes get one row. NextColumn leaves the level column empty,
                        // so the standard error lines up under the same heading as part-worth
                        // rows.
                        reportGrid.Write(attribute + 1);
                        reportGrid.NextColumn();
                        if (selectedSummary.StandardErrors[0][index] < StandardErrorOutOfBounds)
                        {
                            reportGrid.Write(selectedSummary.StandardErrors[0][index], decimalPlaces: 5, alignment: ReportGridAlignment.Right);
                        }
                        else
                        {
                            reportGrid.Write("*******", backgroundColor: _redBackgroundColor,
                                             alignment: ReportGridAlignment.Right);
                        }
                        // The attribute's own label is used here, because there is no single level
                        // to name.
                        reportGrid.Write(attributeModel[attribute].Label);
                        reportGrid.LineFeed();

                        index++;
                        break;
                    case AttributeCodingMethod.Piecewise:
                        // Piecewise-linear coding stops the whole report here rather than leaving
                        // index out of step with the standard errors.
                        throw new NotImplementedException("Piecewise is not supported at this time");
                    case AttributeCodingMethod.Excluded:
                        break;
                }
                // A blank row follows every attribute, including excluded ones that wrote nothing.
                reportGrid.LineFeed();
            }

            // write interactions
            if (attributeModel.Interactions.Any())
            {
                // The loop variable counts interaction terms while index keeps advancing through
                // the shared standard-error vector, so interactions are read after every
                // main-effect term and the label shown is expandedLabels[index], not the
                // interaction number.
                for (var interaction = 0;
                     interaction < attributeModel.GetTotalInteractionTerms();
                     interaction++,
                     index++)
                {
                    // The printed number is index + 1, the position in the whole coefficient
                    // vector. With 8 main-effect entries, the first interaction is labelled
                    // "Interaction term 9".
                    reportGrid.Write(string.Format("Interaction term {0}", index + 1));
                    reportGrid.NextColumn();
                    if (selectedSummary.StandardErrors[0][index] < StandardErrorOutOfBounds)
                    {
                        reportGrid.Write(selectedSummary.StandardErrors[0][index], decimalPlaces: 5,
                                         alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write("*******", backgroundColor: _redBackgroundColor,
                                         alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.Write(expandedLabels[index]);
                    reportGrid.LineFeed();
                }

                reportGrid.LineFeed();
            }

            // Write the "None" attribute
            if (tempResults.NoneOption != CbcChoiceTaskNoneOption.NotPresent)
            {
                // The None row reads the entry left at index after all main effects and
                // interactions, and it has no label cell.
                reportGrid.Write("None");
                reportGrid.NextColumn();
                if (selectedSummary.StandardErrors[0][index] < StandardErrorOutOfBounds)
                {
                    reportGrid.Write(selectedSummary.StandardErrors[0][index], decimalPlaces: 5,
                                     alignment: ReportGridAlignment.Right);

                }
                else
                {
                    reportGrid.Write("*******", backgroundColor: _redBackgroundColor,
                                     alignment: ReportGridAlignment.Right);
                }
                reportGrid.LineFeed();
            }

            // Write the strength of design
            reportGrid.LineFeed();
            reportGrid.Write("A general guideline is to achieve standard errors of 0.05 or smaller for main effect " +
                             "utilities and 0.10 or smaller for interaction effects or alternative-specific " +
                             "effects.");

            reportGrid.LineFeed();

            // When a None option is present its term is the last row and column of the covariance
            // matrix; dropping it here means the strength reflects attribute terms only. Example:
            // 10 coefficients plus None gives a 10x10 matrix.
            int covSize = selectedSummary.Covariances[0].RowCount();
            // This must stay in step with the None row written above, since both depend on the
            // same NoneOption check.
            if (tempResults.NoneOption != CbcChoiceTaskNoneOption.NotPresent)
            {
                covSize--;
            }

            // Copies the leading covSize by covSize block, which drops the None row and column
            // when present. Without a None option the whole matrix is copied.
            var cov = MatrixExtensions.AllocateMatrix<double>(covSize);
            for (var i = 0; i < covSize; i++)
            {
                for (var j = 0; j < covSize; j++)
                {
                    cov[i][j] = selectedSummary.Covariances[0][i][j];
                }
            }

            // strength only feeds the message. It stays -1 unless a positive determinant replaces
            // both the value and the default text.
            var strength = -1.0;
            var message = new StringBuilder("The strength of this Design could not be calculated.");
            try
            {
                var det = BRASATEC.Analysis.Mathematics.Statistics.LinearAlgebra.Determinant(cov);
                // A negative determinant keeps the default "could not be calculated" text without
                // the zero-determinant note; only an exact zero gets that note.
                if (det > 0)
                {
                    // Strength is det^(-1/k), the reciprocal geometric mean of the covariance
                    // eigenvalues, so a smaller covariance gives a larger strength. Example: det =
                    // 1e-10 with k = 5 gives (1e-10)^(-0.2) = 100.
                    strength = Math.Pow(det, -1.0 / covSize);
                    // strength is formatted with the default number formatting, not with the fixed
                    // five decimals used in the table.
                    message = new StringBuilder(string.Format("The strength of design for this model is {0}.",
                                                              strength));
                }
                else if (det == 0)
                    message = message.Append(" (the covariance matrix has a determinant of zero)");
            }
            catch
            {
                // Any exception thrown while computing the determinant is swallowed, leaving the
                // default "could not be calculated" message in place.
                strength = -1.0;
            }

            reportGrid.LineFeed();
            reportGrid.Write(message.ToString());
            reportGrid.LineFeed();
            reportGrid.Write("(The ratio of strengths of design for two designs reflects the D-Efficiency of one design relative to the other.)");
        }

        /// <summary>
        /// Adds the Legacy (OLS) tab with one row per attribute level. Each row shows the one-way
        /// count plus the standard error, ideal standard error and efficiency read from
        /// LegacyEfficiencies under the zero-based (attribute, level) key. Unlike the logit tab, it
        /// lists every level of every attribute, whatever the coding method or interactions.
        /// </summary>
        private static void ShowLegacyEfficiencies(
            IReportGrid reportGrid,
            CbcTestDesignResultsModel results,
            IAttributeModel attributeModel)
        {
            reportGrid.AddTab("Legacy (OLS) Efficiencies");

            reportGrid.Write("Legacy (OLS) Efficiencies", styles: ReportGridFontStyles.Bold, fontSize: 14);
            reportGrid.LineFeed(2);

            // The legacy warning is repeated here even when the header already showed it.
            if (results.IsLegacyIllConditioned)
            {
                WriteWarningOrError(reportGrid,
                                    IsLegacyIllConditionedMessage);
            }

            reportGrid.Write("Attribute", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Level", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Frequency", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Std.  Error", styles: ReportGridFontStyles.Bold, cellStyles: ReportGridCellStyles.Underline);
            reportGrid.Write("Ideal SE", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Efficiency", styles: ReportGridFontStyles.Bold);
            reportGrid.Write("Label", styles: ReportGridFontStyles.Bold);
            reportGrid.LineFeed();

            for (var attribute = 0; attribute < attributeModel.Count; attribute++)
            {
                for (var level = 0; level < attributeModel[attribute].Count; level++)
                {
                    reportGrid.Write(attribute + 1);
                    reportGrid.Write(level + 1);
                    reportGrid.Write(results.OneWayFrequencies[(attribute, level)],
                                     alignment: ReportGridAlignment.Right);

                    // Read with no presence check, so every level of every attribute needs an
                    // entry.
                    var effResults = results.LegacyEfficiencies[(attribute, level)];

                    // double.Epsilon is read as a sentinel meaning no standard error applies, and
                    // all three numeric columns are shown as N/A.
                    if (effResults.StandardError == double.Epsilon)
                    {
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                        reportGrid.Write("N/A", alignment: ReportGridAlignment.Right);
                    }
                    else if (effResults.StandardError >= StandardErrorOutOfBounds)
                    {
                        // When the standard error is out of range, the ideal standard error is
                        // still printed between two red cells. These use five asterisks, against
                        // seven on the logit tab.
                        reportGrid.Write("*****", backgroundColor: _redBackgroundColor,
                                         alignment: ReportGridAlignment.Right);
                        reportGrid.Write(effResults.IdealStandardError, decimalPlaces: 5, alignment: ReportGridAlignment.Right);
                        reportGrid.Write("*****", backgroundColor: _redBackgroundColor,
                                         alignment: ReportGridAlignment.Right);
                    }
                    else
                    {
                        reportGrid.Write(effResults.StandardError, decimalPlaces: 5, alignment: ReportGridAlignment.Right);
                        reportGrid.Write(effResults.IdealStandardError, decimalPlaces: 5, alignment: ReportGridAlignment.Right);
                        // Efficiency is shown as stored; it is not computed here.
                        reportGrid.Write(effResults.Efficiency, decimalPlaces: 5, alignment: ReportGridAlignment.Right);
                    }
                    reportGrid.Write(attributeModel[attribute][level].Label);
                    reportGrid.LineFeed();
                }
                reportGrid.LineFeed();
            }
            reportGrid.LineFeed();
            reportGrid.Write("Note: The efficiencies reported above for this design assume an equal number of " +
                             "respondents complete each version.");
        }

        /// <summary>
        /// Writes a key/value header row: the key goes in column 0, the value in column 2, and
        /// numbers are right-aligned. It then merges the current row starting at column 0 before
        /// moving to the next line.
        /// </summary>
        private static void WriteHeaderItem(IReportGrid reportGrid,
                                            string key,
                                            object value)
        {
            reportGrid.Write(key);
            reportGrid.NextColumn(2);

            var alignment = ReportGridAlignment.Left;
            // Only int and double are right-aligned; other numeric types such as long or decimal
            // stay left-aligned.
            if ((value is int) ||
                (value is double))
            {
                alignment = ReportGridAlignment.Right;
            }

            reportGrid.Write(value, alignment: alignment);

            // Merging happens before LineFeed so that reportGrid.Row still refers to the row just
            // written.
            reportGrid.MergeCells(reportGrid.Row, 0, 1, 3);
            reportGrid.LineFeed();
        }

        /// <summary>
        /// Warnings use the same dark-red, one-line format both in the header and on each tab.
        /// </summary>
        private static void WriteWarningOrError(IReportGrid reportGrid,
                                                string message)
        {
            // The whole message goes in one cell, and the line feed makes each following warning
            // start on a new row.
            reportGrid.Write(message, foregroundColor: Color.DarkRed);
            reportGrid.LineFeed();
        }
    }
}
