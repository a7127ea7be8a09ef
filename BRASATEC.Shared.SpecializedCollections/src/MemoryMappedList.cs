using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;

namespace BRASATEC.Shared.SpecializedCollections
{
    /*
     * \class MemoryMappedList<T>: IReadOnlyList<T>, IDisposable
     * A read-only list whose items are held in a memory mapped file
     * \field CacheSize - How much of the file should be held in memory
     * \field _mmf - Which memory mapped file is being used
     * \field _fileName - Name of the file that is being memory mapped
     * \field Offsets - Start of each item within _mmf
     * \field Lengths - Length of each item within _mmf
     * \field _cache - Dictionary acting as local cache of _mmf
     */

    /*
     * \class MemoryMappedListWriter<T> : IDisposable
     * A class that fills the MemoryMappedList
     * _parentList - Original MemoryMappedList object that required creation of this object
     * _writer - Writer of the file backing the list
     * _finished - Action invoked when writing is finished
     */

    public partial class MemoryMappedList<T> : IReadOnlyList<T>, IDisposable where T : ISupportMemoryMappedFileSerialization, new()
    {
        public const int CacheSize = 1024 * 1024 * 128; // 128 MB

        private MemoryMappedFile _mmf = null;

        private string _fileName = string.Empty;

        /// <summary>
        /// Offsets and Lengths are parallel lists; item i is stored in the file at Offsets[i] and
        /// takes Lengths[i] bytes.
        /// </summary>
        internal readonly List<long> Offsets = new List<long>();
        internal readonly List<long> Lengths = new List<long>();

        private MemoryCacheDictionary<int, T> _cache = new MemoryCacheDictionary<int, T>(CacheSize);

        public MemoryMappedList()
        { }

        ~MemoryMappedList()
        {
            Dispose();
        }

        /// <summary>
        /// Get a MemoryMappedListWriter based upon current list (Declared in the MemoryMappedList Class).
        /// </summary>
        /// <returns>MemoryMappedListWriter</returns>
        public MemoryMappedListWriter<T> GetWriter()
        {
            // Starting a new writer discards the old file, mapping, cache, Offsets and
            // Lengths.
            if (File.Exists(_fileName))
            {
                Dispose();
                _mmf = null;
                _cache = new MemoryCacheDictionary<int, T>(CacheSize);
            }

            Offsets.Clear();
            Lengths.Clear();

            _fileName = Path.GetTempFileName();

            return new MemoryMappedListWriter<T>(this, _fileName, () =>
            {
                // The mapping is opened once, read-only, only after the writer has closed and
                // flushed the file.
                if (_mmf != null)
                    return;

                if (!File.Exists(_fileName))
                    throw new Exception("The file has not been created.");

                // The mapping is sized to the file's current length, so items added after this
                // point are not visible through it.
                _mmf = MemoryMappedFile.CreateFromFile(
                    _fileName,
                    FileMode.Open,
                    Guid.NewGuid().ToString(),
                    new FileInfo(_fileName).Length,
                    MemoryMappedFileAccess.Read);
            });
        }

        public int Count => Offsets.Count;

        /// <summary>
        /// How to read indexed data (declared in MemoryMappedList).
        /// </summary>
        /// <returns>T (generic)</returns>
        public T this[int idx]
        {
            get
            {
                if (idx < 0 || idx > Count - 1)
                    throw new IndexOutOfRangeException();

                // Tries the memory cache first; an evicted item is read again from the file and
                // put back in the cache.
                var val = _cache[idx];
                if (val != null)
                    return val;

                // The view covers exactly one item's bytes, so Deserialize reads from offset 0
                // within that item.
                using var accessor = _mmf.CreateViewAccessor(Offsets[idx], Lengths[idx], MemoryMappedFileAccess.Read);
                val = new T();
                val.Deserialize(accessor);
                _cache.Add(idx, val);

                return val;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Close all file access locations (disposed data).
        /// </summary>
        public void Dispose()
        {
            // Exceptions are swallowed because this also runs from the finalizer, where an
            // exception would end the process.
            try
            {
                _mmf?.Dispose();
                _cache?.Dispose();
                if (File.Exists(_fileName))
                    File.Delete(_fileName);
            }
            catch
            { }
        }
    }

    public class MemoryMappedListWriter<T> : IDisposable where T : ISupportMemoryMappedFileSerialization, new()
    {
        // Passthrough to the state class
        private readonly MemoryMappedList<T> _parentList;
        private readonly BinaryWriter _writer;
        private readonly Action _finished;

        /// <summary>
        /// Creates a writer that serializes items to the given file and records their offsets and lengths in the parent list.
        /// </summary>
        /// <param name="respondentList">MemoryMappedList object definitions.</param>
        /// <param name="fileName">File name to be written.</param>
        /// <param name="finishedAction">Action invoked when the writer is closed.</param>
        internal MemoryMappedListWriter(MemoryMappedList<T> respondentList, string fileName, Action finishedAction)
        {
            _parentList = respondentList;
            _writer = new BinaryWriter(File.Create(fileName));
            _finished = finishedAction;
        }

        /// <summary>
        /// Serializes a response to the file and records its offset and length (declared in MemoryMappedList).
        /// </summary>
        /// <param name="resp">Response to be added</param>
        public void Add(T resp)
        {
            // Offsets assume the items are written back to back; GetSerializedSize must equal the
            // number of bytes Serialize actually writes, or every later offset is wrong.
            var len = resp.GetSerializedSize();
            var start = 0L;
            // Each item starts where the previous one ended; for example, items of 10 and 24 bytes
            // give offsets 0 and 10, and the next item starts at 34.
            if (_parentList.Count > 0)
                start = _parentList.Offsets.Last() + _parentList.Lengths.Last();

            resp.Serialize(_writer);

            _parentList.Offsets.Add(start);
            _parentList.Lengths.Add(len);
        }

        /// <summary>
        /// Adds many or a range of data responses provided a list of all responses (declared in MemoryMappedList).
        /// </summary>
        /// <param name="resps">Responses, formed as a list, that will be added to the writer.</param>
        public void AddRange(params T[] resps)
        {
            foreach(var r in resps)
            {
                Add(r);
            }
        }

        /// <summary>
        /// Adds many or a range of data responses provided a list of all responses (declared in MemoryMappedList).
        /// </summary>
        /// <param name="resps">Enumerable collection of data.</param>
        public void AddRange(IEnumerable<T> resps)
        {
            foreach (var r in resps)
                Add(r);
        }

        /// <summary>
        /// Closes the writer (declared in MemoryMappedList).
        /// </summary>
        public void Close()
        {
            // Closing flushes the file before the finished action maps it; reversing the order
            // could map a file that is not yet complete.
            _writer?.Close();
            _finished?.Invoke();
        }

        /// <summary>
        /// Dispose the writer (declared in Memory Mapped List).
        /// </summary>
        public void Dispose()
        {
            Close();
        }
    }
}
