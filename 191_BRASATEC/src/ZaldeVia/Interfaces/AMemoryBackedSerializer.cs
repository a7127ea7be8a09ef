namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Empty base; derived serializers take the IMemoryBackedSerializer contract from here.
    /// </summary>
    internal abstract class AMemoryBackedSerializer : IMemoryBackedSerializer
    {
    }
}
