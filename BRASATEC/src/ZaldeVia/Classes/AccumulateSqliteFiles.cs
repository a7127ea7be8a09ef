#nullable disable

#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Core;
using BRASATEC.ZaldeVia.Extensions;
using BRASATEC.ZaldeVia.Interfaces;

#endregion

namespace BRASATEC.ZaldeVia.Classes;

/// <summary>
/// Provides accumulation data from a survey's SQLite database (the admin folder's studyname.sqlite
/// of a local test, or a CAPI data file). The respondent data are held in the numbered tables
/// studyname_data1, studyname_data2, ... (a table holds a limited number of columns), which are
/// joined into one row per respondent on sys_RespNum.
/// </summary>
class AccumulateSqliteFiles : IAccumulate
{
    private readonly ILighthouseProject _lighthouseProject;
    /// <summary>
    /// The invariant locale keeps the table's string comparisons and formatting the same on every
    /// machine.
    /// </summary>
    private readonly DataTable _dataTable = new DataTable
    {
        Locale = System.Globalization.CultureInfo.InvariantCulture
    };

    private int _rowIndex;

    public string AccumulateFeature => "Accumulate SQLite Files";

    public AccumulateBase Parent { get; set; }

    public AccumulateSqliteFiles(ILighthouseProject lighthouseProject)
    {
        _lighthouseProject = lighthouseProject;
    }

    public int Progress => (int)(_rowIndex / (double)_dataTable.Rows.Count * 100);

    /// <summary>
    /// Reads the numbered data tables, counting up from 1 and stopping at the first table that is
    /// missing. A column that repeats in a later table is taken from the first table that has it.
    /// As in the admin module's table download, the start and end times are added in the project's
    /// time zone from their time stamps when the tables hold only the time stamps.
    /// </summary>
    public void Open(string fileName)
    {
        _dataTable.Clear();
        _dataTable.Columns.Clear();
        _rowIndex = 0;

        var tablePrefix = _lighthouseProject.GetProjectLabel() + "_data";
        var rowsByRespondent = new Dictionary<string, DataRow>();

        using (var connection = SQLiteConnectionHelpers.GetSqliteConnection(fileName, true))
        {
            connection.Open();
            for (int tableNumber = 1; ; tableNumber++)
            {
                var tableName = tablePrefix + tableNumber;
                var table = new DataTable { Locale = System.Globalization.CultureInfo.InvariantCulture };
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name=?";
                    command.Parameters.AddWithValue(null, tableName);
                    if (command.ExecuteScalar() == null)
                        break;

                    command.Parameters.Clear();
                    command.CommandText = "SELECT * FROM `" + tableName.Replace("`", "``") + "`";
                    using (var adapter = new SQLiteDataAdapter(command))
                    {
                        adapter.Fill(table);
                    }
                }

                var newColumns = table.Columns.Cast<DataColumn>().Where(c => !_dataTable.Columns.Contains(c.ColumnName)).ToList();
                foreach (var column in newColumns)
                    _dataTable.Columns.Add(column.ColumnName, typeof(string));

                // The first table supplies the respondents; the later ones add their columns to the
                // respondent of the same sys_RespNum.
                foreach (DataRow row in table.Rows)
                {
                    var respNum = Convert.ToString(row["sys_RespNum"], System.Globalization.CultureInfo.InvariantCulture);
                    if (!rowsByRespondent.TryGetValue(respNum, out var target))
                    {
                        if (tableNumber > 1)
                            continue;
                        target = _dataTable.NewRow();
                        _dataTable.Rows.Add(target);
                        rowsByRespondent[respNum] = target;
                    }

                    foreach (var column in newColumns)
                    {
                        if (row[column] != DBNull.Value)
                            target[column.ColumnName] = Convert.ToString(row[column], System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        var tzid = _lighthouseProject.FormatSettings.TimeZoneId;
        AddTimeFromTimeStamp("sys_StartTime", "sys_StartTimeStamp", tzid);
        AddTimeFromTimeStamp("sys_EndTime", "sys_EndTimeStamp", tzid);
    }

    private void AddTimeFromTimeStamp(string timeColumn, string timeStampColumn, string tzid)
    {
        if (!_dataTable.Columns.Contains(timeStampColumn) || _dataTable.Columns.Contains(timeColumn))
            return;

        _dataTable.Columns.Add(timeColumn);
        foreach (DataRow row in _dataTable.Rows)
        {
            // A time stamp that is not an integer leaves the time empty.
            if (row[timeStampColumn] is string timeStamp && int.TryParse(timeStamp, out var seconds))
                row[timeColumn] = DateTimeExtensions.FormatTime(seconds, tzid);
        }
    }

    public string[] GetFieldHeaders()
    {
        return _dataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
    }

    public bool PrepAccumulate()
    {
        return true;
    }

    public void CleanUpAccumulate()
    {
    }

    public IEnumerator<string[]> GetEnumerator()
    {
        // The index counts the row about to be yielded; it is advanced only after the consumer
        // resumes.
        _rowIndex = 1;

        foreach (DataRow row in _dataTable.Rows)
        {
            yield return row.ItemArray.Select(r => r == DBNull.Value ? "" : r.ToString()).ToArray();
            _rowIndex++;
        }
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public void Dispose()
    {
        _dataTable.Dispose();
    }
}
