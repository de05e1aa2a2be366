using System;
using System.Collections.Generic;
using System.Linq;
using CymeNex;
using CymeNex.FunctionResolvers;
using garviNix.General;
using garviNix.Unit;
using lordaLio.Collections;
using Xunit;

namespace Galvatec.Tests
{
    public class FormattersTests
    {
        public class Stud
        {
            public string Name { get; set; }
            public double Length { get; set; }
            public List<string> Tags { get; set; }
        }

        /// <summary>
        /// Gives an alias only for set "Wall" and values starting with "Stud"; null means no alias.
        /// </summary>
        class WallAliases : IAlias
        {
            public string GetAlias(string setName, string value) =>
                setName == "Wall" && value.StartsWith("Stud") ? "External" : null;
        }

        class Context : IFormatContext
        {
            public IAlias AliasesProvider { get; } = new WallAliases();
            public IVariableResolver VariableResolver { get; } = new VariableResolver();
            public int DefaultPrecision => 2;
            public lordaLio.BraneFen.UnitNotation DefaultLengthUnitNotation => lordaLio.BraneFen.UnitNotation.Decimal;
            public IUnitSystem CurrentUnitSystem { get; } = new garviNix.Unit.UnitSystem { LengthUnit = LengthUnit.Millimeter };
        }

        static readonly Stud stud = new Stud { Name = "Stud 12", Length = 2540.4567, Tags = new List<string> { "a", "b" } };

        /// <summary>
        /// On "Stud 12": L4 and R2 keep the first 4 and last 2 characters, S1;3 takes 3 from index
        /// 1, PL10 and PR9 pad to that width with the given character, T1 takes the second
        /// space-separated token, U:L3 upper-cases and then keeps 3. AN0 reads the number as
        /// inches: 2540 = 211 × 12 + 8. An unknown name with no default is left as written.
        /// </summary>
        [Theory]
        [InlineData("@(Length:2)", "2540.46")]
        [InlineData("@(Name:L4)|@(Name:R2)|@(Name:S1;3)", "Stud|12|tud")]
        [InlineData("@(Name:PL10;*)|@(Name:PR9;-)", "***Stud 12|Stud 12--")]
        [InlineData("@(Name:T1; )|@(Name:U:L3)", "12|STU")]
        [InlineData("@(Name:RX0;\"\\d+\")|@(Name:RR;\" \";\"_\")", "12|Stud_12")]
        [InlineData("@(Length:DN1)|@(Length:AN0)", "2540.5|211' 8\"")]
        [InlineData("@(Tags:, )|@(Name:A;Wall)", "a, b|External")]
        [InlineData("@(Missing:D\"n/a\")|@(Missing)", "n/a|@(Missing)")]
        public void AppliesEachModifierToTheResolvedValue(string format, string expected)
        {
            Assert.Equal(expected, VariableFormatter.Format(new Context(), stud, format));
        }

        [Fact]
        public void ResolvesMapPathsWithTheirUnitAndConvertsAreas()
        {
            HsbMap root = new HsbMap();
            HsbMap sub = new HsbMap();
            // Each entry keeps its unit type, so CU;m scales by its power: 2,000,000 mm² = 2 m²,
            // 3e9 mm³ = 3 m³.
            sub.Add("Area", 2000000.0, UnitType.Area);
            sub.Add("Volume", 3e9, UnitType.Volume);
            sub.Add("Grade", "C24");
            root.Add("Sub", sub);
            Assert.Equal("2 3 C24", VariableFormatter.Format(new Context(), root, "@(Sub.Area:CU;m) @(Sub.Volume:CU;m) @(Sub.Grade)"));
        }

        [Fact]
        public void StampsTheTimeFromTheReplaceableClock()
        {
            Func<DateTime> before = VariableFormatter.Now;
            // TimeStamp is year to second plus milliseconds: 2024-01-02 03:04:05.006 gives
            // 20240102030405006.
            VariableFormatter.Now = () => new DateTime(2024, 1, 2, 3, 4, 5, 6);
            try
            {
                Assert.Equal("T20240102030405006", VariableFormatter.Format(new Context(), stud, "T@(TimeStamp)"));
            }
            finally
            {
                // Now is static and is restored for other tests.
                VariableFormatter.Now = before;
            }
        }

        [Fact]
        public void EvaluatesExpressionsThroughChainedResolversAndEvents()
        {
            var functions = new CompositeFunctionResolver(new IFunctionResolver[] { new AliasFunctionResolver(new WallAliases()), new BasicFunctionResolver() });
            var variables = new CompositeVariableResolver(new VariableResolver { PrepareValueForFormatting = false });
            // Eq passes since |2540.4567 - 2540.4| = 0.0567 is within 0.1. Tokenize keeps the
            // empty token between the two commas, so index 2 is "y".
            var filter = new NCalcExpressionFilter(variables, functions, "Eq(Length, 2540.4, 0.1) and Alias(Name, 'Wall') == 'External' and Tokenize('x,,y', 2, ',') == 'y'");
            Assert.True(filter.Evaluate<Stud, bool>(stud));
            Assert.False(filter.Evaluate<Stud, bool>(new Stud { Name = "Post", Length = 2540.4 }));

            var withEvent = new NCalcExpressionFilter(variables, functions, "Bonus + Left(Name, 4)");
            // The handler supplies a variable no resolver knows, setting HasResult alongside
            // Result.
            withEvent.ResolveVariable += (s, e) => { if (e.VariableName == "Bonus") { e.Result = "x"; e.HasResult = true; } };
            Assert.Equal("xStud", withEvent.Evaluate<Stud, string>(stud));
            // The array overload gives one result per item, in order.
            Assert.Equal(new[] { 2540.4567 * 2, 10.0 }, new NCalcExpressionFilter(variables, functions, "Length * 2").Evaluate<Stud, double>(new[] { stud, new Stud { Length = 5 } }));
        }

        [Fact]
        public void IfEvaluatesOnlyTheBranchItTakes()
        {
            var functions = new CompositeFunctionResolver(new IFunctionResolver[] { new BasicFunctionResolver() });
            var variables = new CompositeVariableResolver(new VariableResolver { PrepareValueForFormatting = false });
            var filter = new NCalcExpressionFilter(variables, functions, "if(Name == 'Post', Name, Left(Name, 5))");
            // Left(Name, 5) keeps the space after "Stud".
            Assert.Equal("Stud ", filter.Evaluate<Stud, string>(stud));
            Assert.Equal("Post", filter.Evaluate<Stud, string>(new Stud { Name = "Post" }));
        }
    }
}
