/*
 * Holds two fixed extension lists: a required one with .att and an optional one with .con, .eff
 * and .val, each with its leading dot.
 */
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    [ExcludeFromCodeCoverage]
    public sealed class ImportFileInfo
    {
        public static readonly string[] OptionalExtensions = { ".con", ".eff", ".val" };
        public static readonly string[] RequiredExtensions = { ".att" };
    }
}
