/*
 * Converts a single free-format variable to and from a JSON object whose "type" string selects one
 * of six variable classes: combo box, radio, hidden, check box, open-end text and numeric. Write
 * picks the case from the runtime class of the value and writes only the fields that class uses.
 * Read switches on the stored type string, rebuilds the matching class and then sets the name that
 * all of them share. Check box and text limits are strings on the objects but are stored as JSON
 * integers, while numeric bounds fall back to text when they do not parse. Any other class or type
 * string throws JsonException.
 */
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace LighthouseStudio.Core.Classes.JsonConverters
{
    // Unlike original serialization logic
    // we serialize IFreeFormatVariable here always.
    internal class FreeFormatVariableJsonConverter : JsonConverter<IFreeFormatVariable>
    {
        // original
        private const string Max = "max";
        private const string Min = "min";
        private const string NumOpts = "numopts";
        private const string VType = "type";
        private const string ErrTxt = "errtxt";
        private const string Required = "required";
        private const string Decimal = "decimal";
        private const string Name = "name";
        /// <summary>
        /// Only the keys that belong to a variable's type are written, and Read asks only for
        /// those; a hidden variable, for example, carries no "errtxt" or "required".
        /// </summary>
        private const string DataType = "dataType";

        // Non UI settings used by this converter
        private const string Version = "v";
        private const int CurrentVersion = 1;

        public override IFreeFormatVariable Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            using (var document = JsonDocument.ParseValue(ref reader))
            {
                var root = document.RootElement;

                var version = JsonSerializerSingleton.GetVersion(root, Version, CurrentVersion);

                // These helpers throw KeyNotFoundException when the key is missing and
                // InvalidOperationException when the value has the wrong JSON kind; an explicit
                // null under "errtxt" gives a null ErrorText.
                string ReadErrorText(JsonElement root)
                {
                    return root.GetProperty(ErrTxt).GetString();
                }

                bool ReadRequired(JsonElement root)
                {
                    return root.GetProperty(Required).GetBoolean();
                }

                // Maps the lower-case enum name that Write produces back to the enum. Any other
                // text, including "undefined" or a JSON null, gives LegacyDataType.Undefined
                // rather than throwing. For example, Integer is written as "integer" and read back
                // as Integer.
                LegacyDataType ReadDataType(JsonElement root)
                {
                    var dataTypeName = root.GetProperty(DataType).GetString();

                    switch (dataTypeName)
                    {
                        case "text":
                            return LegacyDataType.Text;

                        case "numeric":
                        case "double":
                            // "double" maps to Numeric. When writing,
                            // DataType.ToString().ToLower() gives "numeric", which also maps
                            // to Numeric when read back.
                            return LegacyDataType.Numeric;

                        case "integer":
                            return LegacyDataType.Integer;
                    }

                    return LegacyDataType.Undefined;
                }

                IFreeFormatVariable Version1(JsonElement root, JsonSerializerOptions options)
                {
                    var type = root.GetProperty(VType).GetString();
                    IFreeFormatVariable variable;

                    switch (type)
                    {
                        case "ComboVar":
                            variable = new FreeFormatVariableComboBox
                            {
                                DataType = ReadDataType(root),
                                ErrorText = ReadErrorText(root),
                                Required = ReadRequired(root)
                            };
                            break;

                        case "RadioVar":
                            variable = new FreeFormatVariableRadio
                            {
                                DataType = ReadDataType(root),
                                ErrorText = ReadErrorText(root),
                                Required = ReadRequired(root)
                            };
                            break;

                        case "HiddenVar":
                            variable = new FreeFormatVariableHidden
                            {
                                DataType = ReadDataType(root)
                            };

                            break;

                        case "CheckVar":
                            // CheckVar stores no force flag, so ForceChecks is derived from the
                            // minimum: min 0 reads as not forced and min 2 as forced.
                            var min = root.GetProperty(Min).GetInt32();
                            variable = new FreeFormatVariableCheckBox
                            {
                                MinChecks = $"{min}",
                                MaxChecks = $"{root.GetProperty(Max).GetInt32()}",
                                NumChecks = root.GetProperty(NumOpts).GetInt32(),
                                ForceChecks = min > 0,
                                ErrorText = ReadErrorText(root),
                            };
                            break;

                        case "OpenEndVar":
                            // Character limits are stored as JSON integers; GetInt32 throws when a
                            // value is not a number or lies outside Int32 range.
                            variable = new FreeFormatVariableText()
                            {
                                MaxChars = $"{root.GetProperty(Max).GetInt32()}",
                                MinChars = $"{root.GetProperty(Min).GetInt32()}",
                                ErrorText = ReadErrorText(root),
                                Required = ReadRequired(root),
                            };
                            break;

                        case "NumericVar":
                            // Numeric bounds are read as written: a whole or fractional
                            // number, or the text Write keeps for a bound that is no number.
                            variable = new FreeFormatVariableNumeric()
                            {
                                AllowDecimals = root.GetProperty(Decimal).GetBoolean(),
                                MaxValue = root.GetProperty(Max).ToString(),
                                MinValue = root.GetProperty(Min).ToString(),
                                ErrorText = ReadErrorText(root),
                                Required = ReadRequired(root),
                            };
                            break;

                        default:
                            throw new JsonException($"Unknown type: {type}");
                    }

                    // Name is read after the switch because every type carries it; an unknown type
                    // has already thrown by this point.
                    variable.Name = root.GetProperty(Name).GetString();
                    return variable;
                }

                // There is no version 0 for this item
                return Version1(root, options);
            }
        }

        public override void Write(Utf8JsonWriter writer, IFreeFormatVariable value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // Name and version come first for every type, and the type-specific keys follow.
            writer.WriteString(Name, value.Name);

            // always write out the latest version at the time this code was written
            // Write out version no matter what
            writer.WriteNumber(Version, CurrentVersion);

            // Version 1
            {
                // Cases match on the runtime class, and a class not listed here throws
                // JsonException, so a new variable type needs a case both here and in Version1.
                switch (value)
                {
                    case FreeFormatVariableComboBox v:
                        {
                            writer.WriteString(VType, "ComboVar");
                            writer.WriteString(ErrTxt, v.ErrorText);
                            writer.WriteBoolean(Required, v.Required);
                            // The lower-cased enum name is what ReadDataType expects; for example,
                            // Text becomes "text".
                            writer.WriteString(DataType, v.DataType.ToString().ToLower());
                            break;
                        }

                    case FreeFormatVariableRadio v:
                        {
                            writer.WriteString(VType, "RadioVar");
                            writer.WriteString(ErrTxt, v.ErrorText);
                            writer.WriteBoolean(Required, v.Required);
                            writer.WriteString(DataType, v.DataType.ToString().ToLower());
                            break;
                        }

                    case FreeFormatVariableHidden v:
                        {
                            writer.WriteString(VType, "HiddenVar");
                            writer.WriteString(DataType, v.DataType.ToString().ToLower());
                            break;
                        }

                    case FreeFormatVariableCheckBox v:
                        {
                            // MinChecks and MaxChecks must hold integer text here, because
                            // int.Parse throws FormatException otherwise and the write is aborted.
                            var min = int.Parse(v.MinChecks);

                            writer.WriteString(VType, "CheckVar");
                            writer.WriteString(ErrTxt, v.ErrorText);
                            writer.WriteNumber(Min, min);
                            writer.WriteNumber(Max, int.Parse(v.MaxChecks));
                            // "required" is derived from the minimum instead of taken from the
                            // object, matching how Read derives ForceChecks: min 1 gives true and
                            // min 0 gives false.
                            writer.WriteBoolean(Required, min > 0);
                            writer.WriteNumber(NumOpts, v.NumChecks);
                            break;
                        }

                    case FreeFormatVariableText v:
                        {
                            writer.WriteString(VType, "OpenEndVar");
                            writer.WriteString(ErrTxt, v.ErrorText);
                            writer.WriteBoolean(Required, v.Required);
                            // MinChars and MaxChars must hold integer text, because int.Parse
                            // throws otherwise; Read turns the numbers back into strings.
                            writer.WriteNumber(Min, int.Parse(v.MinChars));
                            writer.WriteNumber(Max, int.Parse(v.MaxChars));
                            break;
                        }

                    case FreeFormatVariableNumeric v:
                        {
                            writer.WriteString(VType, "NumericVar");
                            writer.WriteString(ErrTxt, v.ErrorText);
                            writer.WriteBoolean(Required, v.Required);
                            writer.WriteBoolean(Decimal, v.AllowDecimals);
                            // A bound may be fractional; one that is no number, such as an empty
                            // one, is kept as text.
                            if (decimal.TryParse(v.MinValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var min))
                                writer.WriteNumber(Min, min);
                            else
                                writer.WriteString(Min, v.MinValue);
                            // Parsing uses the invariant culture, so "2.5" is written as the
                            // number 2.5 whatever the user's locale, and Read's ToString returns
                            // its raw text "2.5". A value such as "1,5" does not parse and is kept
                            // as the string "1,5".
                            if (decimal.TryParse(v.MaxValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var max))
                                writer.WriteNumber(Max, max);
                            else
                                writer.WriteString(Max, v.MaxValue);
                            break;
                        }

                    default:
                        throw new JsonException($"Unknown type: {value.GetType().Name}");
                }
            }

            writer.WriteEndObject();
        }
    }
}
