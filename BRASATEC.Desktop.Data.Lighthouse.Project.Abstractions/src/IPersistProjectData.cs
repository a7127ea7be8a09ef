/*
 * A contract for objects that load their state from a TextStreamReader and save it to a
 * TextStreamWriter, sharing a dependency dictionary.
 */
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public interface IPersistProjectData
    {
        void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies);
        void Save(TextStreamWriter writer, IDictionary<string, object> dependencies);
    }
}
