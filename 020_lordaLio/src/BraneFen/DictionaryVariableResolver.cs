using System;
using System.Collections.Generic;
using System.Linq;
using CymeNex;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Provides garviNix formulas context from a collection of KeyValuePairs.
    /// </summary>
    class DictionaryVariableResolver : IVariableResolver
    {
        private readonly IDictionary<string, object> variables;

        public DictionaryVariableResolver(IDictionary<string, object> variables)
        {
            if(variables == null) return;

            // A case-insensitive copy is taken, so later changes to the caller's dictionary are
            // not seen. When the input is null, every lookup fails.
            this.variables = new Dictionary<string, object>(variables, StringComparer.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Gets the object value for the specified variable name.
        /// </summary>
        /// <param name="variableName">The name of the variable to retrieve.</param>
        /// <param name="value">The value associated with the variable</param>
        /// <param name="context">Any context that is required to resolve the variable.</param>
        /// <returns>The value of the variable, or a data flag object.</returns>
        public Boolean TryGetValue(string variableName, out Object value, Object context=null)
        {
            // On failure, value is null.
            value = null;
            if(variables == null) return false;
            return variables.TryGetValue(variableName, out value);
        }
    }
}
