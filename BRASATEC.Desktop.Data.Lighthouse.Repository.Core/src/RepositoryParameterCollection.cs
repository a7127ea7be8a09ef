/*
 * Wraps a command's SQLiteParameterCollection; adds and clears act on the underlying collection,
 * and parameters come back as RepositoryParameter wrappers.
 */
using BRASATEC.Desktop.Data.Lighthouse.Repository.Abstractions;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace BRASATEC.Desktop.Data.Lighthouse.Repository.Core
{
	internal class RepositoryParameterCollection : IRepositoryParameterCollection
	{
		private readonly SQLiteParameterCollection _parameters;

		public RepositoryParameterCollection(SQLiteParameterCollection parameters)
		{
			_parameters = parameters;
		}

		public IRepositoryParameter this[int index]
		{
			// Each read makes a new wrapper over the stored parameter.
			get => new RepositoryParameter((SQLiteParameter)_parameters[index]);
			set
			{
				// Setting copies only Value and ParameterName onto the existing parameter; its
				// DbType stays and the given object is not stored.
				var parameter = (SQLiteParameter) _parameters[index];
                parameter.Value = value.Value;
                parameter.ParameterName = value.ParameterName;
			}
		}

		public int Count => _parameters.Count;

		/// <summary>
		/// A null name, as PropertiesRepository passes, adds a parameter that binds by position.
		/// </summary>
		public void Add(string parameter, DbType dbType)
		{
			_parameters.Add(parameter, dbType);
		}

		public IRepositoryParameter AddWithValue(string parameterName, object parameterValue)
		{
			return new RepositoryParameter(_parameters.AddWithValue(parameterName, parameterValue));
		}

		public void Clear()
		{
			_parameters.Clear();
		}
	}
}
