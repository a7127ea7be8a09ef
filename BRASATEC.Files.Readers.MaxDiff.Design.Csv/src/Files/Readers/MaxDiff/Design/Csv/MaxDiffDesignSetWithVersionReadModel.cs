/*
 * Set result that also carries its version, so that rows can be grouped by version.
 */
using BRASATEC.Files.Readers.Core;
using System;

namespace Files.Readers.MaxDiff.Design.Csv
{
    public class MaxDiffDesignSetWithVersionReadModel : MaxDiffDesignSetReadModel
    {
        public int Version { get; set; }
    }
}
