/*
 * Holds the settings for conditional display in an ACBC exercise. The settings say whether
 * conditional text appears in the BYO step, after it, or both, where it appears, the BYO box size,
 * a default text, a label, and which attribute it may replace. The per-level text table sits in a
 * ConditionalRelationshipTable, and most ICondRel members forward straight to it. The attribute
 * insert, move and remove handlers also shift ReplacedAttributeIdx so it keeps pointing at the
 * same attribute. Save writes the fields and then the table in a fixed order, and Load reads them
 * back in that order. Other methods build a Qst object, print a readable summary, verify scripts
 * and exchange texts with a language file.
 */
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;
using IPrintToFile = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPrintToFile;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Implements ICondRel for the AcbcDisplay relationship type. CurrentFileVersion (2) is the
    /// version Save writes, so it must always have a matching case in Load's version switch.
    /// </summary>
    public class ConditionalDisplayAcbc : ICondRel, IPersistProjectData, ICloneable<ConditionalDisplayAcbc>, System.ICloneable
    {
        //private properties
        private const int CurrentFileVersion = 2;

        //public properties
        public int AttributeCount { get => CondRelTable.AttributeCount; }

        /// <summary>
        /// Maps a position in CondRelTable's own attribute list to the study-wide attribute index.
        /// PrintToFile adds 1 to the result to show one-based attribute numbers.
        /// </summary>
        public int GetAttributeIndex(int lIndex) => CondRelTable.GetAttributeIndex(lIndex);

        /// <summary>
        /// Explicit interface members forward to the public AttributeLabel and ReplacedAttributeIdx
        /// properties, so both routes share one value.
        /// </summary>
        string ICondRel.AttributeLabel
        {
            get => AttributeLabel;
            set => AttributeLabel = value;
        }

        public string GetConditionalText(IntegerTuple oTuple) => CondRelTable.GetConditionalText(oTuple);

        public void SetConditionalText(IntegerTuple oTuple, string value) => CondRelTable.SetConditionalText(oTuple, value);

        public int GetConditionalTextQstOffset(IntegerTuple oTuple) => CondRelTable.GetConditionalTextQstOffset(oTuple);

        public void SetConditionalTextQstOffset(IntegerTuple oTuple, int value) => CondRelTable.SetConditionalTextQstOffset(oTuple, value);

        public bool GetContainsAttribute(int lAttributeIndex) => CondRelTable.GetContainsAttribute(lAttributeIndex);

        public bool GetContainsLevel(int lAttributeIndex, int lLevelIndex) => CondRelTable.GetContainsLevel(lAttributeIndex, lLevelIndex);

        public ConditionalRelationshipType RelationshipType { get => ConditionalRelationshipType.AcbcDisplay; }

        int ICondRel.ReplacedAttributeIdx
        {
            get => ReplacedAttributeIdx;
            set => ReplacedAttributeIdx = value;
        }

        public string AttributeLabel { get; set; }

        /// <summary>
        /// -1 means the default size. GetQstObjectWithAttributeLabels leaves the width and height
        /// keys out while they stay at -1.
        /// </summary>
        public int ByoHeight { get; set; }

        public int ByoWidth { get; set; }

        public ConditionalRelationshipTable CondRelTable { get; set; }

        public string ByoDefaultText { get; set; }

        public bool DisplayAfterByo { get; set; }

        public bool DisplayInByo { get; set; }

        /// <summary>
        /// Only Attribute, Top and Bottom are mapped to a Qst position value. Any other value is
        /// written as position 0.
        /// </summary>
        public ConditionalTextPosition DisplayAfterByoPosition { get; set; }

        public ConditionalTextPosition DisplayInByoPosition { get; set; }

        /// <summary>
        /// Zero-based study attribute index, or -1 for none. It matters only when DisplayAfterByo
        /// is on and DisplayAfterByoPosition is Attribute.
        /// </summary>
        public int ReplacedAttributeIdx { get; set; }

        public AttributeManager AttributeManager { get; set; }

        /// <summary>
        /// Set by the constructor and shared by reference with clones. PrintToFile uses it to
        /// decide whether rows containing a missing level (0) are printed, and a null value hides
        /// all such rows.
        /// </summary>
        public AlternativeSpecificManager AlternativeSpecificManager { get; set; }

        //clone function
        public ConditionalDisplayAcbc Clone()
        {
            // The table and AttributeManager are cloned, so edits to the copy leave this instance
            // untouched. AlternativeSpecificManager is the same object in both.
            ConditionalDisplayAcbc pClone = new ConditionalDisplayAcbc(AlternativeSpecificManager)
            {
                AttributeLabel = AttributeLabel,
                CondRelTable = CondRelTable.Clone(),
                ReplacedAttributeIdx = ReplacedAttributeIdx,
                ByoWidth = ByoWidth,
                ByoHeight = ByoHeight,
                DisplayAfterByoPosition = DisplayAfterByoPosition,
                DisplayInByoPosition = DisplayInByoPosition,
                DisplayInByo = DisplayInByo,
                DisplayAfterByo = DisplayAfterByo,
                ByoDefaultText = ByoDefaultText,
                AttributeManager = AttributeManager.Clone()
            };
            return pClone;

        }
        ICondRel ICondRel.Clone() => Clone();

        object System.ICloneable.Clone() => Clone();

        /// <summary>
        /// Get the next text and set of tuple values from the CondRelTable
        /// </summary>
        /// <param name="oTuple">output parameter, a reference to the object holding the tuple valyes</param>
        /// <param name="strText">output parameter, a reference to the object holding the text</param>
        /// <returns>false if the tuple and text returned is itself a while, the tuple is returned containing n+1 values (where each value of the tuple has level from 0 - n). true otherwise.</returns>
        public bool GetNextText(ref IntegerTuple oTuple, ref string strText)
        {
            // InitializeTextIterator must run first to set the level ranges. Callers loop until
            // this returns false, as PrintToFile does, and each call overwrites both ref
            // arguments.
            bool bRet = CondRelTable.GetNextText(out oTuple, out strText);
            return bRet;
        }

        public int GetNumConditionalTextRows(AttributeManager oValue, IExercise exercise) => CondRelTable.GetNumConditionalTextRows(oValue, exercise);

        public void HandleInsertAttribute(int lAttributeIndex)
        {
            // An insert at or before the replaced attribute shifts it down one slot. For example,
            // replaced 2 with an insert at 2 gives 3, while an insert at 5 leaves it at 2. A value
            // of -1 is unchanged by any non-negative insert index.
            if (ReplacedAttributeIdx >= lAttributeIndex)
                ReplacedAttributeIdx++;
            CondRelTable.HandleInsertAttribute(lAttributeIndex);
        }

        public void HandleInsertLevel(int lAttIdx, int lLevIdx) => CondRelTable.HandleInsertLevel(lAttIdx, lLevIdx);

        /// <summary>
        /// Moving attribute lIdx down swaps it with lIdx+1. With replaced 3, moving 3 down gives 4,
        /// and moving 2 down gives 2 because attribute 3 moved into slot 2.
        /// </summary>
        public void HandleMoveAttributeDown(int lIdx)
        {
            //if this is the replaced attribute, it moves up
            if (ReplacedAttributeIdx == lIdx)
                ReplacedAttributeIdx++;
            //if this is the attribute below the replaced attribute, the replaced attribute moves up
            else if (ReplacedAttributeIdx == lIdx + 1)
                ReplacedAttributeIdx--;
            CondRelTable.HandleMoveAttributeDown(lIdx);
        }

        /// <summary>
        /// Moving attribute lIdx up swaps it with lIdx-1. With replaced 3, moving 3 up gives 2, and
        /// moving 4 up gives 4.
        /// </summary>
        public void HandleMoveAttributeUp(int lIdx)
        {
            //if this is the replaced attribute, it moves down
            if (ReplacedAttributeIdx == lIdx)
                ReplacedAttributeIdx--;
            //if this is the attribute above the replaced attribute, the replaced attribute moves down
            else if (ReplacedAttributeIdx == lIdx-1)
                ReplacedAttributeIdx++;
            CondRelTable.HandleMoveAttributeUp(lIdx);
        }

        public void HandleMoveLevelDown(int lAttIdx, int lLevIdx) => CondRelTable.HandleMoveLevelDown(lAttIdx, lLevIdx);

        public void HandleMoveLevelUp(int lAttIdx, int lLevIdx) => CondRelTable.HandleMoveLevelUp(lAttIdx, lLevIdx);

        public void HandleRemoveAtt(int lIdx)
        {
            // Only removals before the replaced attribute shift it, so replaced 4 with removal 1
            // gives 3. Removing the replaced attribute itself leaves the index unchanged, so it
            // then refers to the attribute that slid into that slot.
            if (ReplacedAttributeIdx > lIdx)
                ReplacedAttributeIdx--;
            CondRelTable.HandleRemoveAtt(lIdx);
        }

        public void HandleRemoveLev(int lAttIdx, int lLevIdx) => CondRelTable.HandleRemoveLev(lAttIdx, lLevIdx);

        /// <summary>
        /// The given study attribute indices become the table's attribute list, which
        /// GetAttributeIndex later maps back to.
        /// </summary>
        public void InitializeTable(IList<int> colAttributeIndices)
        {
            CondRelTable.InitializeTable(colAttributeIndices);
        }

        public void InitializeTextIterator(IList<int> oLevelCounts)
        {
            CondRelTable.InitializeTextIterator(oLevelCounts);
        }

        public bool IsAttributeBeingReplaced(int lAttributeIndex)
        {
            bool bAtt = false;
            // True only when after-BYO display is on, it is placed at an attribute position, and
            // that attribute is the one asked about.
            if (DisplayAfterByo && DisplayAfterByoPosition == ConditionalTextPosition.Attribute && ReplacedAttributeIdx == lAttributeIndex)
                bAtt = true;
            return bAtt;
        }

        /// <summary>
        /// Always returns null. The Qst object for this type comes from
        /// GetQstObjectWithAttributeLabels, which also takes the script manager needed to convert
        /// texts.
        /// </summary>
        public IQstItem GetQstObject(IList<int> oLevelCounts, IExercise oEx) => null;

        public IQstItem GetQstObjectWithAttributeLabels(IList<int> oLevelCounts, ICalvaVelManager scriptManager, IExercise oEx)
        {
            int lPosValue = 0;
            string QString = "";
            // The returned "relationship" dictionary always has "attributes" and "offsets" from
            // the table. It gets "byo" and "after_byo" sub-dictionaries only when the matching
            // display flag is on.
            QstItemDictionary QRelationship = new QstItemDictionary("relationship", true);
            QRelationship.Add("attributes", CondRelTable.GetQstObjectAttributes());
            QRelationship.Add("offsets", CondRelTable.GetQstObjectOffsets(oLevelCounts, oEx));
            if (DisplayInByo)
            {
                QstItemDictionary QByo = new QstItemDictionary("byo_rel", true);
                // A position outside these five cases leaves QString as an empty string.
                switch (DisplayInByoPosition)
                {
                    case ConditionalTextPosition.Top: QString = "top"; break;
                    case ConditionalTextPosition.Bottom: QString = "bottom"; break;
                    case ConditionalTextPosition.Left: QString = "left"; break;
                    case ConditionalTextPosition.Right: QString = "right"; break;
                    case ConditionalTextPosition.Custom: QString = "custom"; break;
                }
                QByo.Add("position", new QstString(QString));
                // A blank or whitespace-only default text is left out. Otherwise the embedded
                // script is converted to embedded Perl with the authoring symbol table and
                // configuration.
                if (ByoDefaultText.Trim() != "")
                {
                    QByo.Add("default", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ByoDefaultText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                }
                if (ByoWidth != -1)
                {
                    QByo.Add("width", new QstInteger(ByoWidth, -1));
                }
                if (ByoHeight != -1)
                {
                    QByo.Add("height", new QstInteger(ByoHeight, -1));
                }
                QRelationship.Add("byo", QByo);
            }
            if (DisplayAfterByo)
            {
                QstItemDictionary QAfterByo = new QstItemDictionary("after_byo_rel", true);
                // An attribute position is written one-based, for example ReplacedAttributeIdx 2
                // becomes 3. Top is written as -1, Bottom as -2, and any other position stays 0.
                switch (DisplayAfterByoPosition)
                {
                    case ConditionalTextPosition.Attribute:
                        lPosValue = ReplacedAttributeIdx + 1; break;
                    case ConditionalTextPosition.Top:
                        lPosValue = -1; break;
                    case ConditionalTextPosition.Bottom:
                        lPosValue = -2; break;
                }
                QAfterByo.Add("position", new QstInteger(lPosValue, -1));
                // The label is emitted only for the Top and Bottom codes, and only when it is not
                // blank, converted the same way as the default text.
                if (lPosValue == -1 || lPosValue == -2)
                {
                    if (AttributeLabel.Trim() != "")
                    {
                                QAfterByo.Add("label", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(AttributeLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                    }
                }
                QRelationship.Add("after_byo", QAfterByo);
            }

            return QRelationship;
        }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The first line of the block is the format version written by Save.
            int lVersion = reader.ReadLineInt32();
            // Data older than version 2 loads only if the reader agrees to convert. Otherwise
            // ProjectConversionCanceledException stops the load before any field is read.
            if (lVersion < 2)
            {
                //Concerned about these conversions and their potential to invalidate data and invoke MCMC refresh
                if (!reader.ShouldConvert())
                {
                    throw new ProjectConversionCanceledException();
                }
            }
            // Both versions store the same fields in the same order. An unknown version throws
            // InvalidFileVersionException while the switch is evaluated, so nothing is assigned.
            Action action = lVersion switch
            {
                1 => () =>
                {
                    DisplayInByo = reader.ReadLineBoolean();
                    DisplayInByoPosition = (ConditionalTextPosition)reader.ReadLineInt32();
                    ByoHeight = reader.ReadLineInt32();
                    ByoWidth = reader.ReadLineInt32();
                    ByoDefaultText = reader.ReadTextBlock();
                    DisplayAfterByo = reader.ReadLineBoolean();
                    DisplayAfterByoPosition = (ConditionalTextPosition)reader.ReadLineInt32();
                    AttributeLabel = reader.ReadTextBlock();
                    ReplacedAttributeIdx = reader.ReadLineInt32();
                    CondRelTable.Load(reader, projectConversion, dependencies);
                    // Runs after CondRelTable.Load because it adjusts the loaded table's indices
                    // for the level-0 missing entry that version 1 data lacks. The note added next
                    // records this for the user.
                    CondRelTable.UpdateIndicesAfterConvert();
                    projectConversion.AddConversionNote(
                        "This study has one or more exercises with Conditional Display settings.  " +
                        "Some design types (alternative-specific or partial profile) have the potential to show a \"missing\" level.  Previously there was no way to specify what should be shown for a \"missing\" level.  The conditional text specified for level 1 was also used for missing levels.  " +
                        "Specifying what text should be shown for the missing level is now possible.  We have included a \"0\" in the Conditional Display table to indicate the \"missing\" level.  We strongly recommend that you review all Conditional Display tables in this study."
                    );
                },
                2 => () =>
                {
                    DisplayInByo = reader.ReadLineBoolean();
                    DisplayInByoPosition = (ConditionalTextPosition)reader.ReadLineInt32();
                    ByoHeight = reader.ReadLineInt32();
                    ByoWidth = reader.ReadLineInt32();
                    ByoDefaultText = reader.ReadTextBlock();
                    DisplayAfterByo = reader.ReadLineBoolean();
                    DisplayAfterByoPosition = (ConditionalTextPosition)reader.ReadLineInt32();
                    AttributeLabel = reader.ReadTextBlock();
                    ReplacedAttributeIdx = reader.ReadLineInt32();
                    CondRelTable.Load(reader, projectConversion, dependencies);
                },
                _ => throw new InvalidFileVersionException(reader.Line)
            };
            action();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The field order here must match the version 2 branch of Load exactly. Adding or
            // reordering a field needs a new CurrentFileVersion and a new Load case.
            writer.WriteLine(CurrentFileVersion.ToString());
            writer.WriteLine(DisplayInByo);
            writer.WriteLine((int)DisplayInByoPosition);
            writer.WriteLine(ByoHeight);
            writer.WriteLine(ByoWidth);
            writer.WriteTextBlock(ByoDefaultText);
            writer.WriteLine(DisplayAfterByo);
            writer.WriteLine((int)DisplayAfterByoPosition);
            writer.WriteTextBlock(AttributeLabel);
            writer.WriteLine(ReplacedAttributeIdx);
            CondRelTable.Save(writer, dependencies);
        }

        public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
        {
            // dictSettings must hold an AttributeManager under the PS_ATTRIBUTE_MANAGER key. It is
            // used both for attribute names and for the level counts that drive the text iterator.
            AttributeManager pAttMgr = (AttributeManager)dictSettings[PrintStudyNames.ENUM_PRINT_STUDY_KEYS.PS_ATTRIBUTE_MANAGER];
            for (int ii = 0; ii < CondRelTable.AttributeCount; ii++)
            {
                // One-based number of the study attribute at table position ii.
                oFile.Label2("Attribute #" + (CondRelTable.GetAttributeIndex(ii) + 1).ToString());
                oFile.WriteLine("");
                oFile.TabbedText(pAttMgr[CondRelTable.GetAttributeIndex(ii)].GetInternalLabelOrDisplayText());
            }
            oFile.WriteLine("");
            oFile.Label2("Display in BYO");
            if (DisplayInByo)
            {
                oFile.WriteLine("Yes");
                if (ByoDefaultText != "")
                {
                    oFile.Label2("Default Display");
                    oFile.WriteLine("");
                    oFile.TabbedText(ByoDefaultText);
                    oFile.WriteLine("");
                }
            }
            else
            {
                oFile.WriteLine("No");
            }
            oFile.Label2("Display after BYO");
            if (DisplayAfterByo)
            {
                oFile.WriteText("Yes");
                // The replaced attribute is shown one-based, and only when the Attribute position
                // is chosen and an index is set.
                if (DisplayAfterByoPosition == ConditionalTextPosition.Attribute && ReplacedAttributeIdx > -1)
                    oFile.WriteText(" - Show in place of Attribute #" + (ReplacedAttributeIdx + 1).ToString());
                oFile.WriteLine("");
                if (AttributeLabel != "")
                {
                    oFile.Label2("Attribute Label");
                    oFile.WriteLine("");
                    oFile.TabbedText(AttributeLabel);
                    oFile.WriteLine("");
                }
            }
            else
            {
                oFile.WriteLine("No");
            }
            oFile.WriteLine("");
            oFile.Label2("Conditional Relationships");
            oFile.WriteLine("");
            // Resets the table's iterator with the study's level counts so the loop below starts
            // at the first combination.
            CondRelTable.InitializeTextIterator(pAttMgr.GetLevelCounts());
            _ = (AcbcAttributeListManager)dictSettings["ACBCAttributeListManager"];
            while (true)
            {
                IntegerTuple tuple;
                string conditionalText;
                if (!CondRelTable.GetNextText(out tuple, out conditionalText))
                {
                    break;
                }

                // A tuple value of 0 marks a missing level. This collects the table positions
                // whose level is missing in this row.
                var absentAttRules = new HashSet<int>();
                for (var i = 0; i < tuple.Count; i++)
                {
                    if (tuple[i] == 0)
                    {
                        absentAttRules.Add(i);
                    }
                }

                var shouldPrint = true;
                var printVals = "";
                for (int ii = 0; ii < CondRelTable.AttributeCount; ii++)
                {
                    // A row is skipped if any missing-level position belongs to an attribute
                    // without an alternative-specific rule. A null manager yields null, which is
                    // not true, so those rows are skipped too. For example, tuple [0][2] prints
                    // only if the first table attribute has such a rule.
                    if (absentAttRules.Contains(ii) && AlternativeSpecificManager?.TryGetAttributeRule(GetAttributeIndex(ii), out _) != true)
                    {
                        shouldPrint = false;
                        break;
                    }

                    // Builds the row key as bracketed levels, for example "[1][3]", printed above
                    // its conditional text.
                    printVals += "[" + tuple[ii].ToString() + "]";
                }

                if (shouldPrint)
                {
                    oFile.WriteLine(printVals);
                    oFile.TabbedText(conditionalText);
                }
            }
        }

        public void StudyVerify(ILighthouseProject lighthouseProject, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Verifies the table's own texts first, then the default text and the label as
            // scripts, each tagged with its own prefix for the error list.
            CondRelTable.StudyVerify(lighthouseProject, errorQueryResults, errorPrefix);

            errorQueryResults.AddRange(lighthouseProject.VerifyScript(ByoDefaultText,
                errorPrefix + "Default Text - ",
                true));
            errorQueryResults.AddRange(lighthouseProject.VerifyScript(AttributeLabel,
                errorPrefix + "Attribute Label - ",
                true));
        }

        public void LoadFromLangFile(ILanguageFile oLangFile, Dictionary<string, string> dictUnusedTransIds, IProgress<ProgressUpdate> progress, string strPrefix, string strHrPrefix)
        {
            // strHrPrefix is a local copy, so the caller's string is unchanged. The translation
            // ids built here must match the ones SaveToLangFile writes.
            strHrPrefix += "ACBC Conditional Display Text - ";
            CondRelTable.LoadFromLangFile(oLangFile, dictUnusedTransIds, progress, strPrefix + "CondTextAcbc_", strHrPrefix);
            // Each ImportLanguage call gets the current text as the fallback, so a missing
            // translation unit leaves the value as it was.
            ByoDefaultText = oLangFile.ImportLanguage(strPrefix + "DefaultText", ByoDefaultText, strHrPrefix + "Default Text - ", dictUnusedTransIds, progress);
            AttributeLabel = oLangFile.ImportLanguage(strPrefix + "AttLabel", AttributeLabel, strHrPrefix + "Attribute Label - ", dictUnusedTransIds, progress);

        }

        public void SaveToLangFile(ILanguageFile oLangFile, IProgress<ProgressUpdate> progress, string strPrefix)
        {
            progress?.Report(Double.NaN, "Exporting ACBC Conditional Display Text");
            // The table's units use the "CondTextAcbc_" prefix and the two free texts use
            // "DefaultText" and "AttLabel", the same ids LoadFromLangFile reads.
            CondRelTable.SaveToLangFile(oLangFile, strPrefix + "CondTextAcbc_");
            oLangFile.AddTranslationUnit(strPrefix + "DefaultText", ByoDefaultText);
            oLangFile.AddTranslationUnit(strPrefix + "AttLabel", AttributeLabel);
        }

        //constructor/destructor
        public ConditionalDisplayAcbc(AlternativeSpecificManager alternativeSpecificManager)
        {
            // Defaults are: both displays on, BYO text on the right, after-BYO text at the top,
            // default box size, and no replaced attribute. Empty strings let the Trim and
            // comparison calls in the Qst and print methods run without null checks.
            DisplayInByo = true;
            DisplayAfterByo = true;
            DisplayAfterByoPosition = ConditionalTextPosition.Top;
            DisplayInByoPosition = ConditionalTextPosition.Right;
            ByoHeight = -1;
            ByoWidth = -1;   //use default setting
            ReplacedAttributeIdx = -1;
            CondRelTable = new ConditionalRelationshipTable();
            AttributeLabel = "";
            ByoDefaultText = "";
            AttributeManager = new AttributeManager();
            AlternativeSpecificManager = alternativeSpecificManager;
        }

    }
}
