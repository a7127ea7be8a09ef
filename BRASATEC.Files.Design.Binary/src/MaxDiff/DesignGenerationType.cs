 /*
  * Byte-backed enum of how a design was produced, saved as one header byte.
  */
 namespace BRASATEC.Files.Design.Binary.MaxDiff
{
    public enum DesignGenerationType : byte
    {
        Generated = 0,
        Imported = 1,
        Preview = 2
    }
}
