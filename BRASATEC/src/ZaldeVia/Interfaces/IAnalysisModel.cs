/*
 * Declares an analysis model with id, name, type, order index and a nullable last-run time, a
 * string summary of its settings, and a factory for its IAnalyzer; it also inherits cloning,
 * equality, settings serialization and error queries.
 */
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.Serialization.Dictionary;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.Desktop.Application.Abstractions;
using System;
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Interfaces
{
	public interface IAnalysisModel : IClonePersistable<IAnalysisModel>, IEquatable<IAnalysisModel>, ISerializeSettings, ISupportErrorQueries
	{
		string Id { get; set; }
		string Name { get; set; }
		AnalysisType AnalysisType { get; set; }
		int OrderIndex { get; set; }
		System.DateTime? LastRun { get; set; }
		IDictionary<string, string> GetSettingsSummary();
		IAnalyzer CreateAnalyzer();
	}
}
