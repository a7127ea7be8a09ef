/*
 * Integer codes for variable kinds. Every code except AutoField (1), even one outside 0–4, allows
 * DB null, and only AutoField, Segment and Weight (1, 3, 4) are read-only.
 */
using System;
using System.ComponentModel;

namespace BRASATEC.ZaldeVia.Data
{
    [Obsolete]
    public static class VariableType
    {
        public const int Collected = 0;
        public const int AutoField = 1;
        public const int Merged = 2;
        public const int Segment = 3;
        public const int Weight = 4;

        public static bool AllowDBNull(long variableType) => variableType != AutoField;

        public static bool ReadOnly(long variableType) => variableType == AutoField || variableType == Segment || variableType == Weight;
    }
}
