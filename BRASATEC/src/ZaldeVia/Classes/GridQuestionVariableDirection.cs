/*
 * Rows is 1 and Columns implicitly 2; zero matches neither.
 */
namespace BRASATEC.ZaldeVia.Classes
{
    public enum GridQuestionVariableDirection
    {
        Rows = 1,
        Columns
    }
}
