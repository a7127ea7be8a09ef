/*
 * Converts a SkipList to and from a JSON array with one Skip object per entry. Both directions
 * pass the given options along for each element, so whatever Skip converter is registered in those
 * options handles the individual entries.
 */
namespace LighthouseStudio.Core.Classes.JsonConverters
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using BRASATEC.ZaldeVia.Classes;

    internal class SkipListJsonConverter : JsonConverter<SkipList>
    {
        /// <inheritdoc />
        /// <remarks>
        /// Skip list converter supports both Skip[] and SkipList.
        /// </remarks>
        public override SkipList Read(
            ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (var jsonDocument = JsonDocument.ParseValue(ref reader))
            {
                var root = jsonDocument.RootElement;
                var skipList = new SkipList();
                // EnumerateArray throws InvalidOperationException if the root is not an array. An
                // empty array yields an empty SkipList.
                foreach (var element in root.EnumerateArray())
                {
                    var skip = element.Deserialize<Skip>(options);
                    skipList.Add(skip);
                }

                return skipList;
            }
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, SkipList value, JsonSerializerOptions options)
        {
            writer.WriteStartArray();
            // Write the Skip List as a JSON array.
            foreach (var skip in value)
            {
                // Entries are written in the list's enumeration order, which is the order Read
                // later adds them back. An empty list is written as [].
                JsonSerializer.Serialize(writer, skip, options);
            }

            writer.WriteEndArray();
        }
    }
}
