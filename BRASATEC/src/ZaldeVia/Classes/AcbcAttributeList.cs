/*
 * Keeps the ordered attribute entries of an ACBC exercise, where each position is a normal
 * attribute, a placeholder or a summed-price entry, and position numbers are used as attribute
 * identities. The Handle methods apply list and level edits so that positions stay aligned with
 * the levels and lists they describe. GetQstObject turns the normal entries into a QST dictionary,
 * reading alternative-specific rules, must-have settings and script conversion from the exercise
 * and script manager passed in. Load and Save persist the list: version 2 writes each entry's type
 * code before that entry's own data, and version 1 data is read entirely as normal attributes
 * through their older reader.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LighthouseStudio.Core.Classes.Scripting;
using ScriptMethods = BRASATEC.ZaldeVia.Modules.ScriptMethods;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
using BRASATEC.Desktop.Data.Lighthouse.Scripting;
using BRASATEC.Extensions.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

namespace BRASATEC.ZaldeVia.Classes;

public class AcbcAttributeList : List<IAcbcAttribute>, ICloneable<AcbcAttributeList>, IPersistProjectData
{
    /// <summary>
    /// Load treats any lower version as needing conversion approval through reader.ShouldConvert().
    /// </summary>
    private const int CurrentFileVersion = 2;

    /// <summary>
    /// Replaces the entry in place instead of removing it, so every later attribute keeps its
    /// position.
    /// </summary>
    public void SetPlaceholderAtt(int index)
    {
        this[index] = new AcbcListAttribute { AttributeType = AcbcAttributeType.Placeholder };
    }

    /// <summary>
    /// The name match ignores case, so a rename from "Colors" also updates entries that hold
    /// "colors"; placeholder and summed-price entries are skipped even when their list name
    /// matches.
    /// </summary>
    public void HandleRenameList(string oldListName, string newListName)
    {
        foreach (IAcbcAttribute acbcAttribute in this)
        {
            if (string.Compare(oldListName, acbcAttribute.LevelListName, StringComparison.OrdinalIgnoreCase) == 0 &&
                acbcAttribute is AcbcAttribute acbcAtt)
            {
                acbcAtt.LevelListName = newListName;
            }
        }
    }

    /// <summary>
    /// A new slot starts as a placeholder and shifts later entries one position down.
    /// </summary>
    public void HandleInsertAtt(int index)
    {
        Insert(index, new AcbcListAttribute { AttributeType = AcbcAttributeType.Placeholder });
    }

    public void HandleRemoveAtt(int index)
    {
        RemoveAt(index);
    }

    public void HandleMoveAttUp(int index)
    {
        this.MoveUp(index);
    }

    public void HandleMoveAttDown(int index)
    {
        this.MoveDown(index);
    }

    /// <summary>
    /// Level edits reach only AcbcAttribute entries, keeping their LevelPrices aligned with the
    /// level list; for other entry types the call does nothing. An inserted level gets an empty
    /// price.
    /// </summary>
    public void HandleInsertLev(int attributeIndex, int levelIndex)
    {
        if (this[attributeIndex] is AcbcAttribute acbcAtt)
        {
            acbcAtt.LevelPrices.Insert(levelIndex, string.Empty);
        }
    }

    public void HandleRemoveLev(int attributeIndex, int levelIndex)
    {
        if (this[attributeIndex] is AcbcAttribute acbcAtt)
        {
            acbcAtt.LevelPrices.RemoveAt(levelIndex);
        }
    }

    public void HandleMoveLevUp(int attributeIndex, int levelIndex)
    {
        if (this[attributeIndex] is AcbcAttribute acbcAtt)
        {
            acbcAtt.LevelPrices.MoveUp(levelIndex);
        }
    }

    public void HandleMoveLevDown(int attributeIndex, int levelIndex)
    {
        if (this[attributeIndex] is AcbcAttribute acbcAtt)
        {
            acbcAtt.LevelPrices.MoveDown(levelIndex);
        }
    }

    /// <summary>
    /// Produces one child dictionary per normal attribute, keyed by its 1-based position in the
    /// whole list, so other entry types leave gaps; for [Normal, Placeholder, Normal] the keys are
    /// "1" and "3".
    /// </summary>
    public IQstItem GetQstObject(bool includePrice, ICalvaVelManager scriptManager, AcbcExercise oExercise)
    {
        var qst = new QstItemDictionary(string.Empty);
        for (var i = 0; i < Count; i++)
        {
            IAcbcAttribute acbc = this[i];
            if (acbc.AttributeType == AcbcAttributeType.Normal)
            {
                var oAtt = new QstItemDictionary("ACBCAtt", true);
                // The cast relies on Normal entries being AcbcAttribute instances, as Load creates
                // them.
                var acbcAtt = (AcbcAttribute)acbc;
                oAtt.Add("level_list", new QstString(acbcAtt.LevelListName));
                oAtt.Add("sequential_order", new QstInteger((int)acbcAtt.SequenceOrder));
                oAtt.Add("preference_order", new QstInteger(acbcAtt.PreferenceOrder.AttributeRankOrderToLegacyIndex()));

                // This flag and remove_rules below are written only when the attribute is
                // excluded, so a missing key means included.
                if (!acbcAtt.IncludeInByo)
                {
                    oAtt.Add("remove_byo", new QstInteger(1));
                }

                // conditional_atts is written only when the exercise has an attribute rule for
                // this position.
                if (oExercise.AlternativeSpecificManager.TryGetAttributeRule(i, out AttributeRuleModel _))
                {
                    var cond = new QstItemDictionary(string.Empty);

                    // get all primary atts whose levels occur in attribute 'i'

                    Dictionary<int, SortedSet<int>> invertedRules = oExercise.AlternativeSpecificManager.GetInvertedLevelRules(i)
                        .ToDictionary(kvp => kvp.Key, kvp => new SortedSet<int>(kvp.Value));

                    foreach (KeyValuePair<int, SortedSet<int>> rule in invertedRules)
                    {
                        var levels = new QstItemDictionary(string.Empty);

                        foreach (int level in rule.Value)
                        {
                            // Indices are written 1-based; a key of 0 with levels {2, 0} is
                            // written as "1" => {"1": 1, "3": 1}.
                            levels.Add((level + 1).ToString(), new QstInteger(1));
                        }

                        cond.Add((rule.Key + 1).ToString(), levels);
                    }

                    oAtt.Add("conditional_atts", cond);
                }

                //
                // Write out which conditional attributes are assigned to the current attribute
                //

                var assignCond = new QstItemList();
                // Lists the Normal and SummedPrice attributes at other positions that sit
                // inside this primary attribute.
                for (var j = 0; j < Count; j++)
                {
                    if (j != i)
                    {
                        switch (this[j].AttributeType)
                        {
                            case AcbcAttributeType.Normal:
                            case AcbcAttributeType.SummedPrice:
                                if (oExercise.AlternativeSpecificManager.ContainsConditionalAttributeWithinPrimaryAttribute(j, i))
                                {
                                    // Positions are written 1-based, so the entry at index 2
                                    // appears as 3.
                                    assignCond.Add(new QstInteger(j + 1));
                                }
                                break;
                        }
                    }
                }

                // primary_atts and missing_text are written only when at least one conditional
                // attribute was found; missing_text is also skipped when its text is blank.
                if (assignCond.Count > 0)
                {
                    if (!string.IsNullOrWhiteSpace(acbcAtt.MissingLevelText))
                    {
                        oAtt.Add(
                            "missing_text",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(acbcAtt.MissingLevelText, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                    }

                    oAtt.Add("primary_atts", assignCond);
                }

                //
                // write out must have questions
                //

                if (oExercise.DesignParams.NumMustHaves > 0)
                {
                    var mh = new QstItemDictionary(string.Empty, true);

                    // Per-attribute labels are used only when that mode is on, a list of sequenced
                    // attributes exists and it contains this position; that position's index in
                    // the list then selects the entry from the parallel AtLeastLabels,
                    // AtMostLabels and LeastMostLabelLocations lists.
                    if (oExercise.MustHaveSettings.LeastMostLabelPerAttributeMode &&
                        oExercise.MustHaveSettings.AttributesWithSequenceOrder is {} attsWithSequence &&
                        attsWithSequence.Contains(i))
                    {
                        int index = attsWithSequence.IndexOf(i);

                        mh.Add(
                            "at_least_text",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                oExercise.MustHaveSettings.AtLeastLabels[index],
                                scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

                        mh.Add(
                            "at_most_text",
                            new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                oExercise.MustHaveSettings.AtMostLabels[index],
                                scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

                        mh.Add(
                            "position",
                            new QstString(
                        oExercise.MustHaveSettings.LeastMostLabelLocations[index] == ElementAlignment.LEFT
                                    ? "left"
                                    : "right"));
                    }
                    else
                    {
                        // Otherwise every attribute gets the same all-attribute labels and
                        // position.
                        mh.Add(
                            "at_least_text",
                            new QstString(
                                ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                    oExercise.MustHaveSettings.AtLeastLabelsAllAtts,
                                    scriptManager.AuthoringSymbolTable,
                                    scriptManager.AuthoringConfiguration)));

                        mh.Add(
                            "at_most_text",
                            new QstString(
                                ScriptMethods.EmbeddedScriptToEmbeddedPerl(
                                    oExercise.MustHaveSettings.AtMostLabelsAllAtts,
                                    scriptManager.AuthoringSymbolTable,
                                    scriptManager.AuthoringConfiguration)));

                        mh.Add(
                            "position",
                            new QstString(oExercise.MustHaveSettings.LeastMostLabelLocationAllAtts == ElementAlignment.LEFT ? "left" : "right"));
                    }

                    oAtt.Add("must_have", mh);
                }

                // level prices

                if (includePrice)
                {
                    var prices = new QstItemList();
                    foreach (string price in acbcAtt.LevelPrices)
                    {
                        // Prices go through ScriptToEmbeddedPerl, while label and missing-level
                        // texts go through EmbeddedScriptToEmbeddedPerl.
                        prices.Add(new QstString(ScriptMethods.ScriptToEmbeddedPerl(price, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                    }

                    oAtt.Add("prices", prices);
                }

                if (!acbcAtt.IncludeInMustHavesUnacceptables)
                {
                    oAtt.Add("remove_rules", new QstInteger(1));
                }

                qst.Add((i + 1).ToString(), oAtt);
            }
        }

        return qst;
    }

    /// <summary>
    /// Each entry is copied through its own Clone, so edits to the copy's entries do not reach this
    /// list's entries.
    /// </summary>
    public AcbcAttributeList Clone()
    {
        var atts = new AcbcAttributeList();
        atts.AddRange(this.Select(x => x.Clone()));

        return atts;
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
    {
        // A version below CurrentFileVersion is loaded only after reader.ShouldConvert() agrees;
        // otherwise the load stops with ProjectConversionCanceledException.
        int n = reader.ReadLineInt32();
        if (n < CurrentFileVersion && !reader.ShouldConvert())
        {
            throw new ProjectConversionCanceledException();
        }

        switch (n)
        {
            case 1:
            {
                // Clearing first makes the loaded entries replace the current contents instead of
                // being appended.
                Clear();
                int count = reader.ReadLineInt32();

                for (var i = 0; i < count; i++)
                {
                    // Version 1 stored no type codes, so every entry becomes a normal attribute
                    // and reads its own older version line.
                    var att = new AcbcAttribute();
                    att.ReadStudyFilePriorVersion(reader);
                    Add(att);
                }
            }
                break;
            case 2:
            {
                Clear();
                int count = reader.ReadLineInt32();

                for (var i = 0; i < count; i++) {
                    IAcbcAttribute attribute;
                    // The type code read here is the one Save writes before each entry's data, and
                    // it decides which class reads the data that follows.
                    var attType = (AcbcAttributeType)reader.ReadLineInt32();

                    switch (attType) {
                        case AcbcAttributeType.Normal:
                            attribute = new AcbcAttribute();
                            break;
                        case AcbcAttributeType.Placeholder:
                        case AcbcAttributeType.SummedPrice:
                            attribute = new AcbcListAttribute { AttributeType = attType };
                            break;
                        default:
                            // Any code other than Normal, Placeholder or SummedPrice stops the
                            // load, because the following data could not be read.
                            throw new NotImplementedException("Unknown attribute type");
                    }

                    attribute.Load(reader, projectConversion, dependencies);

                    Add(attribute);
                }
            }

                break;
            default:
                throw new InvalidFileVersionException(reader.Line);
        }
    }

    /// <summary>
    /// Writes the version, the entry count, then a type code and that entry's own data for each
    /// entry, the layout Load's version 2 case expects.
    /// </summary>
    public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
    {
        writer.WriteLine(CurrentFileVersion);
        writer.WriteLine(Count);

        foreach (IAcbcAttribute attribute in this)
        {
            writer.WriteLine((int)attribute.AttributeType);
            attribute.Save(writer, dependencies);
        }
    }
}
