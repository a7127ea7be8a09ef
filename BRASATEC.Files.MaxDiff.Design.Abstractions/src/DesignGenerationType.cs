/*
 * Byte-backed marker for whether a design was generated, imported or previewed.
 */
namespace BRASATEC.Files.MaxDiff.Design.Abstractions
{
    public enum DesignGenerationType : byte
    {
        Generated,
        Imported,
        Preview
    }
}
