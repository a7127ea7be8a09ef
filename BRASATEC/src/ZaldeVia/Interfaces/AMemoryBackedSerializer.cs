/*
 * Declares an abstract base whose six abstract members implement IMemoryBackedSerializer, so each
 * derived serializer must write and read its data through a byte array, a memory-mapped view
 * starting at an offset, or a stream.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    /// <summary>
    /// Empty base; derived serializers take the IMemoryBackedSerializer contract from here.
    /// </summary>
    internal abstract class AMemoryBackedSerializer : IMemoryBackedSerializer
    {
        public abstract byte[] Serialize();
        public abstract long Serialize(System.IO.MemoryMappedFiles.MemoryMappedViewAccessor accessor, long offset);
        public abstract void Serialize(System.IO.Stream stream);
        public abstract long Deserialize(byte[] buffer);
        public abstract long Deserialize(System.IO.MemoryMappedFiles.MemoryMappedViewAccessor accessor, long offset);
        public abstract void Deserialize(System.IO.Stream stream);
    }
}
