/*
 * Writes translation units to an XLIFF 1.2 document and reads them back, by overriding
 * LanguageFile's save, fetch, validate and read steps. FetchDocument loads the file as UTF-8 XML,
 * and ValidateDocument checks it against schemas embedded in the assembly. ReadTranslationUnits
 * fills a dictionary keyed by trans-unit id and then by language, where each entry is a source and
 * target pair. Each step reports failure through its bool result, and failures in saving, the
 * second validation pass and reading are also traced and shown in a dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Application.Core;

namespace BRASATEC.ZaldeVia.Classes
{
    public class XliffLanguageFile : LanguageFile<XDocument>
    {
        public XliffLanguageFile()
        {
        }

        public override bool Save(string fileName)
        {
            try
            {
                // The existing file is deleted first because FileInfo.OpenWrite does not truncate,
                // so a shorter new document would leave old bytes at the end.
                var fi = new FileInfo(fileName);
                if (fi.Exists)
                {
                    fi.Delete();
                }

                using (var writer = fi.OpenWrite())
                using (var xmlTextWriter = new XmlTextWriter(writer, Encoding.UTF8))
                {
                    XNamespace ns = "http://www.w3.org/2001/XMLSchema-instance";
                    XNamespace xliffNs = "urn:oasis:names:tc:xliff:document:1.2";
                    // The root declares the XLIFF namespace, the xsi prefix, and a schemaLocation
                    // naming the transitional core schema that ValidateDocument also loads. A
                    // single file element has original set to StudyName plus '.brasatec' and
                    // carries SourceLanguage and TargetLanguage. Each translationUnits entry
                    // becomes a trans-unit with its key as id, approved set to no, and the trimmed
                    // Value[0] and Value[1] as source and target.
                    var xDocument = new XElement(xliffNs + "xliff",
                        new XAttribute("version", "1.2"),
                        new XAttribute("xmlns", "urn:oasis:names:tc:xliff:document:1.2"),
                        new XAttribute(XNamespace.Xmlns + "xsi", ns),
                        new XAttribute(ns + "schemaLocation", "urn:oasis:names:tc:xliff:document:1.2 xliff-core-1.2-transitional.xsd"),

                        new XElement(xliffNs + "file",
                            new XAttribute("datatype", "html"),
                            new XAttribute("original", StudyName + ".brasatec"),
                            new XAttribute("source-language", SourceLanguage),
                            new XAttribute("target-language", TargetLanguage),
                            new XElement(xliffNs + "body", translationUnits
                                .Select(item => new XElement(xliffNs + "trans-unit", new XAttribute("id", item.Key),
                                    new XAttribute("approved", "no"),
                                    new XElement(xliffNs + "source", item.Value[0].Trim()),
                                    new XElement(xliffNs + "target", item.Value[1].Trim())))
                            ))
                    );

                    // Writes the XML declaration before the root element; the using blocks flush
                    // and close the file.
                    xmlTextWriter.WriteStartDocument();
                    xDocument.WriteTo(xmlTextWriter);
                }
            }
            catch (Exception ex)
            {
                // Any failure is traced, shown to the user and returned as false, so callers never
                // get an exception from here.
                Trace.WriteLine($"{DateTime.Now} - Save {nameof(XliffLanguageFile)} failure. {ex.Message}");
                LighthouseApplicationSingleton.Instance.DialogService.Present($"{ex.Source}. {ex.Message}", @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Does not throw: a missing file or any load error returns false with a null document and
        /// the message in errorMessage.
        /// </summary>
        protected override bool FetchDocument(string fileName, out XDocument document, out string errorMessage)
        {
            if (!File.Exists(fileName))
            {
                document = null;
                errorMessage = $"{fileName} does not exist.";
                return false;
            }

            try
            {
                using (var stream = new StreamReader(fileName, Encoding.UTF8))
                {
                    document = XDocument.Load(stream);
                    errorMessage = null;
                    return true;
                }
            }
            catch (Exception ex)
            {
                document = null;
                errorMessage = ex.Message;
                return false;
            }
        }

        protected override bool ValidateDocument(string filename, XDocument document, out string errorMessage)
        {
            var builder = new StringBuilder();
            var thisAssembly = Assembly.GetExecutingAssembly();
            var xliffSchemaRead = false;
            var schemas = new XmlSchemaSet();

            // The schema whose resource name ends in xml.xsd is added and checked first. An
            // exception in this pass ends validation with false.
            var Xmlreaderschema = thisAssembly.GetManifestResourceNames().First(s => s.EndsWith(@"xml.xsd"));
            schemas.Add(XmlSchema.Read(thisAssembly.GetManifestResourceStream(Xmlreaderschema), (x, args) => builder.Append(args.Message)));

            try
            {
                // Problems reported through the callback are only added to builder. Only an
                // exception counts as failure, and it is recorded with its source and message.
                document.Validate(schemas, (x, args) => builder.Append(args.Message));
                xliffSchemaRead = true;
            }
            catch (Exception e)
            {
                builder.AppendFormat("{0}\n\n{1}", e.Source, e.Message);
            }

            if (xliffSchemaRead == false)
            {
                errorMessage = builder.ToString();
                return false;
            }

            try
            {
                // The XLIFF schema is added to the same set, so this pass validates against both
                // schemas. If it throws, the user is asked whether to import anyway: No returns
                // false with the collected messages, and Yes goes on to success.
                Xmlreaderschema = thisAssembly.GetManifestResourceNames().First(s => s.EndsWith(@"xliff-core-1.2-transitional.xsd"));
                schemas.Add(XmlSchema.Read(thisAssembly.GetManifestResourceStream(Xmlreaderschema), (x, args) => builder.Append(args.Message)));
                document.Validate(schemas, (x, args) => builder.Append(args.Message));
            }
            catch (Exception e)
            {
                Trace.WriteLine($"{DateTime.Now} - Validate {nameof(XliffLanguageFile)} failure. {e.Message}");

                if (LighthouseApplicationSingleton.Instance.DialogService.Present(@"'" + filename + "' does not appear to be a valid xliff file. Do you want to attempt to import the translation anyway?", @"Lighthouse Studio", UserInteractionOption.YesNo) == UserInteractionResult.No)
                {
                    builder.AppendFormat("{0}\n\n{1}", e.Source, e.Message);
                    errorMessage = builder.ToString();
                    return false;
                }
            }

            // On success, any collected messages are still passed back; the string may be empty.
            errorMessage = builder.ToString();
            return true;
        }

        /// <summary>
        /// Finds file, body and trans-unit by local name, and source and target in the trans-unit's
        /// default namespace. The source-language and id attributes are required, but a missing
        /// target-language leaves TargetLanguage unchanged. Any exception is traced, shown and
        /// returned as false, and entries already added stay in translationUnitLanguages.
        /// </summary>
        protected override bool ReadTranslationUnits(XDocument document, IDictionary<string, IDictionary<string, string[]>> translationUnitLanguages)
        {
            try
            {
                var fileElement = document.Root.Elements().FirstOrDefault(e => e.Name.LocalName == @"file");
                var fileElementSourceLanguageAttribute = fileElement.Attribute(@"source-language");
                SourceLanguage = fileElementSourceLanguageAttribute.Value;

                var fileElementTargetLanguageAttribute = fileElement.Attribute(@"target-language");
                if (fileElementTargetLanguageAttribute != null)
                {
                    TargetLanguage = fileElementTargetLanguageAttribute.Value;
                }

                var bodyElement = fileElement.Elements().FirstOrDefault(e => e.Name.LocalName == @"body");
                foreach (var transUnitElement in bodyElement.Elements().Where(e => e.Name.LocalName == @"trans-unit"))
                {
                    var sourceElement = transUnitElement.Element(transUnitElement.GetDefaultNamespace() + "source");
                    var transUnitIDAttribute = transUnitElement.Attribute(@"id");

                    if (transUnitIDAttribute == null)
                    {
                        throw new Exception(@"Missing required 'id' attribute in 'trans-unit' element.");
                    }

                    // A trans-unit with no target keeps this empty placeholder, so it is still
                    // stored, with an empty target text.
                    var mostRecentTargetElement = new XElement("target", "");
                    // Descendants also finds target elements nested deeper inside the trans-unit,
                    // not only direct children.
                    var targetElements = transUnitElement.Descendants(transUnitElement.GetDefaultNamespace() + "target").ToArray();

                    if (targetElements.Length > 1)
                    {
                        // With several targets, the last one whose state counts as finished is
                        // used, or else the last target. For example, if the first target has
                        // state final and the second has state needs-translation, the first is
                        // chosen.
                        mostRecentTargetElement = targetElements.LastOrDefault(e => e.Attribute("state") != null && StateValues.Finished(e.Attribute("state").Value)) ?? targetElements.Last();
                    }
                    else if (targetElements.Length > 0)
                    {
                        mostRecentTargetElement = targetElements[0];
                    }

                    var targetValue = new StringBuilder();
                    // If the target holds mrk elements, the ToPCNewLine results of those mrk
                    // children are joined in document order; otherwise the whole target element is
                    // used.
                    if (mostRecentTargetElement.Elements(mostRecentTargetElement.GetDefaultNamespace() + "mrk").Any())
                    {
                        foreach (var mrk in mostRecentTargetElement.Elements(mostRecentTargetElement.GetDefaultNamespace() + "mrk"))
                        {
                            targetValue.Append(mrk.ToPCNewLine());
                        }
                    }
                    else
                    {
                        targetValue.Append(mostRecentTargetElement.ToPCNewLine());
                    }

                    string language;
                    var xmlLangAttribute = mostRecentTargetElement.Attribute(XNamespace.Xml + "lang");
                    // If the chosen target has an xml:lang that differs from TargetLanguage, the
                    // unit is stored under that language; otherwise it is stored under
                    // TargetLanguage.
                    if (xmlLangAttribute != null && xmlLangAttribute.Value != TargetLanguage)
                    {
                        language = xmlLangAttribute.Value;
                    }
                    else
                    {
                        language = TargetLanguage;
                    }

                    if (!translationUnitLanguages.ContainsKey(transUnitIDAttribute.Value))
                    {
                        translationUnitLanguages[transUnitIDAttribute.Value] = new Dictionary<string, string[]>();
                    }

                    // Entries are grouped by id and then by language. A later trans-unit with the
                    // same id and language replaces the earlier source and target pair.
                    translationUnitLanguages[transUnitIDAttribute.Value][language] = new[] { sourceElement.ToPCNewLine(), targetValue.ToString() };
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"{DateTime.Now} - Read {nameof(XliffLanguageFile)} failure. {ex.Message}");
                LighthouseApplicationSingleton.Instance.DialogService.Present(ex.Message, @"Lighthouse Studio", UserInteractionOption.OK, UserInteractionIcon.Error);

                return false;
            }

            return true;
        }

        /// <summary>
        /// The state values that mark a target as finished when a trans-unit has several targets.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private class StateValues
        {
            public const string Final = "final";
            public const string SignedOff = "signed-off";
            public const string Translated = "translated";
            public const string UserDefinedPrefix = "x-";

            public static bool Finished(String text)
            {
                if (text == Final || text == SignedOff || text == Translated)
                {
                    return true;
                }

                // Any user-defined state with the x- prefix also counts as finished, for example
                // 'x-reviewed'.
                if (text.StartsWith(UserDefinedPrefix))
                {
                    return true;
                }

                return false;
            }
        }
    }
}
