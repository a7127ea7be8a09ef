/*
 * Versioning contract: a repository reports its CurrentVersion and a VersionKey string, and is
 * asked whether and how to upgrade from a previous version.
 */
namespace BRASATEC.ZaldeVia.Data
{
    public interface IRepository
    {
        void Upgrade(long previousVersion);
        bool ShouldUpgrade(long previousVersion);
        long CurrentVersion { get; }
        string VersionKey { get; }
    }
}
