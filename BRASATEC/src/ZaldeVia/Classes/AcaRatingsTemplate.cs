/*
 * Holds the layout and text settings for an ACA rating question and turns them into a keyed
 * question item for the survey script. It also writes and reads those settings as versioned
 * positional lines, checks their embedded scripts for errors, and deep-copies them. Load must
 * consume fields in exactly the order Save writes them: the version, the randomize flag, five
 * layout strings, seven anchor and formatted-text blocks, then the error text. A separate internal
 * extension class rebuilds one respondent's ACA answers from a data record. It first collects the
 * pair and calibration columns that exist and are non-empty, then lazily yields per-attribute
 * prior information, pair tasks and calibration tasks parsed from comma-separated field values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Data;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Modules;
using LighthouseStudio.Core.Classes.Scripting;
using System.Runtime.CompilerServices;
using BRASATEC.Data.Aca.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using ScriptMethods = LighthouseStudio.Core.Classes.Scripting.ScriptMethods;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Settings for one ACA rating question; an empty string on a layout property means the
    /// matching key is left out of the generated question item.
    /// </summary>
    public class AcaRatingsTemplate : IStudyNode, IPersistProjectData, BRASATEC.Extensions.Core.ICloneable<AcaRatingsTemplate>
    {
        #region Constants

        /// <summary>
        /// Written first by Save; Load accepts this and the earlier formats 1 and 2, and asks
        /// before converting anything older than 3.
        /// </summary>
        private const int CurrentFileVersion = 3;

        #endregion

        #region Properties

        public string AltColor1
        {
            get;
            set;
        }

        public string AltColor2
        {
            get;
            set;
        }

        public AnchorList Anchors
        {
            get;
            set;
        }

        public FormattedText AnchorText
        {
            get;
            set;
        }

        public string CellPadding
        {
            get;
            set;
        }

        public string ErrorString
        {
            get;
            set;
        }

        public FormattedText FooterText
        {
            get;
            set;
        }

        public FormattedText Header1Text
        {
            get;
            set;
        }

        public FormattedText Header2Text
        {
            get;
            set;
        }

        public FormattedText LevelText
        {
            get;
            set;
        }

        public int QstOffset { get; set; }

        public string QuestWidth
        {
            get;
            set;
        }

        public bool RandomizeLevelOrder { get; set; }

        public string RowLabelWidth
        {
            get;
            set;
        }

        public FormattedText ScaleHeaderText
        {
            get;
            set;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// All layout strings start empty so GetQstObject omits them, and the default anchor scale
        /// has seven entries in which descriptive labels alternate with horizontal-rule markup
        /// entries.
        /// </summary>
        public AcaRatingsTemplate()
        {
            this.QuestWidth = "";
            this.RowLabelWidth = "";
            this.CellPadding = "";
            this.AltColor1 = "";
            this.AltColor2 = "";
            this.ErrorString = "";
            this.Anchors = new AnchorList()
            {
                { "Not Desirable", ElementAlignment.DEFAULT},
                { "<hr>", ElementAlignment.DEFAULT},
                { "Somewhat Desirable", ElementAlignment.DEFAULT},
                { "<hr>", ElementAlignment.DEFAULT},
                { "Very Desirable", ElementAlignment.DEFAULT},
                { "<hr>", ElementAlignment.DEFAULT},
                { "Extremely Desirable", ElementAlignment.DEFAULT}
            };
            // The default header embeds a [% %] script expression; StudyVerify passes this text to
            // the project's script check along with the other headers.
            this.Header1Text = new FormattedText("") { Text = "Please rate the following [%ACAAttribute()%]s in terms of how desirable they are." };
            this.Header2Text = new FormattedText("");
            this.ScaleHeaderText = new FormattedText("");
            this.AnchorText = new FormattedText("");
            this.LevelText = new FormattedText("");
            this.FooterText = new FormattedText("");
        }

        #endregion

        #region Methods

        #region IStudyNode

        /// <summary>
        /// A rating template is a leaf in the study tree, so it reports no children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }

        #endregion

        /// <summary>
        /// Builds the ACARAT dictionary in a fixed key order. Width, label width and padding
        /// strings and the error text are added only when non-empty, and randomize_levels is added
        /// as integer 1 only when the flag is set; otherwise those keys are absent. The remaining
        /// keys, including alt_colors built from both colours, are added every time.
        /// </summary>
        public IQstItem GetQstObject(ICalvaVelManager scriptManager)
        {
            QstItemDictionary q = new QstItemDictionary(qstType: "ACARAT", obfuscateKeys: true);
            if (this.QuestWidth != "") { q.Add("quest_width", new QstString(this.QuestWidth)); }
            if (this.RowLabelWidth != "") { q.Add("label_width", new QstString(this.RowLabelWidth)); }
            if (this.CellPadding != "") { q.Add("cellpadding", new QstString(this.CellPadding)); }
            // The error text is converted from embedded-script form through the manager's
            // authoring symbol table and configuration before it is stored.
            if (this.ErrorString != "") { q.Add("errtxt", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(this.ErrorString, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration))); }
            if (this.RandomizeLevelOrder) { q.Add("randomize_levels", new QstInteger(1)); }
            q.Add("alt_colors", this.AltColor1.GetNewAltColors(this.AltColor2));
            q.Add("header1", Header1Text.GetQstObjectTextFormat(scriptManager));
            q.Add("header2", Header2Text.GetQstObjectTextFormat(scriptManager));
            q.Add("scale_header", ScaleHeaderText.GetQstObjectTextFormat(scriptManager));
            // Anchor labels, their per-entry alignments and the shared anchor formatting are
            // grouped into one nested AnchorFormat dictionary under anchor_header.
            QstItemDictionary anchorFormat = new QstItemDictionary(qstType: "AnchorFormat", obfuscateKeys: true) {
                { "anchors", this.Anchors.GetQstObjectText(scriptManager) },
                { "align", this.Anchors.GetQstObjectAlign() },
                { "formatting", AnchorText.GetQstObjectFormat() }
            };
            q.Add("anchor_header", anchorFormat);
            // The level header uses the flag-style format conversion, which takes no script
            // manager, unlike the text headers around it.
            q.Add("level_header", LevelText.GetQstObjectFlagFormat());
            q.Add("footer", FooterText.GetQstObjectTextFormat(scriptManager));
            return q;
        }

        #region IPersistProjectData

        /// <summary>
        /// Reads the version line first. For any version below 3 the reader is asked whether to
        /// convert, and a refusal throws ProjectConversionCanceledException before any field is
        /// read.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int version = reader.ReadLineInt32();
            if (version < 3 && reader.ShouldConvert() == false)
                throw new ProjectConversionCanceledException();

            // Each version maps to a closure that reads exactly the lines that version holds, so
            // the stream stays aligned for the objects read after this one. An unknown version
            // throws InvalidFileVersionException carrying the current line.
            System.Action converter = version switch {
                3 =>
                    () =>
                    {
                        this.RandomizeLevelOrder = reader.ReadLineBoolean();
                        this.CellPadding = reader.ReadLine();
                        this.QuestWidth = reader.ReadLine();
                        this.RowLabelWidth = reader.ReadLine();
                        this.AltColor1 = reader.ReadLine();
                        this.AltColor2 = reader.ReadLine();
                        this.Anchors.Load(reader, projectConversion, dependencies);
                        this.AnchorText.Load(reader, projectConversion, dependencies);
                        this.FooterText.Load(reader, projectConversion, dependencies);
                        this.Header1Text.Load(reader, projectConversion, dependencies);
                        this.Header2Text.Load(reader, projectConversion, dependencies);
                        this.LevelText.Load(reader, projectConversion, dependencies);
                        this.ScaleHeaderText.Load(reader, projectConversion, dependencies);
                        // The error text is the last line, after all the text blocks, which
                        // matches where Save writes it.
                        this.ErrorString = reader.ReadLine();
                    },
                2 =>
                    () =>
                    {
                        // Version 2 keeps only the randomize flag from its header. The six layout
                        // lines are read and discarded, so those properties, and ErrorString, keep
                        // the values they had before Load.
                        RandomizeLevelOrder = reader.ReadLineBoolean();
                        // In this format width and cell padding are integer lines, hence
                        // ReadLineInt32 rather than ReadLine.
                        reader.ReadLineInt32();     // width
                        reader.ReadLine();          // label width
                        reader.ReadLineInt32();     // cell padding
                        reader.ReadLine();          // alt color 1
                        reader.ReadLine();          // alt color 2
                        reader.ReadLine();          // quest width - usunused here
                        this.Anchors.Load(reader, projectConversion, dependencies);
                        this.AnchorText.Load(reader, projectConversion, dependencies);
                        this.FooterText.Load(reader, projectConversion, dependencies);
                        this.Header1Text.Load(reader, projectConversion, dependencies);
                        this.Header2Text.Load(reader, projectConversion, dependencies);
                        this.LevelText.Load(reader, projectConversion, dependencies);
                        this.ScaleHeaderText.Load(reader, projectConversion, dependencies);
                    },
                1 =>
                    () =>
                    {
                        // Version 1 is the version 2 layout without the leading randomize flag, so
                        // RandomizeLevelOrder keeps its prior value, which is false on a fresh
                        // object.
                        reader.ReadLineInt32();     // width
                        reader.ReadLine();          // label width
                        reader.ReadLineInt32();     // cell padding
                        reader.ReadLine();          // alt color 1
                        reader.ReadLine();          // alt color 2
                        reader.ReadLine();          // quest width - usunused here
                        this.Anchors.Load(reader, projectConversion, dependencies);
                        this.AnchorText.Load(reader, projectConversion, dependencies);
                        this.FooterText.Load(reader, projectConversion, dependencies);
                        this.Header1Text.Load(reader, projectConversion, dependencies);
                        this.Header2Text.Load(reader, projectConversion, dependencies);
                        this.LevelText.Load(reader, projectConversion, dependencies);
                        this.ScaleHeaderText.Load(reader, projectConversion, dependencies);
                    },
                _ => throw new InvalidFileVersionException(reader.Line)
            };

            converter();
        }

        /// <summary>
        /// Fields are nameless positional lines, so the order here must match the version 3 branch
        /// of Load line for line.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(AcaRatingsTemplate.CurrentFileVersion);
            writer.WriteLine(this.RandomizeLevelOrder);
            writer.WriteLine(this.CellPadding);
            writer.WriteLine(this.QuestWidth);
            writer.WriteLine(this.RowLabelWidth);
            writer.WriteLine(this.AltColor1);
            writer.WriteLine(this.AltColor2);
            this.Anchors.Save(writer, dependencies);
            this.AnchorText.Save(writer, dependencies);
            this.FooterText.Save(writer, dependencies);
            this.Header1Text.Save(writer, dependencies);
            this.Header2Text.Save(writer, dependencies);
            this.LevelText.Save(writer, dependencies);
            this.ScaleHeaderText.Save(writer, dependencies);
            writer.WriteLine(this.ErrorString);
        }

        #endregion

        /// <summary>
        /// Appends any script errors found in each checked text. Each error is labelled with the
        /// caller's prefix, "Rating Questions - " and the part name; the anchors run their own
        /// StudyVerify with the same labelling.
        /// </summary>
        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // errorPrefix is a local parameter copy, so the caller's string is not changed.
            errorPrefix += "Rating Questions - ";

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header1Text.Text, errorPrefix + "Header 1 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(Header2Text.Text, errorPrefix + "Header 2 - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ScaleHeaderText.Text, errorPrefix + "Scale Header - "));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(FooterText.Text, errorPrefix + "Footer - "));
            Anchors.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix + "Anchor Text - ");
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ErrorString, errorPrefix + "Error Text - "));
        }
        #endregion

        /// <summary>
        /// The non-generic clone forwards to the typed Clone, so both return the same deep copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// The anchors and every formatted text are copied through their own Clone methods. Strings
        /// and value-type properties are assigned directly; .NET strings are immutable, so one copy
        /// cannot alter the other.
        /// </summary>
        public AcaRatingsTemplate Clone()
        {
            return new AcaRatingsTemplate
            {
                Anchors = Anchors.Clone(),
                AnchorText = AnchorText.Clone(),
                AltColor1 = AltColor1,
                AltColor2 = AltColor2,
                CellPadding = CellPadding,
                ErrorString = ErrorString,
                FooterText = FooterText.Clone(),
                Header1Text = Header1Text.Clone(),
                Header2Text = Header2Text.Clone(),
                LevelText = LevelText.Clone(),
                QuestWidth = QuestWidth,
                RandomizeLevelOrder = RandomizeLevelOrder,
                RowLabelWidth = RowLabelWidth,
                ScaleHeaderText = ScaleHeaderText.Clone()
            };
        }
    }

    /// <summary>
    /// Converts a respondent record into an AcaRespondent holding prior information, pair tasks and
    /// calibration tasks.
    /// </summary>
    internal static class AcaRespondentExtensions
    {
        /// <summary>
        /// Pair and calibration column names are collected up front. The three local iterator
        /// functions read the record only when ToArray forces them in the object initializer.
        /// </summary>
        public static AcaRespondent ToAcaRespondent(this RespondentRecord respondentRecord, ILighthouseProject lighthouseProject, AcaExercise acaExercise)
        {
            // Column names are the question prefix plus a 1-based index, so 3 pairs give prefix1,
            // prefix2 and prefix3. A column is kept only if the schema has it and this
            // respondent's value is non-empty, so unanswered questions are skipped rather than
            // parsed.
            int numPairs = acaExercise.GetNumQuestions(QuestionType.AcaPair);
            List<string> pairNames = new List<string>();
            string qKey = QuestionType.AcaPair.GetQuestionPrefix(acaExercise.Name);
            for (int pairIdx = 0; pairIdx < numPairs; pairIdx++)
            {
                string columnName = string.Format("{0}{1}", qKey, pairIdx + 1);
                if ((lighthouseProject.DataManager.Schema.Columns.Contains(columnName)) && (respondentRecord.NotEmpty(columnName)))
                {
                    pairNames.Add(columnName);
                }
            }

            List<string> calibrationNames = new List<string>();
            int numCals = acaExercise.GetNumQuestions(QuestionType.AcaCalibration);
            // qKey is reassigned here and again inside GetPriorInfo for rating columns; by then
            // the pair and calibration lists are already complete, so the reassignment does not
            // change them.
            qKey = QuestionType.AcaCalibration.GetQuestionPrefix(acaExercise.Name);
            for (int calIdx = 0; calIdx < numCals; calIdx++)
            {
                string columnName = string.Format("{0}{1}", qKey, calIdx + 1);
                if ((lighthouseProject.DataManager.Schema.Columns.Contains(columnName)) && (respondentRecord.NotEmpty(columnName)))
                {
                    calibrationNames.Add(columnName);
                }
            }

            // ToArray forces each iterator while the object is built, so any conversion exception
            // from a malformed field is thrown from this call.
            return new AcaRespondent()
            {
                ID = respondentRecord.RespondentNumberingValueString,
                PriorInfo = GetPriorInfo().ToArray(),
                PairTasks = GetPairTasks().ToArray(),
                CalibrationTasks = GetCalibrations().ToArray()
            };

            // Yields one entry per attribute in AttManager order, holding the level ratings, the
            // importance and the zero-based most and least important level indices.
            IEnumerable<AcaAttributePriorInfo> GetPriorInfo()
            {
                //for each att
                //get levelratings
                //most, least, imp
                for (int attIdx = 0; attIdx < acaExercise.AttManager.Count; attIdx++)
                {
                    LhsConjointAttribute att = acaExercise.AttManager[attIdx];
                    double[] ratings = new double[att.Count];

                    // Attributes with an a-priori order get generated ratings instead of answers.
                    // For 4 levels, BestToWorst gives 4,3,2,1 and WorstToBest gives 1,2,3,4.
                    switch (att.APrioriRanking)
                    {
                        case AttributeRankOrder.BestToWorst:
                            for (int j = 0; j < att.Count; j++)
                                ratings[j] = att.Count - j;
                            break;
                        case AttributeRankOrder.WorstToBest:
                            for (int j = 0; j < att.Count; j++)
                                ratings[j] = j + 1;
                            break;
                        // Unordered attributes read columns named prefix, attribute number,
                        // underscore, level number, all 1-based; for example, attribute 2 level 3
                        // is read from prefix2_3.
                        case AttributeRankOrder.None:
                            qKey = QuestionType.AcaRating.GetQuestionPrefix(acaExercise.Name);
                            for (int j = 0; j < att.Count; j++)
                            {
                                string cName = string.Format("{0}{1}_{2}", qKey, attIdx + 1, j + 1);
                                if ((lighthouseProject.DataManager.Schema.Columns.Contains(cName)) && (respondentRecord.NotEmpty(cName)))
                                { ratings[j] = Convert.ToInt32(respondentRecord[cName]); }
                                else
                                {
                                    // If any level's column is missing or empty, every level is
                                    // set to 1, overwriting ratings already read. The break then
                                    // leaves the level loop.
                                    for (int k=0;k<att.Count; k++)
                                    {
                                        ratings[k] = 1;
                                    }
                                    break;
                                }
                            }
                            break;
                    }

                    // The importance field holds the importance value, then the 1-based most and
                    // least important levels. For example, "5,2,4" gives importance 5 when it is
                    // used, most level 1 and least level 3.
                    string[] importanceString = respondentRecord.GetString(string.Format("{0}{1}", QuestionType.AcaImportance.GetQuestionPrefix(acaExercise.Name), attIdx + 1)).Split(',');
                    double importance = 3.5;//this is the 'unknown' value; 95th; satisfied
                    // The stored importance is used only when default importances are on or the
                    // source is neither Equal nor GroupMeans; otherwise the attribute keeps 3.5.
                    // The two level fields are parsed in every case.
                    if ((acaExercise.UseDefaultImportances) || ((acaExercise.ImportancesSource != AcaImportancesSource.Equal) && (acaExercise.ImportancesSource != AcaImportancesSource.GroupMeans)))
                    {
                        importance = importanceString[0].ToDouble(false);
                    }
                    int mostImportantLevel = Convert.ToInt32(importanceString[1]) - 1;
                    int leastImportantLevel = Convert.ToInt32(importanceString[2]) - 1;

                    yield return new AcaAttributePriorInfo()
                    {
                        MostImportantLevel = mostImportantLevel,
                        LeastImportantLevel = leastImportantLevel,
                        Importance = importance,
                        LevelRatings = ratings
                    };
                }
            }

            // The first field of each pair value is the response, followed by ACA level indices. A
            // negative index goes to the left concept with its sign removed, and zero or positive
            // goes to the right. For example, "7,-3,5" gives response 7, left from index 3 and
            // right from index 5.
            IEnumerable<AcaPairTask> GetPairTasks()
            {
                foreach (string pairName in pairNames)
                {
                    string[] pairData = respondentRecord.GetString(pairName).Split(',');
                    List<AcaAttributeLevelPair> left = new List<AcaAttributeLevelPair>();
                    List<AcaAttributeLevelPair> right = new List<AcaAttributeLevelPair>();

                    for (int j = 1; j < pairData.Length; j++)
                    {
                        int levelIdx = Convert.ToInt32(pairData[j]);
                        if (levelIdx < 0)
                        {
                            AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(acaExercise.AttManager,
                                                                                                    Math.Abs(levelIdx), out int attIdx, out int leveIldx);

                            left.Add(new AcaAttributeLevelPair() { Attribute = attIdx, Level = leveIldx });
                        }
                        else
                        {
                            AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(acaExercise.AttManager,
                                                                                                   levelIdx, out int attIdx, out int leveIldx);

                            right.Add(new AcaAttributeLevelPair() { Attribute = attIdx, Level = leveIldx });
                        }
                    }

                    yield return new AcaPairTask()
                    {
                        LeftConcept = left.ToArray(),
                        RightConcept = right.ToArray(),
                        Response = pairData[0].ToDouble(false)
                    };
                }
            }

            // The first field is the raw response, which is rescaled from the calibration anchor
            // range; the remaining fields are level indices of the single concept shown.
            IEnumerable<AcaCalibrationTask> GetCalibrations()
            {
                foreach (string calName in calibrationNames)
                {
                    string[] somestrings = respondentRecord.GetString(calName).Split(',');
                    //response has to be normalized back to 0-100 ... y-min/(max-min)
                    double response = somestrings[0].ToDouble(false);
                    // With anchors 1 and 7, a raw 4 gives (4-1)/(7-1) = 0.5, then 50, and a raw 5
                    // gives 66.67, then 67. If min equals max, double division gives infinity or
                    // NaN rather than throwing.
                    response = (response - acaExercise.ACACalTemplate.CalAnchorMin) / (acaExercise.ACACalTemplate.CalAnchorMax - acaExercise.ACACalTemplate.CalAnchorMin);
                    response *= 100;
                    // Adding .5 before Floor rounds halves up, so 62.5 becomes 63. Math.Round's
                    // default banker's rounding would give 62.
                    response = Math.Floor(response + .5);

                    List<AcaAttributeLevelPair> levels = new List<AcaAttributeLevelPair>();
                    for (int j = 1; j < somestrings.Length; j++)
                    {
                        int levelIdx = Convert.ToInt32(somestrings[j]);
                        AttributeManagerExtensions.ConvertAcaLevelIndexToAttributeLevelIndices(acaExercise.AttManager,
                                                                                                levelIdx, out int attIdx, out int leveIldx);

                        levels.Add(new AcaAttributeLevelPair() { Attribute = attIdx, Level = leveIldx });
                    }

                    yield return new AcaCalibrationTask()
                    {
                        Concept = levels.ToArray(),
                        Response = response
                    };
                }
            }
        }
    }
}
