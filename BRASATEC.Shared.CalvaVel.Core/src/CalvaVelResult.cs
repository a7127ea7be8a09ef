using Antlr4.Runtime;
using BRASATEC.Shared.CalvaVel.Abstractions;

namespace BRASATEC.Shared.CalvaVel.Core
{
    /// <summary>
    /// Calvavel syntax checker result
    /// </summary>
    public class CalvaVelResult
    {
        /// <summary>
        /// The default message when a script is valid and has no messages.
        /// </summary>
        public static readonly string DefaultMessage = "The script is valid!";

        /// <summary>
        /// The severity defines whether the result means the script is invalid or has warnings.
        /// Valid scripts and infos are informational only.
        /// </summary>
        public CalvaVelResultStatus Severity { get; set; }

        /// <summary>
        /// The region in the script where the error occurred.
        /// </summary>
        public ScriptRegion Region { get; }

        /// <summary>
        /// Overwritten by every constructor that takes a message, so the default text only survives
        /// on the severity-only constructor.
        /// </summary>
        public string Message { get; set; } = DefaultMessage;

        public CalvaVelResult(CalvaVelResultStatus severity, ScriptRegion region, string message)
        {
            Severity = severity;
            Region = region;
            // A null message is rejected here rather than falling back to the default message.
            Message = message ?? throw new System.ArgumentNullException(nameof(message));
        }

        public CalvaVelResult(CalvaVelResultStatus severity, ParserRuleContext context, string message) : this(severity, new ScriptRegion(context), message)
        {
        }

        /// <summary>
        /// Severity-only result: the region is built from two null tokens, so every coordinate
        /// stays at -1 and the message keeps the default.
        /// </summary>
        public CalvaVelResult(CalvaVelResultStatus severity)
        {
            Severity = severity;
            Region = new ScriptRegion(null, null);
        }
    }
}
