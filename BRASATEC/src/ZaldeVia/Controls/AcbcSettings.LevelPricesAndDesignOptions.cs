/*
 * Keeps the per-attribute level prices of the ACBC settings in step with the attribute grid and
 * shows them for one chosen attribute. m_colLevelPrices holds one list of price strings per
 * attribute row. UpdateLevelPricesNumAtts matches that count to the rows, and
 * UpdateLevelPricesNumLevs matches one row's list to the size of its level list.
 * UpdateLevelPricesCombo then picks the attribute and refills the price grid. Design-method enum
 * values also map to and from combo indices here.
 */
using BRASATEC.ZaldeVia.Classes;
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BRASATEC.ZaldeVia.Controls
{

	public partial class AcbcSettings : UserControl, IQuickPrint
	{
		/// <summary>
		/// Stores each attribute row's list-levels cell value as an int, one entry per row in row
		/// order.
		/// </summary>
		private void UpdateCurLevelComboNumAtts()
		{
			m_oCurLevelComboIdx.Clear();
			for (int i = 0, lastRow = dgvAttributes.RowCount - 1; i <= lastRow; i++)
				m_oCurLevelComboIdx.Add((int)dgvAttributes[ListLevelsColumn, i].Value);
		}

		/// <summary>
		/// Resizes row lRow's prices to its level list's count and keeps existing prices by
		/// position: 3 prices for a 5-level list gain 2 empty strings, while a 2-level list
		/// truncates them to 2.
		/// </summary>
		private void UpdateLevelPricesNumLevs(int lRow)
		{
            // Values below 2 give the row no level list, so its prices are cleared.
            if ((int)dgvAttributes[ListLevelsColumn, lRow].Value >= 2)
            {
                string strAttCatListName = ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, lRow]).FormattedValue.ToString();
                var levelList = ListManager.GetParentListByName(strAttCatListName);
                List<string> levelPrices = (List<string>)m_colLevelPrices[lRow];

                if (levelList != null)
				{
					if (levelPrices.Count > levelList.Count)
						levelPrices.RemoveRange(levelList.Count, levelPrices.Count - levelList.Count);
					else
					{
						string[] emptyPrices = new string[levelList.Count - levelPrices.Count];
                        for (var i = 0; i < emptyPrices.Length; i++)
                            emptyPrices[i] = "";
						levelPrices.AddRange(emptyPrices);
					}
				}
				else
					levelPrices.Clear();
			}
			else
				((List<string>)m_colLevelPrices[lRow]).Clear();
		}

		private void UpdateLevelPricesCombo()
		{
			cboLevelPrices.Items.Clear();
			int iSelIdx = -1;
			for (int i = 0, lastRow = dgvAttributes.RowCount - 1; i <= lastRow; i++)
			{
				string strName = dgvAttributes[AttributesColumn, i].Value.ToString();
				cboLevelPrices.Items.Add(strName);
				// The selection follows m_lLevelPricesAttIdx when it is a valid row and otherwise
				// falls back to the first entry; with no rows the index becomes -1.
				if (i == m_lLevelPricesAttIdx)
					iSelIdx = cboLevelPrices.Items.Count - 1;
			}
			if (iSelIdx == -1 && cboLevelPrices.Items.Count > 0)
				iSelIdx = 0;
			cboLevelPrices.SelectedIndex = iSelIdx;
			if (iSelIdx == -1)
				m_lLevelPricesAttIdx = -1;
			UpdateLevelPricesGrid();
		}

		private void UpdateLevelPricesGrid()
		{
			// Cleared first, so a negative index leaves an empty grid with editing disabled.
			dgvLevelPrices.RowCount = 0;
			cmdEditLevelPricesText.Enabled = false;
			int attIdx = m_lLevelPricesAttIdx;
			if (attIdx >= 0)
			{
				int ii = attIdx;
                string strAttCatListName = ((DataGridViewIndexableComboBoxCell)dgvAttributes[ListLevelsColumn, ii]).FormattedValue.ToString();
                var levelList = ListManager.GetParentListByName(strAttCatListName);
                if (levelList != null)
				{
					dgvLevelPrices.RowCount = levelList.Count;
					if (dgvLevelPrices.RowCount > 0)
						cmdEditLevelPricesText.Enabled = true;
					ii = 0;
					var lastLevel = levelList.Count - 1;
					while (ii <= lastLevel)
					{
						// Row headers number the levels from 1.
						dgvLevelPrices.Rows[ii].HeaderCell.Value = (ii + 1).ToString();
						dgvLevelPrices[0, ii].Value = levelList[ii].FriendlyLabelOrDisplayTextIfNone;
					ii += 1;
					}
					dgvLevelPrices.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
				}
				// Prices are placed by position; they line up with the level rows because
				// UpdateLevelPricesNumLevs sizes them from the same list.
				List<string> levelPrices = (List<string>)m_colLevelPrices[attIdx];
				ii = 0;
				var lastPrice = levelPrices.Count - 1;
				while (ii <= lastPrice)
				{
					dgvLevelPrices[COL_LEVEL_PRICE, ii].Value = levelPrices[ii];
				ii += 1;
				}
			}
		}

		private void UpdateLevelPricesNumAtts()
		{
			int iNewCount = dgvAttributes.RowCount;
			// Surplus lists are removed from the end, so surviving rows keep their prices.
			if (iNewCount < m_colLevelPrices.Count)
			{
				for (int i = m_colLevelPrices.Count - 1; i >= iNewCount; i--)
					m_colLevelPrices.RemoveAt(i);
			}

			else if (iNewCount > m_colLevelPrices.Count)
			{
				// The start value is read once, so this adds rows minus count lists: with 2 lists
				// and 5 rows, i runs 3 to 5 and adds 3.
				for (int i = m_colLevelPrices.Count + 1; i <= iNewCount; i++)
					m_colLevelPrices.Add(new List<string>());
			}
		}

		private static string[] GetAcbcDesignOptions() => new[]
        {
            "Attribute Balance",
            "Mixed Approach",
        };

		/// <summary>
		/// Returns the index into GetAcbcDesignOptions; any other value maps to 1.
		/// </summary>
		private static int AcbcDesignToAcbcDesignOption(AcbcDesignMethod enumValue)
		{
			switch (enumValue)
			{
				case AcbcDesignMethod.AttributeBalance:
					{
						return 0;
					}

				case AcbcDesignMethod.Mixed:
					{
						return 1;
					}

				default:
					{
						return 1;

					}
			}
		}

		/// <summary>
		/// This is the inverse mapping, and indices outside 0 and 1 map to Mixed.
		/// </summary>
		private static AcbcDesignMethod AcbcDesignOptionToAcbcDesign(int lValue)
		{
			switch (lValue)
			{
				case 0:
					{
						return AcbcDesignMethod.AttributeBalance;
					}

				case 1:
					{
						return AcbcDesignMethod.Mixed;
					}

				default:
					{
						return AcbcDesignMethod.Mixed;
					}

			}
		}

		[System.Diagnostics.DebuggerNonUserCode]
		protected override void Dispose(bool Disposing)
		{
			// Components are released only on explicit disposal.
			if (Disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(Disposing);
		}

	}
}
