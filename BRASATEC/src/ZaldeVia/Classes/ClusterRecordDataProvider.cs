/*
 * Loads the selected variables for every filtered respondent into a list of records. Each record
 * holds the respondent ID and one double per variable label. Each label is then classed as
 * categorical when the project reports value labels for it, and as numeric otherwise. Values go
 * through cva, so one blank or non-numeric cell stops the whole load with an exception. IDs is
 * rebuilt from the stored records on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Analysis.Cluster.Core;
using BRASATEC.Data.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Data;
using VariableType = BRASATEC.Data.Abstractions.VariableType;

namespace BRASATEC.ZaldeVia.Classes;

internal class ClusterRecordDataProvider : List<ClusterDataRecord>, IClusteringDataProvider
{
	public ClusterRecordDataProvider(ILighthouseProject lighthouseProject, IEnumerable<string> variableLabels, IEnumerable<string> filters)
	{
		using var timer = new BRASATEC.Diagnostics.Core.TraceTimer("ClusterRecordDataProvider.ctor()");

		VariableLabels = variableLabels.ToList();

		// Stream records directly from the enumerable instead of materializing all into a list
		foreach (var respondentRecord in AnalysisHelpers.GetDataTable(
			         null,
			         RespondentNumberingMethod.Internal,
			         "sys_RespNum",
			         variableLabels,
			         null,
			         filters,
			         lighthouseProject))
		{
			// Values follow the order of variableLabels, which lines them up by index with
			// VariableLabels and VariableInfo.
			var variables = variableLabels
				.Select(label => cva(respondentRecord, label))
				.ToList();

			var record = new ClusterDataRecord(respondentRecord.RespondentNumberingValueString, variables);
			Add(record);
			IDs.Add(respondentRecord.RespondentNumberingValueString);
		}

		// Extract variable info for the variables the user actually selected
		var variableInfoList = new List<ClusterVariableInfo>();

		var dataInfoCollection = lighthouseProject.DataManager.GetDataInfo();
		foreach (var label in variableLabels)
		{
			if (dataInfoCollection.TryGetValue(label, out var dataInfo))
			{
				var valueLabels = dataInfo.Owner?.GetValueLabels(lighthouseProject, label);

				// A missing or empty value-label list counts as numeric, the same as an unknown
				// label. A categorical entry carries the label count, so 5 value labels give a
				// count of 5.
				if (valueLabels is { Count: > 0 })
				{
					var categoriesCount = valueLabels.Count;
					variableInfoList.Add(new ClusterVariableInfo(VariableType.Categorical, categoriesCount));
				}
				else
				{
					variableInfoList.Add(new ClusterVariableInfo(VariableType.Numeric, 0));
				}
			}
			else
			{
				// Not a recognized metadata variable — fall back to numeric
				variableInfoList.Add(new ClusterVariableInfo(VariableType.Numeric, 0));
			}
		}

		VariableInfo = variableInfoList;
	}

	public IList<string> IDs => this.Select(r => r.ID).ToList();
	public IList<string> VariableLabels { get; }
	public IList<ClusterVariableInfo> VariableInfo { get; }

	internal static double cva(RespondentRecord respondentRecord, string key)
	{
		var sourceValue = respondentRecord.GetString(key);
		try
		{
			// A blank cell is rejected before GetDouble is called, so it fails instead of being
			// converted. The catch then rethrows any failure with the raw source text included.
			if (string.IsNullOrWhiteSpace(sourceValue))
				throw new Exception("The value is empty or whitespace");
			return respondentRecord.GetDouble(key);
		}
		catch (Exception e)
		{
			throw new Exception(
				"Could not convert a value in the database (" + sourceValue +
				") to a number. Please contact support for more information. Error Message: " + e.Message);
		}
	}
}
