/*
 * Turns a headerless CSV file into the sorted, distinct zero-based indices of the exercise items
 * it names. A single row is read as a list of entries; with several rows, each row holds either
 * one entry or an entry beside a yes/no flag in either order. Entries match item labels
 * case-insensitively or, failing that, as one-based item numbers, and an unreadable layout or
 * unknown entry throws.
 */
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Files.Readers.Csv;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	internal static class ScenarioFileReader
	{
		private static readonly HashSet<string> _truthyValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "true", "yes", "1", "enabled", "on" };
		private static readonly HashSet<string> _falsyValues = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "false", "no", "0", "disabled", "off" };

		public static IEnumerable<int> ReadFromFile(string fileName, IMaxDiffExerciseInfo exerciseInfo, CultureInfo culture)
		{
			using var reader = new CsvFileReader(fileName, hasHeader: false, culture);

			var originalList = exerciseInfo.ItemLabels.ToList();
			var includedIndices = new HashSet<int>();

			var rows = reader.ToList();
			// Null rows and rows with no cells are dropped before the layout is chosen, so
			// trailing empty lines do not turn a one-row file into the multi-row form.
			rows.RemoveAll(x => x == null || x.Length == 0);

			if (rows.Count == 0)
			{
				throw new Exception("The file contains no data.");
			}
			else if (rows.Count == 1)
			{
				foreach (var x in rows[0])
				{
					AddLabelIndex(x);
				}
			}
			else
			{
				foreach (var row in rows)
				{
					if (row.Length == 1)
					{
						var label = row[0]?.ToString()?.Trim();
						AddLabelIndex(label);
					}
					else if (row.Length == 2)
					{
						var first = row[0]?.ToString()?.Trim();
						var second = row[1]?.ToString()?.Trim();

						var lhsBool = ParseBoolean(first);
						var rhsBool = ParseBoolean(second);

						// A true flag beside a non-flag keeps the entry, and a false flag skips
						// the row silently. Both cells parsing as flags throws, so a row "yes, 1"
						// fails even though 1 could be an item number.
						if (lhsBool == true && rhsBool == null)
						{
							AddLabelIndex(second);
						}
						else if (rhsBool == true && lhsBool == null)
						{
							AddLabelIndex(first);
						}
						else if ((lhsBool == null && rhsBool == null) || (lhsBool != null && rhsBool != null))
						{
							throw new Exception("The file format is not recognized. Expected a boolean followed by a label or vice versa.");
						}
	
					}
					else
					{
						throw new Exception("The file layout could not be determined.");
					}
				}
			}

			reader?.Close();

			return includedIndices.OrderBy(x => x);

			void AddLabelIndex(string text)
			{
				if (!string.IsNullOrEmpty(text))
				{
					int index = originalList.FindIndex((original) => string.Equals(original, text, StringComparison.OrdinalIgnoreCase));
					// The number fallback applies only when no label matches: "3" against labels
					// without "3" gives index 2, while "0" or a number past the count throws.
					if (index == -1 && text.IsPositiveInteger())
					{
						index = int.Parse(text) - 1;
						if (index < 0 || index >= originalList.Count)
						{
							throw new Exception($"The index ({text}) is out of range for the list of labels.");
						}
					}

					if (index != -1)
					{
						includedIndices.Add(index);
					}
					else
					{
						throw new Exception($"The text ({text}) cannot be found in the list of labels.");
					}
				}
			}

			bool? ParseBoolean(string input)
			{
				if (string.IsNullOrWhiteSpace(input))
				{
					return null;
				}

				string lowerInput = input.Trim().ToLower();

				if (_truthyValues.Contains(lowerInput))
				{
					return true;
				}

				if (_falsyValues.Contains(lowerInput))
				{
					return false;
				}

				return null;
			}
		}
	}
}
