/*
 * Mutable value pair of two public int fields, both zero by default.
 */
namespace BRASATEC.ZaldeVia.Classes;

internal struct AttributeLevelPair
{
    public int Att;
    public int Lev;
}
