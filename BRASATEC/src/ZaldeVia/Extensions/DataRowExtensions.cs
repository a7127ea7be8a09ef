/*
 * Extension methods on DataRow that tell whether a cell has usable content. A cell counts as empty
 * when IsNull reports it null or when its value's ToString() gives "". The four IsEmpty overloads
 * address the cell by index, by name, by column object, or by column plus row version. Each
 * NotEmpty overload is the exact negation of its IsEmpty twin.
 */
using System.Data;

namespace BRASATEC.ZaldeVia.Extensions
{
public static class DataRowExtensions
{
	public static bool IsEmpty(this DataRow row, int columnIndex)
	{
		// IsNull is checked first, so ToString runs only on a real value. A string of spaces is
		// not "" and so counts as not empty.
		return row.IsNull(columnIndex) || row[columnIndex].ToString() == "";
	}
	
	public static bool IsEmpty(this DataRow row, string columnName)
	{
		return row.IsNull(columnName) || row[columnName].ToString() == "";
	}	
	
	public static bool IsEmpty(this DataRow row, DataColumn column)
	{
		return row.IsNull(column) || row[column].ToString() == "";
	}
	
	public static bool IsEmpty(this DataRow row, DataColumn column, DataRowVersion version)
	{
		// The version picks which copy of the row is read, such as Original or Current. Asking for
		// a version the row does not hold makes the DataRow throw rather than return false.
		return row.IsNull(column, version) || row[column, version].ToString() == "";
	}

	public static bool NotEmpty(this DataRow row, int columnIndex)
	{
		return !row.IsNull(columnIndex) && row[columnIndex].ToString() != "";
	}
	
	public static bool NotEmpty(this DataRow row, string columnName)
	{
		return !row.IsNull(columnName) && row[columnName].ToString() != "";
	}	
	
	public static bool NotEmpty(this DataRow row, DataColumn column)
	{
		return !row.IsNull(column) && row[column].ToString() != "";
	}
	
	public static bool NotEmpty(this DataRow row, DataColumn column, DataRowVersion version)
	{
		return !row.IsNull(column, version) && row[column, version].ToString() != "";
	}
}
}
