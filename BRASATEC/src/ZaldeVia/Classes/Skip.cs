/*
 * Holds one skip rule: the question it jumps from, where it goes, when it fires and whether it is
 * a pre-skip or a post-skip. The same eight properties pass through several forms: clipboard XML,
 * the versioned line-based project file, a copy, a printed listing and a QstItemDictionary built
 * by GetQstObject. Adding a property means touching each of those paths. StudyVerify checks the
 * rule against the project's pages, exercises, randomizations, blocks and loops, and appends
 * errors and warnings. Rename and delete messages keep SkipFrom and SkipTo in step with question
 * names.
 */
namespace BRASATEC.ZaldeVia.Classes;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using global::LighthouseStudio.Core.Classes.Scripting;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Extensions.Core;
using BRASATEC.LighthouseStudio.Core.Classes.MessageEvents;
using BRASATEC.Shared.MessageEvents;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

public class Skip : ICloneable<Skip>, IMessageEventListener, IClipboardXml, IPersistProjectData, IStudyNode
{
    #region IClipboardXml implementation...
    /// <summary>
    /// Written as the version attribute; SetElement ignores XML whose version is any other string.
    /// </summary>
    private const string ClipboardXmlCurrentVersion = "1";
    public const string ClipboardXmlElementName = "skip";
    public string ElementName => ClipboardXmlElementName;

    /// <summary>
    /// Each property becomes a child element whose text is the value's string form. The two enums
    /// are therefore stored by member name and read back by name in SetElement.
    /// </summary>
    public XElement GetElement()
    {
        return new XElement(ClipboardXmlElementName,
            new XAttribute("version", ClipboardXmlCurrentVersion),
            new XElement("skipFrom", this.SkipFrom),
            new XElement("skipTo", this.SkipTo),
            new XElement("previousSkipTo", this.PreviousSkipTo),
            new XElement("alwaysSkip", this.AlwaysSkip),
            new XElement("skipToType", this.SkipToType),
            new XElement("logic", this.Logic),
            new XElement("comment", this.Comment),
            new XElement("skipType", this.SkipType));
    }

    /// <summary>
    /// Reads only a "skip" element with version "1"; anything else returns without changing the
    /// object. Properties are overwritten in place, so an element lacking skipToType or skipType
    /// leaves those two as they were, which on a new Skip means the constructor defaults.
    /// </summary>
    public void SetElement(XElement xml)
    {
        if (xml.Name == ClipboardXmlElementName)
        {
            if (xml.Attribute("version").Value == ClipboardXmlCurrentVersion)
            {
                this.SkipFrom = xml.Element("skipFrom").ToPCNewLine();
                this.SkipTo = xml.Element("skipTo").ToPCNewLine();
                this.PreviousSkipTo = xml.Element("previousSkipTo").ToPCNewLine();
                // The explicit bool conversion reads the "true"/"false" text GetElement writes;
                // this element is required, since the conversion throws when it is missing.
                this.AlwaysSkip = (bool)xml.Element("alwaysSkip");
                var skipToType = xml.Element("skipToType");
                if (skipToType != null)
                {
                    // Parsing ignores case, so "named_question" and "NAMED_QUESTION" give the same
                    // member; a name that matches no member makes Enum.Parse throw.
                    this.SkipToType =
                        (SkipToType)Enum.Parse(typeof(SkipToType), skipToType.Value, true);
                }

                this.Logic = xml.Element("logic").ToPCNewLine();
                this.Comment = xml.Element("comment").ToPCNewLine();
                var skipTypeEle = xml.Element("skipType");
                if (skipTypeEle != null)
                {
                    this.SkipType =
                        (SkipType)Enum.Parse(typeof(SkipType), skipTypeEle.Value, true);
                }
            }
        }
    }
    #endregion

    #region IPersistProjectData implementation...
    /// <summary>
    /// Version 2 stores SkipToType as an integer; version 1 stored a boolean in that slot.
    /// </summary>
    private const int CurrentFileVersion = 2;

    /// <summary>
    /// Reads the block Save writes: a version line, then fields in a fixed order. For an older
    /// version the reader is asked whether to convert, and declining aborts with
    /// ProjectConversionCanceledException. Versions 1 and 2 are then parsed by the local functions
    /// below. Any other number raises InvalidFileVersionException, including one such as 0 that was
    /// just approved for conversion.
    /// </summary>
    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        int fileVersion = reader.ReadLineInt32();
        if (fileVersion < CurrentFileVersion)
        {
            if (!reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }
        }

        switch (fileVersion)
        {
            case 1:
                Load_v1();
                break;

            case CurrentFileVersion:
                Load_v2();
                break;

            default:
                throw new InvalidFileVersionException(reader.Line);
        }

        // Version 1 has a boolean where version 2 has the integer skip-to type: true maps to
        // NEXT_QUESTION and false to NAMED_QUESTION. No other skip-to type can come from a version
        // 1 file.
        void Load_v1()
        {
            this.AlwaysSkip = reader.ReadLineBoolean();
            var padToRandomNumber = reader.ReadLineBoolean();
            this.SkipToType = padToRandomNumber ? SkipToType.NEXT_QUESTION : SkipToType.NAMED_QUESTION;
            this.SkipType = (SkipType)reader.ReadLineInt32();
            this.Comment = reader.ReadLine();
            // Logic uses ReadTextBlock to match WriteTextBlock in Save; the other strings are
            // single lines.
            this.Logic = reader.ReadTextBlock();
            this.SkipFrom = reader.ReadLine();
            this.SkipTo = reader.ReadLine();
            this.PreviousSkipTo = reader.ReadLine();
        }

        // Must read in exactly the order Save writes, casting the two stored integers back to
        // their enums.
        void Load_v2()
        {
            this.AlwaysSkip = reader.ReadLineBoolean();
            this.SkipToType = (SkipToType)reader.ReadLineInt32();
            this.SkipType = (SkipType)reader.ReadLineInt32();
            this.Comment = reader.ReadLine();
            this.Logic = reader.ReadTextBlock();
            this.SkipFrom = reader.ReadLine();
            this.SkipTo = reader.ReadLine();
            this.PreviousSkipTo = reader.ReadLine();
        }
    }

    /// <summary>
    /// Always writes the version 2 layout: version, AlwaysSkip, SkipToType and SkipType as
    /// integers, Comment, the Logic text block, SkipFrom, SkipTo, PreviousSkipTo. Changing this
    /// order without a new version number and a matching Load branch would misread existing files.
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(this.AlwaysSkip);
        writer.WriteLine((int)this.SkipToType);
        writer.WriteLine((int)this.SkipType);
        writer.WriteLine(this.Comment);
        writer.WriteTextBlock(this.Logic);
        writer.WriteLine(this.SkipFrom);
        writer.WriteLine(this.SkipTo);
        writer.WriteLine(this.PreviousSkipTo);
    }
    #endregion

    #region IMessageEventListener implementation...
    /// <summary>
    /// Using the type name as the Id.
    /// </summary>
    string IMessageEventListener.Id => GetType().Name;

    /// <summary>
    /// Keeps question references current. A rename replaces SkipFrom or SkipTo when it matches the
    /// old name ignoring case. A delete blanks them, so StudyVerify and PrintToFile then report
    /// them as invalid or undefined. PreviousSkipTo is not touched here.
    /// </summary>
    MessageEventResponse IMessageEventListener.ProcessMessage(IMessageEvent messageEvent, IDictionary<string, object> dependencies)
    {
        switch (messageEvent)
        {
            case QuestionRenamedEvent data:
                var oldName = data.OldName;
                // Both fields are checked separately, so a skip from and to the same question has
                // both renamed.
                if (string.Compare(oldName, SkipFrom, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SkipFrom = data.NewName;
                }

                if (string.Compare(oldName, SkipTo, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    SkipTo = data.NewName;
                }

                break;

            case QuestionsDeletedEvent data:
                // Deleted names are compared exactly, with case. Because of the else, a deleted
                // name equal to both fields blanks only SkipFrom in that pass.
                foreach (var (name, _) in data.Questions)
                {
                    if (name == SkipFrom)
                    {
                        SkipFrom = string.Empty;
                    }
                    else if (name == SkipTo)
                    {
                        SkipTo = string.Empty;
                    }
                }

                break;
        }

        // A new response is returned for every message, whether or not it changed anything.
        return new MessageEventResponse();
    }
    #endregion

    #region ICloneable
    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Copies all eight properties; they are strings, enums and a bool, so the copy shares nothing
    /// mutable with the original.
    /// </summary>
    public Skip Clone()
    {
        return new Skip
        {
            SkipFrom = SkipFrom,
            SkipTo = SkipTo,
            PreviousSkipTo = PreviousSkipTo,
            SkipToType = SkipToType,
            AlwaysSkip = AlwaysSkip,
            Logic = Logic,
            Comment = Comment,
            SkipType = SkipType,
        };
    }
    #endregion ICloneable

    /// <summary>
    /// A new skip is a post-skip to a named question with no target and no logic, so it fails
    /// StudyVerify until SkipTo is set.
    /// </summary>
    public Skip()
    {
        this.SkipType = SkipType.POST_SKIP;
        this.SkipFrom = string.Empty;
        this.SkipToType = SkipToType.NAMED_QUESTION;
        this.SkipTo = string.Empty;
        this.PreviousSkipTo = string.Empty;
        this.Logic = string.Empty;
        this.AlwaysSkip = false;
        this.Comment = string.Empty;
    }

    #region Properties...
    public SkipType SkipType { get; set; }

    public string SkipFrom { get; set; }

    public SkipToType SkipToType { get; set; }

    public string SkipTo { get; set; }

    public string PreviousSkipTo { get; set; }

    public string Logic { get; set; }

    public bool AlwaysSkip { get; set; }

    public string Comment { get; set; }
    #endregion Properties

    /// <summary>
    /// Appends to errorQueryResults every problem found for this skip at question lQuestionIdx on
    /// page lPage, with pages counted from 1. Results from different checks accumulate rather than
    /// stopping at the first. It begins by calling OrderRandomSequences on the project, which
    /// changes project state before any check runs.
    /// </summary>
    public void StudyVerify(ILighthouseProject lighthouseProject, int lQuestionIdx, int lPage, ErrorQueryResultList errorQueryResults, string errorPrefix)
    {
        lighthouseProject.QuestionManager.OrderRandomSequences();

        // Example: errorPrefix "Q5: " with Comment "age" gives "Q5: Skip Logic with comment "age"
        // - "; with no comment it gives "Q5: Skip Logic - ".
        if (!string.IsNullOrEmpty(Comment))
        {
            errorPrefix = $"{errorPrefix}Skip Logic with comment \"{Comment}\" - ";
        }
        else
        {
            errorPrefix += "Skip Logic - ";
        }

        if (this.SkipType == SkipType.PRE_SKIP && lPage == 1)
        {
            // A pre-skip on page 1 is flagged only when the project contains a Login question;
            // without one it passes this check.
            if (lighthouseProject.QuestionManager.Any(q => q.QuestionType == QuestionType.Login))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Pre-skips are not allowed on the first page."));
            }
        }

        // helper function to see if a skip skips out of, into, or over an exercise.
        Func<ILighthouseProject, string, int, int, bool> SkipsIntoExercise = (l, strExercisePrefix, lSkipFromIdx, lSkipToIdx) =>
        {
            bool bRetVal = false;

            // Forward skip with at least one question between: flagged when the exercise has a
            // question between the two indexes and its last question lies after the target.
            // Example: from 3 to 10 with the exercise at 6..12 is flagged; at 6..9 it is skipped
            // whole, and at 1..5 it is skipped out of, so both pass.
            if (lSkipFromIdx + 1 < lSkipToIdx)
            {
                if (l.QuestionManager.HasPrefixBetween(strExercisePrefix, lSkipFromIdx, lSkipToIdx))
                {
                    if (l.QuestionManager.GetLastIdxWithPrefix(strExercisePrefix) > lSkipToIdx)
                    {
                        bRetVal = true;
                    }
                }
            }
            else if (lSkipToIdx + 1 < lSkipFromIdx)
            {
                // Backward skip: flagged when the exercise has a question between target and
                // source and its first question is before the target. Indexes that are equal or
                // adjacent are never flagged.
                if (l.QuestionManager.HasPrefixBetween(strExercisePrefix, lSkipToIdx, lSkipFromIdx))
                {
                    if (l.QuestionManager.GetFirstIdxWithPrefix(strExercisePrefix) < lSkipToIdx)
                    {
                        bRetVal = true;
                    }
                }
            }

            return bRetVal;
        };

        // Post-skips cannot use NEXT_QUESTION; a pre-skip with NEXT_QUESTION matches none of the
        // target branches below, so only its Logic is checked.
        if ((this.SkipType == SkipType.POST_SKIP) && (this.SkipToType == SkipToType.NEXT_QUESTION))
        {
            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "A post-skip may not skip to \"Next Question\""));
        }

        if (this.SkipToType == SkipToType.NAMED_QUESTION)
        {
            // Empty and unknown targets give the same message; PreviousSkipTo, when set, is
            // appended naming the question once used.
            if (this.SkipTo == string.Empty)
            {
                var errorMessage = string.Format("The \"{0}\" question is invalid.", "Skip to");
                if (!string.IsNullOrEmpty(PreviousSkipTo))
                {
                    errorMessage = errorMessage + "  " + string.Format("At one time a question named '{0}' was being used.", PreviousSkipTo);
                }

                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + errorMessage));
            }
            else
            {
                // Lookup is by exact, case-sensitive name, unlike the rename handling; -1 means no
                // such question.
                var lSkipToIdx = lighthouseProject.QuestionManager.IndexOf(q => q.Name == this.SkipTo);
                if (lSkipToIdx == -1)
                {
                    var errorMessage = string.Format("The \"{0}\" question is invalid.", "Skip to");
                    if (!string.IsNullOrEmpty(PreviousSkipTo))
                    {
                        errorMessage = errorMessage + "  " + string.Format("At one time a question named '{0}' was being used.", PreviousSkipTo);
                    }

                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + errorMessage));
                }
                else
                {
                    var lSkipToPage = lighthouseProject.QuestionManager.GetPageIndex(lSkipToIdx);

                    // check to see if the skip is skipping to a question on page 1.
                    if (lSkipToPage == 1)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question on the first page is not allowed."));
                    }

                    // Example: source at index 8 on page 3 and target index 5 also on page 3 is an
                    // error. A target on page 2 is not caught here, but it gets the warning below
                    // if the source is not first on its page.
                    if (this.SkipType == SkipType.PRE_SKIP && lSkipToIdx <= lQuestionIdx && lPage == lSkipToPage)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "A pre-skip is not allowed to skip to itself or a question above it on the same page."));
                    }

                    // Only a warning, and a pre-skip from the first question of its page to
                    // another page raises nothing here.
                    if (this.SkipType == SkipType.PRE_SKIP && !lighthouseProject.QuestionManager.IsFirstQuestionOnPage(lQuestionIdx) && lSkipToPage != lPage)
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning, errorPrefix + $"This pre-skips to a question on a different page.  The entire page containing question '{lighthouseProject.QuestionManager[lQuestionIdx].Name}' will not be shown if this skip is executed."));
                    }

                    // make sure that the type of question we're skipping to is valid
                    var skipToQuestionType = lighthouseProject.QuestionManager[lSkipToIdx].QuestionType;
                    // IsValidSkipToQuestionType decides which target types are rejected; the
                    // message names the type by its description.
                    if (!skipToQuestionType.IsValidSkipToQuestionType())
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"{skipToQuestionType.ToDescription()} questions may not be skipped to directly."));
                    }

                    // check to see if this skips into an exercise
                    string strExercisePrefix;

                    // Each exercise's questions are found by its name plus "_", e.g. an exercise
                    // named "X" gives prefix "X_". One error is added for each ACA or ACBC
                    // exercise the helper flags.
                    for (int i = 0; i < lighthouseProject.AcaManager.Count; i++)
                    {
                        strExercisePrefix = lighthouseProject.AcaManager[i].Name + "_";
                        if (SkipsIntoExercise(lighthouseProject, strExercisePrefix, lQuestionIdx, lSkipToIdx))
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping into an ACA exercise is not allowed.  The ACA exercise may only be skipped out of or skipped as a whole."));
                        }
                    }

                    for (int i = 0; i < lighthouseProject.AcbcManager.Count; i++)
                    {
                        strExercisePrefix = lighthouseProject.AcbcManager[i].Name + "_";
                        if (SkipsIntoExercise(lighthouseProject, strExercisePrefix, lQuestionIdx, lSkipToIdx))
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping into an ACBC exercise is not allowed.  The ACBC exercise may only be skipped out of or skipped as a whole."));
                        }
                    }

                    if (lighthouseProject.QuestionManager.IsQuestionInvolvedInQuestionRandomizationExceptFirstByIdx(lSkipToIdx))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question within a question randomization is not allowed.  Skipping to the first question of a question randomization is allowed, and the first randomized question will be shown."));
                    }

                    // The same-page-randomization error takes precedence; the general
                    // page-randomization check runs only when source and target are not in the
                    // same one.
                    if (lighthouseProject.QuestionManager.AreQuestionsInvolvedInSamePageRandomizationByIdx(lQuestionIdx, lSkipToIdx))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question that is involved in the same page randomization as the question being skipped from is not allowed."));
                    }
                    else if (lighthouseProject.QuestionManager.IsQuestionInvolvedInPageRandomizationExceptFirstByIdx(lSkipToIdx))
                    {
                        errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question within a page randomization is not allowed.  Skipping to the first question on the first page of a page randomization is allowed, and the first randomized page will be shown."));
                    }

                    // verify that a question isn't skipped into a random block
                    var lBlockSetSkipFromIdx = lighthouseProject.QuestionManager.FindBlockSetForQuestion(lQuestionIdx);
                    // Source inside a block set: firstPageNum is element 0 of the first entry and
                    // lastPageNum element 1 of the last entry. A target whose page falls in that
                    // range must share a block with the source; targets outside the range pass.
                    if (lBlockSetSkipFromIdx != -1)
                    {
                        var pagesOfBlocks = lighthouseProject.QuestionManager.RandomSequenceArrayToPageNums(lighthouseProject.QuestionManager.RandomBlocks[lBlockSetSkipFromIdx].Blocks, true);
                        var firstPageNum = pagesOfBlocks[0][0];
                        var lastPageNum = pagesOfBlocks[pagesOfBlocks.Count - 1][1];
                        // Same value as lSkipToPage above.
                        var skipToPageNum = lighthouseProject.QuestionManager.GetPageIndex(lSkipToIdx);

                        if (firstPageNum <= skipToPageNum && skipToPageNum <= lastPageNum)
                        {
                            if (!lighthouseProject.QuestionManager.AreQuestionsInSameRandomBlock(lQuestionIdx, lSkipToIdx))
                            {
                                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question that is not in the same randomized block as the question being skipped from is not allowed. Change the Skip To question to a question contained in the same block or outside the set range."));
                            }
                        }
                    }
                    else
                    {
                        // verify that the skip doesn't skip into a block-set unless it's to the first block
                        var lBlockSetSkipToIdx = lighthouseProject.QuestionManager.FindBlockSetForQuestion(lSkipToIdx);

                        // Source outside any block set: a target inside one must be the first
                        // question of its first block.
                        if (lBlockSetSkipToIdx != -1 && !lighthouseProject.QuestionManager.IsFirstQuestionOfFirstBlockInRandomBlockSet(lSkipToIdx))
                        {
                            errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to a question that is involved in a randomized block requires the \"Skip To\" question be the first question of the first block of the Randomized Block Set."));
                        }
                    }
                }
            }
        }
        else if (this.SkipToType == SkipToType.END_OF_BLOCK)
        {
            // END_OF_BLOCK needs the source question itself in a block set; no target name is
            // checked.
            if (lighthouseProject.QuestionManager.FindBlockSetForQuestion(lQuestionIdx) == -1)
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "Skipping to \"End of Block\" requires that the question is part of a randomized block."));
            }
        }
        else if (this.SkipToType == SkipToType.NEXT_LOOP_ITERATION || this.SkipToType == SkipToType.END_OF_LOOP)
        {
            // Both loop targets need the source question inside a loop; SkipTo is not consulted.
            if (!lighthouseProject.QuestionManager.IsQuestionInvolvedInLoop(lQuestionIdx))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + $"Skipping to \"{this.SkipToType.ToDescription()}\" requires that the question is part of a loop."));
            }
        }

        // Logic is checked only for a conditional skip; with AlwaysSkip set, empty or outdated
        // Logic raises nothing.
        if (!this.AlwaysSkip)
        {
            errorQueryResults.AddRange(lighthouseProject.VerifyBooleanExpression(Logic, SymbolTableType.Authoring, errorPrefix, true));
        }
    }

    /// <summary>
    /// Writes one line under a label with the skip type's description, e.g. "Skip from Q1 to Q7 if
    /// Q1 = 2 'note". A missing source, target or logic prints "Undefined" through ErrorText, and
    /// non-named targets print their description in upper case.
    /// </summary>
    public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
    {
        oFile.Label2(this.SkipType.ToDescription());
        oFile.WriteText("Skip from ");
        if (!string.IsNullOrEmpty(this.SkipFrom))
        {
            oFile.WriteText(this.SkipFrom);
        }
        else
        {
            oFile.ErrorText("Undefined");
        }

        oFile.WriteText(" to ");
        if (this.SkipToType == SkipToType.NAMED_QUESTION)
        {
            if (!string.IsNullOrEmpty(this.SkipTo))
            {
                oFile.WriteText(this.SkipTo);
            }
            else
            {
                oFile.ErrorText("Undefined");
            }
        }
        else
        {
            oFile.WriteText(this.SkipToType.ToDescription().ToUpper());
        }

        if (this.AlwaysSkip)
        {
            oFile.WriteText(" ALWAYS SKIP");
        }
        else
        {
            oFile.WriteText(" if ");
            if (!string.IsNullOrEmpty(this.Logic))
            {
                // TrimEnd with an empty array removes trailing whitespace only.
                oFile.BRASATECScript(this.Logic.TrimEnd(Array.Empty<char>()));
            }
            else
            {
                oFile.ErrorText("Undefined");
            }
        }

        if (!string.IsNullOrEmpty(this.Comment))
        {
            oFile.WriteText(" '" + this.Comment);
        }

        // Ends the line built by the writes above.
        oFile.WriteLine(string.Empty);
    }

    /// <summary>
    /// Builds a "Skip" dictionary with a destination and a logic entry. Named targets use the
    /// question name, the other four skip-to types are written as "-1" to "-4", and a type not
    /// listed leaves destination empty.
    /// </summary>
    public IQstItem GetQstObject(ICalvaVelManager scriptManager)
    {
        var dict = new QstItemDictionary("Skip", true);

        var destination = string.Empty;

        switch (this.SkipToType)
        {
            case SkipToType.NAMED_QUESTION:
                destination = this.SkipTo;
                break;

            case SkipToType.NEXT_QUESTION:
                destination = "-1";
                break;

            case SkipToType.END_OF_BLOCK:
                destination = "-2";
                break;

            case SkipToType.NEXT_LOOP_ITERATION:
                destination = "-3";
                break;

            case SkipToType.END_OF_LOOP:
                destination = "-4";
                break;
        }

        dict.Add("destination", new QstString(destination));

        if (this.AlwaysSkip)
        {
            // An always-skip is written as the constant condition "1 == 1", and Logic is not
            // converted.
            dict.Add("logic", new QstString("1 == 1"));
        }
        else
        {
            // Conditional logic is converted with the script manager's authoring symbol table and
            // configuration.
            var perlCondition = ScriptMethods.ScriptToPerl(this.Logic, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration);
            dict.Add("logic", new QstString(perlCondition));
        }

        return dict;
    }

    /// <summary>
    /// A skip is a leaf in the study tree and has no child nodes.
    /// </summary>
    public IEnumerable<IStudyNode> GetStudyNodeChildren()
    {
        return Enumerable.Empty<IStudyNode>();
    }

    /// <summary>
    /// The Visit overload for Skip is chosen at compile time from this call.
    /// </summary>
    public void AcceptVisitor(IStudyNodeVisitor visitor)
    {
        visitor.Visit(this);
    }
}
