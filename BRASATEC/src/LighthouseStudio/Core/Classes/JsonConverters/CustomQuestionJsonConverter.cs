/*
 * Converts a CustomQuestion to and from one flat JSON object holding a version number under "v",
 * the question's scalar fields, its survey and UI settings kept as raw JSON, and a nested skip
 * list and variable list. The nested lists go back through JsonSerializer with the same options,
 * so the converters registered next to this one handle them. Read parses the whole value into a
 * JsonDocument and then fetches each property by name. Property order in the input does not
 * matter, but every property must be present. After the variable list is read, each variable is
 * pointed back at the new question.
 */
using System;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using LighthouseStudio.Core.Classes.Questionnaire.CustomQuestion;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace LighthouseStudio.Core.Classes.JsonConverters
{
    internal class CustomQuestionJsonConverter : JsonConverter<CustomQuestion>
    {
        // AD-hoc ref copied from from original implementation
        private const string CallJavaScript = "callJavaScrcipt";
        /// <summary>
        /// Read and Write share these key strings, so changing one stops documents written under
        /// the old key from loading, because GetProperty throws KeyNotFoundException for a missing
        /// property.
        /// </summary>
        private const string JavaScriptCallOrder = "javaScriptCallOrder";
        private const string UIJSCode = "uiJSCode";
        private const string ImportsJsonPath = "importsJsonPath";
        private const string SkipList = "skipList";
        private const string Name = "name";
        private const string UserHTML = "userHTML";
        private const string SurveySettings = "surveySettings";
        private const string UISettings = "uiSettings";
        private const string VariableList = "variableList";

        // Non UI settings used by this converter
        private const string Version = "v";
        /// <summary>
        /// Written by every Write; Read also passes it as the fallback when "v" is absent, so a
        /// document without a version is read as version 1.
        /// </summary>
        private const int CurrentVersion = 1;

        public override CustomQuestion Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            // ParseValue consumes the whole JSON value at the reader's position and leaves the
            // reader past it, as a converter must; the document is disposed when Read returns.
            using (var document = JsonDocument.ParseValue(ref reader))
            {
                var root = document.RootElement;

                var version = JsonSerializerSingleton.GetVersion(root, Version, CurrentVersion);

                CustomQuestion Version1(JsonElement root, JsonSerializerOptions options)
                {
                    var question = new CustomQuestion();

                    question.CallJavaScript = root.GetProperty(CallJavaScript).GetBoolean();
                    // The call order is stored as the enum's integer value, so renumbering
                    // JavaScriptVerificationCallOrder changes what stored documents mean.
                    question.JavaScriptCallOrder = (JavaScriptVerificationCallOrder)(root.GetProperty(JavaScriptCallOrder).GetInt32());
                    // Passing the same options here is what makes the converters registered
                    // alongside this one, such as the skip list converter, handle the nested
                    // value.
                    question.SkipList = JsonSerializer.Deserialize<SkipList>(root.GetProperty(SkipList), options);
                    question.UserHTML = root.GetProperty(UserHTML).GetString();

                    // Clone copies the element out of the document, which is disposed at the end
                    // of the using block; an uncloned element would throw ObjectDisposedException
                    // when read later.
                    question.SurveySettings = root.GetProperty(SurveySettings).Clone();
                    question.UISettings = root.GetProperty(UISettings).Clone();
                    question.JSCode = root.GetProperty(UIJSCode).GetString();

                    question.VariableList = JsonSerializer.Deserialize<FreeFormatVariableList>(root.GetProperty(VariableList), options);

                    question.Name = root.GetProperty(Name).GetString();
                    question.ImportsJsonPath = root.GetProperty(ImportsJsonPath).GetString();

                    // Old question didn't take socket reference and assumed them to be owner of the variableList
                    foreach (var vbl in question.VariableList)
                    {
                        vbl.FreeFormatQuestion = question;
                    }

                    return question;
                }

                // There is no version 0 for this item
                return Version1(root, options);
            }
        }

        public override void Write(Utf8JsonWriter writer, CustomQuestion value, JsonSerializerOptions options)
        {
            writer.WriteStartObject();

            // always write out the latest version at the time this code was written
            // Write out version no matter what
            writer.WriteNumber(Version, CurrentVersion);

            // Version 1
            {
                // Properties are written in a fixed order, but Read looks each one up by name, so
                // the order carries no meaning.
                writer.WriteBoolean(CallJavaScript, value.CallJavaScript);
                writer.WriteNumber(JavaScriptCallOrder, (int)(value.JavaScriptCallOrder));
                writer.WritePropertyName(SkipList);
                JsonSerializer.Serialize(writer, value.SkipList, typeof(SkipList), options);

                writer.WriteString(UserHTML, value.UserHTML);

                writer.WritePropertyName(SurveySettings);
                // Serializing as JsonElement writes the held settings JSON back unchanged.
                JsonSerializer.Serialize(writer, value.SurveySettings, typeof(JsonElement), options);

                writer.WritePropertyName(UISettings);
                JsonSerializer.Serialize(writer, value.UISettings, typeof(JsonElement), options);

                writer.WriteString(UIJSCode, value.JSCode);

                writer.WritePropertyName(VariableList);
                JsonSerializer.Serialize(writer, value.VariableList, typeof(FreeFormatVariableList), options);

                writer.WriteString(Name, value.Name);
                writer.WriteString(ImportsJsonPath, value.ImportsJsonPath);
            }

            writer.WriteEndObject();
        }
    }
}
