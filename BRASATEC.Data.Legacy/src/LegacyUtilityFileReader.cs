/*
 * Reads a space-separated utility file in two phases. ReadHeader is called once first to consume
 * the header lines, then ReadNextRespondent is called until it returns false. Both go through
 * ReadFields, which reads one line and splits it on spaces, dropping empty fields so runs of
 * spaces don't produce empty values. The StreamReader belongs to this object; Dispose or Close
 * releases it and sets it to null.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Data.Legacy
{
    /// <summary>
    /// Reads the legacy utility (.hbu) file that <see cref="LegacyUtilityFileWriter"/> writes.
    /// </summary>
    public class LegacyUtilityFileReader : IDisposable
    {
        public const string HbuFileFilter = "HB Utility Files (*.hbu)|*.hbu";

        private StreamReader _reader;

        private LegacyUtilityFileReader(string fileName)
        {
            _reader = new StreamReader(fileName);
        }

        public static LegacyUtilityFileReader Open(string fileName)
        {
            return new LegacyUtilityFileReader(fileName);
        }

        /// <summary>
        /// Throws if the file has no more lines, so a truncated header or utility line stops the
        /// read instead of yielding an empty array.
        /// </summary>
        private string[] ReadFields()
        {
            var line = _reader.ReadLine();
            if (line == null)
                throw new Exception("The utility file ends before its header does.");
            return line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Interactions come back as pairs of 0-based attribute indices.
        /// </summary>
        public void ReadHeader(ref int attributeCount, ref int[] levelCounts, ref AttributeCodingMethod[] codings, ref int[][] interactions, ref string[] labels, ref bool hasNone)
        {
            // The first line is "attributes none parameters interactions"; for example, "3 1 10 1"
            // gives 3 attributes, a None, 10 labels and 1 interaction line. Index 2 sizes the
            // labels and index 3 sizes the interactions.
            var counts = ReadFields().Select(int.Parse).ToArray();
            attributeCount = counts[0];
            hasNone = counts[1] != 0;
            levelCounts = ReadFields().Select(int.Parse).ToArray();
            // Each code is an index into the writer's CodingsByCode table, so 0 reads as excluded
            // and 2 as linear. A code outside 0 to 5 throws.
            codings = ReadFields().Select(f => LegacyUtilityFileWriter.CodingsByCode[int.Parse(f)]).ToArray();
            interactions = new int[counts[3]][];
            for (int i = 0; i < interactions.Length; i++)
            {
                // The file stores 1-based attribute numbers, so "1 3" becomes {0, 2}.
                interactions[i] = ReadFields().Select(f => int.Parse(f) - 1).ToArray();
            }
            labels = new string[counts[2]];
            for (int i = 0; i < labels.Length; i++)
            {
                // Labels are read as whole lines without splitting, so a label may contain spaces.
                labels[i] = _reader.ReadLine();
            }
        }

        /// <summary>
        /// False at the end of the file. The file holds no weight, interview duration or merged
        /// variables: the weight is the respondent's fit, the others are empty.
        /// </summary>
        public bool ReadNextRespondent(ref int respondent, ref double weight, ref int interviewDuration, ref double[] variables, ref double[] utilities)
        {
            string line;
            // Skips blank lines between records; only end of file ends the loop with a null line.
            while ((line = _reader.ReadLine()) != null && line.Trim().Length == 0)
            {
            }
            if (line == null)
                return false;

            var fields = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            respondent = int.Parse(fields[0], CultureInfo.InvariantCulture);
            // The fit field is returned as the weight. The third field, the parameter count, is
            // not read: the number of utilities comes from how many fields the next line holds.
            weight = double.Parse(fields[1], CultureInfo.InvariantCulture);
            interviewDuration = 0;
            variables = new double[0];
            utilities = ReadFields().Select(f => double.Parse(f, CultureInfo.InvariantCulture)).ToArray();
            return true;
        }

        public void Close()
        {
            Dispose();
        }

        public void Dispose()
        {
            _reader?.Dispose();
            _reader = null;
        }
    }
}
