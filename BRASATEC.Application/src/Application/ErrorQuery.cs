using System;
using System.Collections.Generic;

namespace BRASATEC.Application
{
    public enum ErrorQueryType
    {
        Information,
        Warning,
        Error
    }

    /// <summary>
    /// One message of an error query.
    /// </summary>
    public class ErrorQueryInfo
    {
        public ErrorQueryInfo(ErrorQueryType type, string strText)
        {
            Type = type;
            Text = strText;
        }

        public ErrorQueryType Type { get; private set; }

        public string Text { get; private set; }
    }

    /// <summary>
    /// The messages of an error query. A message added without a type takes it from its
    /// "Error:" or "Warning:" prefix; any other text is information.
    /// </summary>
    public class ErrorQueryList : List<ErrorQueryInfo>
    {
        public void Add(string strFormat, params object[] args)
        {
            var strText = args.Length == 0 ? strFormat : String.Format(strFormat, args);
            var type = ErrorQueryType.Information;
            if (strText.StartsWith("Error", StringComparison.OrdinalIgnoreCase))
            {
                type = ErrorQueryType.Error;
            }
            else if (strText.StartsWith("Warning", StringComparison.OrdinalIgnoreCase))
            {
                type = ErrorQueryType.Warning;
            }
            Add(new ErrorQueryInfo(type, strText));
        }

        public void Add(ErrorQueryType type, string strFormat, params object[] args)
        {
            Add(new ErrorQueryInfo(type, args.Length == 0 ? strFormat : String.Format(strFormat, args)));
        }
    }
}
