/*
 * Loads per-respondent posterior draws from a Stan CSV output file in one pass when constructed.
 * Comment lines give the draw count, the first other line fixes the column layout and counts, and
 * each later line becomes one draw. GetDraw looks the stored arrays up afterwards.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Extensions.Core;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace BRASATEC.Files.Readers.Utilities.Stan
{
    public class StanUtilityFileReader
    {
        /// <summary>
        /// Keyed by zero-based respondent and draw index; each array holds ParameterCount values in
        /// header order.
        /// </summary>
        private readonly Dictionary<(int respondent, int draw), double[]> _draws = new Dictionary<(int respondent, int draw), double[]>();

        public StanUtilityFileReader(string fileName, CultureInfo cultureInfo = null)
        {
            // Columns split on the first character of the list separator, a comma under the
            // invariant default.
            if (cultureInfo == null)
                cultureInfo = CultureInfo.InvariantCulture;
            var drawNumber = 0;
            // Reset from the header to the first Beta column, so data rows skip the leading
            // sampler columns.
            var betaOffset = 7;
            using (var reader = new StreamReader(fileName, true))
            {
                var line = reader.ReadLine();
                while (line != null)
                {
                    if (line.StartsWith("#"))
                    {
                        if (line.Contains("num_samples"))
                        {
                            var indexEqual = line.IndexOf("=");
                            var numberString = line.Substring(indexEqual + 1);
                            // Strips the "(Default)" marker so "1000 (Default)" still parses;
                            // DrawCount comes from this setting, not from counting rows.
                            DrawCount = Convert.ToInt32(numberString.Replace("(Default)", ""));
                        }
                    }
                    else if (Headers == null)
                    {
                        var tokens = line.Tokenize(cultureInfo.TextInfo.ListSeparator[0]);
                        betaOffset = tokens.IndexOf(x => x.Contains("Beta"));
                        tokens = tokens.Where(x => x.Contains("Beta"));
                        foreach (var token in tokens)
                        {
                            var namePieces = token.Split('.');
                            // The highest indexes give the counts: if "Beta.3.2" is highest, there
                            // are three parameters and two respondents.
                            ParameterCount = Math.Max(ParameterCount, Convert.ToInt32(namePieces[1]));
                            RespondentCount = Math.Max(RespondentCount, Convert.ToInt32(namePieces[2]));
                        }

                        // Turns "Beta.3.1" into "Beta.3"; assumes respondent 1's columns come
                        // first.
                        Headers = tokens.Take(ParameterCount).Select(x => x.Substring(0, x.Length - 2)).ToArray();
                    }
                    else
                    {
                        var draws = line.Tokenize(cultureInfo.TextInfo.ListSeparator[0]).Skip(betaOffset).ToArray();
                        for (var i = 0; i < RespondentCount; i++)
                        {
                            var values = new double[ParameterCount];
                            for (var j = 0; j < ParameterCount; j++)
                            {
                                // With three parameters, respondent 2 (i = 2) reads columns 6 to 8
                                // after the offset.
                                values[j] = Convert.ToDouble(draws[i * ParameterCount + j], cultureInfo);
                            }
                            _draws[(i, drawNumber)] = values;
                        }
                        ++drawNumber;
                    }

                    line = reader.ReadLine();

                }

            }
        }

        public IList<string> Headers { get; private set; }

        public int RespondentCount { get; private set; }

        public int ParameterCount { get; private set; }

        public int DrawCount { get; private set; }

        /// <summary>
        /// Throws KeyNotFoundException for a pair that was never read.
        /// </summary>
        public double[] GetDraw(int respondent, int draw) => _draws[(respondent, draw)];
    }


}
