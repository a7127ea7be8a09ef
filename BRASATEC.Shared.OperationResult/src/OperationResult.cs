/*
 * Holds an operation's outcome as a status and optional message, and a generic subclass adds a
 * typed model; the exception carries a status beside its message, so an outcome can be thrown
 * instead of returned.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace BRASATEC.Shared.OperationResult
{
    public class OperationResult
    {
        /// <summary>
        /// Parameterless construction means success with a null message.
        /// </summary>
        public OperationResult()
        {
            Status = OperationResultStatus.Success;
        }

        public OperationResult(OperationResultStatus status, string? message = null)
        {
            Status = status;
            Message = message;
        }

        public OperationResultStatus Status { get; set; }

        public string? Message { get; set; }
    }

    public class OperationResult<TModel> : OperationResult
    {
        /// <summary>
        /// The message is declared non-nullable here, unlike the base constructor, while the model
        /// may be null.
        /// </summary>
        public OperationResult(OperationResultStatus status, string message, TModel? model) : base(status, message)
        {
            Model = model;
        }

        public TModel? Model { get; set; }
    }

    [ExcludeFromCodeCoverage]
    public class OperationResultException : Exception
    {
        /// <summary>
        /// Set only by the constructor.
        /// </summary>
        public OperationResultStatus Result { get; private set; }

        public OperationResultException(string message, OperationResultStatus result)
            : base(message)
        {
            Result = result;
        }
    }
}
