using System;
using System.Collections.Generic;
using System.IO.MemoryMappedFiles;
using System.Runtime.InteropServices;

namespace BRASATEC.Shared.SpecializedCollections
{
    // Implements a two-dimensional array of value types.
    //
    // Once created, the matrix dimensions cannot be changed.
    public  class MemoryMappedMatrix<T> : IDisposable where T : struct
    {
        // This is the size of one page in the file.  This value was taken from here:
        // https://docs.microsoft.com/en-us/windows/win32/memory/file-mapping
        private const long PageSize = 1024L * 1024L * 32L;

        private readonly int _valueSize;

        private readonly MemoryMappedFile _mmf;

        private readonly long _maxSize;

        private MemoryMappedViewAccessor _accessor;

        public MemoryMappedMatrix(int rowsAndColumns) : this(rowsAndColumns, rowsAndColumns) { }

        public MemoryMappedMatrix(int rows, int columns)
        {
            _valueSize = Marshal.SizeOf(typeof(T));

            RowCount = rows;
            ColumnCount = columns;

            try
            {
                // The multiplication is done in long so that large matrices do not overflow int;
                // for example 50000 × 50000 × 4 bytes is 10 GB.
                _maxSize = (long)rows * columns * _valueSize;
                _mmf = MemoryMappedFile.CreateNew(Guid.NewGuid().ToString(), _maxSize, MemoryMappedFileAccess.ReadWrite);
            }
            catch
            {
                // Any failure during creation is reported as an allocation failure, and the
                // original exception is lost.
                throw new Exception("The matrix could not be created because the system could not allocate enough memory.");
            }
        }

        ~MemoryMappedMatrix()
        {
            Dispose();
        }

        // This is the row count of the matrix (declared in MemoryMappedMatrix)
        public int RowCount { get; }

        // This is the column count of the matrix (declared in MemoryMappedMatrix)
        public int ColumnCount { get; }

        // Variable to hold the current page as we are reading from one section of the file at a time.
        private int _currentPage = -1;

        public T this[int r, int c]
        {
            // Get the item at a specific row and column (declared in MemoryMappedMatrix)
            get
            {
                // This mmf has row-major order.

                // The view accessor is capped at int.MaxValue bytes (2 ^ 31 - 1; 2 GiB, 1 element of <T> = 4 B so 512 MiB), so we need to make "virtual" pages.
                int page = ComputePage(r, c);

                if (_currentPage != page)
                {
                    _accessor?.Dispose();
                    long size = 0;

                    // If it's not the last page, make the size PageSize plus room for one element.
                    if ((page + 1) * PageSize < _maxSize)
                        size = Math.Min(PageSize + _valueSize, _maxSize - page * PageSize);

                    _accessor = _mmf.CreateViewAccessor(page * PageSize, size, MemoryMappedFileAccess.ReadWrite);
                    _currentPage = page;
                }

                // The offset inside the current view; for example, byte index 40 MB on a 32 MB
                // page gives page 1 and offset 8 MB.
                long actualIndex = ComputeIndex(r, c) - page * PageSize;

                _accessor.Read(actualIndex, out T val);

                return val;
            }

            // Set row/column value in memory based upon a value

            set
            {
                // This mmf has row-major order.

                // The view accessor is capped at int.MaxValue bytes (2 ^ 31 - 1; 2 GiB, 1 element of <T> = 4 B so 512 MiB), so we need to make "virtual" pages.
                int page = ComputePage(r, c);

                if (_currentPage != page)
                {
                    _accessor?.Dispose();
                    long size = 0;

                    // If it's not the last page, make the size PageSize plus room for one element.
                    if ((page + 1) * PageSize < _maxSize)
                        size = Math.Min(PageSize + _valueSize, _maxSize - page * PageSize);

                    _accessor = _mmf.CreateViewAccessor(page * PageSize, size, MemoryMappedFileAccess.ReadWrite);
                    _currentPage = page;
                }

                long actualIndex = ComputeIndex(r, c) - page * PageSize;

                _accessor.Write(actualIndex, ref value);
            }
        }

        public T[] GetRow(int r)
        {
            // Get data from row to array

            // This mmf has row-major order.

            // The view accessor is capped at int.MaxValue bytes (2 ^ 31 - 1; 2 GiB, 1 element of <T> = 4 B so 512 MiB), so we need to make "virtual" pages.
            int page = ComputePage(r, 0);

            if (_currentPage != page)
            {
                _accessor?.Dispose();
                long size = 0;

                // If it's not the last page, make the size PageSize plus room for one element.
                if ((page + 1) * PageSize < _maxSize)
                    size = Math.Min(PageSize + _valueSize, _maxSize - page * PageSize);

                _accessor = _mmf.CreateViewAccessor(page * PageSize, size, MemoryMappedFileAccess.ReadWrite);
                _currentPage = page;
            }

            long actualIndex = ComputeIndex(r, 0) - page * PageSize;

            var comp = new T[ColumnCount];
            // A row that crosses a page boundary cannot be read with a single ReadArray call.
            if (actualIndex + (long)ColumnCount * _valueSize > _accessor.Capacity)
            {
                // The row spans two pages, so read it one value at a time.
                for (var c = 0; c < ColumnCount; c++)
                    comp[c] = this[r, c];
                return comp;
            }
            _accessor.ReadArray(actualIndex, comp, 0, ColumnCount);
            return comp;
        }

        // Get data from colume to array (declared in MemoryMappedMatrix)
        public T[] GetColumn(int c)
        {
            var lst = new List<T>();
            for (var r = 0; r < RowCount; r++)
                lst.Add(this[r, c]);

            return lst.ToArray();
        }

        // Dispose of mapped matrix (declared in MemoryMappedMatrix)
        public void Dispose()
        {
            // The open view accessor is disposed first, then the mapping.
            _accessor?.Dispose();
            _mmf?.Dispose();
            GC.SuppressFinalize(this);
        }

        // Get the index inside the file for a specific response
        private long ComputeIndex(int r, int c) => (((long)r * ColumnCount) + c) * _valueSize;

        // Get the page inside the file for a specific response
        private int ComputePage(int r, int c) => Convert.ToInt32(ComputeIndex(r, c) / PageSize);
    }
}
