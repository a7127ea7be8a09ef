/*
 * Preview targets with Undefined as 0 and the rest counting up from Project at 1.
 */
namespace BRASATEC.ZaldeVia.Modules
{
    public enum PreviewType
    {
        Undefined = 0,
        Project = 1,
        Page,
        Question,
        PaperAndPencil,
        StudyNavigator
    }
}
