/*
 * Wraps one SQLiteParameter. Value, name and DbType are read and written directly on it, so
 * changes show up in the command that owns it.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using System.Data;
using System.Data.SQLite;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	internal class RepositoryParameter : IRepositoryParameter
	{
		private readonly SQLiteParameter _parameter;

		public RepositoryParameter(SQLiteParameter parameter)
		{
			_parameter = parameter;
		}

		public object Value { get => _parameter.Value; set => _parameter.Value = value; }
		public string ParameterName { get => _parameter.ParameterName; set => _parameter.ParameterName = value; }
		public DbType DbType { get => _parameter.DbType; set => _parameter.DbType = value; }

		public void ResetDbType()
		{
			_parameter.ResetDbType();
		}
	}
}
