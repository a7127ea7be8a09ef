/*
 * Holds a MaxDiff exercise's anchor and missing-item export settings and reads and writes them in
 * the project file. Clone copies the DirectLogic list and the PerItemReasons dictionary so the
 * copy can be edited apart from the source. Save and Load must use the same field order, and Load
 * fills the objects the constructor created instead of replacing them.
 */
using System;
using System.Collections.Generic;
using BRASATEC.Data.MaxDiff.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    public class MaxDiffDataExportSettings : IPersistProjectData
    {
        private const int CurrentVersion = 1;

        public MaxDiffDataExportSettings()
        {
            AnchorSettings = new MaxDiffAnchorSettings();
            MissingItemSettings = new MaxDiffMissingItemSettings();
        }

        public MaxDiffDataExportSettings Clone()
        {
            // PerItemReasons values are value tuples, so copying the dictionary gives the clone
            // independent entries.
            var newSettings = new MaxDiffDataExportSettings
            {
                AnchorSettings = new MaxDiffAnchorSettings
                {
                    UseIndirect = AnchorSettings.UseIndirect,
                    UseDirectLogic = AnchorSettings.UseDirectLogic,
                    DirectLogic = new List<string>(AnchorSettings.DirectLogic)
                },
                MissingItemSettings = new MaxDiffMissingItemSettings
                {
                    GlobalMissingReason = MissingItemSettings.GlobalMissingReason,
                    PerItemReasons = new Dictionary<int, (MaxDiffMissingItemReasonSource Source, string Code)>(MissingItemSettings.PerItemReasons),
                    UnavailableUtility = MissingItemSettings.UnavailableUtility
                }
            };

            return newSettings;
        }

        public MaxDiffAnchorSettings AnchorSettings { get; set; }
        public MaxDiffMissingItemSettings MissingItemSettings { get; set; }

        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // Only version 1 has a reader; any other value throws before anything else is read.
            var version = reader.ReadLineInt32();

            Action readAction;
            bool shouldConvert = true;
            if (version == 1)
            {
                readAction = () =>
                {
                    AnchorSettings.UseIndirect = reader.ReadLineBoolean();
                    AnchorSettings.UseDirectLogic = reader.ReadLineBoolean();
                    AnchorSettings.DirectLogic = reader.ReadLineList();

                    // Enums come back from their stored ints, matching the casts in Save.
                    MissingItemSettings.GlobalMissingReason = (MaxDiffMissingItemReasonSource)reader.ReadLineInt32();
                    var perItemReasonCount = reader.ReadLineInt32();
                    for (var i = 0; i < perItemReasonCount; i++)
                    {
                        var itemNumber = reader.ReadLineInt32();

                        var missingCodeSource = (MaxDiffMissingItemReasonSource)reader.ReadLineInt32();
                        var code = reader.ReadLine();

                        // Assigning by key means a repeated item number keeps its last entry, and
                        // entries already present are not removed.
                        MissingItemSettings.PerItemReasons[itemNumber] = (missingCodeSource, code);
                    }
                    // The unavailable-item utility comes last, after all per-item triples.
                    MissingItemSettings.UnavailableUtility = reader.ReadLineDouble();
                };
                shouldConvert = false;
            }
            else
            {
                throw new InvalidFileVersionException(reader.Line);
            }

            if (shouldConvert && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            readAction();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // Each per-item entry is written as item number, source as an int, then code, after
            // the entry count that tells Load how many triples to read.
            writer.WriteLine(CurrentVersion);

            writer.WriteLine(AnchorSettings.UseIndirect);
            writer.WriteLine(AnchorSettings.UseDirectLogic);
            writer.WriteLineList(AnchorSettings.DirectLogic);

            writer.WriteLine((int)MissingItemSettings.GlobalMissingReason);
            writer.WriteLine(MissingItemSettings.PerItemReasons.Count);

            foreach (var missingItemTuple in MissingItemSettings.PerItemReasons)
            {
                writer.WriteLine(missingItemTuple.Key);

                writer.WriteLine((int)missingItemTuple.Value.reason);
                writer.WriteLine(missingItemTuple.Value.variableName);
            }

            writer.WriteLine(MissingItemSettings.UnavailableUtility);
        }
    }
}
