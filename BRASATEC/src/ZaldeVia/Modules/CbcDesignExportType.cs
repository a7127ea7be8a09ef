/*
 * Implicit values: Authoring 0, Export 1, Analysis 2. Inserting a member renumbers those after it.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum CbcDesignExportType
    {
        Authoring, Export, Analysis
    };
}
