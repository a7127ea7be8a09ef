/*
 * A study node that loads and saves project data and clones itself.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IAttribute
		: IStudyNode,
			IPersistProjectData
	{
		EAttributeType.Enum AttributeType { get; }

		string LevelListName { get; }

		IAttribute Clone();
	}
}
