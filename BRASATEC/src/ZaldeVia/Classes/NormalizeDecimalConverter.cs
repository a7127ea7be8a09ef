using System;
using System.Globalization;
using Newtonsoft.Json;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Reads a numeric setting stored as text (a width such as "62,5" or "62.5%") with a decimal
	/// point, whatever separator the saving culture used. A value that begins with the prefix given
	/// to the constructor (a CalvaVel script, PrefixString) is read as it is. Values are written unchanged.
	/// </summary>
	public class NormalizeDecimalConverter : JsonConverter
	{
		/// <summary>
		/// The opening of a CalvaVel script.
		/// </summary>
		public const string PrefixString = "[%";

		private readonly string _prefix;

		public NormalizeDecimalConverter(string prefix)
		{
			_prefix = prefix;
		}

		public override bool CanConvert(Type objectType) => objectType == typeof(string);

		public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
		{
			if (reader.TokenType == JsonToken.Null)
			{
				return null;
			}

			var valueText = Convert.ToString(reader.Value, CultureInfo.InvariantCulture);
			if (string.IsNullOrEmpty(_prefix) == false && valueText.TrimStart().StartsWith(_prefix, StringComparison.Ordinal))
			{
				return valueText;
			}

			// Only a single comma between digits is a decimal separator; anything else is left alone.
			var comma = valueText.IndexOf(',');
			if (comma > 0 && comma < valueText.Length - 1 && valueText.IndexOf(',', comma + 1) < 0 && valueText.IndexOf('.') < 0
				&& char.IsDigit(valueText[comma - 1]) && char.IsDigit(valueText[comma + 1]))
			{
				valueText = valueText.Substring(0, comma) + "." + valueText.Substring(comma + 1);
			}

			return valueText;
		}

		public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
		{
			writer.WriteValue((string)value);
		}
	}
}
