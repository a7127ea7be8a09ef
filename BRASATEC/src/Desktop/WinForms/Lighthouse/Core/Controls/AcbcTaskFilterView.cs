using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Modules;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.Desktop.WinForms.Lighthouse.Core.Controls
{
	/// <summary>
	/// The ACBC analysis "Task Filter" page: which sections (BYO, screener, tournament) and which BYO
	/// attributes the analysis includes. The AcbcExerciseAnalysisModel twin of AcbcTaskFilterControl;
	/// the choices are written into the model by Save (and Verify).
	/// </summary>
	public class AcbcTaskFilterView : UserControl
	{
		private readonly AcbcExercise _exercise;
		private readonly AcbcExerciseAnalysisModel _analysisModel;
		private readonly ILighthouseProject _lighthouseProject;

		private List<string> _attNamesInRowOrder;
		private List<int> _attListIndexInRowOrder;
		private int _summedPricingRow = -1;

		private brasatecCheckTreeView ctlTaskFilter;

		public AcbcTaskFilterView(AcbcExercise exercise, AcbcExerciseAnalysisModel analysisModel, ILighthouseProject lighthouseProject)
		{
			_exercise = exercise;
			_analysisModel = analysisModel;
			_lighthouseProject = lighthouseProject;
			if (_analysisModel.AttributesExcludedFromByo == null)
			{
				_analysisModel.AttributesExcludedFromByo = new List<int>();
			}
			InitializeComponent();
			DiscoverAttributes();
			TaskFilterToUI();
		}

		public List<int> ByoExcludedAtts => _analysisModel.AttributesExcludedFromByo;

		public bool IncludeByo => _analysisModel.IncludeByo;

		public bool IncludeScreener => _analysisModel.IncludeScreener;

		public bool IncludeTournament => _analysisModel.IncludeTournament;

		/// <summary>
		/// Copies the tree state into the analysis model.
		/// </summary>
		public void Save()
		{
			UIToTaskFilter();
		}

		/// <summary>
		/// True when any section or BYO attribute is unchecked (compared with the all-included state).
		/// </summary>
		public bool IsModified()
		{
			ArrayList nodes = new ArrayList();
			ctlTaskFilter.GetCheckTreeViewNodes(nodes);

			foreach (CheckTreeViewNode node in nodes)
			{
				if (!node.Checked)
					return true;

				if (node.Children != null)
				{
					foreach (var child in node.Children)
					{
						if (!child.Checked)
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// All sections included; placeholders and ACBC attributes without IncludeInByo are left out
		/// of BYO, and the summed price is never listed.
		/// </summary>
		public void Reset()
		{
			_analysisModel.AttributesExcludedFromByo = new List<int>();
			for (var i = 0; i < _exercise.AttributeListManager.Attributes.Count; i++)
			{
				var attr = _exercise.AttributeListManager.Attributes[i];
				switch (attr.AttributeType)
				{
					case AcbcAttributeType.SummedPrice:
						continue;
					case AcbcAttributeType.Normal:
						if (((AcbcAttribute)attr).IncludeInByo)
							continue;
						_analysisModel.AttributesExcludedFromByo.Add(i);
						break;
					case AcbcAttributeType.Placeholder:
						_analysisModel.AttributesExcludedFromByo.Add(i);
						break;
				}
			}
			_analysisModel.IncludeByo = _analysisModel.IncludeScreener = _analysisModel.IncludeTournament = true;
			TaskFilterToUI();
		}

		/// <summary>
		/// The attributes in the list, less the summed price (which has no BYO checkbox).
		/// </summary>
		private int NumByoAttributes => _exercise.AttributeListManager.Attributes.Count - (_summedPricingRow == -1 ? 0 : 1);

		/// <summary>
		/// Saves, then checks that at least one section with content is included.
		/// </summary>
		public bool Verify()
		{
			UIToTaskFilter();

			return (IncludeByo && ByoExcludedAtts.Count != NumByoAttributes) ||
				   IncludeTournament ||
				   IncludeScreener;
		}

		/// <summary>
		/// Node 0 is BYO (one child per attribute row but the summed price), 1 Screener, 2 Tournament.
		/// </summary>
		private void UIToTaskFilter()
		{
			ArrayList nodes = new ArrayList();
			ctlTaskFilter.GetCheckTreeViewNodes(nodes);

			var byoNode = (CheckTreeViewNode)nodes[0];
			_analysisModel.IncludeByo = byoNode.Checked;

			var children = byoNode.Children;
			if (children != null)
			{
				_analysisModel.AttributesExcludedFromByo.Clear();
				int childIndex = 0;
				for (int i = 0; i < _attListIndexInRowOrder.Count; i++)
				{
					if (i == _summedPricingRow)
						continue;

					var attNode = children[childIndex++];
					if (!attNode.Checked)
						_analysisModel.AttributesExcludedFromByo.Add(_attListIndexInRowOrder[i]);
				}
			}

			_analysisModel.IncludeScreener = ((CheckTreeViewNode)nodes[1]).Checked;
			_analysisModel.IncludeTournament = ((CheckTreeViewNode)nodes[2]).Checked;
		}

		private void TaskFilterToUI()
		{
			ArrayList parentNodes = new ArrayList();
			var attNodes = new List<CheckTreeViewNode>();

			var byoNode = new CheckTreeViewNode { Name = "BYO", Checked = _analysisModel.IncludeByo };
			for (int row = 0; row < _attNamesInRowOrder.Count; row++)
			{
				if (row == _summedPricingRow)
					continue;

				var attNode = new CheckTreeViewNode { Name = _attNamesInRowOrder[row] };
				if (_analysisModel.AttributesExcludedFromByo.Contains(_attListIndexInRowOrder[row]))
					attNode.Checked = false;
				attNodes.Add(attNode);
			}
			byoNode.Children = attNodes;
			byoNode.Expanded = true;
			parentNodes.Add(byoNode);

			parentNodes.Add(new CheckTreeViewNode { Name = "Screener Section", Checked = _analysisModel.IncludeScreener });
			parentNodes.Add(new CheckTreeViewNode { Name = "Choice Task Tournament Section", Checked = _analysisModel.IncludeTournament });

			ctlTaskFilter.SetCheckTreeViewNodes(parentNodes);
		}

		/// <summary>
		/// One row per attribute of the exercise's attribute list (names and list indexes).
		/// </summary>
		private void DiscoverAttributes()
		{
			var attList = _lighthouseProject.ListManager.GetParentListByNameOrDefault(_exercise.AttributeListManager.AttributeListName);

			_attNamesInRowOrder = new List<string>();
			_attListIndexInRowOrder = new List<int>();
			_summedPricingRow = -1;

			if (attList != null)
			{
				for (int i = 0; i < attList.Count; i++)
				{
					if (_exercise.AttributeListManager.IsAttribute(i))
					{
						var item = attList[i];
						_attNamesInRowOrder.Add(!string.IsNullOrEmpty(item.FriendlyLabel) ? item.FriendlyLabel : StringHelpers.ReplaceWhitespaceCharactersWithSpaces(item.DisplayText));
						_attListIndexInRowOrder.Add(i);

						if (_exercise.AttributeListManager.Attributes[i].AttributeType == AcbcAttributeType.SummedPrice)
						{
							_summedPricingRow = _attNamesInRowOrder.Count - 1;
						}
					}
				}
			}
		}

		private void InitializeComponent()
		{
			ctlTaskFilter = new brasatecCheckTreeView();
			SuspendLayout();

			ctlTaskFilter.Dock = DockStyle.Fill;
			ctlTaskFilter.Margin = new Padding(0);
			ctlTaskFilter.Name = "ctlTaskFilter";

			Controls.Add(ctlTaskFilter);
			Margin = new Padding(0);
			Name = "AcbcTaskFilterView";
			Size = new System.Drawing.Size(331, 296);
			ResumeLayout(false);
		}
	}
}
