using System.Reflection;
using BRASATEC.ZaldeVia.AssemblyInfo;

// The start's version, from AssemblyConstants (the build generates no assembly attributes).
[assembly: AssemblyVersion(AssemblyConstants.VersionWithRevision)]
[assembly: AssemblyFileVersion(AssemblyConstants.VersionWithRevision)]
[assembly: AssemblyInformationalVersion(AssemblyConstants.Version)]
