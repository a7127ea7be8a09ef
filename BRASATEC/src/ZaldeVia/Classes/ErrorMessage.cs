/*
 * Represents one survey error message as a fixed id and label plus editable text. It sits as a
 * leaf in the study node tree, so visitors reach it but find no children beneath it.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// A record of the error message text
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ErrorMessage : IStudyNode
    {
        public ErrorMessage(string id, string label, string message)
        {
            Id = id;
            Label = label;
            Message = message;
        }

        /// <summary>
        /// Gives a separate object, so editing Message on the copy leaves the source message
        /// unchanged.
        /// </summary>
        public ErrorMessage Clone()
        {
            return new ErrorMessage(Id, Label, Message);
        }

        public string Id { get; }

        public string Label { get; }

        public string Message { get; set; }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            // A leaf node: there is never anything below a single message.
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            // Double dispatch: the visitor's overload for ErrorMessage is the one that runs.
            visitor.Visit(this);
        }
    }
}
