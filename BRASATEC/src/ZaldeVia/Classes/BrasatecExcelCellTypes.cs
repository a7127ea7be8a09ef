/*
 * Two FarPoint Spread cell types, one for numbers and one for currency, that also implement
 * IOOXmlSupport. Each supplies a fixed Excel number format and a default text orientation and
 * rotation when its cells go to Excel.
 */
using System;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace BRASATEC.ZaldeVia.Classes
{
	/// <summary>
	/// Number cell type with special handling for Excel values
	/// </summary>
	internal class BrasatecExcelNumberCellType : NumberCellType, IOOXmlSupport
	{
		public object ExcelGetValue
		{
			get { return null; }
		}

		public string ExcelNumberFormat
		{
			// The Excel format 0 shows whole numbers only, so 2.6 displays as 3.
			get { return "0"; }
		}

		public FarPoint.Win.TextOrientation ExcelTextOrientation
		{
			get { return default(FarPoint.Win.TextOrientation); }
		}

		public double ExcelTextRotationAngle
		{
			get { return 0; }
		}

		public bool IsEquals(Object cellType)
		{
			// Equality is by type only, so any two instances of this class match.
			return (cellType is BrasatecExcelNumberCellType);
		}
	}

	/// <summary>
	/// Currency cell type with special handling for Excel values
	/// </summary>
	internal class BrasatecExcelCurrencyCellType : CurrencyCellType, IOOXmlSupport
	{
		public object ExcelGetValue
		{
			get { return null; }
		}

		public string ExcelNumberFormat
		{
			// Shows at least two decimals and up to sixteen, with no thousands separator: 1234.5
			// shows as 1234.50.
			get { return "###0.00##############"; }
		}

		public FarPoint.Win.TextOrientation ExcelTextOrientation
		{
			get { return default(FarPoint.Win.TextOrientation); }
		}

		public double ExcelTextRotationAngle
		{
			get { return 0; }
		}

		public bool IsEquals(Object cellType)
		{
			return (cellType is BrasatecExcelCurrencyCellType);
		}
	}
}
