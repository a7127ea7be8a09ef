/*
 * Declares reading an object's state from a StudyFile and writing it back; both calls receive a
 * dictionary of named dependencies, and only Load gets a project conversion.
 */
using System.Collections.Generic;

using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IPersistProjectData
	{
		void Load(StudyFile studyFile, IProjectConversion projectConversion, IDictionary<string, object> dependencies);

		void Save(StudyFile studyFile, IDictionary<string, object> dependencies);
	}
}
