/*
 * Wraps a SQLiteTransaction; Commit, Rollback and Dispose pass through, and SetTransaction is how
 * RepositoryCommand enlists its underlying command in it.
 */
using System.Data.SQLite;
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	internal class RepositoryTransaction : IRepositoryTransaction
	{
		private readonly SQLiteTransaction _transaction;

		public RepositoryTransaction(SQLiteTransaction transaction)
		{
			_transaction = transaction;
		}

		public void Dispose()
		{
			_transaction.Dispose();
		}

		public void Commit()
		{
			_transaction.Commit();
		}

		public void Rollback()
		{
			_transaction.Rollback();
		}

		public void SetTransaction(SQLiteCommand command)
		{
			command.Transaction = _transaction;
		}
	}
}
