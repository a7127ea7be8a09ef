using BRASATEC.ZaldeVia.Classes;
using LighthouseStudio.Core.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
	/// <summary>
	/// This interface allows callers to get export symbols for an object if the object implements this interface.  The object could be a Question or an Attribute
	/// </summary>
	public interface IDataOwner
	{
		/// <summary>
		/// Which kind of data this owner contributes to exports.
		/// </summary>
		DataCategory Category { get; }
		/// <summary>
		/// Value labels for one exported variable, looked up by its export name.
		/// </summary>
		IList<ExportSymbol.ValueLabel> GetValueLabels(ILighthouseProject lighthouseProject, string exportName);
		/// <summary>
		/// The recode map, when given, changes the values and labels written for the symbol.
		/// </summary>
		ExportSymbol GetExportSymbol(ILighthouseProject lighthouseProject, string strSymbolName, ICreateExportSymbols oExportType, RecodeMap oRecodeMap);
	}
}
