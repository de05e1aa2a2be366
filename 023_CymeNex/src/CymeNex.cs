/*
 * Declares the contracts of an expression layer: an evaluator that validates query text and
 * evaluates it against one or many contexts, and name-based resolvers for functions, variables and
 * objects. It also declares a sequence filter and a format context that bundles aliases, variable
 * lookup, precision and unit settings.
 */
using System.Collections.Generic;
using garviNix.General;
using garviNix.Unit;
using lordaLio.BraneFen;

namespace CymeNex {
    public interface IExpressionEvaluator {
        string QueryText { get; set; }
        bool IsQueryValid();
        bool IsQueryValid(out string message);
        TResult Evaluate<T, TResult>(T context);
        IEnumerable<TResult> Evaluate<T, TResult>(IEnumerable<T> contexts);
    }
    public interface IFormatContext {
        IAlias AliasesProvider { get; }
        IVariableResolver VariableResolver { get; }
        int DefaultPrecision { get; }
        UnitNotation DefaultLengthUnitNotation { get; }
        IUnitSystem CurrentUnitSystem { get; }
        
    }
	public interface IFunctionResolver {
		/// <summary>
		/// Returning false signals that a name or argument list was not handled, so a composite
		/// resolver can try its next resolver.
		/// </summary>
		bool TryGetValue(string functionName, object[] parameters, out object value, object context = null);
	}
	public interface IVariableResolver {
		bool TryGetValue(string variableName, out object value, object context = null);
	}
	public interface IObjectResolver {
		bool TryGetValue(string name, out object value);
	}
	public interface IFilter {
		IEnumerable<T> Filter<T>(IEnumerable<T> objects);
	}
	public interface IExpressionFilter {
	}
}
