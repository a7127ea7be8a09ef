using System;
using System.Collections.Generic;
using BRASATEC.ZaldeVia.Modules;

namespace BRASATEC.ZaldeVia.Classes
{
    //Defines a variable that was created in a loop. Has a few extra properties.
    class LoopVariableDefinition : VariableDefinition
    {
        public List<int> m_oMaxDotNotation;
        public List<int> MaxDotNotation { get { return m_oMaxDotNotation; } }

        public LoopVariableDefinition(string strName, EIlType.Enum enumILType, List<int> aiMaxDotNotation) : base(strName, enumILType)
        {
            // The list is copied, so later changes to the caller's list don't alter this
            // definition; a null list throws.
            m_oMaxDotNotation = new List<int>(aiMaxDotNotation);
        }
    }
}
