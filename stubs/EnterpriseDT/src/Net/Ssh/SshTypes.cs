// Stand-in for the EnterpriseDT library's SSH settings (EnterpriseDT.Net.Ssh). SFTP goes through
// SSH.NET with its own choice of algorithms; these settings are only held.
using System;

namespace EnterpriseDT.Net.Ssh
{
    [Flags]
    public enum SSHCipherAlgorithm
    {
        None = 0,
        AES128_CTR = 1,
        AES192_CTR = 2,
        AES256_CTR = 4,
        AES128_CBC = 8,
        AES192_CBC = 16,
        AES256_CBC = 32,
        DIFFIE_HELLMAN_GROUP1_SHA1 = 64,
        DIFFIE_HELLMAN_GROUP14_SHA1 = 128,
        DIFFIE_HELLMAN_GROUP_EXCHANGE_SHA1 = 256,
        DIFFIE_HELLMAN_GROUP_EXCHANGE_SHA256 = 512,
        DIFFIE_HELLMAN_GROUP_SHA512 = 1024,
        ECDH_SHA2_NISTP256 = 2048,
        ECDH_SHA2_NISTP384 = 4096,
        ECDH_SHA2_NISTP521 = 8192,
        All = 16383
    }

    [Flags]
    public enum SSHPublicKeyAlgorithm
    {
        None = 0,
        DSA = 1,
        RSA = 2,
        All = 3,
        AUTOMATIC = All
    }

    [Flags]
    public enum SSHKeyExchangeMethod
    {
        None = 0,
        DiffieHellmanGroup1SHA1 = 1,
        DiffieHellmanGroup14SHA1 = 2,
        DiffieHellmanGroupExchangeSHA256 = 4,
        All = 7,
        AUTOMATIC = All
    }

    [Flags]
    public enum SSHMACAlgorithm
    {
        None = 0,
        MACSHA1 = 1,
        MACSHA256 = 2,
        MACSHA512 = 4,
        HMAC_SHA1_96 = 8,
        HMAC_MD5_96 = 16,
        All = 31
    }

    [Flags]
    public enum SSHCompressionAlgorithm
    {
        None = 0,
        Zlib = 1,
        ZLIB = Zlib,
        All = 1
    }

    public enum AuthenticationType
    {
        None,
        Password,
        PublicKey,
        KeyboardInteractive,
        PASSWORD_KBDINTERACTIVE
    }
}
