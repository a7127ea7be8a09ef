/*
 * Supplies help identifiers for the attribute and level editing dialogs.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IAttributesUIUser
    {
        string HelpIdEditAttribute { get; }

        string HelpIdEditLevel { get; }
    }
}
