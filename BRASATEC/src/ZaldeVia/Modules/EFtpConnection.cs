using System;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// Defines ftp connection types: standard ftp, ssl ftp, ssh ftp, and ftp auto-
    /// detection.
    /// </summary>
    public static class EFtpConnection
    {
        /// <summary>
        /// FTP is the zero value and is also what StringToEnum returns for text it does not know.
        /// </summary>
        public enum Enum
        {
            FTP,
            SSL,
            SSH,
            AUTO_DETECT,
        }

        public static string EnumToString(Enum enumValue)
        {
            switch (enumValue)
            {
                case Enum.FTP: return "FTP";
                case Enum.SSL: return "SSL";
                case Enum.SSH: return "SSH";
                case Enum.AUTO_DETECT: return "AUTO_DETECT";
                default: return "";
            }
        }

        /// <summary>
        /// Matching ignores case; any text other than FTP, SSL, SSH or AUTO_DETECT, including the empty string,
        /// yields FTP. A null string throws.
        /// </summary>
        public static Enum StringToEnum(string strValue)
        {
            switch (strValue.ToUpper())
            {
                case "FTP": return Enum.FTP;
                case "SSL": return Enum.SSL;
                case "SSH": return Enum.SSH;
                case "AUTO_DETECT": return Enum.AUTO_DETECT;
                default: return Enum.FTP;
            }
        }
    }
}
