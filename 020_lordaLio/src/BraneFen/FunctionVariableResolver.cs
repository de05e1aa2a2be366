/*
 * Adapts a delegate that takes a context and a variable name to the resolver interface. A null
 * result or any exception from the delegate reports the variable as not found.
 */
using System;
using CymeNex;

namespace lordaLio.BraneFen
{
	class FunctionVariableResolver : IVariableResolver
	{
		private readonly Func<object, string, object> function;

		public FunctionVariableResolver(Func<object, string, object> variableResolverFunction)
		{
			function = variableResolverFunction;
		}
		public bool TryGetValue(string variableName, out object value, object context = null)
		{
			value = null;
			try
			{
				value = this.function(context, variableName);
				return value != null;
			}
			catch
			{
				return false;
			}
		}
	}
}
