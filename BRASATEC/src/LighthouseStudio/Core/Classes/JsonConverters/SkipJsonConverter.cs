/*
 * Converts a Skip to and from a flat JSON object that holds a version number "v" and eight named
 * properties. Write emits the version first, then the fields, storing the two enums as integers.
 * Read parses the whole value into a JsonDocument, passes the root to the shared version check,
 * and then builds the Skip with the version 1 layout. The property names in the constants below
 * are shared by Read and Write, so renaming one changes the stored format in both directions.
 */
namespace LighthouseStudio.Core.Classes.JsonConverters
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using BRASATEC.ZaldeVia.Classes;
    using BRASATEC.ZaldeVia.Modules;

    [ExcludeFromCodeCoverage]
    internal class SkipJsonConverter : JsonConverter<Skip>
    {
        private const string AlwaysSkip = "alwaysSkip";

        private const string SkipToType = "skipToType";

        private const string SkipType = "skipType";

        private const string Comment = "comment";

        private const string Logic = "logic";

        private const string SkipFrom = "skipFrom";

        private const string SkipTo = "skipTo";

        private const string PreviousSkipTo = "previousSkipTo";

        private const string Version = "v";

        /// <summary>
        /// Written into every object and handed to the version check on read.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <inheritdoc />
        public override Skip Read(
            ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
#pragma warning disable SA1513 // Closing curly bracket should be followed by a blank line
            // ParseValue consumes the complete JSON value and moves the reader past it, which the
            // converter contract requires. The using block disposes the parsed document.
            using (var jsonDocument = JsonDocument.ParseValue(ref reader))
            {
                var root = jsonDocument.RootElement;
                JsonSerializerSingleton.GetVersion(root, Version, CurrentVersion);
                // Only the version 1 layout exists, so every object that reaches this point is
                // read with it.
                return Version1(root, options);
            }

            // GetProperty throws KeyNotFoundException if any of the eight names is missing. The
            // integer casts accept any number, even one with no matching enum member. GetString
            // returns null for a JSON null.
            Skip Version1(JsonElement root, JsonSerializerOptions options) =>
                new Skip
                {
                    AlwaysSkip = root.GetProperty(AlwaysSkip).GetBoolean(),
                    SkipToType = (SkipToType)root.GetProperty(SkipToType).GetInt32(),
                    SkipType = (SkipType)root.GetProperty(SkipType).GetInt32(),
                    Comment = root.GetProperty(Comment).GetString(),
                    Logic = root.GetProperty(Logic).GetString(),
                    SkipFrom = root.GetProperty(SkipFrom).GetString(),
                    SkipTo = root.GetProperty(SkipTo).GetString(),
                    PreviousSkipTo = root.GetProperty(PreviousSkipTo).GetString()
                };
#pragma warning restore SA1513 // Closing curly bracket should be followed by a blank line
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, Skip value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteNumber(Version, CurrentVersion);

            writer.WriteBoolean(AlwaysSkip, value.AlwaysSkip);
            // Enums are written as their integer values, matching the casts in Version1.
            writer.WriteNumber(SkipToType, (int)value.SkipToType);
            writer.WriteNumber(SkipType, (int)value.SkipType);
            writer.WriteString(Comment, value.Comment);
            writer.WriteString(Logic, value.Logic);
            writer.WriteString(SkipFrom, value.SkipFrom);
            writer.WriteString(SkipTo, value.SkipTo);
            writer.WriteString(PreviousSkipTo, value.PreviousSkipTo);

            // Write closing brace
            writer.WriteEndObject();
        }
    }
}
