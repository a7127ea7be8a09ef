/*
 * Declares one operation that creates a VAL file, given status and user-interaction services.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Desktop.Legacy.Progress;

namespace BRASATEC.Desktop.Data.Cbc.LatentClass.Project
{
    public interface IExportLegacyFiles
    {
        void CreateVALFile(IStatus status, IUserInteraction userInteraction);
    }
}
