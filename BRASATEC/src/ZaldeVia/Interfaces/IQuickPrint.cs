/*
 * Holds one method that prints an item to an IPrintToFile using a Hashtable of settings.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IQuickPrint
    {
        void QuickPrint(IPrintToFile oFile, Hashtable dictSettings);
    }
}
