using System.Collections.Generic;

namespace CymeNex.FunctionResolvers {
    /// <summary>
    /// A composite function resolver that aggregates multiple function resolvers.
    /// </summary>
    public class CompositeFunctionResolver : IFunctionResolver {
        private readonly List<IFunctionResolver> _resolvers = new List<IFunctionResolver>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeFunctionResolver"/> class.
        /// </summary>
        public CompositeFunctionResolver() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CompositeFunctionResolver"/> class with the specified array of function resolvers.
        /// </summary>
        /// <param name="frs">An array of function resolvers.</param>
        public CompositeFunctionResolver(IFunctionResolver[] frs) {
            foreach (var fr in frs) {
                _resolvers.Add(fr);
            }
        }

        /// <summary>
        /// Adds a function resolver to the composite resolver.
        /// </summary>
        /// <param name="fr">The function resolver to add.</param>
        public void AddFunctionResolver(IFunctionResolver fr) {
            _resolvers.Add(fr);
        }

        /// <summary>
        /// Tries to get the value of a function with the specified name and parameters.
        /// </summary>
        /// <param name="functionName">The name of the function.</param>
        /// <param name="parameters">The parameters of the function.</param>
        /// <param name="returnValue">When this method returns, contains the value of the function, if found; otherwise, the default value for the type of the returnValue parameter.</param>
        /// <param name="context">The context in which the function is being evaluated.</param>
        /// <returns>true if the value of the function is found; otherwise, false.</returns>
        public bool TryGetValue(string functionName, object[] parameters, out object returnValue, object context = null) {
            returnValue = null;

            var found = false;
            foreach (var resolver in _resolvers) {
                // The order of resolvers decides which one wins a shared name; the first that
                // returns true ends the search and its value is kept.
                if (resolver.TryGetValue(functionName, parameters, out returnValue, context)) {
                    found = true;
                    break;
                }
            }

            // When none matches, returnValue holds whatever the last resolver set, which is null
            // for resolvers that clear it first.
            return found;
        }
    }

}
