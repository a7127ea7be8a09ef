/*
 * Shows a MaxDiff exercise's design prohibitions in a read-only dialog, grouped by item.
 * ProhibitionGroup pairs one item's display text with its prohibited partners, each prohibition is
 * listed under both of its items, and the only command closes the window with a false result.
 */
using Prism.Commands;
using Prism.Mvvm;
using BRASATEC.Analysis.Simulation.MaxDiff.Abstractions;
using BRASATEC.Extensions.Core;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;

namespace BRASATEC.Desktop.Wpf.Simulation.MaxDiff
{
	[ExcludeFromCodeCoverage]
	internal class ProhibitionGroup
	{
		public string Key { get; }

		public string[] Items { get;  }

		public ProhibitionGroup(string key, IEnumerable<string> items)
		{
			this.Key = key;
			this.Items = items.AsArray();
		}
	}

	[ExcludeFromCodeCoverage]
	internal class ProhibitionsWindowViewModel : BindableBase
	{
		private readonly string[] _itemLabels;

		private ProhibitionsWindowViewModel()
		{
			this.CloseWindowCancelCommand = new DelegateCommand<Window>(this.CloseWindowCancelExecute);
		}

		public ProhibitionsWindowViewModel(IMaxDiffSimulationExerciseInfo exercise) : this()
		{
			_itemLabels = exercise.ItemLabels.AsArray();

			// Emitting both orders makes grouping symmetric: prohibition (0, 2) with labels A, B,
			// C yields group "1. A" holding "3. C" and group "3. C" holding "1. A".
			static IEnumerable<(int, int)> MakePair(BRASATEC.Design.MaxDiff.Abstractions.MaxDiffDesignProhibition p)
			{
				return new[] { (p.FirstItem, p.SecondItem), (p.SecondItem, p.FirstItem) };
			}

			// The query is deferred, so it re-runs each time the property is enumerated.
			this.DesignProhibitions = exercise.DesignProhibitions
				.SelectMany(MakePair)
				.GroupBy(x => x.Item1)
				.Select(g => new ProhibitionGroup(
						$"{g.Key + 1}. {_itemLabels[g.Key]}"
						, g.Select(x => $"{x.Item2 + 1}. {_itemLabels[x.Item2]}")));
		}

		public IEnumerable<ProhibitionGroup> DesignProhibitions { get; }

		public DelegateCommand<Window> CloseWindowCancelCommand { get; }
		private void CloseWindowCancelExecute(Window window)
		{
			if (window != null)
			{
				window.DialogResult = false;
				window.Close();
			}
		}
	}
}
