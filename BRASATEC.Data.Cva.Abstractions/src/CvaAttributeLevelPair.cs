/*
 * Pairs an attribute index with a level index.
 */
using System;

namespace BRASATEC.Data.Cva.Abstractions
{
    public class CvaAttributeLevelPair
    {
        /// <summary>
        /// Both properties start at -1 until assigned.
        /// </summary>
        public int Attribute { get; set; } = -1;

        public int Level { get; set; } = -1;
    }
}
