using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core;
using Attribute = BRASATEC.Data.Conjoint.Attributes.Abstractions.Attribute;

namespace BRASATEC.Files.Readers.Conjoint.LegacyAtt;

/// <summary>
/// Reads an older conjoint attribute (.att) file as the legacy attribute file writer lays it out:
/// the level labels of each attribute (one per line, levels and attributes separated by blank
/// lines, "/+" or "/-" before the first level giving the rank order, ":" for a blank label), then
/// optional sections: "/@" attribute labels and level values, "/$" the task list, "/*" the
/// conditional prices (not read).
/// </summary>
public class LegacyAttributeFileReader
{
    public LegacyAttributeFileReader(string fileName)
    {
        if (!File.Exists(fileName))
        {
            throw new FileNotFoundException($"The file '{fileName}' could not be located.");
        }

        var lines = File.ReadAllLines(fileName);
        var index = 0;
        var levelLines = new List<string>();
        while (index < lines.Length && !IsSectionStart(lines[index]))
        {
            levelLines.Add(lines[index++].Trim());
        }
        AttributeTable = ReadLevelLabels(levelLines);

        while (index < lines.Length)
        {
            var section = lines[index++].Trim();
            switch (section)
            {
                case "/@":
                    ReadAttributeSection(lines, ref index);
                    ContainsAttributeInfoSection = true;
                    break;
                case "/$":
                    ReadTaskListSection(lines, ref index);
                    break;
                default:
                    // Conditional prices and anything else are skipped up to the next section.
                    while (index < lines.Length && !IsSectionStart(lines[index]))
                    {
                        index++;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Attributes with their level labels; labels and level values come from the "/@" section
    /// when the file has one, otherwise they are "Attribute n" and 1 to the level count.
    /// </summary>
    public AttributeTable AttributeTable { get; private set; }

    public bool ContainsAttributeInfoSection { get; private set; }

    public IList<LegacyAttributeFileTaskListItem> TaskListInfo { get; } = new List<LegacyAttributeFileTaskListItem>();

    private static bool IsSectionStart(string line)
    {
        var trimmed = line.Trim();
        return trimmed == "/@" || trimmed == "/$" || trimmed == "/*";
    }

    private static AttributeTable ReadLevelLabels(IList<string> lines)
    {
        // The writer puts a blank line after every level and one more after each attribute;
        // files with no such double blank lines separate attributes by a single blank line.
        var separator = 1;
        for (var i = 1; i < lines.Count; i++)
        {
            if (lines[i].Length == 0 && lines[i - 1].Length == 0)
            {
                separator = 2;
                break;
            }
        }

        var table = new AttributeTable();
        Attribute current = null;
        var blanks = 0;
        foreach (var line in lines)
        {
            if (line.Length == 0)
            {
                blanks++;
                continue;
            }
            if (current == null || blanks >= separator)
            {
                current = new Attribute($"Attribute {table.Count + 1}", AttributeRankOrder.None, false);
                table.Add(current);
                var label = line;
                if (line.StartsWith("/+"))
                {
                    current.RankOrder = AttributeRankOrder.WorstToBest;
                    label = line.Substring(2);
                }
                else if (line.StartsWith("/-"))
                {
                    current.RankOrder = AttributeRankOrder.BestToWorst;
                    label = line.Substring(2);
                }
                AddLevel(current, label);
            }
            else
            {
                AddLevel(current, line);
            }
            blanks = 0;
        }
        return table;
    }

    private static void AddLevel(Attribute attribute, string label)
    {
        attribute.Add(new AttributeLevel(label == ":" ? string.Empty : label, attribute.Count + 1));
    }

    private static string NextLine(string[] lines, ref int index)
    {
        while (index < lines.Length && lines[index].Trim().Length == 0)
        {
            index++;
        }
        if (index >= lines.Length)
        {
            throw new Exception("The attribute file ends in the middle of a section.");
        }
        return lines[index++].Trim();
    }

    private void ReadAttributeSection(string[] lines, ref int index)
    {
        var count = Convert.ToInt32(NextLine(lines, ref index), CultureInfo.InvariantCulture);
        if (count != AttributeTable.Count)
        {
            throw new Exception($"The attribute section lists {count} attributes, but the file has level labels for {AttributeTable.Count}.");
        }
        for (var a = 0; a < count; a++)
        {
            var header = NextLine(lines, ref index);
            var split = header.IndexOf(' ');
            var levels = Convert.ToInt32(split < 0 ? header : header.Substring(0, split), CultureInfo.InvariantCulture);
            var values = NextLine(lines, ref index).Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(v => double.Parse(v, NumberStyles.Float, CultureInfo.InvariantCulture)).ToArray();
            var attribute = AttributeTable[a];
            if (levels != attribute.Count || values.Length != attribute.Count)
            {
                throw new Exception($"Attribute {a + 1} has {attribute.Count} level labels but the attribute section gives it {levels} levels and {values.Length} values.");
            }
            attribute.Label = split < 0 ? string.Empty : header.Substring(split + 1).Trim();
            for (var l = 0; l < values.Length; l++)
            {
                attribute[l].Value = values[l];
            }
        }
    }

    private void ReadTaskListSection(string[] lines, ref int index)
    {
        var count = Convert.ToInt32(NextLine(lines, ref index), CultureInfo.InvariantCulture);
        for (var t = 0; t < count; t++)
        {
            var line = NextLine(lines, ref index);
            var split = line.LastIndexOf(' ');
            var kind = split < 0 ? line : line.Substring(split + 1);
            var item = new LegacyAttributeFileTaskListItem { TaskLabel = split < 0 ? string.Empty : line.Substring(0, split) };
            if (kind == "CHOICE_TASK")
            {
                item.TaskType = LegacyAttributeFileTaskListItemType.Random;
            }
            else if (kind == "CHOICE_TASK_FIXED")
            {
                item.TaskType = LegacyAttributeFileTaskListItemType.Fixed;
                // The fixed design follows: a line of concept count, attribute count and
                // attribute order, then one line per concept.
                var concepts = Convert.ToInt32(NextLine(lines, ref index).Split(' ')[0], CultureInfo.InvariantCulture);
                for (var c = 0; c < concepts; c++)
                {
                    NextLine(lines, ref index);
                }
            }
            else
            {
                throw new Exception($"Task list entry {t + 1} is neither a random nor a fixed choice task.");
            }
            TaskListInfo.Add(item);
        }
    }
}
