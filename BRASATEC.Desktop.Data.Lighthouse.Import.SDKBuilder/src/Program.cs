/*
 * Generates documentation for an import SDK by reflecting over two assemblies and writing, for
 * each selected type, a JSON schema, a Markdown page with a sample JSON object, and a copy of the
 * type's C# source file. Main loads both assemblies, then calls ProcessAssembly once per assembly
 * with its own output folder and namespace prefix. ProcessAssembly drives everything per type: it
 * builds an NJsonSchema schema, enriches it from XML doc comments and [Required] attributes,
 * serializes a sample instance, and renders Markdown from the enriched schema. The schema must be
 * enriched before the Markdown is built, because the Markdown reads the schema's description and
 * required set.
 */
using NJsonSchema;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace BRASATEC.Desktop.Data.Lighthouse.Import.SDKBuilder;

public static class Program
{
    public static int Main(string[] args)
    {
        try
        {
            // The first argument, if present and not blank, is the output root; otherwise
            // "ImportSDK" under the executable's directory is used, so running with no arguments
            // writes next to the build output.
            string baseOutputDir = args.Length > 0 && !string.IsNullOrWhiteSpace(args[0])
                ? args[0]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportSDK");

            // Load the Plugin and Abstractions assemblies
            Assembly? pluginAssembly = LoadAssembly("Desktop.Data.Lighthouse.Import.Plugin");
            Assembly? abstractionsAssembly = LoadAssembly("Desktop.Data.Lighthouse.Import.Abstractions");

            // The run aborts only when both loads fail; if just one assembly is found, its docs
            // are still generated and the other is skipped.
            if (pluginAssembly == null && abstractionsAssembly == null)
            {
                Console.Error.WriteLine("Error: Could not load Plugin or Abstractions assemblies.");
                Console.Error.WriteLine("Ensure project references are set up correctly in the .csproj file.");
                return 1;
            }

            // Process Plugin assembly into the base output folder
            if (pluginAssembly != null)
            {
                string pluginOutputDir = baseOutputDir;
                // Plugin types are written straight into the output root and are selected by a
                // namespace prefix, so types in sub-namespaces of the Plugin namespace are also
                // included.
                ProcessAssembly(pluginAssembly, pluginOutputDir, "BRASATEC.Desktop.Data.Lighthouse.Import.Plugin");
            }

            // Process Abstractions assembly into the "Schema_v1" folder
            if (abstractionsAssembly != null)
            {
                // Abstractions types go into a Schema_v1 subfolder, and only types whose namespace
                // starts with the Schema_v1 prefix are picked up.
                string schemaOutputDir = Path.Combine(baseOutputDir, "Schema_v1");
                ProcessAssembly(abstractionsAssembly, schemaOutputDir, "BRASATEC.Desktop.Data.Lighthouse.Import.Abstractions.Schema_v1");
            }

            Console.WriteLine($"JSON docs generated in: {Path.GetFullPath(baseOutputDir)}");
            return 0;
        }
        catch (Exception ex)
        {
            // Any unhandled exception ends the run with exit code 1, for example a type-load
            // failure from GetTypes. Files already written for earlier types stay on disk.
            Console.Error.WriteLine(ex.ToString());
            return 1;
        }
    }

    /// <summary>
    /// Probes three file locations relative to the executable's directory: the directory itself,
    /// then a sibling folder named after the assembly, then the same folder one level higher. It
    /// loads the first DLL that exists with LoadFrom, and otherwise falls back to Assembly.Load by
    /// name.
    /// </summary>
    private static Assembly? LoadAssembly(string assemblyName)
    {
        try
        {
            // Try to load from the bin directory first (where assemblies are built)
            string binDir = AppDomain.CurrentDomain.BaseDirectory;
            string assemblyPath = Path.GetFullPath(Path.Combine(binDir, $"{assemblyName}.dll"));

            if (File.Exists(assemblyPath))
            {
                Console.WriteLine($"Loading assembly from: {assemblyPath}");
                return Assembly.LoadFrom(assemblyPath);
            }

            // Try to load from the project directory
            string projectDir = Path.GetFullPath(Path.Combine(binDir, "..", assemblyName, $"{assemblyName}.dll"));
            if (File.Exists(projectDir))
            {
                Console.WriteLine($"Loading assembly from: {projectDir}");
                return Assembly.LoadFrom(projectDir);
            }

            // Try to load from build output directory
            string buildOutput = Path.GetFullPath(Path.Combine(binDir, "..", "..", assemblyName, $"{assemblyName}.dll"));
            if (File.Exists(buildOutput))
            {
                Console.WriteLine($"Loading assembly from: {buildOutput}");
                return Assembly.LoadFrom(buildOutput);
            }

            // Last resort: try standard assembly loading
            return Assembly.Load(assemblyName);
        }
        catch (Exception ex)
        {
            // A failed fallback load lands here as well, so a missing assembly produces a warning
            // on standard output and a null result rather than an exception.
            Console.WriteLine($"Warning: Could not load assembly {assemblyName}: {ex.Message}");
            return null;
        }
    }

    /// <summary>
    /// Creates the output folder up front, so writes into a new folder do not fail. Types are
    /// processed one at a time. Each writes two or three files named after the type's simple name.
    /// </summary>
    private static void ProcessAssembly(Assembly assembly, string outputDir, string targetNamespace)
    {
        Directory.CreateDirectory(outputDir);

        Type[] targetTypes = DiscoverTypesToDocument(assembly, targetNamespace);

        // Try to load XML docs for richer descriptions
        XDocument? xmlDoc = TryLoadXmlDocumentationForAssembly(assembly);

        // Ordinal ordering by full name keeps console output and processing order stable between
        // runs. Output files are keyed by the simple Name, so two types with the same Name in
        // different namespaces write to the same paths, and the one later in this order is the one
        // that remains.
        foreach (Type t in targetTypes.OrderBy(t => t.FullName, StringComparer.Ordinal))
        {
            // --------------------------
            // 1. Generate JSON schema
            // --------------------------
            JsonSchema schema = JsonSchema.FromType(t);

            // Inject XML comments into schema (class + properties)
            if (xmlDoc != null)
            {
                // XML descriptions are injected before the required flags, and both are done
                // before ToJson and the Markdown build, so the written schema and the Markdown
                // table reflect the same data.
                InjectXmlCommentsIntoSchema(schema, t, xmlDoc);
            }

            // Inject DataAnnotations.RequiredAttribute into schema
            InjectRequiredFromDataAnnotations(schema, t);

            string jsonPath = Path.Combine(outputDir, $"{t.Name}.schema.json");
            File.WriteAllText(jsonPath, schema.ToJson());

            // --------------------------
            // 2. Generate example instance + Markdown doc
            // --------------------------
            object? sampleInstance = CreateSampleInstance(t);
            // If the type cannot be instantiated, the example block shows an empty object instead
            // of failing the type.
            string sampleJson = sampleInstance is null
                ? "{}"
                : JsonConvert.SerializeObject(sampleInstance, Formatting.Indented);

            // The Markdown is built from the enriched schema rather than from reflection, so its
            // property list matches the keys in the .schema.json file.
            string markdown = BuildMarkdownDocumentation(t, schema, sampleJson);

            string mdPath = Path.Combine(outputDir, $"{t.Name}.md");
            File.WriteAllText(mdPath, markdown, Encoding.UTF8);

            // --------------------------
            // 3. Copy .cs source file
            // --------------------------
            TryCopyCSharpSourceFile(assembly, t, outputDir);

            Console.WriteLine($"Generated docs for: {t.Name}");
        }
    }

    /// <summary>
    /// Looks for TypeName.cs by walking up from the assembly's directory and building candidate
    /// paths at each level. A failure here only logs a warning and never stops the remaining types.
    /// </summary>
    private static void TryCopyCSharpSourceFile(Assembly assembly, Type type, string outputDir)
    {
        try
        {
            string? assemblyPath = assembly.Location;
            if (string.IsNullOrWhiteSpace(assemblyPath) || !File.Exists(assemblyPath))
            {
                return;
            }

            string? assemblyDir = Path.GetDirectoryName(assemblyPath);
            string typeName = type.Name;
            string sourceFileName = typeName + ".cs";

            // Try multiple possible source file locations
            List<string> candidatePaths = new List<string>();

            // 1. Check in the assembly's parent directory structure
            // Assembly is likely in: bin/Debug/net48/ or src/project/bin/Debug/net48/
            string? searchDir = assemblyDir;
            
            // Get the expected namespace path to construct relative source paths
            string typeNamespace = type.Namespace ?? "";
            
            // The search climbs at most 10 directory levels. At each level it adds four
            // candidates, one more when the type's namespace contains Schema_v1, and two more when
            // the assembly has a name.
            for (int i = 0; i < 10 && !string.IsNullOrEmpty(searchDir); i++)
            {
                // Try common source locations relative to search directory
                
                // Direct src folder: src/TypeName.cs
                string srcPath = Path.Combine(searchDir, "src", sourceFileName);
                candidatePaths.Add(srcPath);
                
                // With Schema_v1 subfolder: src/Schema_v1/TypeName.cs
                string schemaV1Path = Path.Combine(searchDir, "src", "Schema_v1", sourceFileName);
                candidatePaths.Add(schemaV1Path);
                
                // Direct project folder: ProjectName/TypeName.cs
                if (typeNamespace.Contains("Schema_v1"))
                {
                    string projSchemaV1Path = Path.Combine(searchDir, "Schema_v1", sourceFileName);
                    candidatePaths.Add(projSchemaV1Path);
                }
                
                // Direct in current directory
                string directPath = Path.Combine(searchDir, sourceFileName);
                candidatePaths.Add(directPath);

                // Try with assembly name as folder: ProjectName/src/TypeName.cs
                string? assemblyName = assembly.GetName().Name;
                if (!string.IsNullOrEmpty(assemblyName))
                {
                    string[] nameParts = assemblyName.Split('.');
                    if (nameParts.Length > 0)
                    {
                        // The last dot-separated segment of the assembly name is used as a project
                        // folder. For example, "Desktop.Data.Lighthouse.Import.Plugin" yields
                        // searchDir/Plugin/src/TypeName.cs and
                        // searchDir/Plugin/src/Schema_v1/TypeName.cs.
                        string lastPart = nameParts[nameParts.Length - 1];
                        string projSrcPath = Path.Combine(searchDir, lastPart, "src", sourceFileName);
                        candidatePaths.Add(projSrcPath);
                        
                        // With Schema_v1: ProjectName/src/Schema_v1/TypeName.cs
                        string projSchemaPath = Path.Combine(searchDir, lastPart, "src", "Schema_v1", sourceFileName);
                        candidatePaths.Add(projSchemaPath);
                    }
                }
                
                // At a filesystem root GetParent returns null, which ends the loop before 10
                // levels are used.
                searchDir = Directory.GetParent(searchDir)?.FullName;
            }

            // Find the first existing source file
            string? sourceFile = candidatePaths.FirstOrDefault(File.Exists);

            // Candidates are checked in insertion order, so a match closer to the assembly
            // directory wins over one found higher up the tree.
            if (sourceFile != null)
            {
                string destPath = Path.Combine(outputDir, sourceFileName);
                // Overwrite lets repeated runs refresh the copied source without error.
                File.Copy(sourceFile, destPath, overwrite: true);
                Console.WriteLine($"  Copied source file: {sourceFileName}");
            }
            else
            {
                Console.WriteLine($"  Warning: Could not locate source file {sourceFileName}");
                Console.WriteLine($"  Assembly location: {assemblyPath}");
                Console.WriteLine($"  Searched in {candidatePaths.Count} locations");
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"  Warning: Failed to copy source file for {type.Name}: {ex.Message}");
        }
    }

    /// <summary>
    /// Decide which types to document:
    /// public, non-abstract classes in the target namespace whose names end in "Plugin" or "Model".
    /// </summary>
    private static Type[] DiscoverTypesToDocument(Assembly asm, string targetNamespace)
    {
        // The filter requires a public, concrete class whose namespace starts with the prefix and
        // whose simple name ends in "Plugin" or "Model", compared ordinally. This means "MyModel"
        // matches and "MyModels" does not. Distinct removes repeated entries before the array is
        // returned.
        Type[] types = asm
            .GetTypes()
            .Where(t =>
                t.IsClass &&
                !t.IsAbstract &&
                t.IsPublic &&
                t.Namespace != null &&
                t.Namespace.StartsWith(targetNamespace, StringComparison.Ordinal) &&
                (t.Name.EndsWith("Plugin", StringComparison.Ordinal) ||
                 t.Name.EndsWith("Model", StringComparison.Ordinal))
            )
            .Distinct()
            .ToArray();

        // An empty result is only reported; ProcessAssembly then writes nothing except the output
        // folder.
        if (types.Length == 0)
        {
            Console.WriteLine(
                $"Warning: No documentable types found in namespace {targetNamespace}. " +
                $"Add [JsonDocRoot] or update DiscoverTypesToDocument().");
        }
        else
        {
            Console.WriteLine($"Found {types.Length} types to document in {targetNamespace}");
        }

        return types;
    }

    /// <summary>
    /// Attempt to load XML documentation for the provided assembly (if present).
    /// The XML is expected to live next to the DLL with the same name (.xml).
    /// Returns null if not found.
    /// </summary>
    private static XDocument? TryLoadXmlDocumentationForAssembly(Assembly asm)
    {
        try
        {
            // Location is empty for assemblies not loaded from a file, in which case no XML lookup
            // is attempted.
            string? asmLocation = asm.Location;
            if (string.IsNullOrWhiteSpace(asmLocation))
            {
                return null;
            }

            // Expect XML next to DLL: same base name + .xml
            string xmlPath = Path.ChangeExtension(asmLocation, ".xml");

            if (!File.Exists(xmlPath))
            {
                return null;
            }

            XDocument doc = XDocument.Load(xmlPath);

            return doc;
        }
        catch
        {
            // Any read or parse error is treated like a missing file, so generation continues with
            // the schema's own descriptions.
            return null;
        }
    }

    /// <summary>
    /// Inject XML comments into the JSON schema:
    /// - Class summary -> schema.Description
    /// - Property summaries -> property.Description
    /// </summary>
    private static void InjectXmlCommentsIntoSchema(JsonSchema schema, Type type, XDocument xmlDoc)
    {
        // --- Class-level summary ---
        string typeMemberName = "T:" + type.FullName!;
        // Doc member IDs use the "T:" prefix plus the full type name. Each lookup scans every
        // member element in the document.
        var memberElement = xmlDoc.Descendants("member")
            .FirstOrDefault(m => string.Equals((string?)m.Attribute("name"), typeMemberName, StringComparison.Ordinal));

        if (memberElement != null)
        {
            string? summary = CleanXmlSummary(memberElement);
            if (!string.IsNullOrWhiteSpace(summary))
            {
                schema.Description = summary;
            }
        }

        // --- Property-level summaries ---
        foreach (KeyValuePair<string, JsonSchemaProperty> kvp in schema.Properties)
        {
            string propName = kvp.Key;
            JsonSchemaProperty propSchema = kvp.Value;

            // Property IDs are built from the schema key, e.g. "P:Ns.OrderModel.Id", so a summary
            // is found only when the schema key equals the C# property name.
            string memberName = $"P:{type.FullName}.{propName}";

            var propMember = xmlDoc.Descendants("member")
                .FirstOrDefault(m => string.Equals((string?)m.Attribute("name"), memberName, StringComparison.Ordinal));

            if (propMember != null)
            {
                string? summary = CleanXmlSummary(propMember);
                if (!string.IsNullOrWhiteSpace(summary))
                {
                    propSchema.Description = summary;
                }
            }
        }
    }

    /// <summary>
    /// Convert the <summary> element of an XML comment member into a clean single-line-ish string.
    /// </summary>
    private static string? CleanXmlSummary(XElement memberElement)
    {
        XElement? summaryEl = memberElement.Element("summary");
        if (summaryEl == null)
        {
            return null;
        }

        // Concatenate the child nodes and normalize whitespace.
        string raw = string.Concat(summaryEl.Nodes().Select(n => n.ToString()));
        // Runs of whitespace, including newlines and indentation, collapse to single spaces. For
        // example, "\n    Gets the id.\n  " becomes "Gets the id.". Inner elements such as see
        // tags are kept as raw XML text because each node is stringified.
        string cleaned = Regex.Replace(raw, @"\s+", " ").Trim();

        // An empty summary element yields an empty string rather than null; callers skip both with
        // IsNullOrWhiteSpace.
        return cleaned;
    }

    /// <summary>
    /// Mark schema properties as required when [Required] is present.
    /// </summary>
    private static void InjectRequiredFromDataAnnotations(JsonSchema schema, Type type)
    {
        PropertyInfo[] properties = type.GetProperties(BindingFlags.Public | BindingFlags.Instance);
        foreach (PropertyInfo prop in properties)
        {
            // Only properties whose C# name already appears as a schema key are considered;
            // renamed or excluded properties are left alone.
            if (!schema.Properties.ContainsKey(prop.Name))
            {
                continue;
            }

            RequiredAttribute? requiredAttr = prop.GetCustomAttribute<RequiredAttribute>();
            // The Contains check avoids adding a name twice when the schema generator has already
            // marked it required.
            if (requiredAttr != null && !schema.RequiredProperties.Contains(prop.Name))
            {
                schema.RequiredProperties.Add(prop.Name);
            }
        }
    }

    /// <summary>
    /// Create a sample instance of the type and populate writable properties with
    /// placeholder values (including nested complex types; collections are left unset).
    /// </summary>
    private static object? CreateSampleInstance(Type type)
    {
        try
        {
            // Needs a public parameterless constructor. Without one, Activator throws, the catch
            // below returns null, and the example becomes "{}".
            object? instance = Activator.CreateInstance(type);
            if (instance is null)
            {
                Console.WriteLine($"Warning: Could not create instance of {type.FullName}");
                return null;
            }

            PropertyInfo[] properties = type
                .GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.CanWrite)
                .ToArray();

            foreach (PropertyInfo prop in properties)
            {
                Type propType = prop.PropertyType;

                if (propType == typeof(string))
                {
                    // Strings become "example-" plus the lower-cased property name. For example,
                    // CustomerId becomes "example-customerid".
                    prop.SetValue(instance, "example-" + prop.Name.ToLowerInvariant());
                }
                else if (propType == typeof(int) || propType == typeof(int?))
                {
                    // Nullable variants are matched explicitly and receive the same boxed value.
                    // Types not listed here, such as decimal or Guid, keep their default values.
                    prop.SetValue(instance, 123);
                }
                else if (propType == typeof(long) || propType == typeof(long?))
                {
                    prop.SetValue(instance, 123L);
                }
                else if (propType == typeof(bool) || propType == typeof(bool?))
                {
                    prop.SetValue(instance, true);
                }
                else if (propType == typeof(DateTime) || propType == typeof(DateTime?))
                {
                    // The current UTC time is used, so the example JSON differs on every run.
                    prop.SetValue(instance, DateTime.UtcNow);
                }
                else if (propType.IsEnum)
                {
                    // The first value returned by Enum.GetValues is used. An enum with no members
                    // leaves the property at its default.
                    Array enumValues = Enum.GetValues(propType);
                    if (enumValues.Length > 0)
                    {
                        prop.SetValue(instance, enumValues.GetValue(0));
                    }
                }
                else if (propType.IsClass && propType != typeof(object) && propType != typeof(string))
                {
                    // Nested complex type
                    object? nested = TryCreateNestedInstance(propType);

                    // Collections, interfaces, abstract types and types that fail to construct
                    // produce null and leave the property unset.
                    if (nested is not null)
                    {
                        prop.SetValue(instance, nested);
                    }
                }
            }

            return instance;
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Warning: Could not create sample instance of {type.FullName}: {ex.Message}");
            return null;
        }
    }

    private static object? TryCreateNestedInstance(Type type)
    {
        try
        {
            if (type.IsAbstract || type.IsInterface)
            {
                return null;
            }

            // Any IEnumerable, including arrays, lists and dictionaries, is skipped, which is what
            // keeps collections empty in the example.
            if (typeof(System.Collections.IEnumerable).IsAssignableFrom(type) && type != typeof(string))
            {
                return null;
            }

            // The nested object is created but its properties are not filled, so sample data goes
            // only one level deep.
            return Activator.CreateInstance(type);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Build Markdown that mirrors schema properties and includes an example.
    /// </summary>
    private static string BuildMarkdownDocumentation(Type type, JsonSchema schema, string sampleJson)
    {
        StringBuilder sb = new StringBuilder();

        // Section order is fixed: title, optional class summary, example JSON, then the property
        // table.
        sb.AppendLine($"# {type.Name}");

        if (!string.IsNullOrWhiteSpace(schema.Description))
        {
            sb.AppendLine();
            sb.AppendLine(schema.Description);
        }

        sb.AppendLine();
        sb.AppendLine("## Example JSON");
        sb.AppendLine();
        sb.AppendLine("```json");
        sb.AppendLine(sampleJson);
        sb.AppendLine("```");
        sb.AppendLine();
        sb.AppendLine("## Properties");
        sb.AppendLine();
        sb.AppendLine("| Name | Type | Required | Description |");
        sb.AppendLine("|------|------|:--------:|-------------|");

        // Properties are sorted ordinally by schema key, so the table order stays stable
        // regardless of declaration order.
        foreach (KeyValuePair<string, JsonSchemaProperty> kvp in schema.Properties.OrderBy(p => p.Key, StringComparer.Ordinal))
        {
            string propName = kvp.Key;
            JsonSchemaProperty propSchema = kvp.Value;

            // The Type column shows the schema type enum's ToString text, not the C# type name.
            string typeName = propSchema.Type.ToString() ?? "object";

            // The Required column reflects RequiredProperties after the [Required] injection, so
            // annotated properties show "Yes".
            string required = schema.RequiredProperties.Contains(propName) ? "Yes" : "No";
            // Pipes are escaped so a summary containing "|" does not split the Markdown table
            // cell.
            string description = (propSchema.Description ?? "").Replace("|", "\\|");

            sb.AppendLine($"| {propName} | {typeName} | {required} | {description} |");
        }

        return sb.ToString();
    }
}
