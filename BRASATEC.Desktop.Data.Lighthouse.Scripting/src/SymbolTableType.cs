/*
 * Names the three script contexts, each of which gets its own symbol table.
 */
namespace BRASATEC.Desktop.Data.Lighthouse.Scripting
{
    public enum SymbolTableType
    {
        Authoring,
        DataManager,
        DataGenerator
    }
}
