/*
 * Abstract data-owner base: subclasses provide serialization data, value labels for an export
 * name, and export-symbol creation. Category can be read publicly but only assigned inside this
 * class.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Interfaces
{
	abstract public class ADataOwner : IDataOwner
	{
		public abstract void GetObjectData(SerializationInfo info, StreamingContext context);

		public EDataCategory.Enum Category { get; private set; }

		public abstract List<ExportSymbol.SValueLabel> GetValueLabels(string strExportName);

		public abstract ExportSymbol GetExportSymbol(string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap);
	}
}
