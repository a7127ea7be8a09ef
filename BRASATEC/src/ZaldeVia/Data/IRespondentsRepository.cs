/*
 * Declares public storage for respondent field data and its column schema: columns as System.Data
 * DataColumns with an int variable type, segment and merged variables, variable categories, and
 * respondent rows as string arrays. Structural and row writes take an IRepositoryTransaction, and
 * the longer column and category operations also report through IProgress<ProgressUpdate>. Rows
 * are addressed by a long respondent id, except in LoadRespondentData, which takes an int
 * sequential number.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using BRASATEC.Shared.Progress.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using BRASATEC.ZaldeVia.Classes;
using System;
using System.Collections.Generic;
using System.Data;

namespace BRASATEC.ZaldeVia.Data
{
	public interface IRespondentsRepository : IRepository
	{
		int RowCount { get; }
		int ColumnCount { get; }
		void LoadSchema();
		DataTable GetSchema();
		void ClearSchema();
		IReadOnlyList<string> GetColumnNames();
		IReadOnlyList<string> GetMergedVariableNames();
		IReadOnlyList<string> GetSegmentVariableNames();
		void CreateColumnsTable(IRepositoryTransaction transaction);
		void CreateSegmentAndCategoryValuesTable(IRepositoryTransaction transaction);
		void CreateFieldDataTable(IRepositoryTransaction transaction);
		IEnumerable<DataColumn> GetColumns();
		DataColumn GetColumn(int columnIndex);
		void AddColumn(IRepositoryTransaction transaction, DataColumn column, int variableType, IProgress<ProgressUpdate> progress);
		/// <summary>
		/// Each pair holds a column and its int variable type, the same pairing that AddColumn
		/// takes as two parameters.
		/// </summary>
		void AddColumns(IRepositoryTransaction transaction, IList<KeyValuePair<DataColumn, int>> columnInfo, IProgress<ProgressUpdate> progress);
		bool ColumnExists(string columnName);
		void DeleteColumns(IRepositoryTransaction transaction, IReadOnlyList<string> columnNames, IProgress<ProgressUpdate> progress);
		void RenameColumn(IRepositoryTransaction transaction, string oldName, string newName);
		void SwapColumns(IRepositoryTransaction transaction, DataColumn firstColumn, DataColumn secondColumn);
		IEnumerable<VariableDeclaration> GetScriptVariables();
		IEnumerable<SegmentVariable> GetSegmentVariables();
		SegmentVariable GetSegmentVariable(DataColumn column);
		void UpdateSegmentVariable(IRepositoryTransaction transaction, SegmentVariable oldVariable, SegmentVariable newVariable);
		IEnumerable<MergedVariable> GetMergedVariables();
		void UpdateMergedVariable(IRepositoryTransaction transaction, MergedVariable oldVariable, MergedVariable newVariable, IProgress<ProgressUpdate> progress);
		/// <summary>
		/// variables is params, so one call may pass one, several or no variables; progressScale is
		/// a double passed alongside the progress sink.
		/// </summary>
		void InsertVariableCategories(IRepositoryTransaction transaction, IProgress<ProgressUpdate> progress, double progressScale, params AnalysisVariable[] variables);
		void DeleteVariableCategories(IRepositoryTransaction transaction, IProgress<ProgressUpdate> progress, double progressScale, params AnalysisVariable[] variables);
		IEnumerable<long> GetRespondentNumbers();
		IEnumerable<string[]> GetRespondentData();
		string[] SelectRespondentData(long respondentId);
		/// <summary>
		/// Takes an int sequential number, unlike the long respondent id of SelectRespondentData,
		/// so the two use separate addressing schemes.
		/// </summary>
		string[] LoadRespondentData(int sequentialRespondentNumber);
		void AddRespondent(IRepositoryTransaction transaction, long respondentId, string[] respondent);
		void UpdateRespondent(IRepositoryTransaction transaction, long respondentNumber, string[] respondentData);
		void DeleteRespondents(IRepositoryTransaction transaction, long[] respondentIds);
		/// <summary>
		/// Bulk insert and bulk update come as Begin/End pairs without a transaction parameter, and
		/// CloseBulkCommands is a separate call from both End methods.
		/// </summary>
		void BeginBulkInsertRespondent();
		void EndBulkInsertRespondent();
		void BeginBulkUpdateRespondent();
		void EndBulkUpdateRespondent();
		void CloseBulkCommands();
		void DeleteAllData(IRepositoryTransaction transaction);
	}
}
