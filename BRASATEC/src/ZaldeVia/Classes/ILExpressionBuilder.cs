/*
 * Turns a stream of parsed IL items, given in source order, into a single expression tree in two
 * phases: a shunting-yard pass, then a reduction pass. Add is called once per item. Numbers,
 * strings and symbols go straight onto the working list. Function calls, grouping "(" and
 * operators wait on the operator stack and move to the list by precedence and parentheses, which
 * leaves the list in postfix order. BuildExpression must come after the last Add: it drains the
 * stack, then lets each list entry take its operands from the entries just before it, and succeeds
 * only if one root remains. Three flags remember the previous Add so "(" and ")" can be told apart
 * for function calls and grouping.
 */
using BRASATEC.ZaldeVia.Interfaces;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    public class ILExpressionBuilder
    {
        // Last one was a '(' that's part of an expression
        private bool m_bLastAddWasNonFuncCallLParen = false;  

        // Last one was a function call
        private bool m_bLastAddWasFuncCall = false;     

        // Last one was a '(' that's part of a function call
        private bool m_bLastAddWasFuncCallLParen = false;

        // Operator expressions, Function Call expressions
        internal ILOperatorStack    m_oOpStack = null;

        // Numbers, Symbols, Strings and Binary operations
        internal ILWorkingExpression m_oWorkingExpression = null;

        // Add an item that is expressible (i.e. evaluatable)
        public ParseResult Add(IILExpression oILExp) 
        {
            // A freshly constructed ParseResult stands for success throughout this class; every
            // error path fills in the token's line, column and length, and most also set its text.
            ParseResult oParseResult = null;

            // Dispatch compares the runtime class name as a string, so only these exact classes
            // match; a derived class has a different Name and falls to the PE_INVALID_EXPRESSION
            // branch.
            switch (oILExp.GetType().Name)
            {
                case "ILNumber":
                    {
                        // Operands never touch the stack; they go straight to the working list,
                        // which is why each operand ends up ahead of the operators that use it.
                        m_oWorkingExpression.Add(oILExp);

                        m_bLastAddWasNonFuncCallLParen = false;
                        m_bLastAddWasFuncCall = false;
                        m_bLastAddWasFuncCallLParen = false;
                        oParseResult = new ParseResult();

                        break;
                    }
                case "ILString":
                    {
                        m_oWorkingExpression.Add(oILExp);

                        m_bLastAddWasNonFuncCallLParen = false;
                        m_bLastAddWasFuncCall = false;
                        m_bLastAddWasFuncCallLParen = false;
                        oParseResult = new ParseResult();

                        break;
                    }
                case "ILSymbol":
                    {
                        m_oWorkingExpression.Add(oILExp);

                        m_bLastAddWasNonFuncCallLParen = false;
                        m_bLastAddWasFuncCall = false;
                        m_bLastAddWasFuncCallLParen = false;
                        oParseResult = new ParseResult();

                        break;
                    }
                case "ILFunctionCall":
                    {
                        m_bLastAddWasNonFuncCallLParen = false;
                        // The flag lets the very next "(" be taken as the start of this call's
                        // argument list rather than as a grouping paren.
                        m_bLastAddWasFuncCall = true;
                        m_bLastAddWasFuncCallLParen = false;

                        // The call itself is pushed and then acts as the opening marker: each
                        // comma counts an argument against it, and the matching ")" pops it.
                        oParseResult = PushFunctionCall(oILExp);
                        break;
                    }
                case "ILOperator":
                    {
                        switch (oILExp.Token.Value)
                        {
                            case "(": 
                                {
                                    // A "(" right after a function call is not pushed, because the
                                    // call already on the stack marks the open argument list; for
                                    // "f(a,b)" the stack holds only f while a and b are added.
                                    if (m_bLastAddWasFuncCall == true)
                                    {
                                        m_bLastAddWasNonFuncCallLParen = false;
                                        m_bLastAddWasFuncCall = false;
                                        m_bLastAddWasFuncCallLParen = true;

                                        oParseResult = new ParseResult();
                                    }
                                    else
                                    {
                                        // A grouping "(" is pushed so PushRParenOperator can find
                                        // its match and BuildExpression can report it if it is
                                        // never closed.
                                        oParseResult = PushLParenOperator(oILExp);

                                        m_bLastAddWasNonFuncCallLParen = true;
                                        m_bLastAddWasFuncCall = false;
                                        m_bLastAddWasFuncCallLParen = false;
                                    }
                                    break;
                                }
                            case "," :
                                {
                                    // The comma itself is never stored; it only flushes pending
                                    // operators and counts an argument for the enclosing call.
                                    oParseResult = PushCommaOperator(oILExp);

                                    m_bLastAddWasNonFuncCallLParen = false;
                                    m_bLastAddWasFuncCall = false;
                                    m_bLastAddWasFuncCallLParen = false;

                                    break;
                                }
                            case ")":
                                {
                                    // For "f()" nothing came between the call's "(" and ")", so
                                    // the top of the stack is the call just pushed, and it moves
                                    // to the list with NumArgs still 0.
                                    if (m_bLastAddWasFuncCallLParen == true)
                                    {
                                        m_oWorkingExpression.Add(m_oOpStack.Pop());

                                        oParseResult = new ParseResult();
                                    }
                                    else if (m_bLastAddWasNonFuncCallLParen == true)
                                    {
                                        // An empty grouping pair "()" is a syntax error reported
                                        // at the ")".
                                        oParseResult = new ParseResult();
                                        oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_SYNTAX_ERROR;
                                        oParseResult.Line = oILExp.Token.Line;
                                        oParseResult.Column = oILExp.Token.Column;
                                        oParseResult.Length = oILExp.Token.Value.Length;
                                        oParseResult.Value = oILExp.Token.Value;
                                    }
                                    else
                                    {
                                        oParseResult = PushRParenOperator(oILExp);
                                    }

                                    // All three ")" paths clear the flags, so a "(" after a ")" is
                                    // always treated as grouping.
                                    m_bLastAddWasNonFuncCallLParen = false;
                                    m_bLastAddWasFuncCall = false;
                                    m_bLastAddWasFuncCallLParen = false;

                                    break;
                                }
                            default:
                                {
                                    // Only "(", "," and ")" are valid ILOperator texts here;
                                    // anything else is reported as PE_INVALID_OPERATOR at that
                                    // token.
                                    oParseResult = new ParseResult();
                                    oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_OPERATOR;
                                    oParseResult.Line = oILExp.Token.Line;
                                    oParseResult.Column = oILExp.Token.Column;
                                    oParseResult.Length = oILExp.Token.Value.Length;
                                    oParseResult.Value = oILExp.Token.Value;

                                    break;
                                }
                        }
                        break;
                    }
                case "ILBinaryExpression":
                    {
                        // Binary and unary operators share one push routine; they differ only in
                        // the associativity test inside PushOperator.
                        oParseResult = PushOperator(oILExp);

                        m_bLastAddWasNonFuncCallLParen = false;
                        m_bLastAddWasFuncCall = false;
                        m_bLastAddWasFuncCallLParen = false;

                        break;
                    }
                case "ILUnaryExpression":
                    {
                        oParseResult = PushOperator(oILExp);

                        m_bLastAddWasNonFuncCallLParen = false;
                        m_bLastAddWasFuncCall = false;
                        m_bLastAddWasFuncCallLParen = false;
                        
                        break;
                    }
                default:
                    {
                        oParseResult = new ParseResult();
                        oParseResult.Error= ParseResult.ENUM_PARSE_ERROR.PE_INVALID_EXPRESSION;
                        oParseResult.Line  = oILExp.Token.Line;
                        oParseResult.Column= oILExp.Token.Column;
                        oParseResult.Length= oILExp.Token.Value.Length;
                        oParseResult.Value = oILExp.Token.Value;

                        break;
                    }
            }
            return oParseResult;
        }

        // Builds the expression from the parser
        public ParseResult BuildExpression(ref IILExpression oILExpressionResult)   
        {
            IILExpression oILExp = null;
            ParseResult   oParseResult = new ParseResult();

            // Whatever is still on the stack is appended in pop order, which completes the postfix
            // form: with [a, b] listed and "-" waiting, the list becomes [a, b, -].
            oILExp = m_oOpStack.Pop();
            while (oILExp != null)
            {
                // A function call or grouping "(" still on the stack was never closed; the error
                // points at it and the drain stops there.
                if (oILExp.GetType().Name == "ILFunctionCall")
                {
                    oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS;
                    oParseResult.Line = oILExp.Token.Line;
                    oParseResult.Column = oILExp.Token.Column;
                    oParseResult.Length = oILExp.Token.Value.Length;
                    break;
                }
                else if ((oILExp.GetType().Name == "ILOperator") && (string.Compare(oILExp.Token.Value, "(", true) == 0))
                {
                    oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS;
                    oParseResult.Line = oILExp.Token.Line;
                    oParseResult.Column = oILExp.Token.Column;
                    oParseResult.Length = oILExp.Token.Value.Length;
                    break;
                }
                m_oWorkingExpression.Add(oILExp);

                oILExp = m_oOpStack.Pop();
            }
            if (oParseResult.Succeeded == true)
            {
                // GetFirst resets the cursor. An entry's BuildExpression may call RemovePrevious,
                // which deletes the entry before it and moves the cursor back, so GetNext resumes
                // after the entry just built. For "f(a,b)", [a, b, f] becomes [f].
                oILExp = m_oWorkingExpression.GetFirst();
                while (oILExp != null)
                {
                    oParseResult = oILExp.BuildExpression(m_oWorkingExpression);
                    // The walk stops at the first entry that cannot find its operands, and that
                    // entry's error is kept.
                    if (oParseResult.Failed == true)
                    {
                        break;
                    }
                    oILExp = m_oWorkingExpression.GetNext();
                }
            }
            if (oParseResult.Succeeded == true)
            {
                // A full reduction leaves exactly one root; input such as "a b" reduces nothing
                // and leaves [a, b], which is reported at the first entry.
                if (m_oWorkingExpression.Count == 1)
                {
                    oILExpressionResult = m_oWorkingExpression.GetFirst();
                }
                else
                {
                    oILExpressionResult = null;
                    oILExp = m_oWorkingExpression.GetFirst();

                    oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_OPERAND_WITHOUT_OPERATOR;
                    oParseResult.Line = oILExp.Token.Line;
                    oParseResult.Column = oILExp.Token.Column;
                    oParseResult.Length = oILExp.Token.Value.Length;
                }
            }
            else
            {
                // A failed build clears the out parameter, so callers never receive a partial
                // tree.
                oILExpressionResult = null;
            }
            return oParseResult;
        }

        /// <summary>
        /// Each builder starts with an empty operator stack and working list; Add fills them and
        /// BuildExpression drains them.
        /// </summary>
        public ILExpressionBuilder()
        {
            m_oOpStack = new ILOperatorStack();
            m_oWorkingExpression = new ILWorkingExpression();
        }

        /// <summary>
        /// Flushes pending operators into the working list until it reaches the enclosing function
        /// call, then raises that call's NumArgs once for the argument just ended. The matching ")"
        /// adds the last one, so "f(a,b)" ends with NumArgs 2.
        /// </summary>
        private ParseResult PushCommaOperator(IILExpression oILExp)
        {
            IILExpression oIL = null;
            ParseResult   oParseResult = new ParseResult();
            bool          bPushedSuccessfully = false;

            while (m_oOpStack.Peek() != null)
            {
                if (m_oOpStack.Peek().GetType().Name == "ILFunctionCall")
                {
                    ((ILFunctionCall)m_oOpStack.Peek()).NumArgs++;
                    bPushedSuccessfully = true;
                    break;
                }

                if (m_oOpStack.Peek().GetType().Name == "ILOperator")
                {
                    // Reaching a grouping "(" before any call means the comma sits inside plain
                    // parentheses, as in "f((a,b))", and it is reported at that "(". Setting
                    // bPushedSuccessfully only keeps the PE_INVALID_COMMA branch below from
                    // overwriting this error.
                    if (string.Compare(m_oOpStack.Peek().Token.Value, "(", true) == 0)
                    {
                        oParseResult.Error  = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS;
                        oIL                 = m_oOpStack.Peek();
                        oParseResult.Line   = oIL.Token.Line;
                        oParseResult.Column = oIL.Token.Column;
                        oParseResult.Length = oIL.Token.Value.Length;
                        bPushedSuccessfully = true;
                        break;
                    }
                    continue;
                }

                m_oWorkingExpression.Add(m_oOpStack.Pop());
            }
            // The stack ran out without a function call, so the comma is outside any argument
            // list, as in "a,b"; the error is placed at the comma.
            if (bPushedSuccessfully == false)
            {
                oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_COMMA;
                oParseResult.Line = oILExp.Token.Line;
                oParseResult.Column = oILExp.Token.Column;
                oParseResult.Length = oILExp.Token.Value.Length;
            }
            return oParseResult;
        }

        /// <summary>
        /// Always succeeds; the call stays on the stack until its ")" pops it or BuildExpression
        /// reports it as unclosed.
        /// </summary>
        private ParseResult PushFunctionCall(IILExpression oILExp)
        {
            ParseResult oParseResult = new ParseResult();

            m_oOpStack.Push(oILExp);

            return oParseResult;
        }

        /// <summary>
        /// Always succeeds; the "(" is removed again by its matching ")" and is never emitted to
        /// the working list.
        /// </summary>
        private ParseResult PushLParenOperator(IILExpression oILExp)
        {
            ParseResult oParseResult = new ParseResult();
                
            m_oOpStack.Push(oILExp);

            return oParseResult;
        }


        /// <summary>
        /// Moves stack entries of higher precedence to the working list, and entries of equal
        /// precedence too for left-associative operators, so "a-b-c" gives [a, b, -, c, -]. The
        /// scan stops at an empty stack or at the first entry of lower precedence. Grouping "(" and
        /// function calls both report FUNCTION_CALL, so whether they halt the scan depends on how
        /// that value compares with the incoming operator's.
        /// </summary>
        private ParseResult PushOperator(IILExpression oILExp)
        {
            ParseResult oParseResult = new ParseResult();

            while (m_oOpStack.Peek() != null)
            {
                if (m_oOpStack.Peek().Precedence > oILExp.Precedence)
                {
                    m_oWorkingExpression.Add(m_oOpStack.Pop());
                }
                else if (m_oOpStack.Peek().Precedence == oILExp.Precedence)
                {
                    // POWER and prefix unary operators are kept right-associative by not popping
                    // equals: "a^b^c" becomes a^(b^c), "--a" becomes -(-a).
                    if ((oILExp.Precedence == EExpressionBuilderPrecedence.Enum.POWER) || (oILExp.GetType().Name == "ILUnaryExpression"))
                    {
                        break;
                    }

                    m_oWorkingExpression.Add(m_oOpStack.Pop());
                }
                else
                {
                    break;
                }
            }
            // The incoming operator is always pushed, and it reaches the list only when a later
            // operator, a ")" or BuildExpression pops it.
            m_oOpStack.Push(oILExp);

            return oParseResult;
        }

        /// <summary>
        /// Pops operator entries into the working list until it meets the opener. A function call
        /// is moved to the list with NumArgs raised for its final argument. A grouping "(" is
        /// discarded, since postfix order needs no parentheses.
        /// </summary>
        private ParseResult PushRParenOperator(IILExpression oILExp)
        {
            IILExpression oIL = null;
            ParseResult   oParseResult = new ParseResult();
            bool          bPushedSuccessfully = false;

            while (m_oOpStack.Peek() != null)
            {
                if (m_oOpStack.Peek().GetType().Name == "ILFunctionCall")
                {
                    ((ILFunctionCall)m_oOpStack.Peek()).NumArgs++;

                    m_oWorkingExpression.Add(m_oOpStack.Pop());

                    bPushedSuccessfully = true;

                    break;
                }
                else if (m_oOpStack.Peek().GetType().Name == "ILOperator")
                {
                    if (string.Compare(m_oOpStack.Peek().Token.Value, "(", true) == 0)
                    {
                        m_oOpStack.Pop();

                        bPushedSuccessfully = true;

                        break;
                    }
                    else if (string.Compare(m_oOpStack.Peek().Token.Value, ",", true) == 0)
                    {
                        // A "," found on the stack is reported as a mismatched parenthesis at that
                        // comma's position.
                        oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS;
                        oIL = m_oOpStack.Peek();
                        oParseResult.Line = oIL.Token.Line;
                        oParseResult.Column = oIL.Token.Column;
                        oParseResult.Length = oIL.Token.Value.Length;

                        bPushedSuccessfully = true;
                        break;
                    }
                        
                    oParseResult.Error  = ParseResult.ENUM_PARSE_ERROR.PE_INVALID_OPERATOR;
                    oIL                 = m_oOpStack.Peek();
                    oParseResult.Line   = oIL.Token.Line;
                    oParseResult.Column = oIL.Token.Column;
                    oParseResult.Length = oIL.Token.Value.Length;
                    oParseResult.Value  = oIL.Token.Value;
                }
                else
                {
                    m_oWorkingExpression.Add(m_oOpStack.Pop());
                }
            }
            // The stack emptied with no opener, so this ")" is surplus, as in "a)", and it is
            // reported at the ")" itself.
            if (bPushedSuccessfully == false)
            {
                oParseResult.Error = ParseResult.ENUM_PARSE_ERROR.PE_MISMATCHED_PARENTHESIS;
                oParseResult.Line = oILExp.Token.Line;
                oParseResult.Column = oILExp.Token.Column;
                oParseResult.Length = oILExp.Token.Value.Length;
            }
            return oParseResult;
        }
    }
}
