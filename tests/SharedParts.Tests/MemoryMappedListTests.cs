/*
 * Exercises MemoryMappedList<T> with an item type that has one field. Items are written through
 * the writer from GetWriter and can be read by enumeration or by index once that writer is closed.
 * A second writer starts the list over rather than appending. Each test disposes the list in
 * finally, so its mapped storage is released even when an assertion fails.
 */
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using BRASATEC.Shared.SpecializedCollections;
using Xunit;

namespace SharedParts.Tests
{
    public class MemoryMappedListTests
    {
        /// <summary>
        /// Stores only Id, as a four-byte int. Deserialize reads it at offset 0 of the view and
        /// returns those four bytes, matching the size that GetSerializedSize declares and
        /// Serialize writes.
        /// </summary>
        public class Respondent : ISupportMemoryMappedFileSerialization
        {
            public int Id { get; set; }

            public long GetSerializedSize() => sizeof(int);

            public void Serialize(BinaryWriter writer) => writer.Write(Id);

            public long Deserialize(MemoryMappedViewAccessor va)
            {
                Id = va.ReadInt32(0);
                return sizeof(int);
            }
        }

        [Fact]
        public void WrittenItemsAreEnumeratedInOrder()
        {
            var list = new MemoryMappedList<Respondent>();
            try
            {
                var writer = list.GetWriter();
                writer.AddRange(Enumerable.Range(1, 5).Select(i => new Respondent { Id = i * 10 }));
                writer.Close();

                Assert.Equal(new[] { 10, 20, 30, 40, 50 }, list.Select(r => r.Id));
            }
            finally
            {
                list.Dispose();
            }
        }

        [Fact]
        public void ANewWriterReplacesTheItemsWrittenBefore()
        {
            var list = new MemoryMappedList<Respondent>();
            try
            {
                var writer = list.GetWriter();
                writer.AddRange(Enumerable.Range(1, 5).Select(i => new Respondent { Id = i }));
                writer.Close();
                Assert.Equal(1, list[0].Id);

                // Five items were stored before this, so after three new ones the enumeration must
                // hold only the three, not eight.
                writer = list.GetWriter();
                writer.AddRange(Enumerable.Range(1, 3).Select(i => new Respondent { Id = i * 100 }));
                writer.Close();

                Assert.Equal(new[] { 100, 200, 300 }, list.Select(r => r.Id));
            }
            finally
            {
                list.Dispose();
            }
        }
    }
}
