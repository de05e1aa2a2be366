using System;
using System.IO;
using System.Linq;
using lordaLio.BraneFen;
using lordaLio.BraneFen.ModelMap;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;

namespace ModelExample
{
    /// <summary>
    /// Builds a project with a wall element and its beams, exports it as a model map to a file,
    /// reads it back into a project, formats entity text and analyses the tools of a beam.
    /// usage: ModelExample.exe [model map file]
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "ModelExample.dxx");

            // A 3 m wall of 2.4 m with a bottom plate, a top plate and three studs.
            var project = new Project();
            var wall = new ElementWallStickFrame("EXAMPLE", new Point3d(0, 0, 0), new Point3d(3000, 0, 0), 2400,
                WallJustificationType.Left, project.ProjectInfo) { Number = "W1" };
            project.AddEntity(wall);
            wall.AddEntity(NewBeam("Bottom plate", new Point3d(1500, 0, 22.5), Vector3d.WorldX, 3000));
            wall.AddEntity(NewBeam("Top plate", new Point3d(1500, 0, 2377.5), Vector3d.WorldX, 3000));
            foreach (double x in new[] { 22.5, 1500, 2977.5 })
                wall.AddEntity(NewBeam("Stud", new Point3d(x, 0, 1200), Vector3d.WorldZ, 2310));
            Console.WriteLine("Built: element {0} with {1} beams", wall.Number, wall.GetEntities<Beam>().Count());

            // Export as a model map and write it to the file.
            project.ExportModelX().WriteToFile(file, FormatterEngineType.Dxx);
            Console.WriteLine("Exported model map: {0} ({1} bytes)", file, new FileInfo(file).Length);

            // Read it back into a project.
            var loaded = new ModelMapProject();
            loaded.Load(file, FormatterEngineType.Dxx);
            var loadedWall = loaded.GetEntities<Element>().First();
            Console.WriteLine("Read back: {0} elements, {1} beams", loaded.GetEntities<Element>().Count(), loaded.GetEntities<Beam>().Count());

            // Entity text through the formatter.
            foreach (Beam beam in loaded.GetEntities<Beam>())
                Console.WriteLine("  " + beam.Format("@(Name): @(Width) x @(Height) x @(Length)"));
            Console.WriteLine("  " + loadedWall.Format("Element @(Number)"));

            // Tools of the first stud: the default end cuts and a drill through its width, handed
            // in as a map the way a CAD host sends it.
            Beam stud = loaded.GetEntities<Beam>().First(b => b.Name == "Stud");
            stud.AddDefaultTools();
            stud.AddTool(new AnalysedDrill(new HsbMap("AnalysedDrill")
            {
                { "dDiameter", 20.0 },
                { "ptStart", stud.PtOrg - Vector3d.WorldY * 50 },
                { "ptEnd", stud.PtOrg + Vector3d.WorldY * 50 },
                { "bZPFree", 1 },
                { "bZNFree", 1 },
                { "bUseThisDirection", 0 }
            }));
            foreach (AnalysedTool tool in stud.AnalysedTools)
                Console.WriteLine("  {0}", Describe(tool));
            return 0;
        }

        private static Beam NewBeam(string name, Point3d centre, Vector3d vecX, double length)
        {
            Vector3d vecY = Vector3d.WorldY;
            return new Beam(centre, vecX, vecY, vecX.CrossProduct(vecY), length, 90, 45) { Name = name };
        }

        private static string Describe(AnalysedTool tool)
        {
            switch (tool)
            {
                case AnalysedDrill drill:
                    return string.Format("drill {0} from side {1}, depth {2:0.#}", drill.SubType, drill.ToolSide, drill.Depth);
                case AnalysedCut cut:
                    return string.Format("cut {0} on side {1}, angle {2:0.#}, bevel {3:0.#}", cut.SubType, cut.ToolSide,
                        UnitSystem.RadianToDegree(cut.Angle), UnitSystem.RadianToDegree(cut.Bevel));
                default:
                    return tool.GetType().Name;
            }
        }
    }
}
