/*
 * Accumulates item usage statistics over the versions of a finished MaxDiff design and renders
 * them as a text report. Each AddVersion call adds one version's counts into shared one-way,
 * two-way and positional tables, then runs a breadth-first connectivity check and keeps any
 * warning it produces. Summarize reads those tables, and GetReport appends the collected warnings
 * to its output. Counts grow with every call, so a report covers all versions added so far. Item
 * values in a version must lie in 0..iNumberOfChoices-1 because they index the tables directly.
 */
using System;
using System.Text;
using BRASATEC.Extensions.Core;

namespace BRASATEC.Data.MaxDiff
{
	public class MaxDiffTestDesign
	{
		/// <summary>
		/// Rows are items and columns are positions within a set; each cell counts how often that
		/// item appeared in that position.
		/// </summary>
		private readonly int[,] m_oPositionFreq;
		/// <summary>
		/// Item-by-item co-occurrence counts within a set, filled in both orders so the table is
		/// symmetric; the diagonal equals each item's own appearance count because AddVersion also
		/// counts an item against itself.
		/// </summary>
		private readonly int[,] m_oTwoWayFreq;
		private readonly int[] m_oOneWayFreq;
		private readonly int m_iChoicesPerSet;
		private readonly int m_iNumberOfChoices;
		private readonly int m_iNumberOfSets;
		private readonly int m_iNumberOfVersions;
		/// <summary>
		/// Holds only the most recently added version.
		/// </summary>
		private int[,] m_oVersion;
		private string m_strConnectivityResults;

		public MaxDiffTestDesign(int iNumberOfVersions, int iNumberOfChoices, int iNumberOfSets, int iChoicesPerSet)
		{
			m_iNumberOfVersions = iNumberOfVersions;
			m_iNumberOfChoices = iNumberOfChoices;
			m_iNumberOfSets = iNumberOfSets;
			m_iChoicesPerSet = iChoicesPerSet;
			m_oOneWayFreq = new int[m_iNumberOfChoices];
			m_oTwoWayFreq = new int[m_iNumberOfChoices, m_iNumberOfChoices];
			m_oPositionFreq = new int[m_iNumberOfChoices, m_iChoicesPerSet];
			m_strConnectivityResults = "";
		}

		/// <summary>
		/// Writes each table in fixed-width columns with 1-based item numbers, followed by the
		/// population mean and standard deviation, computed as sqrt((sumsq - sum*sum/n)/n); for
		/// counts 2 and 4 that gives sum 6 and sumsq 20, so (20 - 18)/2 = 1, Std Dev 1 and Mean 3.
		/// </summary>
		public string Summarize()
		{
			int iMaxLetters, iRow;
			double fStd, fMean, fSum, fSumSquare;
			StringBuilder sb = new StringBuilder();


			fMean = 0;
			fStd = 0;
			fSum = 0;
			fSumSquare = 0;
			sb.AppendFormat("Items: {0}\n", m_iNumberOfChoices);
			sb.AppendFormat("Items per Question (Set): {0}\n", m_iChoicesPerSet);
			sb.AppendFormat("Questions (Sets) per Respondent: {0}\n", m_iNumberOfSets);
			sb.AppendFormat("Versions: {0}\n", m_iNumberOfVersions);
			sb.Append("\n\nOne Way Frequencies:\n Item  Times Used\n-----------------\n");
			for (int iTemp = 0; iTemp < m_iNumberOfChoices; iTemp++)
			{
				sb.AppendFormat("{0,5}{1,8}\n", iTemp + 1, m_oOneWayFreq[iTemp]);
				fSum += m_oOneWayFreq[iTemp];
				fSumSquare += (m_oOneWayFreq[iTemp] * m_oOneWayFreq[iTemp]);
			}
			if (m_iNumberOfChoices > 0)
			{
				fStd = Math.Sqrt((fSumSquare - ((fSum * fSum) / m_iNumberOfChoices)) / m_iNumberOfChoices);
				fMean = fSum / m_iNumberOfChoices;
			}
			sb.AppendFormat("\nMean = {0}\nStd Dev. = {1}\n", Math.Round(fMean, 5), Math.Round(fStd, 5));
			fMean = 0;
			fSum = 0;
			fSumSquare = 0;
			sb.Append("\n\nTwo Way Frequencies:\n Item|");
			for (int iTemp = 0; iTemp < m_iNumberOfChoices; iTemp++)
			{
				sb.AppendFormat("{0,8}", iTemp + 1);
			}

			sb.Append("\n-----+");
			for (int iTemp = 0; iTemp < m_iNumberOfChoices; iTemp++)
			{
				sb.Append("--------");
			}
			sb.Append("\n");
			iRow = 0;
			for (int iTemp = 0; iTemp < m_iNumberOfChoices; iTemp++)
			{
				sb.AppendFormat("{0,5}|", iTemp + 1);
				for (int iTemp2 = 0; iTemp2 < m_iNumberOfChoices; iTemp2++)
				{
					sb.AppendFormat("{0,8}", m_oTwoWayFreq[iTemp, iTemp2]);
					// The diagonal is left out of the statistics, so iRow ends at n*(n-1) cells,
					// and each unordered pair enters twice, once in each order.
					if (iTemp != iTemp2)
					{
						fSum += m_oTwoWayFreq[iTemp, iTemp2];
						fSumSquare += (m_oTwoWayFreq[iTemp, iTemp2] * m_oTwoWayFreq[iTemp, iTemp2]);
						iRow++;
					}
				}
				sb.Append("\n");
			}
			if (iRow > 0)
			{
				fStd = Math.Sqrt((fSumSquare - ((fSum * fSum) / iRow)) / iRow);
				fMean = fSum / iRow;
			}
			sb.AppendFormat("\nOff Diagonal Elements (not adjusted for prohibitions)\nMean = {0}\nStd Dev. = {1}\n", Math.Round(fMean, 5), Math.Round(fStd, 5));
			fMean = 0;
			fSum = 0;
			fSumSquare = 0;
			sb.Append("\n\nPositional Frequencies:\n          | Pos.");
			for (int iTemp = 0; iTemp < m_iChoicesPerSet; iTemp++)
			{
				sb.AppendFormat("{0,8}", iTemp + 1);
			}
			sb.Append("\n----------+-----");
			for (int iTemp = 0; iTemp < m_iChoicesPerSet; iTemp++)
			{
				sb.Append("--------");
			}
			sb.Append("\nItem ");
			iMaxLetters = m_iNumberOfChoices;
			// Every item-position cell enters the positional statistics, zero counts included.
			iRow = iMaxLetters * m_iChoicesPerSet;
			for (int iTemp = 0; iTemp < m_iNumberOfChoices; iTemp++)
			{
				// The first row continues the "Item " label; later rows pad with five spaces to
				// stay aligned under it.
				if (iTemp > 0)
				{
					sb.Append("     ");
				}
				sb.AppendFormat("{0,5}|     ", iTemp + 1);
				for (int iTemp2 = 0; iTemp2 < m_iChoicesPerSet; iTemp2++)
				{
					sb.AppendFormat("{0,8}", m_oPositionFreq[iTemp, iTemp2]);
					fSum += m_oPositionFreq[iTemp, iTemp2];
					fSumSquare += (m_oPositionFreq[iTemp, iTemp2] * m_oPositionFreq[iTemp, iTemp2]);
				}
				sb.Append("\n");
			}
			if (iRow > 0)
			{
				fStd = Math.Sqrt((fSumSquare - ((fSum * fSum) / iRow)) / iRow);
				fMean = fSum / iRow;
			}
			sb.AppendFormat("\nMean = {0}\nStd Dev. = {1}\n", Math.Round(fMean, 5), Math.Round(fStd, 5));
			return sb.ToString();
		}

		/// <summary>
		/// A version whose row count differs from the set count, or whose column count differs from
		/// items per set, is rejected with its 1-based number. Otherwise every cell is added to the
		/// tables, including both orders of each pair and each item against itself, and a
		/// connectivity warning is recorded if the check fails.
		/// </summary>
		public void AddVersion(int iVersion, int[,] alVersion)
		{
			string strResults="";
			if (alVersion.RowCount() == m_iNumberOfSets && alVersion.ColumnCount() == m_iChoicesPerSet)
			{
				m_oVersion = alVersion;
				for (int x = 0; x <m_iNumberOfSets;x++)
				{
					for (int a = 0; a < m_iChoicesPerSet; a++)
					{
						m_oOneWayFreq[m_oVersion[x, a]]++;
						m_oPositionFreq[m_oVersion[x, a], a]++;
					}
					for (int a = 0; a < m_iChoicesPerSet; a++)
					{
						for (int b = 0; b < m_iChoicesPerSet; b++)
						{
							m_oTwoWayFreq[m_oVersion[x, a], m_oVersion[x, b]]++;
						}
					}
				}
				if (!CheckConnectivity(iVersion, m_oVersion, out strResults))
				{
					m_strConnectivityResults += strResults;
				}
			}
			else
				throw new Exception(string.Format("Version {0} is not the correct size.", iVersion + 1));

		}

		public string GetReport(){
			return Summarize() + m_strConnectivityResults;
		}
		/// <summary>
		/// Breadth-first search over items, starting from the first item of the first set. For each
		/// dequeued item, every set is scanned, and any set containing it marks and enqueues all of
		/// its members. Each item enters the queue once, so an array of item-count length is
		/// enough, and the scan stops as soon as every item is reached. Returns false if some item
		/// is never reached, producing text only for a non-negative iVersion. Cell [0,0] is read
		/// unconditionally, so the version needs at least one set.
		/// </summary>
		private bool CheckConnectivity(int iVersion, int[,] alVersion, out string strResults)
		{
			strResults = "";
			int[] queue = new int[m_iNumberOfChoices];
			bool[] mark = new bool[m_iNumberOfChoices];
			int qe = 0;
			queue[qe++] = alVersion[0, 0];
			mark[alVersion[0,0]] = true;
			for (int qi = 0; qi < qe; qi++)
			{
				for (int si = 0; si < m_iNumberOfSets; si++)
				{
					for (int j = 0; j < m_iChoicesPerSet; j++)
					{
						if (queue[qi] == alVersion[si,j])
						{
							for (int j2 = 0; j2 < m_iChoicesPerSet; j2++)
							{
								int iTemp2 = alVersion[si ,j2];
								if (!mark[iTemp2])
								{
									mark[iTemp2] = true;
									queue[qe++] = iTemp2;
								}
								if (qe == m_iNumberOfChoices) break;
							}
						}
						if (qe == m_iNumberOfChoices) break;
					}
					if (qe == m_iNumberOfChoices) break;
				}
				if (qe == m_iNumberOfChoices) break;
			}
			if (qe != m_iNumberOfChoices)
			{
				if (iVersion >= 0)
				{
					strResults = string.Format("WARNING:  Sets in version #{0} lack connectivity of items.  Items are not all directly or indirectly compared.  This may be due to too few sets per respondent, too many items, or too many level prohibitions.  Data at the individual level are indeterminate and do not support stable individual-level estimation of item scores.\n\n", iVersion + 1);
				}
				return false;
			}
			else return true;
		}

	}
}
