namespace BRASATEC.Analysis.Histograms
{
    // Callers (165) import this namespace but use none of its members yet; this type only makes
    // the namespace exist.
    internal static class NamespaceAnchor
    {
    }
}
