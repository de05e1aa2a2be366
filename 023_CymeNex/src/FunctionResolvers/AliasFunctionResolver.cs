/*
 * Answers the function Alias, or its short name A, matched case-insensitively, by looking up the
 * first argument as a key in the alias source, with an optional second argument naming the table.
 * Any other name, a null alias source, or zero or more than two arguments gives false with a null
 * return value.
 */
using garviNix.General;
using System;

namespace CymeNex.FunctionResolvers
{
    public class AliasFunctionResolver : IFunctionResolver
    {
        private readonly IAlias _iAlias;
        public AliasFunctionResolver(IAlias iAlias)
        {
            _iAlias = iAlias;
        }
        public bool TryGetValue(string functionName, object[] parameters, out object returnValue, object context = null)
        {
            returnValue = null;
            if (_iAlias == null)
            {
                return false;
            }

            if (functionName.Equals("Alias", StringComparison.OrdinalIgnoreCase) || functionName.Equals("A", StringComparison.OrdinalIgnoreCase))
            {              
                if (parameters.Length == 0 || parameters.Length > 2)
                {
                    return false;
                }

                var key = parameters[0]?.ToString();
                string tableName = null;

                if (parameters.Length == 2)
                {
                    tableName = parameters[1]?.ToString();
                }

                // An alias that is not found becomes an empty string, so a recognised call still
                // reports true.
                returnValue = _iAlias.GetAlias(tableName, key) ?? string.Empty;
                return true;
            }
            return false;
        }

    }
}
