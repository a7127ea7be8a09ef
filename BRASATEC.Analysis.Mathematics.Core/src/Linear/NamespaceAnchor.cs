namespace BRASATEC.Analysis.Mathematics.Core.Linear.Extensions
{
    // Callers (025) import this namespace but use none of its members yet; this type only makes
    // the namespace exist.
    internal static class NamespaceAnchor
    {
    }
}
