using System.Globalization;
using System.Linq;
using BRASATEC.Data.Conjoint;
using BRASATEC.Data.IO;
using BRASATEC.Data.Legacy;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// The draws of a CSV file laid out as the tie-draws output: a header line, then one line per
    /// draw of respondent, fit and the utilities, each respondent's draws one after the other.
    /// </summary>
    public class SequentialCSVDrawUtilityProvider : UtilityDraws
    {
        private SequentialCSVDrawUtilityProvider(string fileName) : base(fileName)
        {
        }

        public static SequentialCSVDrawUtilityProvider Open(string fileName, CultureInfo locale, IProgressMeter progress)
        {
            var provider = new SequentialCSVDrawUtilityProvider(fileName);
            using (var reader = CSVFileReader.Open(fileName, locale))
            {
                // The first line is the header.
                string[] fields = reader.ReadLine();
                while ((fields = reader.ReadLine()) != null)
                {
                    provider.Add(new UtilityRecord
                    {
                        ID = fields[0],
                        UtilityFit = double.Parse(fields[1], locale),
                        Utilities = fields.Skip(2).Select(f => double.Parse(f, locale)).ToArray()
                    });
                    progress?.IncrementPosition(string.Format("Reading respondent {0}...", fields[0]));
                }
            }
            return provider;
        }
    }
}
