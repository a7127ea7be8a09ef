/*
 * Maps the two supported database server kinds to display names, a list of display options and
 * driver strings; a value outside the enum maps to an empty string.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public static class EDatabaseServerType
    {
        public enum Enum
        {
            MYSQL,
            MSSQL
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.MYSQL:
                    return "MySQL";
                case Enum.MSSQL:
                    return "Microsoft SQL";
                default:
                    return "";
            }
        }

        /// <summary>
        /// The options follow the enum order, so each option's array index equals its member's
        /// underlying value: 0 for MYSQL and 1 for MSSQL.
        /// </summary>
        public static string[] GetOptions()
        {
            return new string[] { EnumToString(Enum.MYSQL), EnumToString(Enum.MSSQL) };
        }

        /// <summary>
        /// MSSQL maps to the generic "ODBC" driver name, not to a server-specific one.
        /// </summary>
        public static string EnumToPerlDriverString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.MYSQL:
                    return "mysql";
                case Enum.MSSQL:
                    return "ODBC";
                default:
                    return "";
            }
        }
    }
}
