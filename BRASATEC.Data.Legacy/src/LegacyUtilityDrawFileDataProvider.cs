/*
 * Loads a draw file into memory. It opens the file with the utility-file reader, reads past the
 * header, and turns each respondent record into a utility record. Each record is passed to the
 * base class's Add, which groups consecutive records of one ID into that respondent's draws.
 */
using System.Globalization;

namespace BRASATEC.Data.Legacy
{
    public static class LegacyUtilityDrawFileReader
    {
        public const string FileExtension = ".dra";

        public const string FileFilter = "Draw Files (*.dra)|*.dra";
    }

    /// <summary>
    /// The draws of a legacy draw (.dra) file: the layout of a utility (.hbu) file in which each
    /// respondent has one record per draw.
    /// </summary>
    public class LegacyUtilityDrawFileDataProvider : UtilityDraws
    {
        private LegacyUtilityDrawFileDataProvider(string fileName) : base(fileName)
        {
        }

        public static LegacyUtilityDrawFileDataProvider Open(string fileName, IProgressMeter progress)
        {
            var provider = new LegacyUtilityDrawFileDataProvider(fileName);
            using (var reader = LegacyUtilityFileReader.Open(fileName))
            {
                int attributes = 0, respondent = 0, duration = 0;
                int[] levels = null;
                Conjoint.AttributeCodingMethod[] codings = null;
                int[][] interactions = null;
                string[] labels = null;
                bool none = false;
                double fit = 0;
                double[] variables = null, utilities = null;
                // This must run before the respondent loop because it consumes the header lines,
                // so the first ReadNextRespondent starts at the first respondent record.
                reader.ReadHeader(ref attributes, ref levels, ref codings, ref interactions, ref labels, ref none);
                while (reader.ReadNextRespondent(ref respondent, ref fit, ref duration, ref variables, ref utilities))
                {
                    // The ID is the respondent number written with invariant digits. Add starts a
                    // new respondent only when the ID differs from the previous record's, so one
                    // respondent's draws must lie next to each other in the file.
                    provider.Add(new Conjoint.UtilityRecord { ID = respondent.ToString(CultureInfo.InvariantCulture), UtilityFit = fit, Utilities = utilities });
                    // The progress meter is optional; with null, no progress is reported.
                    progress?.IncrementPosition(string.Format("Reading respondent {0}...", respondent));
                }
            }
            return provider;
        }
    }
}
