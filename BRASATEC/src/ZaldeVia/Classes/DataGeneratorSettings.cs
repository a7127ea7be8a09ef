/*
 * Holds the data generator's run options, copies them, and reads and writes them in the project
 * file as a line-based record that starts with a format version. Save always writes version 3.
 * Load reads the version, asks whether an older file should be converted, and picks the matching
 * reader for version 1, 2 or 3, rejecting any other. The settings also sit in the study tree as a
 * leaf node that hands itself to a visitor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class DataGeneratorSettings :
        ICloneable<DataGeneratorSettings>,
        IPersistProjectData,
        IStudyNode
    {
        /// <summary>
        /// Save writes this as the first line; any change to Save's field order needs a new version
        /// and a matching case in Load.
        /// </summary>
        private const int CurrentFileVersion = 3;

        /// <summary>
        /// SimultaneousRespondents defaults to the processor count, e.g. 8 on an eight-core
        /// machine; ShowQuestionNames, ShowVariableNames and UseBrowser keep their false defaults.
        /// </summary>
        public DataGeneratorSettings()
        {
            AnswerRate = 70;
            CompletionRate = 100;
            DefinedValues = new Dictionary<string, string>();
            RemoveRandomization = false;
            RemoveSkipLogic = false;
            SimultaneousRespondents = Environment.ProcessorCount;
            StartQuestion = string.Empty;
            TotalRespondents = 1;
            Url = string.Empty;
            UseDefinedValues = false;
            UseStartQuestion = false;
        }

        public int AnswerRate { get; set; }

        public int CompletionRate { get; set; }

        /// <summary>
        /// Private setter, so only Clone replaces the dictionary; Load clears and refills the
        /// existing instance.
        /// </summary>
        public Dictionary<string, string> DefinedValues { get; private set; }

        public bool RemoveRandomization { get; set; }

        public bool RemoveSkipLogic { get; set; }

        public bool ShowQuestionNames { get; set; }

        public bool ShowVariableNames { get; set; }

        public int SimultaneousRespondents { get; set; }

        public string StartQuestion { get; set; }

        public int TotalRespondents { get; set; }

        public string Url { get; set; }

        public bool UseBrowser { get; set; }

        public bool UseDefinedValues { get; set; }

        public bool UseStartQuestion { get; set; }

        #region ICloneable Members

        /// <summary>
        /// MemberwiseClone copies the value and string properties; DefinedValues gets its own
        /// dictionary so that changing the clone's entries leaves the original unchanged.
        /// </summary>
        public DataGeneratorSettings Clone()
        {
            var clone = (DataGeneratorSettings)MemberwiseClone();
            clone.DefinedValues = new Dictionary<string, string>(DefinedValues);
            return clone;
        }

        /// <summary>
        /// The non-generic interface returns the same typed copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion

        #region IPersistProjectData Members

        public void Load(
            TextStreamReader reader,
            IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            var fileVersion = reader.ReadLineInt32();

            // An older file is loaded only if conversion is approved; a newer one, e.g. version 4,
            // passes this check and fails at the default case.
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            // The chosen reader is invoked once after the switch, so each version's whole field
            // order lives in one lambda.
            Action loadFunction;
            switch (fileVersion)
            {
                case 3:
                    loadFunction = () =>
                    {
                        AnswerRate = reader.ReadLineInt32();
                        CompletionRate = reader.ReadLineInt32();

                        // Cleared first so loading into a used instance does not merge entries;
                        // Add throws if the file repeats a key.
                        DefinedValues.Clear();

                        var definedValuesCount = reader.ReadLineInt32();

                        for (var i = 0; i < definedValuesCount; i++)
                        {
                            // Version 3 values are text blocks, matching Save's WriteTextBlock, so
                            // they may span several lines.
                            DefinedValues.Add(reader.ReadLine(), reader.ReadTextBlock());
                        }

                        RemoveRandomization = reader.ReadLineBoolean();
                        RemoveSkipLogic = reader.ReadLineBoolean();

                        SimultaneousRespondents = reader.ReadLineInt32();
                        ShowQuestionNames = reader.ReadLineBoolean();
                        ShowVariableNames = reader.ReadLineBoolean();

                        // Reads must follow Save's order exactly; one field out of place shifts
                        // every later read.
                        StartQuestion = reader.ReadLine();
                        TotalRespondents = reader.ReadLineInt32();
                        Url = reader.ReadLine();
                        UseBrowser = reader.ReadLineBoolean();
                        UseDefinedValues = reader.ReadLineBoolean();

                        UseStartQuestion = reader.ReadLineBoolean();
                    };
                    break;
                case 2:
                    loadFunction = () =>
                    {
                        AnswerRate = reader.ReadLineInt32();
                        CompletionRate = reader.ReadLineInt32();

                        DefinedValues.Clear();

                        var definedValuesCount = reader.ReadLineInt32();

                        for (var i = 0; i < definedValuesCount; i++)
                        {
                            DefinedValues.Add(reader.ReadLine(), reader.ReadTextBlock());
                        }

                        RemoveRandomization = reader.ReadLineBoolean();
                        RemoveSkipLogic = reader.ReadLineBoolean();

                        SimultaneousRespondents = reader.ReadLineInt32();
                        ShowQuestionNames = reader.ReadLineBoolean();
                        ShowVariableNames = reader.ReadLineBoolean();

                        // Version 2 has an extra line before StartQuestion, read and discarded.
                        reader.ReadLine();
                        StartQuestion = reader.ReadLine();
                        TotalRespondents = reader.ReadLineInt32();
                        Url = reader.ReadLine();
                        UseBrowser = reader.ReadLineBoolean();
                        UseDefinedValues = reader.ReadLineBoolean();

                        // Version 2 has an extra boolean before UseStartQuestion, also discarded.
                        reader.ReadLineBoolean();

                        UseStartQuestion = reader.ReadLineBoolean();
                    };
                    break;
                case 1:
                    loadFunction = () =>
                    {
                        AnswerRate = reader.ReadLineInt32();
                        CompletionRate = reader.ReadLineInt32();

                        DefinedValues.Clear();

                        var definedValuesCount = reader.ReadLineInt32();

                        for (var i = 0; i < definedValuesCount; i++)
                        {
                            // Version 1 stores each value on a single line rather than as a text
                            // block.
                            DefinedValues.Add(reader.ReadLine(), reader.ReadLine());
                        }

                        RemoveRandomization = reader.ReadLineBoolean();
                        RemoveSkipLogic = reader.ReadLineBoolean();

                        SimultaneousRespondents = reader.ReadLineInt32();
                        ShowQuestionNames = reader.ReadLineBoolean();
                        ShowVariableNames = reader.ReadLineBoolean();

                        // Same discarded line as in version 2.
                        reader.ReadLine();
                        StartQuestion = reader.ReadLine();
                        TotalRespondents = reader.ReadLineInt32();
                        Url = reader.ReadLine();
                        UseBrowser = reader.ReadLineBoolean();
                        UseDefinedValues = reader.ReadLineBoolean();

                        // Same discarded boolean as in version 2.
                        reader.ReadLineBoolean();

                        UseStartQuestion = reader.ReadLineBoolean();
                    };
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }

            loadFunction();
        }

        /// <summary>
        /// Writes the version-3 layout: version, rates, entry count, then a key line and a text
        /// block per entry, then the remaining fields in the order Load reads them.
        /// </summary>
        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(AnswerRate);
            writer.WriteLine(CompletionRate);

            writer.WriteLine(DefinedValues.Count);
            foreach (var kvp in DefinedValues)
            {
                writer.WriteLine(kvp.Key);
                writer.WriteTextBlock(kvp.Value);
            }

            writer.WriteLine(RemoveRandomization);
            writer.WriteLine(RemoveSkipLogic);

            writer.WriteLine(SimultaneousRespondents);
            writer.WriteLine(ShowQuestionNames);
            writer.WriteLine(ShowVariableNames);
            writer.WriteLine(StartQuestion);
            writer.WriteLine(TotalRespondents);
            writer.WriteLine(Url);
            writer.WriteLine(UseBrowser);
            writer.WriteLine(UseDefinedValues);
            writer.WriteLine(UseStartQuestion);
        }

        #endregion

        #region IStudyNode Members

        /// <summary>
        /// A leaf node with no children.
        /// </summary>
        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Double dispatch: the visitor's overload for this type is chosen.
            visitor.Visit(this);
        }

        #endregion
    }
}
