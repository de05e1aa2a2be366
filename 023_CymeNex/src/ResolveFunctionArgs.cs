/*
 * Carries a function name, its arguments and an entity context; Result and HasResult are the
 * settable members, letting a receiver return a value and flag that it did.
 */
using System;

namespace CymeNex
{
    public class ResolveFunctionArgs : EventArgs
    {
        public ResolveFunctionArgs (string functionName, object entityContext, object [] parameters)
        {
            FunctionName = functionName;
            Parameters = parameters;
            EntityContext = entityContext;
        }

        public string FunctionName { get; }

        public bool HasResult { get; set; }

        public object EntityContext { get; private set; }

        public object [] Parameters { get; }

        public object Result { get; set; }
    }
}
