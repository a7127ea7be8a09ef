/*
 * Standard is 1 and Reversed implicitly 2; zero matches neither.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum CvaScaleDirection
    {
        Standard = 1,
        Reversed
    }
}
