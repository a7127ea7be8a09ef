/*
 * Wraps one SQLite parameter behind ISimpleParameter. Each property reads or writes the wrapped
 * parameter directly, so changes reach the command that owns it.
 */
using System.Data;
using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    /// Represents an IDbDataParameter
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class SimpleParameter : ISimpleParameter
    {
        private readonly SQLiteParameter _parameter;

        /// <summary>
        /// The wrapper holds no state of its own, so several wrappers over one parameter stay in
        /// step.
        /// </summary>
        public SimpleParameter(SQLiteParameter parameter)
        {
            _parameter = parameter;
        }

        public object Value
        {
            get { return _parameter.Value; }
            set { _parameter.Value = value; }
        }

        public string ParameterName
        {
            get => _parameter.ParameterName;
            set => _parameter.ParameterName = value;
        }

        public DbType DbType
        {
            get { return _parameter.DbType; }
            set { _parameter.DbType = value; }
        }

        public void ResetDbType()
        {
            _parameter.ResetDbType();
        }
    }
}
