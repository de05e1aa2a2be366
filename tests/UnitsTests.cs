using System;
using System.Collections.Generic;
using System.Linq;
using garviNix.ProgressReporting;
using garviNix.ProgressReporting.Actions;
using garviNix.Unit;
using UnitNotation = lordaLio.BraneFen.UnitNotation;
using lordaLio.Collections;
using Xunit;

namespace Galvatec.Tests
{
    public class UnitsTests
    {
        /// <summary>
        /// dim is the power of the unit factor, and the value itself is not raised. For example, 2
        /// m to cm with dim 2 is 2 × 100² = 20000, and 1 ft to in with dim 3 is 12³ = 1728. An
        /// Unknown source unit leaves the value unchanged.
        /// </summary>
        [Theory]
        [InlineData(LengthUnit.Foot, 2, LengthUnit.Meter, 1, 0.6096)]
        [InlineData(LengthUnit.Meter, 1.5, LengthUnit.Millimeter, 1, 1500)]
        [InlineData(LengthUnit.Inch, 10, LengthUnit.Centimeter, 1, 25.4)]
        [InlineData(LengthUnit.Meter, 2, LengthUnit.Centimeter, 2, 20000)]
        [InlineData(LengthUnit.Foot, 1, LengthUnit.Inch, 3, 1728)]
        [InlineData(LengthUnit.Unknown, 7, LengthUnit.Meter, 2, 7)]
        public void ConvertsLengthsAreasAndVolumes(LengthUnit from, double value, LengthUnit to, int dim, double expected)
        {
            Assert.Equal(expected, HsbConvert.DoubleUnitConvert(from, value, to, dim), 9);
            // The round trip is checked for lengths only.
            if (dim == 1)
                Assert.Equal(value, HsbConvert.LengthUnitConvert(to, HsbConvert.LengthUnitConvert(from, value, to), from), 9);
        }

        /// <summary>
        /// Precision n rounds to 1/2ⁿ inch. For example, 304.8 in is 25' 4.8", which rounds to 4
        /// 3/4 in quarters, and 1.376 rounds to 1 2/4 = 1 1/2. Truss notation is
        /// feet-inches-sixteenths: 126.5 in becomes 10-6-8. A zero inch part is dropped, so 11.98
        /// gives "1'".
        /// </summary>
        [Theory]
        [InlineData(304.8, UnitNotation.Architectural, 2, "25' 4 3/4\"")]
        [InlineData(126.5, UnitNotation.Truss, 0, "10-6-8")]
        [InlineData(-13.5, UnitNotation.Architectural, 1, "-1' 1 1/2\"")]
        [InlineData(11.98, UnitNotation.Architectural, 3, "1'")]
        [InlineData(1.376, UnitNotation.Fractional, 2, "1 1/2\"")]
        [InlineData(1.97, UnitNotation.Fractional, 2, "2\"")]
        [InlineData(-0.5, UnitNotation.Fractional, 1, "-0 1/2\"")]
        [InlineData(2.5, UnitNotation.Decimal, 3, "2.5")]
        [InlineData(1234, UnitNotation.Scientific, 2, "1.23E+3")]
        public void FormatsNumbersInEachNotation(double number, UnitNotation notation, int precision, string expected)
        {
            Assert.Equal(expected, HsbConvert.ToUnitString(number, notation, precision));
        }

        [Theory]
        [InlineData("2' 3 1/2\"", UnitNotation.Architectural, 27.5)]
        [InlineData("1'", UnitNotation.Architectural, 12)]
        [InlineData("-3/4", UnitNotation.Architectural, -0.75)]
        [InlineData("*10608", UnitNotation.Architectural, 18.5)]
        [InlineData("10-6-8", UnitNotation.Truss, 126.5)]
        [InlineData("10608", UnitNotation.Truss, 18.5)]
        [InlineData("10'6\"-7", UnitNotation.Truss, 126.4375)]
        [InlineData("-2 3/4", UnitNotation.Fractional, -2.75)]
        [InlineData(".5", UnitNotation.Fractional, 0.5)]
        [InlineData("12.5", UnitNotation.Decimal, 12.5)]
        public void ParsesNumbersInEachNotation(string text, UnitNotation notation, double expected)
        {
            Assert.Equal(expected, HsbConvert.ToUnitNumber(text, notation), 9);
        }

        [Fact]
        public void RefusesTextNoNotationReads()
        {
            Assert.Throws<FormatException>(() => HsbConvert.ToUnitNumber("abc", UnitNotation.Architectural));
            Assert.Throws<FormatException>(() => HsbConvert.ToUnitNumber("x", UnitNotation.Truss));
            Assert.Throws<FormatException>(() => HsbConvert.ToUnitNumber("1.2.3", UnitNotation.Decimal));
            // This one returns NaN instead of throwing.
            Assert.True(double.IsNaN(HsbConvert.FractionalStringToDouble("3/")));
        }

        [Fact]
        public void WritesMillimetresAsFeetAndFractionalInches()
        {
            // 1000 mm is 39.37 in, which is 3' 3.37", rounded to 6/16 = 3/8. 312.7 mm is 12.311
            // in, giving 5/16 with no whole inches shown.
            Assert.Equal("3' 3 3/8\"", HsbConvert.MillimetreToFeetInchesSixteen(1000));
            Assert.Equal("3' 3 3/8\"", HsbConvert.MillimetreToFeetInchesEight(1000));
            Assert.Equal("1' 5/16\"", HsbConvert.MillimetreToFeetInchesSixteen(312.7));
            Assert.Equal("1' 9/32\"", HsbConvert.MillimetreToFeetInchesThirtyTwo(311.9));
            Assert.Equal("8\"", HsbConvert.MillimetreToEvenInches(7 * 25.4));
            Assert.Equal(8, HsbConvert.ToEvenInches(7));
            Assert.Equal(1, HsbConvert.MillimeterToInch(25.4), 9);
        }

        [Fact]
        public void WritesAndReadsDegrees()
        {
            // With true, the value is in radians. 90.0.ToString() keeps the number in the current
            // culture's format.
            Assert.Equal(90.0.ToString() + "°", HsbConvert.DoubleToFormattedDegrees(Math.PI / 2, true, 1));
            Assert.Equal(-Math.PI / 4, HsbConvert.FormattedDegreesToDouble("-45°", true), 9);
            Assert.Equal(30, HsbConvert.FormattedDegreesToDouble(" 30° "), 9);
            // Surrounding spaces are trimmed; empty text gives NaN rather than an exception.
            Assert.True(double.IsNaN(HsbConvert.FormattedDegreesToDouble("")));
        }

        /// <summary>
        /// Keeps every reported action in arrival order.
        /// </summary>
        class Recorder : IProgress<ProgressAction>
        {
            public readonly List<ProgressAction> Actions = new List<ProgressAction>();
            public void Report(ProgressAction value) => Actions.Add(value);
        }

        [Fact]
        public void ReportsProgressActionsInOrder()
        {
            var rec = new Recorder();
            rec.StartTask("load", 10);
            rec.ReportRelativeProgress("step", 2);
            rec.ReportAbsoluteProgress(7);
            rec.UpdateLabel("file", UpdateLabel.Label3);
            rec.ReportWasCanceled();
            ((IProgress<ProgressAction>)null).ReportFinished(FinishedActionState.Completed);

            Assert.Equal(10, Assert.IsType<StartTaskAction<int>>(rec.Actions[0]).Maximum);
            Assert.Equal(2, Assert.IsType<RelativeUpdateAction<int>>(rec.Actions[1]).Delta);
            AbsoluteUpdateAction<int> abs = Assert.IsType<AbsoluteUpdateAction<int>>(rec.Actions[2]);
            Assert.Equal(7, abs.ProgressValue);
            // ReportAbsoluteProgress without a description leaves it null.
            Assert.Null(abs.Description);
            Assert.Equal(UpdateLabel.Label3, Assert.IsType<UpdateLabelAction>(rec.Actions[3]).Label);
            Assert.Equal(FinishedActionState.Canceled, Assert.IsType<FinishedAction>(rec.Actions[4]).State);
            Assert.Equal(5, rec.Actions.Count);
        }

        static void Compile(string file, string source, params string[] references)
        {
            // GenerateInMemory = false writes the dll to the file, so it can later be loaded from
            // its folder.
            var options = new System.CodeDom.Compiler.CompilerParameters(references, file) { GenerateInMemory = false };
            var result = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(options, source);
            Assert.False(result.Errors.HasErrors, string.Join("\n", result.Errors.Cast<System.CodeDom.Compiler.CompilerError>()));
        }

        // 009: the program's resolver finds assemblies in the folders it is told of, walking up from
        // the library's folder, and in the folders a loaded assembly names in its attribute.
        [Fact]
        public void ResolvesAssembliesFromNamedFoldersAndFromTheirAttributes()
        {
            string bin = System.IO.Path.GetDirectoryName(typeof(lordaLio.GalvatecResolver).Assembly.Location);
            string tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            // The probe folders are inside the library's own folder, where the resolver starts
            // walking up.
            string dirA = System.IO.Path.Combine(bin, "probeA" + tag), dirB = System.IO.Path.Combine(bin, "probeB" + tag);
            System.IO.Directory.CreateDirectory(dirA);
            System.IO.Directory.CreateDirectory(dirB);
            try
            {
                Compile(System.IO.Path.Combine(dirB, "ProbeB" + tag + ".dll"), "public class ProbeB { }");
                // ProbeA names ProbeB's folder through the attribute and is the only way to reach
                // it; ProbeB's folder isn't passed to ResolveAssemblies.
                Compile(System.IO.Path.Combine(dirA, "ProbeA" + tag + ".dll"),
                    "[assembly: lordaLio.ResolverSearchPath(\"probeB" + tag + "\")] public class ProbeA { }",
                    typeof(lordaLio.GalvatecResolver).Assembly.Location);

                lordaLio.GalvatecResolver.ResolveAssemblies("probeA" + tag, "bad/path");
                System.Reflection.Assembly a = System.Reflection.Assembly.Load("ProbeA" + tag);
                Assert.Equal(dirA, System.IO.Path.GetDirectoryName(a.Location));
                System.Reflection.Assembly b = System.Reflection.Assembly.Load("ProbeB" + tag);
                Assert.Equal(dirB, System.IO.Path.GetDirectoryName(b.Location));
                // ProbeC is in no folder, so loading it fails with an IOException such as
                // FileNotFoundException.
                Assert.ThrowsAny<System.IO.IOException>(() => System.Reflection.Assembly.Load("ProbeC" + tag));
            }
            finally
            {
                System.IO.Directory.Delete(dirA, true);
                System.IO.Directory.Delete(dirB, true);
            }
        }

        // 050: the commands its view models bind.
        [Fact]
        public void RunsCommandsOnlyWhenAllowed()
        {
            int runs = 0;
            // CanExecute reads runs, so it turns false after one run.
            var command = new lordaLio.WPFUtils.Command(() => runs++, () => runs < 1);
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.False(command.CanExecute(null));
            Assert.Equal(1, runs);

            object seen = null;
            var withArgument = new lordaLio.WPFUtils.ArgumentCommand(p => seen = p, p => p is string);
            Assert.False(withArgument.CanExecute(3));
            // CommandSucceeded stays false until Execute has run.
            Assert.False(withArgument.CommandSucceeded);
            withArgument.Execute("go");
            Assert.Equal("go", seen);
            Assert.True(withArgument.CommandSucceeded);
        }
    }
}
