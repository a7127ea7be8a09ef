/*
 * IPersistant is implemented explicitly with Load and Save that leave the study file untouched.
 */
using BRASATEC.ZaldeVia.Classes;

namespace BRASATEC.ZaldeVia.Interfaces
{
    abstract internal class APersistant : IPersistant
	{
		void IPersistant.Load(StudyFile studyFile)
		{
		}

		void IPersistant.Save(StudyFile studyFile)
		{
		}
	}
}
