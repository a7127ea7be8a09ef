using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Represents a database command
    /// </summary>
    // ReSharper disable once InconsistentNaming
    internal class SimpleCommand : ISimpleCommand
    {
        private readonly SQLiteCommand _command;
        private ISimpleTransaction _transaction;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="command"></param>
        public SimpleCommand(SQLiteCommand command)
        {
            _command = command;
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // Disposes the wrapped command, which this wrapper owns once constructed.
            _command.Dispose();
        }

        /// <summary>
        /// Command
        /// </summary>
        public string CommandText
        {
            get { return _command.CommandText; }
            set { _command.CommandText = value; }
        }

        /// <summary>
        /// Wraps the live parameter collection on each access, so changes made through it reach the
        /// command.
        /// </summary>
        public ISimpleParameterCollection Parameters => new SimpleParameterCollection(_command.Parameters);

        public ISimpleTransaction Transaction
        {
            get { return _transaction; }
            // Also binds the transaction to the underlying command; a null value throws here
            // rather than clearing the binding.
            set
            {
                _transaction = value;
                value.SetTransaction(_command);
            }
        }

        /// <summary>
        /// Execute the command
        /// </summary>
        public void ExecuteNonQuery()
        {
            _command.ExecuteNonQuery();
        }

        /// <summary>
        /// Execute the command and return a single value
        /// </summary>
        /// <returns></returns>
        public object ExecuteScalar()
        {
            return _command.ExecuteScalar();
        }

        /// <summary>
        /// Execute the command and return a new data reader
        /// </summary>
        public ISimpleDataReader ExecuteReader()
        {
            // The caller owns the returned reader and must dispose it to release the underlying
            // SQLite reader.
            return new SimpleDataReader(_command.ExecuteReader());
        }
    }
}
