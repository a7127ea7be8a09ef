using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRASATEC.Files.Writers.Csv;
using BRASATEC.Shared.OperationResult;

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Writes cluster membership records as a CSV. One column per distinct group
/// count; one row per record.
/// </summary>
internal static class ClusterMembershipCsvWriter
{
	public static OperationResult Write(IEnumerable<ClusterMembershipRecord> records, string fileName)
	{
		try
		{
			// A null sequence is treated as empty, so both produce the same error result.
			var recordList = records?.ToList() ?? new List<ClusterMembershipRecord>();
			if (recordList.Count == 0)
			{
				return new OperationResult(OperationResultStatus.Error,
					"There is no cluster membership to export for this run.");
			}

			// Group counts in stable ascending order.
			var groupCounts = recordList
				.Select(x => x.GroupCount)
				.Distinct()
				.OrderBy(x => x)
				.ToList();

			// Preserve record order from the source records.
			var orderedIds = recordList.Select(x => x.RecordId).Distinct().ToList();

			// Duplicate (RecordId, GroupCount) pairs keep the first label seen; later ones are
			// ignored.
			var lookup = recordList
				.GroupBy(x => (x.RecordId, x.GroupCount))
				.ToDictionary(g => g.Key, g => g.First().ClusterLabel);

			// The writer formats with the current culture, so separators and number formatting
			// follow the user's locale.
			var csvWriter = new CsvFileWriter(fileName, CultureInfo.CurrentCulture);
			try
			{
				var headerValues = new List<string> { "sys_RespNum" };
				headerValues.AddRange(groupCounts.Select(groupCount => string.Format("{0} Groups", groupCount)));
				csvWriter.WriteRecord(headerValues);

				foreach (var recordId in orderedIds)
				{
					var rowValues = new List<string> { recordId };
					foreach (var groupCount in groupCounts)
					{
						// A record missing from one group count gets an empty cell, so every row
						// has one cell per header column.
						rowValues.Add(lookup.TryGetValue((recordId, groupCount), out var label)
							? FormatLabel(label)
							: string.Empty);
					}
					csvWriter.WriteRecord(rowValues);
				}

				csvWriter.Close();
			}
			finally
			{
				(csvWriter as IDisposable)?.Dispose();
			}
		}
		catch (Exception e)
		{
			// Any failure, including file access errors, is returned as an error result carrying
			// the exception message rather than thrown.
			return new OperationResult(OperationResultStatus.Error, e.Message);
		}
		return new OperationResult(OperationResultStatus.Success);
	}

	// Cluster labels are zero-based internally; export them as one-based for readability.
	private static string FormatLabel(int clusterLabel)
	{
		// Zero-based labels become one-based, e.g. 0 is written as 1 and 2 as 3; any negative
		// label is written as "Outlier".
		return clusterLabel >= 0
			? (clusterLabel + 1).ToString(CultureInfo.CurrentCulture)
			: "Outlier";
	}
}
