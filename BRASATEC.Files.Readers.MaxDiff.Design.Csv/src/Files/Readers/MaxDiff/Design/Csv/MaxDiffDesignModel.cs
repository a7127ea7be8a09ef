/*
 * Input settings for the MaxDiff design reader and the per-version and per-set results it
 * produces.
 */
using BRASATEC.Files.Design.Binary;
using BRASATEC.Files.Design.Binary.MaxDiff;
using BRASATEC.Files.Readers.Core;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Files.Readers.MaxDiff.Design.Csv
{
    public class MaxDiffDesignReaderProjectSettings
    {
        public CultureInfo CultureInfo { get; set; }

        public DesignFileInfo DesignFileInfo { get; set; }
    }

    public class MaxDiffDesignReadModel : ReadResult
    {
        public int Version { get; set; }

        public IEnumerable<MaxDiffDesignSetReadModel> Sets { get; set; }
    }

    public class MaxDiffDesignSetReadModel : ReadResult
    {
        public int Set { get; set; }

        /// <summary>
        /// Zero-based item indexes, converted from the file's one-based numbers.
        /// </summary>
        public IList<int> Items { get; set; }
    }
}
