using System.Globalization;
using System.IO;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;

namespace BRASATEC.Files.Writers.Conjoint.LegacyVal
{
    /// <summary>
    /// Writes a legacy level values (.val) file: for each attribute, one line with its label and
    /// one line with the values of its levels, separated by spaces.
    /// </summary>
    public static class LegacyLevelValuesFileWriter
    {
        /// <summary>
        /// Creates the file, replacing any file of that name.
        /// </summary>
        public static void Create(string fileName, IAttributeTable attributes)
        {
            using (var writer = new StreamWriter(fileName, false))
            {
                foreach (var attribute in attributes)
                {
                    writer.WriteLine(attribute.Label);
                    writer.WriteLine(string.Join(" ", attribute.Select(level => level.Value.ToString(CultureInfo.InvariantCulture))));
                }
            }
        }
    }
}
