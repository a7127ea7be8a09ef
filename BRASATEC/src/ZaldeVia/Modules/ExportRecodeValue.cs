/*
 * NoRecode is the implicit zero, so an unset value means no recode.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum ExportRecodeValue { NoRecode, OtherSpecify, NoneOfTheAbove, List, Question };
}
