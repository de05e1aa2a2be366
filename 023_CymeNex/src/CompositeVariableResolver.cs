/*
 * Asks a fixed sequence of variable resolvers in order, passing the same context to each, and
 * reports the value from the first one that resolves the name.
 */
using System.Collections.Generic;
using System.Linq;

namespace CymeNex
{
	public class CompositeVariableResolver : IVariableResolver
	{
		private readonly IVariableResolver[] variableResolvers;
		public CompositeVariableResolver(params IVariableResolver[] variableResolvers)
		{
			this.variableResolvers = variableResolvers;
		}
		public CompositeVariableResolver(IEnumerable<IVariableResolver> variableResolvers) : this(variableResolvers.ToArray<IVariableResolver>())
        {
        }
        public bool TryGetValue(string variableName, out object value, object context = null)
		{
			value = null;
			foreach (IVariableResolver variableResolver in this.variableResolvers)
			{
				// A later resolver is asked only when every earlier one failed; with no resolvers
				// the result is false and value stays null.
				if (variableResolver.TryGetValue(variableName, out value, context))
				{
					return true;
				}
			}
			return false;
		}
	}
}
