/*
 * Adapts a SQLiteConnection to IRepositoryConnection; every command and transaction it hands out
 * is a new wrapper bound to this same connection. Nothing here opens the connection, and Close
 * closes it without disposing it.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using System.Data.SQLite;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	public class RepositoryConnection : IRepositoryConnection
	{
		private readonly SQLiteConnection _sqLiteConnection;

		public long LastInsertRowId
		{
			get { return _sqLiteConnection.LastInsertRowId; }
		}

		public RepositoryConnection(SQLiteConnection sqLiteConnection)
		{
			_sqLiteConnection = sqLiteConnection;
		}

		public IRepositoryCommand CreateCommand()
		{
			return new RepositoryCommand(_sqLiteConnection.CreateCommand());
		}

		public IRepositoryTransaction BeginTransaction()
		{
			return new RepositoryTransaction(_sqLiteConnection.BeginTransaction());
		}

		/// <summary>
		/// PropertiesRepository calls this after every insert, update and delete.
		/// </summary>
		public void ReleaseMemory()
		{
			_sqLiteConnection.ReleaseMemory();
		}

		public void Close()
		{
			_sqLiteConnection.Close();
		}
	}
}
