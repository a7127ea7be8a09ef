/*
 * Price is the implicit zero, so an unset field of this type reads as Price.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum ConditionalRelationshipType { Price, Display, AcbcDisplay };
}
