/*
 * Kinds of node in a library tree; Library is 0 and the default value.
 */
namespace BRASATEC.LighthouseStudio.Library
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
