using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BRASATEC.Data.Legacy
{
    /// <summary>
    /// A legacy calibration (.cal) file: each respondent's calibration concepts and stated purchase
    /// likelihoods. Whitespace separated; per respondent one line "respondent concepts", then one
    /// line per concept with its 1-based level of each attribute followed by the response.
    /// </summary>
    public class LegacyCalibFile
    {
        public const string FileExtension = ".cal";

        public const string FileFilter = "CAL Files (*.cal)|*.cal";

        public class ConceptInfo
        {
            public int[] Levels { get; set; }

            public double Response { get; set; }
        }

        public class RespondentInfo
        {
            public int RespNum { get; set; }

            public ConceptInfo[] CalibrationInfo { get; set; }
        }

        private readonly Dictionary<int, RespondentInfo> _respondents = new Dictionary<int, RespondentInfo>();

        /// <summary>
        /// The respondent's record, or null when the file does not hold it.
        /// </summary>
        public RespondentInfo this[int respNum] => _respondents.TryGetValue(respNum, out var resp) ? resp : null;

        public static LegacyCalibFile Open(string fileName)
        {
            var file = new LegacyCalibFile();
            var lines = File.ReadAllLines(fileName).Select(l => l.Split(new[] { ' ', '\t', ',' }, StringSplitOptions.RemoveEmptyEntries)).Where(f => f.Length > 0).ToList();
            for (int i = 0; i < lines.Count;)
            {
                var resp = new RespondentInfo { RespNum = int.Parse(lines[i][0], CultureInfo.InvariantCulture) };
                int concepts = int.Parse(lines[i][1], CultureInfo.InvariantCulture);
                resp.CalibrationInfo = lines.Skip(i + 1).Take(concepts).Select(f => new ConceptInfo
                {
                    Levels = f.Take(f.Length - 1).Select(v => int.Parse(v, CultureInfo.InvariantCulture)).ToArray(),
                    Response = double.Parse(f[f.Length - 1], CultureInfo.InvariantCulture)
                }).ToArray();
                file._respondents[resp.RespNum] = resp;
                i += concepts + 1;
            }
            return file;
        }
    }
}
