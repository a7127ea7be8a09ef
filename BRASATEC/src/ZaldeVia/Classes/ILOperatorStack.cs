using System.Collections.Generic;
using BRASATEC.ZaldeVia.Interfaces;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Wrapper over Stack whose Peek and Pop return null when empty instead of throwing; callers
    /// loop until null.
    /// </summary>
    public class ILOperatorStack
    {
        // Stack to hold each IL element
        private readonly Stack<IILExpression> m_oExpressions; 

        // Peeks at the next item in the stack
        public IILExpression Peek() { return m_oExpressions.Count == 0 ? null : m_oExpressions.Peek(); }

        // Pops off the next item in the stack
        public IILExpression Pop() { return m_oExpressions.Count == 0 ? null : m_oExpressions.Pop(); }

        // Pushes an item onto the stack
        public void Push(IILExpression oExpression) 
        { 
            m_oExpressions.Push(oExpression); 
        }

        public ILOperatorStack() { m_oExpressions = new Stack<IILExpression>(); }
    }
}
