/*
 * Declares one read-only double setting that implementers must supply; nothing here constrains its
 * range.
 */
namespace BRASATEC.Analysis.Aca.Ols.Abstractions
{
    public interface IAcaOlsSettings
    {
        double UnacceptableExtrapolation { get; }
    }
}
