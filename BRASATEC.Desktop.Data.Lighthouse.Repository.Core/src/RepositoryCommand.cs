/*
 * Wraps one SQLiteCommand behind IRepositoryCommand, passing text, execution and disposal straight
 * through, and wrapping the reader and parameters it hands out in their own adapters.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using System.Data.SQLite;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	internal class RepositoryCommand : IRepositoryCommand
	{
		private readonly SQLiteCommand _command;
		private IRepositoryTransaction _transaction;

		public RepositoryCommand(SQLiteCommand command)
		{
			_command = command;
		}

		public void Dispose()
		{
			_command.Dispose();
		}

		public string CommandText { get => _command.CommandText; set => _command.CommandText = value; }

		/// <summary>
		/// Each access builds a new wrapper over the same underlying collection, so Parameters[0]
		/// after an Add reaches the added parameter.
		/// </summary>
		public IRepositoryParameterCollection Parameters => new RepositoryParameterCollection(_command.Parameters);

		public IRepositoryTransaction Transaction
		{
			get => _transaction;
			set
			{
				_transaction = value;
				// The transaction wrapper assigns its own SQLiteTransaction to the underlying
				// command.
				value.SetTransaction(_command);
			}
		}

		public void ExecuteNonQuery()
		{
			_command.ExecuteNonQuery();
		}

		public object ExecuteScalar()
		{
			return _command.ExecuteScalar();
		}

		public IRepositoryDataReader ExecuteReader()
		{
			return new RepositoryDataReader(_command.ExecuteReader());
		}
	}
}
