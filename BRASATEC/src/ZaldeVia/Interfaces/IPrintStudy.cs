/*
 * Print contract using the untyped ArrayList and Hashtable; tree nodes flow out through the Get
 * method and back in through the Set method, which returns a bool.
 */
using System.Collections;

namespace BRASATEC.ZaldeVia.Interfaces
{
    public interface IPrintStudy
    {
        void GetTreeViewNodes(ArrayList colTreeViewNodes, Modules.EPrintMethod.Enum enumMethod);

        bool SetTreeViewNodes(ArrayList colTreeViewNodes, Modules.EPrintMethod.Enum enumMethod);

        void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce);
    }
}
