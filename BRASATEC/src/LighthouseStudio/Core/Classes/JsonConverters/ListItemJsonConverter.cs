/*
 * Converts a list item to and from a JSON object with short keys and a version number. Write
 * always emits the display text and the version. It adds the admin label, the exclusive flag and
 * an "other" sub-object only when they are set. The sub-object holds the respondent-specify
 * character limits, width, multiline height and error text. Read parses one value into a document,
 * checks its version through JsonSerializerSingleton, then hands the root to ListItemVersion1.
 * That method fills a new ListItem key by key, leaving unlisted fields at whatever the constructor
 * gives them.
 */
namespace LighthouseStudio.Core.Classes.JsonConverters
{
    using System;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using BRASATEC.ZaldeVia.Classes;

    /// <summary>
    /// Writes a compact object: optional fields appear only when set, so reading must supply
    /// defaults for anything missing.
    /// </summary>
    internal class ListItemJsonConverter : JsonConverter<ListItem>
    {
        /// <summary>
        /// These key names are shared by Write and ListItemVersion1, so renaming one changes how
        /// stored JSON is read as well as written.
        /// </summary>
        private const string Text = "text";

        private const string AdminLabel = "admin_label";

        private const string NoneAbove = "none_above";

        private const string Other = "other";

        private const string Max = "max";

        private const string Min = "min";

        private const string Height = "height";

        private const string Width = "width";

        private const string Multiline = "multiline";

        private const string ErrTxt = "errtxt";

        private const string Version = "v";

        /// <summary>
        /// Written into every object and passed to GetVersion on read.
        /// </summary>
        private const int CurrentVersion = 1;

        /// <inheritdoc />
        public override ListItem Read(
            ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
#pragma warning disable SA1513 // Closing curly bracket should be followed by a blank line
            // ParseValue reads exactly one JSON value and leaves the reader just past it, as a
            // converter's Read must.
            using (var jsonDocument = JsonDocument.ParseValue(ref reader))
            {
                var root = jsonDocument.RootElement;
                // The version is checked before parsing; only version 1 is read.
                JsonSerializerSingleton.GetVersion(root, Version, CurrentVersion);
                // The result of GetVersion is not used, so any object that passes the check is
                // parsed with the version 1 layout.
                return ListItemVersion1(root, options);
            }
#pragma warning restore SA1513 // Closing curly bracket should be followed by a blank line
        }

        /// <inheritdoc />
        public override void Write(Utf8JsonWriter writer, ListItem item, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            writer.WriteString(Text, item.DisplayText);
            writer.WriteNumber(Version, CurrentVersion);

            if (item.FriendlyLabel != null)
            {
                writer.WriteString(AdminLabel, item.FriendlyLabel);
            }

            // Written only when true. On read, IsExclusive is set only when the key is present.
            if (item.IsExclusive)
            {
                writer.WriteBoolean(NoneAbove, item.IsExclusive);
            }

            // IsRespondentSpecify has no key of its own; on read, the presence of an "other"
            // object is what sets it.
            if (item.IsRespondentSpecify)
            {
                writer.WritePropertyName(Other);

                writer.WriteStartObject();
                // A minimum is written only when required; reading it back sets the required flag.
                if (item.IsRespondentSpecifyRequired)
                {
                    writer.WriteNumber(Min, item.RespondentSpecifyMinChars);
                }
                // Max is always written inside "other", while the other keys depend on flags or
                // values.
                writer.WriteNumber(Max, item.RespondentSpecifyMaxChars);
                // Only an exactly empty width is left out; a null width is written as a JSON null.
                if (item.RespondentSpecifyWidth != string.Empty)
                {
                    writer.WriteString(Width, item.RespondentSpecifyWidth);
                }

                // Height is written only together with multiline, but on read each key is applied
                // independently.
                if (item.IsRespondentSpecifyMultiLine)
                {
                    writer.WriteBoolean(Multiline, true);
                    writer.WriteString(Height, item.RespondentSpecifyHeight);
                }

                // ErrorMessage must not be null here, or Trim throws.
                if (item.ErrorMessage.Trim() != string.Empty)
                {
                    writer.WriteString(ErrTxt, item.ErrorMessage);
                }

                writer.WriteEndObject();
            }

            // Write closing brace
            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the version 1 layout from an element that is already parsed. Keys are matched
        /// exactly and case-sensitively against the constants.
        /// </summary>
        internal static ListItem ListItemVersion1(JsonElement root, JsonSerializerOptions options)
        {
            var listItem = new ListItem();
            // A non-object root yields null, not an empty item.
            if (root.ValueKind != JsonValueKind.Object)
            {
                return null;
            }

            // Unknown top-level properties, including the version, are ignored, while unknown keys
            // inside "other" throw.
            foreach (var property in root.EnumerateObject())
            {
                var element = root.GetProperty(property.Name);

                switch (property.Name)
                {
                    case AdminLabel:
                        listItem.FriendlyLabel = element.GetString();
                        break;

                    case Text:
                        listItem.DisplayText = element.GetString();
                        break;

                    case Other:
                        var otherElement = element;
                        // A non-object "other" is skipped and the item stays a plain item.
                        if (otherElement.ValueKind != JsonValueKind.Object)
                        {
                            continue;
                        }

                        // Set as soon as an "other" object is seen, even an empty {}.
                        listItem.IsRespondentSpecify = true;
                        foreach (var otherProperty in otherElement.EnumerateObject())
                        {
                            var propertyValue = otherElement.GetProperty(otherProperty.Name);
                            switch (otherProperty.Name)
                            {
                                // The mere presence of min marks the answer as required, mirroring
                                // Write. For example, {"min":2,"max":50} gives a required answer
                                // of 2 to 50 characters.
                                case Min:
                                    listItem.RespondentSpecifyMinChars = propertyValue.GetInt32();
                                    listItem.IsRespondentSpecifyRequired = true;
                                    break;

                                case Max:
                                    listItem.RespondentSpecifyMaxChars = propertyValue.GetInt32();
                                    break;

                                case Width:
                                    listItem.RespondentSpecifyWidth = propertyValue.GetString();
                                    break;

                                case Height:
                                    listItem.RespondentSpecifyHeight = propertyValue.GetString();
                                    break;

                                case Multiline:
                                    listItem.IsRespondentSpecifyMultiLine = propertyValue.GetBoolean();
                                    break;

                                case ErrTxt:
                                    listItem.ErrorMessage = propertyValue.GetString();
                                    break;
                                default:
                                    // Only the six known keys are accepted inside "other", so a
                                    // key added to Write must also be handled here or reading
                                    // fails.
                                    throw new JsonException($"Unexpected property: {otherProperty.Name}");
                            }
                        }

                        break;

                    case NoneAbove:
                        listItem.IsExclusive = element.GetBoolean();
                        break;
                }
            }

            return listItem;
        }
    }
}
