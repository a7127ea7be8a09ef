using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Verifies that a payload contains a value in a predefined set of allowed values
    /// </summary>
    public class CategoryVerifier : FieldVerifier
    {
        /// <summary>
        /// The list of categories, matching key to value
        /// </summary>
        public List<KeyValuePair<string, int>> Categories { get; protected set; }

        /// <summary>
        /// Parameterless constructor used by the Deserializer
        /// </summary>
        public CategoryVerifier()
        {
            // The list is left empty here for the deserializer to fill. An empty list makes every
            // Verify call false.
            Categories = new List<KeyValuePair<string, int>>();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public CategoryVerifier(string strFieldType, params KeyValuePair<string, int>[] categories)
        {
            FieldType = strFieldType;
            Categories = new List<KeyValuePair<string, int>>(categories);
        }

        /// <summary>
        /// A string representation of this object
        /// </summary>
        public override string DefinedValidString
        {
            get
            {
                StringBuilder sb = new StringBuilder(FieldType);
                // The first line lists only the codes. For example, the categories ("Red",1) and
                // ("Blue",2) give "Valid Values: 1, 2", followed by lines "1=Red" and "2=Blue".
                sb.AppendFormat("\r\nValid Values: {0}", string.Join(", ", Categories.Select(v => v.Value)));
                sb.Append("\r\n" + string.Join("\r\n", Categories.Select(v => v.Value + "=" + v.Key)));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Verify that <paramref name="value"/> is contained within the
        /// <see cref="Categories"/> list.
        /// </summary>
        public override bool Verify(object value)
        {
            // The value is converted with Convert.ToInt32, so a number in text or a double is
            // accepted, and a double is rounded to the nearest even integer. Text that isn't a
            // number throws instead of returning false.
            int iValue = System.Convert.ToInt32(value);
            return Categories.Exists(v => v.Value == iValue);
        }

        /// <summary>
        /// Clone
        /// </summary>
        public override object Clone()
        {
            CategoryVerifier obj = (CategoryVerifier)MemberwiseClone();
            // The list is copied so the clone can change its categories without affecting the
            // original. The pairs themselves are values.
            obj.Categories = new List<KeyValuePair<string, int>>(Categories);
            return obj;
        }
    }
}
