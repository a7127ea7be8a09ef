/*
 * Converts a JSON object with major, minor, build and revision fields into a System.Version.
 * Fields that are missing stay 0, and unknown fields are skipped. A -1 sentinel picks the two- or
 * three-part Version constructor. Any token other than an object start, including null, raises a
 * JsonSerializationException. Writing is not implemented and throws.
 */
using System;
using Newtonsoft.Json;

namespace BRASATEC.Web.Shared.Response.Abstractions
{
    public class VersionConverter : JsonConverter<Version>
    {
        public override bool CanRead => true;

        public override bool CanWrite => true;

        public override Version ReadJson(JsonReader reader, Type objectType, Version existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                int major = 0;
                int minor = 0;
                int build = 0;
                int revision = 0;

                // Reads until the closing brace, so the reader is left on the object's own
                // EndObject.
                while (reader.Read() && reader.TokenType != JsonToken.EndObject)
                {
                    if (reader.TokenType == JsonToken.PropertyName)
                    {
                        string propertyName = reader.Value.ToString();

                        // Moves from the property name onto its value token before that value is
                        // converted.
                        reader.Read();

                        // Matching is case-sensitive, so "Major" would be ignored and major would
                        // stay 0.
                        switch (propertyName)
                        {
                            case "major":
                                major = Convert.ToInt32(reader.Value);
                                break;
                            case "minor":
                                minor = Convert.ToInt32(reader.Value);
                                break;
                            case "build":
                                build = Convert.ToInt32(reader.Value);
                                break;
                            case "revision":
                                revision = Convert.ToInt32(reader.Value);
                                break;
                        }
                    }
                }

                // A build of -1 yields a two-part version, e.g. 1.2.
                if (build == -1)
                {
                    return new Version(major, minor);
                }

                // With build 3 and revision -1 the result is 1.2.3; build is checked first, so
                // build -1 wins even when revision is set.
                if (revision == -1)
                {
                    return new Version(major, minor, build);
                }

                return new Version(major, minor, build, revision);
            }

            // Reached for any token that does not open an object.
            throw new JsonSerializationException("Unexpected token when deserializing Version");
        }

        public override void WriteJson(JsonWriter writer, Version value, JsonSerializer serializer)
        {
            throw new Exception("This should not be called within the desktop version checker client");
        }
    }
}
