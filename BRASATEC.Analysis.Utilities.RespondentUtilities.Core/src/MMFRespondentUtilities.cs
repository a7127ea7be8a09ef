/*
 * Keeps one fit value and a fixed-length utility vector per respondent in a memory-mapped region
 * instead of managed arrays. Records are fixed-size slots, so Get and Set find a respondent by
 * index arithmetic and open a short-lived view over only that slot.
 */
using System;
using System.IO.MemoryMappedFiles;
using BRASATEC.Analysis.Utilities.RespondentUtilities.Abstractions;

namespace BRASATEC.Analysis.Utilities.RespondentUtilities.Core
{
    internal class MMFRespondentUtilities : IRespondentUtilities, IDisposable
    {
        private readonly int _respcount;
        private readonly int _utilitycount;
        private readonly int _recordlength;
        private MemoryMappedFile _mmf;

        public MMFRespondentUtilities(int respcount, int utilitycount)
        {
            _respcount = respcount;
            _utilitycount = utilitycount;
            // Each record is the fit double followed by the utilities: with 10 utilities it is 8 +
            // 80 = 88 bytes.
            _recordlength = _utilitycount*8 + 8;
            // The size is computed as long so that large respondent counts do not overflow int,
            // and the GUID name gives each instance its own map.
            _mmf = MemoryMappedFile.CreateNew(Guid.NewGuid().ToString(), (long) _respcount*_recordlength, MemoryMappedFileAccess.ReadWrite);
        }

        public void Get(int idx, ref double fit, ref double[] utilities)
        {
            using (var accessor = _mmf.CreateViewAccessor((long) idx*_recordlength, _recordlength, MemoryMappedFileAccess.Read))
            {
                fit = accessor.ReadDouble(0);
                // The caller's array must hold at least _utilitycount elements.
                accessor.ReadArray(8, utilities, 0, _utilitycount);
            }
        }

        public void Set(int idx, double fit, double[] utilities)
        {
            using (var accessor = _mmf.CreateViewAccessor((long) idx*_recordlength, _recordlength, MemoryMappedFileAccess.Write))
            {
                accessor.Write(0, fit);
                accessor.WriteArray(8, utilities, 0, _utilitycount);
            }
        }

        public void Dispose()
        {
            if (_mmf != null)
            {
                _mmf.Dispose();
                _mmf = null;
            }
        }
    }
}
