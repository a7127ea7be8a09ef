/*
 * Lists three symbol table kinds: authoring, analysis and data generation.
 */
namespace LighthouseStudio.Core.Classes.Parsing
{
    public enum SymbolTableType
    {
        Authoring,
        Analysis,
        DataGenerator,
    }
}
