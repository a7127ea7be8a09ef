/*
 * IManageExportSymbols base whose three methods leave the passed lists, symbol table and callback
 * untouched. The methods are not virtual.
 */
using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
    abstract internal class AManageExportSymbols : IManageExportSymbols
	{
		public void GetFriendlyItems(List<string> oItems)
		{
		}
		public void LoadUploadSymbols(IList<UploadSymbol> oSymbolTable, IReportProgress oCallback, ESymbolUse.Enum enumType)
		{
		}
		public void GetAllSymbolNames(List<string> oNames)
		{
		}

	}
}
