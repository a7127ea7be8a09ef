/*
 * Holds the single JsonSerializerOptions instance that carries every custom converter, built on
 * first access, plus the version lookup that the converters share.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace LighthouseStudio.Core.Classes.JsonConverters
{
    internal static class JsonSerializerSingleton
    {
        /// <summary>
        /// A Lazy&lt;T&gt; built from a factory is thread-safe by default, so concurrent first
        /// callers all get the same options instance.
        /// </summary>
        private static readonly Lazy<JsonSerializerOptions> _options = new Lazy<JsonSerializerOptions>(() =>
        {
            return new JsonSerializerOptions
            {
                Converters =
                {
                    new CustomQuestionJsonConverter(),
                    new SkipJsonConverter(),
                    new FreeFormatVariableListJsonConverter(),
                    new SkipListJsonConverter(),
                    new FreeFormatVariableJsonConverter(),
                    new ListItemJsonConverter(),
                }
            };
        });

        public static JsonSerializerOptions Options
        {
            get
            {
                return _options.Value;
            }
        }

        /// <summary>
        /// Returns defaultVersion only when the property is absent. A present value that is not a
        /// number throws InvalidOperationException, and one outside Int32 range throws
        /// FormatException.
        /// </summary>
        public static int GetVersion(JsonElement obj, string name, int defaultVersion)
        {
            if (obj.TryGetProperty(name, out var elem))
            {
                return elem.GetInt32();
            }
            else
            {
                return defaultVersion;
            }
        }
    }
}
