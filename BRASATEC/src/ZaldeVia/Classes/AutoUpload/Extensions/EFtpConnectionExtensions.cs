/*
 * Converts each EFtpConnection.Enum member that has a counterpart (FTP, SSL, SSH, AUTO_DETECT) to
 * the FtpConnectionType member of the same name, using a plain switch and no other lookup.
 */
using BRASATEC.Shared.EnterpriseDTFtpNetProWrapper;
using BRASATEC.ZaldeVia.Modules;
using System;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class EFtpConnectionExtensions
    {
        public static FtpConnectionType ToFtpConnectionType(this EFtpConnection.Enum eType)
        {
            switch (eType)
            {
                case EFtpConnection.Enum.FTP:
                    return FtpConnectionType.FTP;
                case EFtpConnection.Enum.SSL:
                    return FtpConnectionType.SSL;
                case EFtpConnection.Enum.SSH:
                    return FtpConnectionType.SSH;
                case EFtpConnection.Enum.AUTO_DETECT:
                    return FtpConnectionType.AUTO_DETECT;
                default:
                    // Any other value, including an integer cast to the enum, has no mapping and
                    // throws InvalidOperationException naming both enum types and the value.
                    throw new InvalidOperationException($"There is no appropriate conversion from enum type {nameof(EFtpConnection)} of value {eType} to enum type {nameof(FtpConnectionType)}.");
            }
        }
    }
}
