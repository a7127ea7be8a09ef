/*
 * Supplies the multiplier that pushes unacceptable levels below acceptable ones.
 */
namespace BRASATEC.Analysis.Aca.Ols
{
    public interface IAcaOlsSettings
    {
        double UnacceptableExtrapolation { get; }
    }
}
