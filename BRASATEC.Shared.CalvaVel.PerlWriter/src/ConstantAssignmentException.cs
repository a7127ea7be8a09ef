/*
 * Supplies the exception that WritePerlSymbolTableExtensions.AssignConstantValue throws when a
 * constant cannot be attached to a symbol. It also holds static builders for the rejection
 * messages, one for each check in that method, so the message shows which rule the symbol broke.
 */
using BRASATEC.Shared.CalvaVel.Core;

namespace BRASATEC.Shared.CalvaVel.PerlWriter
{
    internal class ConstantAssignmentException : CalvaVelException
    {
        public ConstantAssignmentException(string message) : base(message)
        {
            
        }

        public static string GetNoExistingVariableMessage(string identifierName)
        {
            return identifierName + " is not a valid identifier. An existing variable must be available to assign a constant value.";
        }

        public static string GetCantAssignValueToLoopVariablesMessage()
        {
            return "Loop variables cannot be assigned a constant value.";
        }

        public static string GetConstantsCanOnlyHaveOneTypeMessage()
        {
            return "Constants can only have one type.";
        }

        /// <summary>
        /// The value type always reads number because AssignConstantValue takes only an int; only
        /// the symbol type changes, e.g. String.
        /// </summary>
        public static string GetSymbolAndValueTypeMustMatchMessage(Abstractions.CalvaVelType symbolType)
        {
            return $"Constants must be assigned a value matching its symbol type. Value type: number. Symbol type: {symbolType}.";
        }

        public static string SymbolHasExistingValue(string symbolName)
        {
            return $"{symbolName} has already been assigned a constant value.";
        }


    }

}
