/*
 * Converts values to and from the strings kept in a flat string-to-string settings dictionary. The
 * Serialize overloads turn numbers, booleans, enums, strings, lists and matrices into text, mostly
 * with the invariant culture. Most Get methods read one key back and return a default or empty
 * result when the dictionary is null, the key is missing or the value is blank. Lists are
 * comma-separated and matrices are bracketed rows. Nested settings share one dictionary through
 * dotted keys built by CreateKey and split off again by GetDictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Shared.Serialization.Dictionary
{
    public static class SerializationSettingHelpers
    {
        /// <summary>
        /// GetInt32 and GetDouble return these when no usable value is stored, so int.MinValue or
        /// NaN marks a missing setting unless the caller passes another default.
        /// </summary>
        public const int DefaultInt32Value = int.MinValue;
        public const double DefaultDoubleValue = double.NaN;

        private const string CouldNotFindSettingMessage = "Could not find setting in the dictionary.";
        private const string MatrixNotSquareMessage = "The matrix is not square.";

        /// <summary>
        /// Joins the parts with dots and strips any leading dots, so a null or empty first part
        /// gives an unprefixed key: CreateKey("", "x") becomes ".x" and then "x", while
        /// CreateKey("a", "x") gives "a.x". Only the parts after the first are checked for blank
        /// values.
        /// </summary>
        public static string CreateKey(params string[] keys)
        {
            // An empty array is rejected with the same ArgumentNullException as a null one.
            if (keys == null || keys.Length == 0)
            {
                throw new ArgumentNullException(nameof(keys));
            }

            if (keys.Length > 1)
            {
                if (keys.Skip(1).Any(k => string.IsNullOrWhiteSpace(k)))
                {
                    throw new ArgumentException("A subkey may not be empty");
                }
            }

            return string.Join(".", keys).TrimStart('.');
        }

        #region Serializers

        /// <summary>
        /// Formats with the current culture, unlike the double and bool overloads, which use the
        /// invariant culture.
        /// </summary>
        public static string Serialize(this int i)
        {
            return i.ToString();
        }

        public static string Serialize(this double d)
        {
            return d.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string Serialize(this bool b)
        {
            return b.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string Serialize(this Enum value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Null becomes an empty string, so this overload never returns null.
        /// </summary>
        public static string Serialize(this string str)
        {
            if (String.IsNullOrEmpty(str))
            {
                return String.Empty;
            }
            return str;
        }

        /// <summary>
        /// The invariant culture writes '.' as the decimal separator, so commas only separate
        /// elements: {1.5, 2} becomes "1.5,2". Null or empty input gives an empty string, which the
        /// matching collection getter reads back as an empty sequence.
        /// </summary>
        public static string Serialize(this IEnumerable<float> enumerable)
        {
            if(enumerable == null || !enumerable.Any())
            {
                return String.Empty;
            }

            return string.Join(",", enumerable.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        public static string Serialize(this IEnumerable<double> enumerable)
        {
            if(enumerable == null || !enumerable.Any())
            {
                return String.Empty;
            }

            return string.Join(",", enumerable.Select(x => x.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>
        /// Each element is escaped by EscapeCsvValue so that commas inside an element survive, and
        /// GetStringCollection undoes this.
        /// </summary>
        public static string Serialize(this IEnumerable<string> enumerable)
        {
            if (enumerable == null || !enumerable.Any())
            {
                return String.Empty;
            }

            return string.Join(",", enumerable.Select(x => EscapeCsvValue(x)));
        }

        /// <summary>
        /// The compiler picks this overload when no more specific one matches the static element
        /// type. Elements are joined by their ToString without escaping, so an element whose text
        /// contains a comma reads back as several.
        /// </summary>
        public static string Serialize<T>(this IEnumerable<T> enumerable)
        {
            if (enumerable == null || !enumerable.Any())
            {
                return String.Empty;
            }

            return string.Join(",", enumerable);
        }

        /// <summary>
        /// Writes each row as a bracketed, comma-separated list and separates the rows with commas:
        /// {{1,2},{3,4}} becomes "[1,2],[3,4]". A null or zero-row matrix gives an empty string.
        /// GetDoubleMatrix reads this format back, but only for square matrices.
        /// </summary>
        public static string Serialize(this double[,] matrix)
        {
            StringBuilder serializedMatrix = new StringBuilder();

            if (matrix != null && matrix.RowCount() > 0)
            {
                for (int i = 0; i < matrix.RowCount(); i++)
                {
                    if (i > 0)
                    {
                        serializedMatrix.Append(',');
                    }
                    serializedMatrix.Append("[");

                    for (int j = 0; j < matrix.ColumnCount(); j++)
                    {
                        if(j > 0)
                        {
                            serializedMatrix.Append(',');
                        }
                        serializedMatrix.Append(matrix[i, j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }

                    serializedMatrix.Append("]");
                }
            }

            return serializedMatrix.ToString();
        }

        /// <summary>
        /// Each row is written with its own length, so rows of differing widths are kept as they
        /// are.
        /// </summary>
        public static string Serialize(this bool[][] matrix)
        {
            StringBuilder serializedMatrix = new StringBuilder();

            if (matrix != null && matrix.RowCount() > 0)
            {
                for (int i = 0; i < matrix.RowCount(); i++)
                {
                    if (i > 0)
                    {
                        serializedMatrix.Append(',');
                    }
                    serializedMatrix.Append("[");

                    for (int j = 0; j < matrix[i].Length; j++)
                    {
                        if (j > 0)
                        {
                            serializedMatrix.Append(',');
                        }
                        serializedMatrix.Append(matrix[i][j].ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }

                    serializedMatrix.Append("]");
                }
            }

            return serializedMatrix.ToString();
        }

        #endregion

        #region Deserializers

        /// <summary>
        /// Copies every entry of source into dictionary, with key as a prefix, overwriting entries
        /// that already exist: key "a" and source entry "x" store "a.x". GetDictionary with the
        /// same key returns the copies. A blank source key makes CreateKey throw, and a null or
        /// empty key stores the entries unprefixed.
        /// </summary>
        public static void Serialize(this IDictionary<string, string> dictionary, string key, IDictionary<string, string> source)
        {
            foreach (var element in source)
            {
                dictionary[CreateKey(key, element.Key)] = element.Value;
            }
        }

        /// <summary>
        /// Returns defaultValue when the dictionary is null, the key is missing or the text is
        /// blank. Otherwise the text is converted with the current culture, and malformed or
        /// out-of-range text throws FormatException or OverflowException.
        /// </summary>
        public static int GetInt32(this IDictionary<string, string> dictionary, string key, int defaultValue = DefaultInt32Value)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return Convert.ToInt32(val);
            }

            return defaultValue;
        }

        /// <summary>
        /// Parses with the invariant culture to match Serialize(double).
        /// </summary>
        public static double GetDouble(this IDictionary<string, string> dictionary, string key, double defaultValue = DefaultDoubleValue)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return Convert.ToDouble(val, System.Globalization.CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        /// <summary>
        /// Convert.ToBoolean accepts "True" or "False" in any letter case, and other text throws
        /// FormatException.
        /// </summary>
        public static bool GetBoolean(this IDictionary<string, string> dictionary, string key, bool defaultValue = default)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return Convert.ToBoolean(val, System.Globalization.CultureInfo.InvariantCulture);
            }

            return defaultValue;
        }

        /// <summary>
        /// A blank stored value counts as missing, so an empty or whitespace-only string reads back
        /// as defaultValue.
        /// </summary>
        public static string GetString(this IDictionary<string, string> dictionary, string key, string defaultValue = "")
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val;
            }
            return defaultValue;
        }

        /// <summary>
        /// Parses the CSV-style text written by Serialize(IEnumerable&lt;string&gt;). Outside
        /// quotes, a comma ends the current element and a quote opens a quoted run. Inside a quoted
        /// run, commas are literal. The last element is always added, so "a," yields "a" and an
        /// empty string. The list is built at once, unlike the lazy numeric collections.
        /// </summary>
        public static IEnumerable<string> GetStringCollection(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                List<string> output = new List<string>();
                bool inQuotes = false;
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < val.Length; i++)
                {
                    char c = val[i];

                    if (inQuotes)
                    {
                        if (c == '"')
                        {
                            // A doubled quote inside a quoted run stands for one quote. The i++
                            // consumes the second quote so that it is not read again as a closing
                            // quote.
                            if (i + 1 < val.Length && val[i + 1] == '"')
                            {
                                sb.Append('"');
                                i++;
                            }
                            else
                            {
                                // A single quote closes the run, and later characters up to the
                                // next comma join the same element.
                                inQuotes = false;
                            }
                        }
                        else
                        {
                            sb.Append(c);
                        }
                        continue;
                    }
                    else if (c == ',')
                    {
                        output.Add(sb.ToString());
                        sb.Clear();
                        continue;
                    }
                    else if (c == '"')
                    {
                        // A quote opens a quoted run even in mid-element and is itself dropped. If
                        // no closing quote follows, the rest of the text goes into this element.
                        inQuotes = true;
                        continue;
                    }

                    sb.Append(c);
                }

                output.Add(sb.ToString());
                return output;
            }

            return Array.Empty<string>();
        }

        /// <summary>
        /// Splits on every comma with no quote handling and converts each part with the current
        /// culture. Select is lazy, so an empty or malformed part, as in "1,,2", throws only when
        /// the result is enumerated, and the parts are converted again on each enumeration.
        /// </summary>
        public static IEnumerable<int> GetInt32Collection(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val.Split(',').Select(x => Convert.ToInt32(x));
            }

            return Array.Empty<int>();
        }

        /// <summary>
        /// Works like GetInt32Collection, but each part is parsed with the invariant culture to
        /// match Serialize(IEnumerable&lt;float&gt;).
        /// </summary>
        public static IEnumerable<float> GetFloatCollection(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val.Split(',').Select(x => Convert.ToSingle(x, System.Globalization.CultureInfo.InvariantCulture));
            }

            return Array.Empty<float>();
        }

        public static IEnumerable<double> GetDoubleCollection(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val.Split(',').Select(x => Convert.ToDouble(x, System.Globalization.CultureInfo.InvariantCulture));
            }

            return Array.Empty<double>();
        }

        /// <summary>
        /// Each part must read "True" or "False" in any case, and bad parts throw only when the
        /// result is enumerated.
        /// </summary>
        public static IEnumerable<bool> GetBooleanCollection(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val.Split(',').Select(x => Convert.ToBoolean(x, System.Globalization.CultureInfo.InvariantCulture));
            }

            return Array.Empty<bool>();
        }

        /// <summary>
        /// Splits on commas without unquoting and converts each part with
        /// EnumerationExtensions.FromString&lt;T&gt;, lazily.
        /// </summary>
        public static IEnumerable<T> GetCollection<T>(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return val.Split(',').Select(x => EnumerationExtensions.FromString<T>(x));
            }

            return Array.Empty<T>();
        }

        /// <summary>
        /// Reads the "[1,2],[3,4]" format into a square matrix. Splitting on "],[" leaves "[1,2"
        /// and "3,4]", and trimming the brackets gives the rows. The row count sets both
        /// dimensions, so every row must hold exactly that many values, or
        /// SerializationSettingException is thrown: "[1,2,3]" is one row of three and fails.
        /// Without a stored value, a 0×0 matrix is returned.
        /// </summary>
        public static double[,] GetDoubleMatrix(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                string[] elements = val.Split(new string[] { "],[" }, StringSplitOptions.RemoveEmptyEntries);
                double[,] matrix = new double[elements.Length, elements.Length];
                for (int i = 0; i < elements.Length; i++)
                {
                    elements[i] = elements[i].Trim('[', ']');
                    double[] result = elements[i].Split(',').Select(x => Convert.ToDouble(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                    if(result.Length != elements.Length)
                    {
                        throw new SerializationSettingException(MatrixNotSquareMessage); 
                    }
                    for (int j = 0; j < result.Length; j++)
                    {
                        matrix[i, j] = result[j];
                    }
                }
                return matrix;
            }
            
            return new double[0,0];
        }

        /// <summary>
        /// Reads the format of Serialize(bool[][]), and each row keeps its own length:
        /// "[True],[False,True]" yields rows of one and two values. Without a stored value, it
        /// returns AllocateMatrix&lt;bool&gt;(0).
        /// </summary>
        public static bool[][] GetBooleanJaggedMatrix(this IDictionary<string, string> dictionary, string key)
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                var elements = val.Split(new string[] { "],[" }, StringSplitOptions.RemoveEmptyEntries);
                var output = new bool[elements.Length][];
                for (int i = 0; i < elements.Length; i++)
                {
                    elements[i] = elements[i].Trim('[', ']');
                    output[i] = elements[i].Split(',').Select(x => Convert.ToBoolean(x, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
                }
                return output;
            }

            return BRASATEC.Extensions.Core.MatrixExtensions.AllocateMatrix<bool>(0);
        }

        /// <summary>
        /// Returns a new dictionary of the entries whose keys start with key plus a dot, with that
        /// prefix removed. For key "a", "a.x" becomes "x" and "a.b.c" becomes "b.c", while "ab.x"
        /// is skipped because the dot is part of the prefix. A null or empty key copies every
        /// entry. Matching is ordinal. A null dictionary throws NullReferenceException, unlike the
        /// getters.
        /// </summary>
        public static IDictionary<string, string> GetDictionary(this IDictionary<string, string> dictionary, string key)
        {
            var filterDictionary = new Dictionary<string, string>();
            string prefix = string.IsNullOrEmpty(key) ? string.Empty : key + ".";

            foreach (var element in dictionary)
            {
                if (element.Key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    var keyWithoutPrefix = element.Key.Substring(prefix.Length);
                    filterDictionary[keyWithoutPrefix] = element.Value;
                }
            }
            return filterDictionary;
        }

        /// <summary>
        /// A missing or blank value throws SerializationSettingException, whereas the overload
        /// below returns its default.
        /// </summary>
        public static T Get<T>(this IDictionary<string, string> dictionary, string key) where T : Enum
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return EnumerationExtensions.FromString<T>(val);
            }

            throw new SerializationSettingException(CouldNotFindSettingMessage);
        }

        public static T Get<T>(this IDictionary<string, string> dictionary, string key, T defaultValue) where T : Enum
        {
            if (dictionary is not null && dictionary.TryGetValue(key, out string val) && !String.IsNullOrWhiteSpace(val))
            {
                return EnumerationExtensions.FromString<T>(val);
            }

            return defaultValue;
        }

        /// <summary>
        /// Doubles every quote, then wraps the value in quotes when ContainsAny reports a comma,
        /// newline or quote: a,b is written as "a,b" and a"b as "a""b". Other values, even ones
        /// with leading spaces, stay bare, and GetStringCollection keeps those spaces because it
        /// never trims.
        /// </summary>
        internal static string EscapeCsvValue(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            string result = value.Replace("\"", "\"\"");
            if (result.ContainsAny(',', '\n', '"'))
            {
                return "\"" + result + "\"";
            }

            return result;
        }

        #endregion
    }
}
