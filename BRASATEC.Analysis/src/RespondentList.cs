using System;
using System.Collections.Generic;
using System.IO;
using System.IO.MemoryMappedFiles;

namespace BRASATEC.Analysis
{
    /// <summary>
    /// A read-only list of respondents kept in a temporary file rather than in memory. The
    /// respondents are added through a writer; the list can be read once the writer is closed.
    /// </summary>
    public class RespondentList<T> : IDisposable where T : IMemoryMappedFileSerialization, new()
    {
        private readonly List<long> _offsets = new List<long>();
        private readonly List<int> _lengths = new List<int>();
        private string _fileName;
        private MemoryMappedFile _mmf;

        public int Count => _offsets.Count;

        public T this[int idx]
        {
            get
            {
                if (idx < 0 || idx >= Count)
                    throw new IndexOutOfRangeException();
                if (_mmf == null)
                    throw new Exception("The respondent list has not been written.");

                var resp = new T();
                using (var va = _mmf.CreateViewAccessor(_offsets[idx], _lengths[idx], MemoryMappedFileAccess.Read))
                {
                    resp.Deserialize(va, true);
                }
                return resp;
            }
        }

        /// <summary>
        /// Starts the list over: respondents written before are dropped.
        /// </summary>
        public RespondentListWriter GetWriter()
        {
            Close();
            _offsets.Clear();
            _lengths.Clear();
            _fileName = Path.GetTempFileName();
            return new RespondentListWriter(this);
        }

        private void Close()
        {
            if (_mmf != null)
            {
                _mmf.Dispose();
                _mmf = null;
            }
            if (_fileName != null)
            {
                File.Delete(_fileName);
                _fileName = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Appends respondents to the list's file; closing it makes them readable.
        /// </summary>
        public class RespondentListWriter : IDisposable
        {
            private readonly RespondentList<T> _list;
            private FileStream _stream;

            internal RespondentListWriter(RespondentList<T> list)
            {
                _list = list;
                _stream = new FileStream(list._fileName, FileMode.Create, FileAccess.Write);
            }

            public void Add(T resp)
            {
                int size = resp.GetSerializedSize(true);
                var bytes = new byte[size];
                if (size > 0)
                {
                    // The respondent is serialized through a view of a scratch file, as an
                    // unnamed map without a file is not available on every runtime.
                    var scratch = Path.GetTempFileName();
                    try
                    {
                        using (var mmf = MemoryMappedFile.CreateFromFile(scratch, FileMode.Open, null, size))
                        using (var va = mmf.CreateViewAccessor(0, size))
                        {
                            resp.Serialize(va, true);
                            va.ReadArray(0, bytes, 0, size);
                        }
                    }
                    finally
                    {
                        File.Delete(scratch);
                    }
                }
                _list._offsets.Add(_stream.Position);
                _list._lengths.Add(size);
                _stream.Write(bytes, 0, size);
            }

            public void Close()
            {
                if (_stream == null)
                    return;

                long length = _stream.Length;
                _stream.Dispose();
                _stream = null;
                if (length > 0)
                {
                    _list._mmf = MemoryMappedFile.CreateFromFile(_list._fileName, FileMode.Open, null, length, MemoryMappedFileAccess.Read);
                }
            }

            public void Dispose()
            {
                Close();
            }
        }
    }
}
