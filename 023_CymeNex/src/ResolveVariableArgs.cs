/*
 * Carries a variable name and entity context; Result and HasResult are the settable members,
 * letting a receiver return a value and flag that it did.
 */
using System;

namespace CymeNex
{
    public class ResolveVariableArgs : EventArgs
    {
        public ResolveVariableArgs(string variableName, object entityContext)
        {
            VariableName = variableName;
            EntityContext = entityContext;
        }
        public string VariableName { get; private set; }

        public object EntityContext { get; private set; }
        
        public bool HasResult { get; set; }
        
        public object Result { get; set; }
    }
}
