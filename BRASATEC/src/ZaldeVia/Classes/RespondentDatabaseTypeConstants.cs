/*
 * Integer codes for respondent database variables: a variable kind and a storage type.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public static class RespondentDatabaseTypeConstants
    {
        /// <summary>
        /// Variable kinds are ints 0 to 3.
        /// </summary>
        public static class VarType
        {
            public const int ZaldeVia = 0;
            public const int Merged = 1;
            public const int Segment = 2;
            public const int Weight = 3;
        }

        /// <summary>
        /// Storage type codes are consecutive bytes from 0 to 14, one for each .NET primitive plus
        /// decimal, string and blob.
        /// </summary>
        public const byte TypeSbyte = 0;
        public const byte TypeByte = 1;
        public const byte TypeShort = 2;
        public const byte TypeUShort = 3;
        public const byte TypeInt = 4;
        public const byte TypeUInt = 5;
        public const byte TypeLong = 6;
        public const byte TypeULong = 7;
        public const byte TypeChar = 8;
        public const byte TypeFloat = 9;
        public const byte TypeDouble = 10;
        public const byte TypeDecimal = 11;
        public const byte TypeBool = 12;
        public const byte TypeString = 13;
        public const byte TypeBlob = 14;
    }
}
