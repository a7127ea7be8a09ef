using System;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// This class is a container that contains parsed information from ZaldeVia code
    /// </summary>
    public class ParseResult
    {
        #region Error enumeration

        /// <summary>
        /// ENUM_PARSE_ERROR is an enum that contains all errors that can occur in the parser while checking for sytax errors
        /// </summary>
        public enum ENUM_PARSE_ERROR
        {
            /// <summary>
            /// No parsing error
            /// </summary>
            PE_NONE = 0,

            /// <summary>
            /// Invalid use of comma
            /// </summary>
            PE_INVALID_COMMA,

            /// <summary>
            /// Mismatched parenthesis
            /// </summary>
            PE_MISMATCHED_PARENTHESIS,

            /// <summary>
            /// Binary operator missing left side expression or right side expression or both
            /// </summary>
            PE_BINARY_OPERATOR_REQUIRES_EXPRESSIONS,

            /// <summary>
            /// Unary operator missing expression
            /// </summary>
            PE_UNARY_OPERATOR_REQUIRES_EXPRESSION,

            /// <summary>
            /// Function has invalid number of parameters
            /// </summary>
            PE_INVALID_NUMBER_OF_PARAMETERS,

            /// <summary>
            /// Invalid operator
            /// </summary>
            PE_INVALID_OPERATOR,

            /// <summary>
            /// Invalid expression
            /// </summary>
            PE_INVALID_EXPRESSION,

            /// <summary>
            /// Operand without operator
            /// </summary>
            PE_OPERAND_WITHOUT_OPERATOR,

            /// <summary>
            /// Begin unverified Perl without signals end of unverified Perl
            /// </summary>
            PE_BEGIN_UNVERIFIED_WITHOUT_END,

            /// <summary>
            /// Invalid character
            /// </summary>
            PE_INVALID_CHARACTER,

            /// <summary>
            /// Missing quote
            /// </summary>
            PE_MISMATCHED_QUOTES,

            /// <summary>
            /// Some generic syntax error
            /// </summary>
            PE_SYNTAX_ERROR,

            /// <summary>
            /// Undefined symbol
            /// </summary>
            PE_UNDEFINED_SYMBOL,

            /// <summary>
            /// Binary operator requires that left side and right side expressions are a string
            /// </summary>
            PE_BINARY_OPERATOR_REQUIRES_STRING,

            /// <summary>
            /// Binary operator requires that left side and right side expressions are numeric
            /// </summary>
            PE_BINARY_OPERATOR_REQUIRES_NUMERIC,

            /// <summary>
            /// Binary operator requires that left side and right side expressions are boolean
            /// </summary>
            PE_BINARY_OPERATOR_REQUIRES_BOOLEAN,

            /// <summary>
            /// Binary operator requires that left side and right side types are the same
            /// </summary>
            PE_BINARY_OPERATOR_REQUIRES_SAME_TYPE,

            /// <summary>
            /// Unary operator requires that expression is a numeric
            /// </summary>
            PE_UNARY_OPERATOR_REQUIRES_NUMERIC,

            /// <summary>
            /// Unary operator requires that expression is boolean
            /// </summary>
            PE_UNARY_OPERATOR_REQUIRES_BOOLEAN,

            /// <summary>
            /// Unary operator has an expression that is an invalid type
            /// </summary>
            PE_UNARY_OPERATOR_INVALID_TYPE,

            /// <summary>
            /// Function call was not defined
            /// </summary>
            PE_UNDEFINED_FUNCTION_CALL,

            /// <summary>
            /// Function definition or function arguments are ambiguous
            /// </summary>
            PE_AMBIGUOUS_FUNCTION_DEFINITION,

            /// <summary>
            /// Function call has arguments of an invalid type or the wrong number of arguments
            /// </summary>
            PE_INVALID_FUNCTION_ARGUMENTS,

            /// <summary>
            /// The expression type could not be resolved
            /// </summary>
            PE_UNRESOLVED_EXPRESSION_TYPE,

            /// <summary>
            /// The parent list does not exist
            /// </summary>
            PE_UNDEFINED_PARENT_LIST,

            /// <summary>
            /// The referenced parent list does not exist
            /// </summary>
            PE_UNDEFINED_REFERENCED_PARENT_LIST,

            /// <summary>
            /// The referenced parent list is different than the parent list being parsed
            /// </summary>
            PE_DIFFERENT_PARENT_LISTS,

            /// <summary>
            /// The parent list is not a predefined list that can be used as a parent list
            /// </summary>
            PE_INVALID_PARENT_LIST,

            /// <summary>
            /// The instructions for a constructed list were left blank
            /// </summary>
            PE_EMPTY_INSTRUCTIONS,

            PE_UNDEFINED_SYMBOL_DOT_NOTATION_VALUE_EXCEEDS_PERMITTED,

            PE_UNDEFINED_SYMBOL_DOT_NOTATION_DIFFERENT_NUMBER,

            PE_UNDEFINED_SYMBOL_DOT_NOTATION_NOT_CONTAINED_IN_LOOP,
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Column is column of code beinig parsed
        /// </summary>
        public int Column
        {
            // Column is an offset within Line and is used by LineColToIdx.
            get;
            set;
        }

        /// <summary>
        /// Eror is enum value of error found after parsing
        /// </summary>
        public ENUM_PARSE_ERROR Error
        {
            get { return m_enumError; }

            set
            {
                m_enumError = value;

                // Succeeded is derived only here, so assigning Error is the one way to mark a
                // result failed; setting PE_NONE marks it succeeded again.
                Succeeded = m_enumError == ENUM_PARSE_ERROR.PE_NONE;
            }
        }

        /// <summary>
        /// ErrorMessage is readable English message that relates to the error
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                // Every case assigns strResult, so the initial empty string only documents the
                // no-error result.
                string strResult = "";

                switch (m_enumError)
                {
                    // No error gives an empty message rather than null, so callers can show it
                    // without a check.
                    case ENUM_PARSE_ERROR.PE_NONE:
                        strResult = "";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_COMMA:
                        strResult = "Invalid use of comma.";
                        break;

                    case ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS:
                        strResult = "Mismatched parenthesis.";
                        break;

                    case ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_EXPRESSIONS:
                        // Messages that quote Value rely on the parser storing the offending token
                        // or symbol there before reading ErrorMessage.
                        strResult = "The binary operator '" + Value + "' requires expressions on both the left and right sides.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_EXPRESSION:
                        strResult = "The unary operator '" + Value + "' must be followed by an expression.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_NUMBER_OF_PARAMETERS:
                        strResult = "'" + Value + "' has an invalid number of parameters.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_OPERATOR:
                        strResult = "'" + Value + "' is an invalid operator.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_EXPRESSION:
                        strResult = "'" + Value + "' is an invalid expression.";
                        break;

                    case ENUM_PARSE_ERROR.PE_OPERAND_WITHOUT_OPERATOR:
                        strResult = "Operand without operator.";
                        break;

                    case ENUM_PARSE_ERROR.PE_BEGIN_UNVERIFIED_WITHOUT_END:
                        strResult = "Begin Unverified Perl without End Unverified.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_CHARACTER:
                        strResult = "'" + Value + "' is an invalid character.";
                        break;

                    case ENUM_PARSE_ERROR.PE_MISMATCHED_QUOTES:
                        strResult = "Mismatched quotes.";
                        break;

                    case ENUM_PARSE_ERROR.PE_SYNTAX_ERROR:
                        strResult = "Syntax error.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL:
                        strResult = "The symbol '" + Value + "' does not exist.";
                        break;
                    case ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_STRING:
                        strResult = "The binary operator '" + Value + "' requires string expressions on both the left and right sides.";
                        break;

                    case ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_NUMERIC:
                        strResult = "The binary operator '" + Value + "' requires numeric expressions on both the left and right sides.";
                        break;

                    case ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_BOOLEAN:
                        strResult = "The binary operator '" + Value + "' requires boolean expressions on both the left and right sides.";
                        break;

                    case ENUM_PARSE_ERROR.PE_BINARY_OPERATOR_REQUIRES_SAME_TYPE:
                        strResult = "The binary operator '" + Value + "' requires the same type on both the left and right sides.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_NUMERIC:
                        strResult = "The unary operator '" + Value + "' must be followed by a numeric expression.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_REQUIRES_BOOLEAN:
                        strResult = "The unary operator '" + Value + "' must be followed by a boolean expression.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNARY_OPERATOR_INVALID_TYPE:
                        strResult = "The unary operator '" + Value + "' is followed by an unsupported type.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_FUNCTION_CALL:
                        strResult = "The function call '" + Value + "' does not exist.";
                        break;

                    case ENUM_PARSE_ERROR.PE_AMBIGUOUS_FUNCTION_DEFINITION:
                        strResult = "The function definition '" + Value + "' or function arguments are ambiguous.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_FUNCTION_ARGUMENTS:
                        strResult = "The function call '" + Value + "' contains an invalid number of arguments or an argument with an incorrect type.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNRESOLVED_EXPRESSION_TYPE:
                        strResult = "The expression type '" + Value + "' could not be resolved.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_PARENT_LIST:
                        strResult = "The parent list does not exist.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_REFERENCED_PARENT_LIST:
                        strResult = "The referenced symbol '" + Value + "' does not use the same parent list.";
                        break;

                    case ENUM_PARSE_ERROR.PE_DIFFERENT_PARENT_LISTS:
                        strResult = "The referenced symbol '" + Value + "' does not use the same parent list.";
                        break;

                    case ENUM_PARSE_ERROR.PE_INVALID_PARENT_LIST:
                        strResult = "The parent list must be a predefined list.";
                        break;

                    case ENUM_PARSE_ERROR.PE_EMPTY_INSTRUCTIONS:
                        strResult = "The constructed list instructions cannot be empty.";
                        break;

                    // The three dot-notation errors are reported against the symbol text held in
                    // Value.
                    case ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_VALUE_EXCEEDS_PERMITTED:
                        strResult = "The dot notation in the symbol '" + Value + "' uses a number that exceeds the number of items in the list that is associated with the loop.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_DIFFERENT_NUMBER:
                        strResult = "The number of dots in the symbol '" + Value + "' is not valid.";
                        break;

                    case ENUM_PARSE_ERROR.PE_UNDEFINED_SYMBOL_DOT_NOTATION_NOT_CONTAINED_IN_LOOP:
                        strResult = "Using dot notation with the symbol '" + Value + "' is not allowed because the symbol is not contained in a loop.";
                        break;

                    // Any enum value without a case, including new ones added above, falls back to
                    // this generic message.
                    default:
                        strResult = "Syntax Error.";
                        break;
                }

                return strResult;
            }
        }

        /// <summary>
        /// Failed returns true if an error occurred in parsing
        /// </summary>
        public bool Failed
        {
            // Failed is the inverse of Succeeded, so it also changes only through the Error
            // setter.
            get { return !Succeeded; }
        }

        /// <summary>
        /// Length is length of code being parsed
        /// </summary>
        public int Length
        {
            // Length is not used in this class; it defaults to 1 in the constructor.
            get;
            set;
        }

        /// <summary>
        /// Line is line of code being parsed
        /// </summary>
        public int Line
        {
            get;
            set;
        }

        /// <summary>
        /// Value is the value of the code being parsed
        /// </summary>
        public string Value
        {
            get;
            set;
        }

        /// <summary>
        /// Successed returns true if parsing was successful
        /// </summary>
        public bool Succeeded
        {
            // The setter is private so success can only follow from Error or from the constructor.
            get;
            private set;
        }

        /// <summary>
        /// Warning is if the parsing results in a warning not an error.
        /// </summary>
        public bool Warning { get; set; }

        /// <summary>
        /// LeftSide is left side data type
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.EIlType.Enum LeftSide
        {
            // LeftSide and RightSide hold the operand types for type-mismatch errors.
            get;
            set;
        }

        /// <summary>
        /// RightSide is right side data type
        /// </summary>
        public BRASATEC.ZaldeVia.Modules.EIlType.Enum RightSide
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// LineColToIdx is the index in the text of the error position within the text being parsed.
        /// </summary>
        /// <param name="strText">string is text being parsed</param>
        /// <returns> The index in the parsed string at which the error occured.</returns>
        /// <remarks>
        /// This method is used when the most recent parse has failed, and we are to highlight the line containing the error.
        /// Note that the value returned here is not the begining of the token which will contain the error; rather, it is
        /// the begining of the sequence which the parser could not reconcile.  In many cases, the given location may merely
        /// be the begining of a separator, not the location of the error.  Further analysis is necessary to determine
        /// the validity of the reported location.
        /// </remarks> 
        public int LineColToIdx(string strText)
        {
            int nResult = 0;

            // Only Environment.NewLine splits lines, so offsets count that separator's length for
            // every line break.
            string[] strLines =
                strText.Split(new string[] { System.Environment.NewLine }, StringSplitOptions.None);

            // Line and Column are zero-based here: line 0 adds nothing, and line 2 adds the
            // lengths of lines 0 and 1, each plus one newline.
            for (int nLine = 0; nLine <= strLines.GetUpperBound(0); nLine++)
            {
                // If Line is at or past the last line, every line is counted and the index ends
                // past the text.
                if (nLine < Line)
                {
                    // Each line before the error line adds its text plus the separator removed by
                    // Split. For example, lines "ab" and "cde" joined by a two-character newline
                    // put line 1 at index 4.
                    nResult += strLines[nLine].Length + System.Environment.NewLine.Length;
                }
                else if (nLine == Line)
                {
                    // A zero or negative Column leaves the index at the start of the error line.
                    if (Column > 0)
                    {
                        nResult += Column;
                    }

                    break;
                }
            }

            return nResult;
        }

        #endregion

        /// <summary>
        /// Constructor of Parse Result initializes the object
        /// </summary>
        public ParseResult()
        {
            // Value starts empty so messages that embed it never concatenate null.
            Value = "";
            // Length defaults to 1 so that a highlighted error always covers at least one
            // character.
            Length = 1;
            // Succeeded is set directly because the Error setter is not called for the default
            // PE_NONE value.
            Succeeded = true;
            // Both operand types start as UNDEFINED until a type check fills them in.
            LeftSide = BRASATEC.ZaldeVia.Modules.EIlType.Enum.UNDEFINED;
            RightSide = BRASATEC.ZaldeVia.Modules.EIlType.Enum.UNDEFINED;
        }

        #region Priviate Propertires

        private ENUM_PARSE_ERROR m_enumError;

        #endregion
    }
}
