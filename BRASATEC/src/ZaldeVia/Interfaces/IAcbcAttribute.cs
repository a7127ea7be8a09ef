/*
 * Declares an ACBC attribute that is a study node and persists project data, reports its type and
 * level list name, and clones itself.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IAcbcAttribute : IStudyNode, BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData
	{
		AcbcAttributeType AttributeType { get; }
		string LevelListName { get; }
		IAcbcAttribute Clone();
	}
}
