/*
 * Reads two boolean switches from a text file of one name and value per line into static
 * properties. A missing file leaves the current values, and any failure resets both to false.
 */
using BRASATEC.Extensions.Core;
using System;
using System.IO;
using System.Linq;

namespace BRASATEC.Analysis.Simulation.Conjoint.Core
{
    public static class ExperimentalOptions
    {
        public static bool UseIncrementalPricingInSimulation { get; private set; }
        public static bool UseIncrementalPricingInSensitivity { get; private set; }

        public static void Read(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    foreach (var line in File.ReadAllLines(file))
                    {
                        // Colon, space and tab all split tokens, so
                        // "UseIncrementalPricingInSimulation: true" yields two items.
                        var items = line.Tokenize(':', ' ', '\t').AsArray();
                        // Any other count aborts the whole read through the catch.
                        if (items.Count() != 2)
                            throw new Exception("The file format is incorrect.");
                        // Names match ignoring case and unknown names are skipped;
                        // Convert.ToBoolean throws on text other than true or false.
                        if (string.Compare(items[0], nameof(UseIncrementalPricingInSimulation), true) == 0)
                            UseIncrementalPricingInSimulation = Convert.ToBoolean(items[1]);
                        if (String.Compare(items[0], nameof(UseIncrementalPricingInSensitivity), true) == 0)
                            UseIncrementalPricingInSensitivity = Convert.ToBoolean(items[1]);
                    }
                }
            }
            catch
            {
                // This also discards values set by earlier lines of the same file.
                UseIncrementalPricingInSimulation = false;
                UseIncrementalPricingInSensitivity = false;
            }
        }
    }
}
