/*
 * Print base where GetTreeViewNodes adds no nodes and PrintToFile writes nothing, while subclasses
 * must implement SetTreeViewNodes.
 */
using System;
using System.Collections;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	abstract internal class APrintStudy : IPrintStudy
	{
		public void GetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod)
		{
		}
		public abstract bool SetTreeViewNodes(ArrayList colTreeViewNodes, EPrintMethod.Enum enumMethod);
		public void PrintToFile(IPrintToFile oFile, Hashtable dictSettings, bool bForce)
		{
		}

	}
}
