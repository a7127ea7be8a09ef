using System;

using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Retained for backwards compatibility. 
    /// Do not use for any new code. Please use the newer and more efficient 'DataColumnType.cs'. This will be removed in a future version.
    /// </summary>
    [Obsolete]
    internal static class LhsDataColumnType
    {
        /// <summary>
        /// Main (or raw) data collected from handouts
        /// </summary>
        public const int Collected = 0;

        /// <summary>
        /// AutoField fields generated from question attributes
        /// </summary>
        public const int AutoField = 1;

        /// <summary>
        /// Merged fields
        /// </summary>
        public const int Merged = 2;

        /// <summary>
        /// Segment fields created from compiled Boolean 'Segments' 
        /// </summary>
        public const int Segment = 3;

        /// <summary>
        /// Weight fields
        /// </summary>
        public const int Weight = 4;

        /// <summary>
        /// Only AutoField columns reject DBNull; every other variable type, including unknown
        /// values, allows it.
        /// </summary>
        public static bool AllowDBNull(long variableType)
        {
            bool AllowDBNull;

            if (variableType == AutoField)
            {
                AllowDBNull = false;
            }
            else
            {
                AllowDBNull = true;
            }

            return AllowDBNull;
        }

        /// <summary>
        /// AutoField, Segment and Weight columns are read-only; Collected, Merged and any other
        /// value are editable.
        /// </summary>
        public static bool ReadOnly(long variableType)
        {
            switch (variableType)
            {
                case AutoField:
                case Segment:
                case Weight:
                    return true;
                default:
                    return false;
            }
        }
    }
}
