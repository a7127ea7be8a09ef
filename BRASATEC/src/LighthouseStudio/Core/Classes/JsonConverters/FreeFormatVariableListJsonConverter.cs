/*
 * Converts a FreeFormatVariableList to and from a JSON array and hands every element to the
 * IFreeFormatVariable converter in the same options, so each element's type string decides which
 * variable class is built.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;

namespace LighthouseStudio.Core.Classes.JsonConverters
{
    internal class FreeFormatVariableListJsonConverter : JsonConverter<FreeFormatVariableList>
    {
        public override FreeFormatVariableList Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (var document = JsonDocument.ParseValue(ref reader))
            {
                var root = document.RootElement;
                var variables = new FreeFormatVariableList();

                // EnumerateArray throws InvalidOperationException if the value is not an array;
                // variables are added in document order.
                foreach (var child in root.EnumerateArray())
                {
                    var variable = JsonSerializer.Deserialize<IFreeFormatVariable>(child, options);
                    variables.Add(variable);
                }

                return variables;
            }
        }

        public override void Write(Utf8JsonWriter writer, FreeFormatVariableList value, JsonSerializerOptions options)
        {
            writer.WriteStartArray();

            foreach (IFreeFormatVariable vbl in value)
            {
                // Passing typeof(IFreeFormatVariable) instead of the element's runtime class makes
                // the serializer pick the interface converter.
                JsonSerializer.Serialize(writer, vbl, typeof(IFreeFormatVariable), options);
            }

            writer.WriteEndArray();
        }
    }
}
