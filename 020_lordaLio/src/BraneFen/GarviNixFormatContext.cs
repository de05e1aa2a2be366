/*
 * Holds the fixed settings a formatter reads: precision, default length unit notation, unit
 * system, variable resolver and the alias provider.
 */
using garviNix.General;
using garviNix.Unit;
using CymeNex;

namespace lordaLio.BraneFen
{
    internal class GarviNixFormatContext : IFormatContext
    {
        /// <summary>
        /// One alias provider serves every context, since the provider holds no fields of its own.
        /// </summary>
        private static readonly IAlias aliasProvider = new GarviNixAliasProvider();

        /// <summary>
        /// Precision defaults to 15 when not given, and every setting is fixed once constructed.
        /// </summary>
        public GarviNixFormatContext(UnitNotation unitNotation, IUnitSystem unitSystem, IVariableResolver variableResolver, int precision = 15)
        {
            DefaultPrecision = precision;
            DefaultLengthUnitNotation = unitNotation;
            CurrentUnitSystem = unitSystem;
            VariableResolver = variableResolver;
        }

        public IAlias  AliasesProvider { get { return aliasProvider; } }

        public IVariableResolver VariableResolver { get; 
    }

        public int DefaultPrecision { get; }

        public UnitNotation DefaultLengthUnitNotation { get; }

        public IUnitSystem CurrentUnitSystem { get; }
    }
}
