/*
 * Holds a survey's progress bar settings and uses them in three ways: it turns them into a
 * "ProgressBar" question item, checks them for authoring errors, and saves and loads them in a
 * versioned line-based text format. GetQstObject converts the start, end and percent-to-see values
 * from authoring script through ScriptMethods.ScriptToEmbeddedPerl, using the project's symbol
 * table and configuration. When questions-seen mode is on, it also counts the question slots a
 * respondent can pass through. StudyVerify adds errors and warnings to the caller's list instead
 * of throwing. Save writes fields in the exact order that the version 4 branch of Load reads them,
 * so the two must change together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.AI;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>Defines the Progress Bar settings object.</summary>
    /// <seealso cref="ICloneable{T}" />
    public class ProgressBarSettings : ICloneable<ProgressBarSettings>, IPersistProjectData
    {
        #region Constants
        
        /// <summary>
        /// Save writes this number first. Load asks for conversion on any larger number, and any
        /// new value needs a matching case in Load's switch.
        /// </summary>
        private const int CurrentFileVersion = 4;

        #endregion

        #region Constructors/Destructors

        /// <summary>Initializes an instance of the <see cref="ProgressBarSettings" /> class.</summary>
        public ProgressBarSettings()
        {
            // On a fresh instance the bar sits at the bottom with default alignment, and
            // GetQstObject leaves default alignment out of the output.
            Position = SurveyProgressBarPosition.Bottom;
            Align = ElementAlignment.DEFAULT;

            // The percent values are strings because they may hold script expressions rather than
            // plain numbers. Only values that parse as a double get the 0 to 100 range check in
            // StudyVerify.
            StartPercent = "0";
            EndPercent = "100";

            // An empty width makes GetQstObject leave out the "width" key and makes StudyVerify
            // skip its integer check.
            Width = "";
            // This value is only emitted and verified while UsePercentToSee is true.
            PercentToSee = "100";
            UsePercentToSee = false;
        }

        #endregion

        #region Properties

        /// <summary>Gets or sets the position.</summary>
        /// <value>The position.</value>
        public SurveyProgressBarPosition Position { get; set; }

        /// <summary>Gets or sets the alignment.</summary>
        /// <value>The alignment.</value>
        public ElementAlignment Align { get; set; }

        /// <summary>Gets or sets the beginning value.</summary>
        /// <value>The beginning value.</value>
        public string StartPercent { get; set; }

        /// <summary>Gets or sets the ending value.</summary>
        /// <value>The ending value.</value>
        public string EndPercent { get; set; }

        /// <summary>Gets or sets the background color.</summary>
        /// <value>The background color.</value>
        public Color? BackGroundColor { get; set; }

        /// <summary>Gets or sets the bar background color.</summary>
        /// <value>The bar background color.</value>
        public Color? BarBackGroundColor { get; set; }

        /// <summary>Gets or sets the color of the bar.</summary>
        /// <value>The color of the bar.</value>
        public Color? BarColor { get; set; }

        /// <summary>Gets or sets the color of the text.</summary>
        /// <value>The color of the text.</value>
        public Color? TextColor { get; set; }

        /// <summary>Gets or sets the width.</summary>
        /// <value>The width.</value>
        public string Width { get; set; }

        /// <summary>Gets or sets the percent to see.</summary>
        /// <value>The percent to see.</value>
        public string PercentToSee { get; set; }

        /// <summary>Gets or sets a value indicating whether [use percent to see].</summary>
        /// <value>
        ///   <c>true</c> if [use percent to see]; otherwise, <c>false</c>.</value>
        public bool UsePercentToSee { get; set; }

        #endregion

        #region Methods

        /// <summary>Gets the question item that represents this object.</summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <returns>The question item.</returns>
        public IQstItem GetQstObject(ILighthouseProject lighthouseProject)
        {
            // Each key added below becomes a named entry of this dictionary. The width and align
            // keys are conditional, and the questions-seen keys appear only in that mode.
            var result = new QstItemDictionary("ProgressBar", true);

            // A whitespace-only width is still emitted here, because IsNullOrEmpty only rejects
            // null and "". StudyVerify uses IsNullOrWhiteSpace, so it skips the integer check for
            // that same value.
            if (!string.IsNullOrEmpty(Width))
            {
                result.Add("width", new QstString(Width));
            }

            // Only Top and Bottom produce a "valign" key; any other position adds none.
            switch (Position)
            {
                case SurveyProgressBarPosition.Top:
                    result.Add("valign", new QstString("top"));
                    break;
                case SurveyProgressBarPosition.Bottom:
                    result.Add("valign", new QstString("bottom"));
                    break;
            }

            if (Align != ElementAlignment.DEFAULT)
            {
                // The alignment is written as the lowercased description text of the enum value.
                result.Add("align", new QstString(Align.ToDescription().ToLower()));
            }

            // Start and end are always emitted, each translated with the project's authoring
            // symbol table and configuration.
            result.Add("startNum", new QstString(ScriptMethods.ScriptToEmbeddedPerl(
                                       StartPercent,
                                       lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                       lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
            result.Add("endNum", new QstString(ScriptMethods.ScriptToEmbeddedPerl(
                                     EndPercent,
                                     lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                     lighthouseProject.CalvaVelManager.AuthoringConfiguration)));

            // All four colors are added whether or not the nullable value is set, so GetNewColor
            // also receives the null case.
            result.Add("barBgColor", BarBackGroundColor.GetNewColor());

            result.Add("textColor", TextColor.GetNewColor());

            result.Add("barColor", BarColor.GetNewColor());

            result.Add("bgColor", BackGroundColor.GetNewColor());

            if (UsePercentToSee)
            {
                // Questions-seen mode adds three keys: a method flag of 1, the translated percent
                // expression, and the slot total computed by MaxLengthViewer.
                result.Add("questions_seen_method", new QstInteger(1, -1));

                result.Add("percent_to_see",
                           new QstString(ScriptMethods.ScriptToEmbeddedPerl(
                                             PercentToSee,
                                             lighthouseProject.CalvaVelManager.AuthoringSymbolTable,
                                             lighthouseProject.CalvaVelManager.AuthoringConfiguration)));
                result.Add("total_fields", new QstInteger(MaxLengthViewer(), -1));
            }

            return result;

            // Counts question slots. Each counting question outside any loop adds 1, and a looped
            // question adds the product of the item counts of its loops' parent lists. For
            // example, a question nested in loops over lists of 3 and 4 items adds 12, and two
            // unlooped questions add 2, for a total of 14.
            int MaxLengthViewer()
            {
                // This runs before the indices are gathered, so every call to GetQstObject in
                // questions-seen mode also invokes it on the project's question manager.
                lighthouseProject.QuestionManager.OrderRandomSequences();
                // The filter keeps only questions whose type counts toward progress, which leaves
                // out page breaks, logins and terminations.
                var questionIndices = lighthouseProject.QuestionManager.IndicesOf<IQuestion>(q => CountsTowardProgress(q.QuestionType));

                var total = 0;
                foreach (var questionIndex in questionIndices)
                {
                    var loops = lighthouseProject.QuestionManager.GetLoopsGivenIndex(questionIndex);
                    // A null result means the question is not inside a loop, so it takes exactly
                    // one slot.
                    if (loops == null)
                    {
                        total++;
                    }
                    else
                    {
                        // The product starts at 1, and a loop whose list cannot be found
                        // multiplies by 1, so an unresolved list name does not zero out the
                        // product.
                        var iterations = loops.Select(l => lighthouseProject.ListManager.GetParentListByNameOrDefault(l.ListName))
                                              .Aggregate(1, (current, list) => current * (list != null ? list.Count : 1));
                        // A zero product means some loop list has no items. The total then becomes
                        // int.MaxValue and the scan stops, so questions after it are not counted.
                        if (iterations == 0)
                        {
                            total = int.MaxValue;
                            break;
                        }

                        total += iterations;
                    }
                }

                return total;
            }
        }

        /// <summary>Ensures that the questionnaire data is write.</summary>
        /// <param name="lighthouseProject">The lighthouse project.</param>
        /// <param name="errorQueryResults">The error query results.</param>
        /// <param name="errorPrefix">The error prefix.</param>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Strings are immutable, so this extends only the local copy. The caller's prefix is
            // unchanged, and every message below starts with it.
            errorPrefix += "Progress Bar - ";
            // Expression checking runs first. The range check below applies only when the text
            // parses as a plain number: "150" and "-5" add an error, "50" adds none, and a
            // non-numeric expression skips the range check.
            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(StartPercent, $"{errorPrefix}Beginning Value - ", true));

            double startValue;
            if (double.TryParse(StartPercent, out startValue) && (startValue < 0 || startValue > 100))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{errorPrefix}Progress bar beginning value must be between 0 and 100."));
            }

            errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(EndPercent, $"{errorPrefix}Ending Value - ", true));

            double endValue;
            if (double.TryParse(EndPercent, out endValue) && (endValue < 0 || endValue > 100))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{errorPrefix}Progress bar ending value must be between 0 and 100."));
            }

            if (UsePercentToSee)
            {
                // The percent-to-see value is checked only when it will be emitted, which matches
                // GetQstObject.
                errorQueryResults.AddRange(lighthouseProject.VerifyNumericExpression(PercentToSee, $"{errorPrefix}Estimated % of Questions Seen - ", true));

                double perc2See;
                if (double.TryParse(PercentToSee, out perc2See) && (perc2See < 0 || perc2See > 100))
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{errorPrefix}Progress bar estimated percent of questions seen must be between 0 and 100."));
                }
            }
            else if (lighthouseProject.FormatSettings.ProgressBarSettings.Position != SurveyProgressBarPosition.None)
            {
                // This branch reads the position from the project's FormatSettings rather than
                // from this instance, so a copy with a different Position is judged by the
                // project's setting. A position of None skips the warning entirely.
                var shouldWarn = false;
                // Any loop, random block or random page makes position-based progress misleading,
                // so any one of them is enough to warn.
                if (lighthouseProject.QuestionManager.Loops.Count > 0 ||
                    lighthouseProject.QuestionManager.RandomBlocks.Count > 0 ||
                    lighthouseProject.QuestionManager.RandomPages.Count > 0)
                {
                    shouldWarn = true;
                }
                else
                {
                    // Otherwise only a backward skip triggers the warning: a named-question skip
                    // whose source index is larger than its target index. For example, a skip from
                    // index 10 to index 4 warns. Skips whose names are missing from the map, or
                    // that use other target types, are ignored.
                    var skipList = lighthouseProject.QuestionManager.GetSkips();
                    if (skipList.Count > 0)
                    {
                        var questionNameIndices = lighthouseProject.QuestionManager.MapQuestionNamesToIndices();
                        for (var each = 0; each < skipList.Count; each++)
                        {
                            if (skipList[each].SkipToType == SkipToType.NAMED_QUESTION &&
                                questionNameIndices.ContainsKey(skipList[each].SkipFrom) &&
                                questionNameIndices.ContainsKey(skipList[each].SkipTo) &&
                                questionNameIndices[skipList[each].SkipFrom] > questionNameIndices[skipList[each].SkipTo])
                            {
                                shouldWarn = true;
                                break;
                            }
                        }
                    }
                }

                if (shouldWarn)
                {
                    var message = "The progress bar is currently based upon question position in the questionnaire. Because the survey has loops, randomized blocks, randomized pages, or backwards skips, you may wish to change the progress bar setting and base the progress upon questions seen.";
                    // This is added as a warning, not an error, because it only suggests switching
                    // to questions-seen mode.
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, $"{errorPrefix}{message}"));
                }
            }
            
            int tempInt;
            // A non-blank width must parse as a whole integer, so "50%" or "50.5" produces an
            // error.
            if (!string.IsNullOrWhiteSpace(Width) && !int.TryParse(Width, out tempInt))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, $"{errorPrefix}The progress bar width must be an integer."));
            }
        }

        /// <summary>Clones this instance.</summary>
        /// <returns>A clone of this instance.</returns>
        object ICloneable.Clone() => Clone();

        /// <summary>Clones this instance.</summary>
        /// <returns>A clone of this instance.</returns>
        public ProgressBarSettings Clone() => new ProgressBarSettings
                                              {
                                                  Position = Position,
                                                  Align = Align,
                                                  StartPercent = StartPercent,
                                                  EndPercent = EndPercent,
                                                  BackGroundColor = BackGroundColor,
                                                  BarBackGroundColor = BarBackGroundColor,
                                                  BarColor = BarColor,
                                                  PercentToSee = PercentToSee,
                                                  UsePercentToSee = UsePercentToSee,
                                                  TextColor = TextColor,
                                                  Width = Width
                                              };

        /// <summary>Loads the current object with data from the reader.</summary>
        /// <param name="reader">The reader.</param>
        /// <param name="projectConversion">The project conversion.</param>
        /// <param name="dependencies">The dependencies for the load.</param>
        /// <exception cref="InvalidFileVersionException">Invalid file version.</exception>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the block is always the format version, which picks the read
            // layout below.
            var fileVersion = reader.ReadLineInt32();

            // A file newer than this code asks ShouldConvert, and declining throws
            // ProjectConversionCanceledException. If conversion is accepted, a version above 4
            // still has no case and reaches the default branch.
            if (fileVersion > CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // Each case only builds a delegate, so an unknown version throws before any property
            // is changed.
            Action readAction;
            switch (fileVersion)
            {
                // Versions 4 and 3 read the same layout, and it is the one Save writes.
                case 4:
                    readAction = () =>
                    {
                        Position = (SurveyProgressBarPosition)reader.ReadLineInt32();
                        Align = (ElementAlignment)reader.ReadLineInt32();
                        StartPercent = reader.ReadTextBlock();
                        EndPercent = reader.ReadTextBlock();
                        BackGroundColor = reader.ReadColor();
                        BarBackGroundColor = reader.ReadColor();
                        BarColor = reader.ReadColor();
                        TextColor = reader.ReadColor();
                        Width = reader.ReadLine();
                        PercentToSee = reader.ReadTextBlock();
                        UsePercentToSee = reader.ReadLineBoolean();
                    };
                    break;
                case 3:
                    readAction = () =>
                    {
                        Position = (SurveyProgressBarPosition)reader.ReadLineInt32();
                        Align = (ElementAlignment)reader.ReadLineInt32();
                        StartPercent = reader.ReadTextBlock();
                        EndPercent = reader.ReadTextBlock();
                        BackGroundColor = reader.ReadColor();
                        BarBackGroundColor = reader.ReadColor();
                        BarColor = reader.ReadColor();
                        TextColor = reader.ReadColor();
                        Width = reader.ReadLine();
                        PercentToSee = reader.ReadTextBlock();
                        UsePercentToSee = reader.ReadLineBoolean();
                    };
                    break;
                // Version 2 stores the percents as single lines instead of text blocks and has no
                // percent-to-see fields. Those two properties keep their current values, which are
                // the constructor defaults on a fresh instance.
                case 2:
                    readAction = () =>
                    {
                        Position = (SurveyProgressBarPosition)reader.ReadLineInt32();
                        Align = (ElementAlignment)reader.ReadLineInt32();
                        StartPercent = reader.ReadLine();
                        EndPercent = reader.ReadLine();
                        BackGroundColor = reader.ReadColor();
                        BarBackGroundColor = reader.ReadColor();
                        BarColor = reader.ReadColor();
                        TextColor = reader.ReadColor();
                        Width = reader.ReadLine();
                    };
                    break;
                // Version 1 keeps only Position, StartPercent and EndPercent. The other reads
                // consume their lines so the reader ends past this block, while alignment, colors
                // and width keep their current values.
                case 1:
                    readAction = () =>
                    {
                        Position = (SurveyProgressBarPosition)reader.ReadLineInt32();

                        reader.ReadLineInt32();
                        StartPercent = reader.ReadLine();
                        EndPercent = reader.ReadLine();

                        reader.ReadLine();
                        reader.ReadLine();

                        reader.ReadLine();
                        reader.ReadLine();
                        reader.ReadLine();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            readAction(); // This is the actual read statement.
        }

        /// <summary>Saves the data from the current object to the writer.</summary>
        /// <param name="writer">The writer.</param>
        /// <param name="dependencies">The dependencies for the save.</param>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Every save uses the current layout, so a file loaded in an older version is
            // rewritten as version 4.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine((int)Position);
            writer.WriteLine((int)Align);
            writer.WriteTextBlock(StartPercent);
            writer.WriteTextBlock(EndPercent);
            writer.WriteColor(BackGroundColor);
            writer.WriteColor(BarBackGroundColor);
            writer.WriteColor(BarColor);
            writer.WriteColor(TextColor);
            writer.WriteLine(Width);
            writer.WriteTextBlock(PercentToSee);
            // The flag is the last line of the block and must stay in this position to match the
            // final read in case 4.
            writer.WriteLine(UsePercentToSee);
        }

        /// <summary>Determines whether a question of the given type counts toward the progress.</summary>
        /// <param name="questionType">The question type.</param>
        /// <returns><c>true</c> if the question counts; otherwise, <c>false</c>.</returns>
        internal static bool CountsTowardProgress(QuestionType questionType)
        {
            // All question types count except page breaks, logins and terminations.
            // MaxLengthViewer relies on this when it gathers question indices.
            return !questionType.IsOneOf(new[] { QuestionType.PageBreak, QuestionType.Login, QuestionType.Termination });
        }

        #endregion
    }
}
