/*
 * Wraps a SQLite command's parameter list behind ISimpleParameterCollection.
 * SimpleCommand.Parameters builds a new wrapper on each read, and all state lives in the wrapped
 * list.
 */
using System.Data;
using System.Data.SQLite;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Data
{
    /// <summary>
    ///  Represents a collection of IDbDataParameters
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public class SimpleParameterCollection : ISimpleParameterCollection
    {
        private readonly SQLiteParameterCollection _parameters;

        public SimpleParameterCollection(SQLiteParameterCollection parameters)
        {
            _parameters = parameters;
        }

        public ISimpleParameter this[int index]
        {
            // Each read returns a new SimpleParameter over the stored parameter, so two reads of
            // one index give different objects that act on the same parameter.
            get => new SimpleParameter(_parameters[index]);
            set
            {
                // Only Value and ParameterName are copied onto the existing parameter. The
                // incoming DbType is not carried over.
                var parameter = (SQLiteParameter)_parameters[index];
                parameter.Value = value.Value;
                parameter.ParameterName = value.ParameterName;
            }
        }

        public int Count
        {
            get { return _parameters.Count; }
        }

        public void Add(string parameter, DbType dbType)
        {
            _parameters.Add(parameter, dbType);
        }

        public void Clear()
        {
            _parameters.Clear();
        }

        public ISimpleParameter AddWithValue(string parameterName, object parameterValue)
        {
            return new SimpleParameter(_parameters.AddWithValue(parameterName, parameterValue));
        }
    }
}
