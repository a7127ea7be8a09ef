/*
 * Five kinds of library tree node, numbered from zero in declaration order.
 */
namespace BRASATEC.LighthouseStudio.Classes.Library
{
    public enum LibraryNodeType
    {
        Library,
        Question,
        Block,
        Folder,
        Standard
    }
}
