/*
 * Layout direction numbered 1 to 3 with None last at 3, so zero names no member.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum FreeFormatTableLayoutDirection
    {
        Vertical    = 1,
        Horizontal  = 2,
        None  =  3
    }
}
