/*
 * Top is the implicit zero, so an unassigned value reads as Top. Custom is 5.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum ConditionalTextPosition
    {
        Top, Bottom, Attribute, Left, Right, Custom
    }
}
