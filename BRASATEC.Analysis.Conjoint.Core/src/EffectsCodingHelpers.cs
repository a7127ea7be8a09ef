using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Core.Extensions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Analysis.Conjoint.Core
{
	/// <summary>
	/// Converts effects-coded parameters (one reference level dropped per level-coded attribute)
	/// to the expanded form with one value per level, and back. The layout is main effects in
	/// attribute order, then each interaction in list order (rows are the first attribute's
	/// levels), then the none parameter last.
	/// </summary>
	public static class EffectsCodingHelpers
	{
		/// <summary>
		/// Adds the omitted reference level of each level-coded attribute as minus the sum of the
		/// others, so the levels of an attribute sum to zero; e.g. (0.5, -0.2) gives
		/// (0.5, -0.2, -0.3).
		/// </summary>
		public static double[] Expand(double[] utilities, IAttributeModel model, bool hasNone)
		{
			var expanded = new List<double>();
			var index = 0;
			for (var a = 0; a < model.Count; a++)
			{
				if (IsLevelCoded(model, a))
				{
					var sum = 0d;
					for (var l = 0; l < model[a].Count - 1; l++)
					{
						sum += utilities[index];
						expanded.Add(utilities[index++]);
					}
					expanded.Add(-sum);
				}
				else if (model.AttributeCodingMethods[a] != AttributeCodingMethod.Excluded)
				{
					expanded.Add(utilities[index++]);
				}
			}

			foreach (var interaction in model.Interactions)
			{
				if (interaction.IsInteractionExcluded(model))
				{
					continue;
				}

				var rows = ExpandedCount(model, interaction.Attribute1);
				var cols = ExpandedCount(model, interaction.Attribute2);
				var codedRows = IsLevelCoded(model, interaction.Attribute1) ? rows - 1 : rows;
				var codedCols = IsLevelCoded(model, interaction.Attribute2) ? cols - 1 : cols;
				var block = MatrixExtensions.AllocateMatrix<double>(rows, cols);
				for (var r = 0; r < codedRows; r++)
				{
					for (var c = 0; c < codedCols; c++)
					{
						block[r][c] = utilities[index++];
					}
				}
				// The omitted last column, then the omitted last row (corner included), make
				// every row and column of the block sum to zero.
				if (codedCols < cols)
				{
					for (var r = 0; r < codedRows; r++)
					{
						block[r][cols - 1] = -block[r].Take(codedCols).Sum();
					}
				}
				if (codedRows < rows)
				{
					for (var c = 0; c < cols; c++)
					{
						block[rows - 1][c] = -Enumerable.Range(0, codedRows).Sum(r => block[r][c]);
					}
				}
				foreach (var row in block)
				{
					expanded.AddRange(row);
				}
			}

			if (hasNone)
			{
				expanded.Add(utilities[index]);
			}

			return expanded.ToArray();
		}

		/// <summary>
		/// The inverse of <see cref="Expand"/>: drops the reference level of each level-coded
		/// attribute and the reference row and column of each interaction block.
		/// </summary>
		public static double[] Compress(double[] utilities, IAttributeModel model, bool hasNone)
		{
			var compressed = new List<double>();
			var index = 0;
			for (var a = 0; a < model.Count; a++)
			{
				var count = ExpandedCount(model, a);
				var coded = IsLevelCoded(model, a) ? count - 1 : count;
				compressed.AddRange(utilities.Skip(index).Take(coded));
				index += count;
			}

			foreach (var interaction in model.Interactions)
			{
				if (interaction.IsInteractionExcluded(model))
				{
					continue;
				}

				var rows = ExpandedCount(model, interaction.Attribute1);
				var cols = ExpandedCount(model, interaction.Attribute2);
				var codedRows = IsLevelCoded(model, interaction.Attribute1) ? rows - 1 : rows;
				var codedCols = IsLevelCoded(model, interaction.Attribute2) ? cols - 1 : cols;
				for (var r = 0; r < codedRows; r++)
				{
					compressed.AddRange(utilities.Skip(index + r * cols).Take(codedCols));
				}
				index += rows * cols;
			}

			if (hasNone)
			{
				compressed.Add(utilities[index]);
			}

			return compressed.ToArray();
		}

		/// <summary>
		/// One label per expanded parameter, in the layout of <see cref="Expand"/>: level labels
		/// for level-coded attributes, the attribute label for coded ones, "A x B" terms for
		/// interactions and "None" last. Unless dirtyLabels is set, line breaks are replaced by
		/// spaces and the labels are trimmed.
		/// </summary>
		public static IEnumerable<string> GetExpandedVariableLabels(this IAttributeModel model, bool hasNoneAttribute, bool dirtyLabels = true)
		{
			var labels = new List<string>();
			for (var a = 0; a < model.Count; a++)
			{
				if (IsLevelCoded(model, a))
				{
					labels.AddRange(model[a].GetLevelLabels());
				}
				else if (model.AttributeCodingMethods[a] != AttributeCodingMethod.Excluded)
				{
					labels.Add(model[a].Label);
				}
			}

			for (var i = 0; i < model.Interactions.Count; i++)
			{
				var terms = model.GetInteractionLabels(i);
				if (terms != null)
				{
					labels.AddRange(terms);
				}
			}

			if (hasNoneAttribute)
			{
				labels.Add("None");
			}

			return dirtyLabels ? labels : labels.Select(l => (l ?? string.Empty).StripReturns().Trim()).ToList();
		}

		/// <summary>
		/// One label per effects-coded parameter, in the layout of <see cref="Compress"/>: the level
		/// labels but the last for level-coded attributes, the attribute label for coded ones,
		/// "A x B" terms of those for interactions and "None" last. Cleaned as in
		/// <see cref="GetExpandedVariableLabels"/>.
		/// </summary>
		public static IEnumerable<string> GetEffectsVariableLabels(this IAttributeModel model, bool hasNoneAttribute, bool dirtyLabels = true)
		{
			var main = Enumerable.Range(0, model.Count).Select(a => IsLevelCoded(model, a)
				? model[a].GetLevelLabels().Take(model[a].Count - 1).ToList()
				: model.AttributeCodingMethods[a] == AttributeCodingMethod.Excluded ? new List<string>() : new List<string> { model[a].Label }).ToList();
			var labels = main.SelectMany(l => l).ToList();
			foreach (var interaction in model.Interactions)
			{
				labels.AddRange(from row in main[interaction.Attribute1] from col in main[interaction.Attribute2] select string.Format("{0} x {1}", row, col));
			}

			if (hasNoneAttribute)
			{
				labels.Add("None");
			}

			return dirtyLabels ? labels : labels.Select(l => (l ?? string.Empty).StripReturns().Trim()).ToList();
		}

		private static bool IsLevelCoded(IAttributeModel model, int attribute)
		{
			var method = model.AttributeCodingMethods[attribute];
			return method == AttributeCodingMethod.PartWorth || method == AttributeCodingMethod.Piecewise;
		}

		private static int ExpandedCount(IAttributeModel model, int attribute)
		{
			if (IsLevelCoded(model, attribute))
			{
				return model[attribute].Count;
			}
			return model.AttributeCodingMethods[attribute] == AttributeCodingMethod.Excluded ? 0 : 1;
		}
	}
}
