using System;
using System.Collections.Generic;
using NCalc;

namespace CymeNex
{
    /// <summary>
    /// Evaluates or filters objects with an NCalc expression. Names are resolved first by the
    /// resolvers, then by the events.
    /// </summary>
    public class NCalcExpressionFilter : IExpressionFilter, IExpressionEvaluator, IFilter
    {
        /// <summary>
        /// This holds per-evaluation state that the handlers read. Concurrent calls on one instance
        /// overwrite each other's context.
        /// </summary>
        private object currentEntity;

        public IVariableResolver VariableResolver { get; set; }

        public IFunctionResolver FunctionResolver { get; set; }

        public string QueryText { get; set; }

        /// <summary>
        /// Event is triggered if a variable could not be resolved by VariableResolver.
        /// </summary>
        public event EventHandler<ResolveVariableArgs> ResolveVariable;
        /// <summary>
        /// Event is triggered if a function name could not be resolved with FunctionResolver.
        /// </summary>
        public event EventHandler<ResolveFunctionArgs> ResolveFunction;

        public NCalcExpressionFilter(IVariableResolver variableResolver, IFunctionResolver functionResolver)
        {
            this.VariableResolver = variableResolver;
            this.FunctionResolver = functionResolver;
            this.QueryText = string.Empty;
        }
        public NCalcExpressionFilter(IVariableResolver variableResolver, IFunctionResolver functionResolver, string queryText)
        {
            this.VariableResolver = variableResolver;
            this.FunctionResolver = functionResolver;
            // Unlike the other constructor, this one throws on a null queryText.
            this.QueryText = queryText.Trim();
        }

        protected virtual void OnResolveVariable(ResolveVariableArgs args)
        {
            ResolveVariable?.Invoke(this, args);
        }

        protected virtual void OnResolveFunction(ResolveFunctionArgs args)
        {
            ResolveFunction?.Invoke(this, args);
        }

        /// <summary>
        /// Validates the given query for syntax errors.
        /// </summary>
        /// <returns>True if query string is valid.</returns>
        public bool IsQueryValid()
        {
            string message;
            return IsQueryValid(out message);
        }

        /// <summary>
        /// Validates the given query for syntax errors.
        /// </summary>
        /// <param name="message">Will contain error message if there was a syntax error.</param>
        /// <returns>True if query string is valid.</returns>
        public bool IsQueryValid(out string message)
        {
            var exp = new Expression(QueryText, EvaluateOptions.IgnoreCase);
            bool isValid = !exp.HasErrors();
            message = exp.Error;
            return isValid;
        }

        /// <summary>
        /// Evaluates the expression on the given context.
        /// </summary>
        /// <typeparam name="T">The context type which will be given to the variable resolver.</typeparam>
        /// <param name="context">The context containing the values used by the expression.</param>
        /// <returns>The expression result if it is of type TResult, otherwise the default value.</returns>
        public TResult Evaluate<T, TResult>(T context)
        {
            var exp = new Expression(QueryText, EvaluateOptions.IgnoreCase);
            exp.EvaluateParameter += new EvaluateParameterHandler(exp_EvaluateParameter);
            exp.EvaluateFunction += new EvaluateFunctionHandler(exp_EvaluateFunction);
            // When the syntax is invalid, this returns default instead of throwing. Runtime
            // evaluation errors still propagate from Evaluate.
            if (exp.HasErrors())
                return default(TResult);
            // used in exp_Evaluate* handler
            currentEntity = context;

            var res = exp.Evaluate();
            // If the result type does not match exactly, default is returned. For example, NCalc
            // may yield an int where a double is asked for.
            if (res is TResult)
                return (TResult)res;

            return default(TResult);
        }

        public IEnumerable<TResult> Evaluate<T, TResult>(IEnumerable<T> contexts)
        {
            var exp = new Expression(QueryText, EvaluateOptions.IgnoreCase);
            exp.EvaluateParameter += new EvaluateParameterHandler(exp_EvaluateParameter);
            exp.EvaluateFunction += new EvaluateFunctionHandler(exp_EvaluateFunction);
            if (exp.HasErrors())
                yield break;

            // This is lazy, so the context is set only as the caller enumerates. Results of the
            // wrong type are dropped, so the output can be shorter than the input.
            foreach (var context in contexts)
            {
                // used in exp_Evaluate* handler
                currentEntity = context;

                var res = exp.Evaluate();
                if (res is TResult)
                    yield return (TResult)res;
            }
        }


        public IEnumerable<T> Filter<T>(IEnumerable<T> objects)
        {
            var exp = new Expression(QueryText, EvaluateOptions.IgnoreCase);
            exp.EvaluateParameter += new EvaluateParameterHandler(exp_EvaluateParameter);
            exp.EvaluateFunction += new EvaluateFunctionHandler(exp_EvaluateFunction);
            if (exp.HasErrors())
                yield break;

            foreach (var obj in objects)
            {
                currentEntity = obj;

                var res = exp.Evaluate();
                // Only a boolean true keeps the object. Null, false and non-boolean results all
                // drop it.
                if (res is bool && (bool)res)
                    yield return obj;
            }
        }

        private void exp_EvaluateFunction(string name, FunctionArgs e)
        {
            object result = null;
            name = name.Trim();
            // Arguments are evaluated before resolution, so their variables are resolved against
            // the same currentEntity.
            object[] args;
            try
            {
                args = e.EvaluateParameters();
            }
            catch (Exception) when (string.Equals(name, "if", StringComparison.OrdinalIgnoreCase))
            {
                // The built-in conditional evaluates only the branch it takes.
                e.HasResult = false;
                return;
            }
            if (FunctionResolver?.TryGetValue(name, args, out result, currentEntity) == true)
            {
                e.Result = result;
                e.HasResult = true;
                return;
            }

            ResolveFunctionArgs args2 = new ResolveFunctionArgs(name, currentEntity, args);
            OnResolveFunction(args2);
            if (args2.HasResult)
            {
                e.Result = args2.Result;
                e.HasResult = true;
                return;
            }

            // With no result, NCalc goes on to its built-in functions or reports the name as
            // unknown.
            e.HasResult = false;
        }

        private void exp_EvaluateParameter(string name, ParameterArgs e)
        {
            object result = null;
            name = name.Trim();
            if (VariableResolver?.TryGetValue(name, out result, currentEntity) == true)
            {
                e.Result = result;
                e.HasResult = true;
                return;
            }

            ResolveVariableArgs args = new ResolveVariableArgs(name, currentEntity);
            OnResolveVariable(args);
            if (args.HasResult)
            {
                e.Result = args.Result;
                e.HasResult = true;
                return;
            }

            // If nothing resolves the name, NCalc's own handling of an unknown parameter applies,
            // which usually raises an error during Evaluate.
            e.HasResult = false;
        }
    }
}
