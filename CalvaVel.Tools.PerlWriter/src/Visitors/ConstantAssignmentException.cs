/*
 * Exception raised for rejected constant assignments, with static helpers that build its messages;
 * WritePerlSymbolTable.AssignConstantValue picks one helper for each check that fails and passes
 * the text to the constructor.
 */
using CalvaVel.Tools.Visitors;

namespace CalvaVel.Tools.PerlWriter.Visitors
{
    public class ConstantAssignmentException : CalvaVelException
    {
        internal static string GetNoExistingVariableMessage(string identifierName)
        {
            return $"{identifierName} is not a valid identifier. An existing variable must be available to assign a constant value.";
        }

        internal static string GetCantAssignValueToLoopVariablesMessage()
        {
            return "Loop variables cannot be assigned a constant value.";
        }

        internal static string GetConstantsCanOnlyHaveOneTypeMessage()
        {
            return "Constants can only have one type.";
        }

        /// <summary>
        /// The value type is fixed text because both constant-setting methods take an int; only the
        /// symbol's type is filled in.
        /// </summary>
        internal static string GetSymbolAndValueTypeMustMatchMessage(CalvaVelType symbolType)
        {
            return $"Constants must be assigned a value matching its symbol type. Value type: number. Symbol type: {symbolType}.";
        }

        internal static string SymbolHasExistingValue(string symbolName)
        {
            return $"{symbolName} has already been assigned a constant value.";
        }

        public ConstantAssignmentException(string message) : base(message)
        {
        }
    }
}
