/*
 * Serializes an object to and from a byte array, a Stream, or a memory-mapped view at a given
 * offset. The array and view overloads return a long, while both Stream overloads return nothing.
 */
using System.IO;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IMemoryBackedSerializer
    {
        byte[] Serialize();
        long Serialize(System.IO.MemoryMappedFiles.MemoryMappedViewAccessor accessor, long offset);
        void Serialize(Stream stream);
        long Deserialize(byte[] buffer);
        long Deserialize(System.IO.MemoryMappedFiles.MemoryMappedViewAccessor accessor, long offset);
        void Deserialize(Stream stream);
    }
}
