using System;
using Antlr4.Runtime;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// Any error found in a script, with the region of the script it lies in.
    /// </summary>
    public class CalvaVelException : Exception
    {
        public CalvaVelException(string message) : base(message)
        {
            Region = new ScriptRegion(null, null);
        }

        public CalvaVelException(string message, Exception innerException) : base(message, innerException)
        {
            Region = new ScriptRegion(null, null);
        }

        public CalvaVelException(string message, ParserRuleContext context) : base(message)
        {
            Region = context != null ? new ScriptRegion(context) : new ScriptRegion(null, null);
        }

        public ScriptRegion Region { get; protected set; }
    }
}
