/*
 * A contract for survey parts that expose a checkable tree per print format, accept an edited tree
 * back, and print through an IPrintToFile.
 */
using System.Collections;
using System.Collections.Generic;

namespace BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions
{
    public interface IPrintSurvey
    {
        IEnumerable<CheckTreeViewNode> GetTreeViewNodes(PrintSurveyMethod printMethod);
        bool SetTreeViewNodes(IList<CheckTreeViewNode> treeViewNodes, PrintSurveyMethod printMethod);
        void PrintToFile(IPrintToFile printToFile, IDictionary<string, object> dependencies, bool force, ref Hashtable settings);
    }
}
