/*
 * Turns a loaded model into translation files: one JSON model file plus one or more .hsb files
 * holding triangle vertex buffers keyed by entity handle. LoadModel must run first; it either
 * takes a Project from a map (a Project instance or an XML map file) or loads an IFC file, and
 * _isHsbMapSource picks which path CreateTranslationFiles takes. On the map path, each entity's
 * body is triangulated into _geombuffer, with block geometry reused through _mappedblocks, and the
 * exported model map then has its bodies converted by BodyToSimpleBodyConvertor. On the IFC path,
 * the IFC loader fills both the model map and _geombuffer. Both paths finish with saveGeombuffers.
 */
using garveVio;
using lordaLio.BraneFen;
using lordaLio.BraneFen.ModelMap;
using lordaLio.Collections;
using lordaLio.Formatters;
using lordaLio.Geometry;
using lordaLio.Geometry.Triangulation;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace garviNix.telbeNixTranslator
{
    public partial class Translator
    {
        Project _hsbproject = null;
        string _inputfilename = "";
        IFCtoMap ifcToMap = null;
        bool _isHsbMapSource = false;
        /// <summary>
        /// Invariant culture keeps '.' as the decimal mark on every machine; a comma decimal mark
        /// would clash with the commas separating buffer values.
        /// </summary>
        static CultureInfo _mapCultureInfo = CultureInfo.InvariantCulture;

        public Project HsbProject
        {
            get { return _hsbproject; }
            set { _hsbproject = value; }
        }

        public bool IsHsbMapSource
        {
            get { return _isHsbMapSource; }
        }

        public string FileName
        {
            get { return _inputfilename; }
        }

        /// <summary>
        /// Flat triangle-vertex list per handle map: x, y, z for each vertex and three vertices per
        /// triangle, so 9 doubles per triangle.
        /// </summary>
        Dictionary<HsbMap, List<Double>> _geombuffer = new Dictionary<HsbMap, List<Double>>();
        /// <summary>
        /// Block-space buffer already built for each block definition, so later non-insert
        /// references to the same block reuse it instead of triangulating again.
        /// </summary>
        Dictionary<Block, List<Double>> _mappedblocks = new Dictionary<Block, List<Double>>();
        String _basePath = String.Empty;
        public Translator()
        {
            ifcToMap = new IFCtoMap();
        }

        public bool LoadModel(Project project)
        {
            // A non-empty DwgName is required because it names the output files later.
            if (project != null && !String.IsNullOrEmpty(project.ProjectInfo.DwgName)) //project has minimum information
            {
                _hsbproject = project;
                _isHsbMapSource = true;
                return true;
            }
            return false;
        }
        public bool LoadModel(string modelfilename)
        {
            _inputfilename = modelfilename;
            // The extension is compared lower-cased, so ".IFC" also takes the IFC path; any other
            // extension is read as an XML map file.
            string ext = System.IO.Path.GetExtension(modelfilename).ToLower();
            if (ext == ".ifc")
            {
                try//IFC
                {
                    if (!ifcToMap.LoadIFC(_inputfilename))
                        return false;

                    _inputfilename = modelfilename;

                    // The project stays empty here; the IFC content lives in ifcToMap until
                    // CreateIFCTranslationFiles reads it.
                    _hsbproject = new ModelMapProject();

                    return true;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.ToString());
                    return false;
                }
            }
            else
            {
                HsbMap map = new HsbMap(modelfilename, FormatterEngineType.Xml);
                _hsbproject = GarviNix.ToProject(map);
                _isHsbMapSource = true;
                return true;
            }
        }

        /// <summary>
        /// Uses up to eight decimals and drops trailing zeros: 2.0 gives "2", 1.25 gives "1.25",
        /// and 0.123456789 rounds to "0.12345679".
        /// </summary>
        public static String FormatValue(Double value)
        {
            return value.ToString("0.########", _mapCultureInfo);
        }

        /// <summary>
        /// Joins values with commas, e.g. [1, 2.5] gives "1,2.5"; saveGeombuffers only passes lists
        /// with at least one value.
        /// </summary>
        String writeBufferString(List<double> arraybuf)
        {
            StringBuilder sb = new StringBuilder();
            foreach (double dbl in arraybuf)
            {
                sb.Append(FormatValue(dbl));
                sb.Append(",");
            }
            sb.Remove(sb.Length - 1, 1);//remove last comma

            return sb.ToString();
        }

        /// <summary>
        /// Writes _geombuffer as hand-built JSON objects of the form {"handle": {"buffer": [...]},
        /// ...}, skipping entries with a null handle or an empty buffer. When the text passes
        /// maxsize (10,000,000 characters) after an entry, it is closed and written as
        /// filename1.hsb, filename2.hsb and so on. Whatever remains is written as the last file, so
        /// at least one file is always produced, and a run with no entries writes "{}".
        /// </summary>
        void saveGeombuffers(String path, String filename, List<String> createdFiles)
        {
            Dictionary<Handle, List<Double>> nbigeombuffers = new Dictionary<Handle, List<double>>();
            int maxsize = 1000 * 10000;
            System.Web.Script.Serialization.JavaScriptSerializer oSerializer = new
            System.Web.Script.Serialization.JavaScriptSerializer();
            StringBuilder sb = new StringBuilder();
            int count = 0;
            int entriescount = 0;
            foreach (var kvp in _geombuffer)
            {
                String handle = kvp.Key.GetHandle("Handle");

                if (handle != null && kvp.Value.Count > 0)
                {
                    entriescount++;

                    String js = writeBufferString(kvp.Value);

                    sb.Append("\""+handle.ToString()+"\": {\"buffer\": ["+js+"]},");

                }
                if (sb.Length > maxsize)
                {
                    count++;
                    sb.Insert(0, "{");
                    sb.Remove(sb.Length - 1, 1);//remove last comma
                    sb.Append("}");
                    string tmpfile = path + "\\" + filename + count.ToString() + ".hsb";
                    File.WriteAllText(tmpfile, sb.ToString());
                    createdFiles.Add(tmpfile);

                    sb = new StringBuilder();
                }
            }
            count++;
            sb.Insert(0, "{");
            // After a flush, or with no entries, the builder holds only "{", so the comma is
            // removed only when present.
            if (sb[sb.Length - 1] == ',')
                sb.Remove(sb.Length - 1, 1);//remove last comma
            sb.Append("}");


            String tempfile = path + "\\" + filename + count.ToString() + ".hsb";
            File.WriteAllText(tempfile, sb.ToString());
            createdFiles.Add(tempfile);
        }
        
        public List<string> CreateTranslationFiles(string basePath = "")
        {
            // Only the IFC path reads _basePath; the map path always writes to the temp folder.
            _basePath = basePath;
            if (_isHsbMapSource)
            {

                return CreateHsbMapTranslationFiles();
            }
            else
            {
                return CreateIFCTranslationFiles();
            }
        }

        /// <summary>
        /// Collects the block behind a CollectionEntity (its definition's entities) or a
        /// BlockReference (its own entities) and builds one SimpleBody from them. A non-insert
        /// whose block is already in _mappedblocks gets its own _geombuffer entry under its handle,
        /// sharing the cached list, and simplebody stays null so the caller skips it. Inserts are
        /// always rebuilt and moved by the coordinate system aligning their CoordSys with the world
        /// axes. An empty result, or no block, leaves simplebody null.
        /// </summary>
        void GetBlockBody(Entity entity, ref Block block, ref SimpleBody simplebody)
        {
            IEnumerable<Entity> entities = null;
            if (entity is CollectionEntity)//Block
            {
                CollectionEntity collentity = entity as CollectionEntity;
                if (collentity.Definition != null)
                {
                    entities = collentity.Definition.GetEntities<Entity>();
                    block = collentity.Definition.Block;
                }
            }
            else if (entity is BlockReference)//Insert
            {
                BlockReference blockref = entity as BlockReference;
                if (blockref != null)
                {
                    entities = blockref.GetEntities<Entity>();
                    block = blockref.Block;
                }
            }

            if (block != null)
            {
                List<double> mappedbuffer = null;
                if (_mappedblocks.ContainsKey(block))
                {
                    mappedbuffer = _mappedblocks[block];
                }
                if (mappedbuffer != null && !(entity is BlockReference))
                {

                    HsbMap map = new HsbMap();
                    map.SetAddHandle("Handle", entity.Handle.ToString());
                    // Registered under the referencing entity's own handle so each reference gets
                    // its own entry sharing the block's vertex list.
                    _geombuffer.Add(map, mappedbuffer);
                }
                else
                {
                    simplebody = new SimpleBody();
                    foreach (Entity ent in entities)
                    {
                        if (ent.RealBody != null)
                        {
                            var entityBody = ent.RealBody.GetSimpleBody();
                            simplebody.Join(entityBody);
                        }
                    }

                    if (entity is BlockReference)//Insert
                    {
                        BlockReference blockref = entity as BlockReference;
                        CoordSys cs = CoordSys.NewAlignCoordSys(blockref.CoordSys.PtOrg, blockref.CoordSys.VecX, blockref.CoordSys.VecY, blockref.CoordSys.VecZ,
                            Point3d.WorldOrigin, Vector3d.WorldX, Vector3d.WorldY, Vector3d.WorldZ);
                        var points = simplebody.GetPoints();
                        points.TransformBy(cs);
                        simplebody = new SimpleBody(new CoordSys(), points, simplebody.FaceIndexList, simplebody.EdgeIndexList);
                    }
                    if (simplebody.IsNothing())
                        simplebody = null;
                }
            }
        }
        public List<String> CreateHsbMapTranslationFiles()
        {
            List<String> createdFiles = new List<string>();

            var allentities = _hsbproject.GetLocalEntities<Entity>().ToList();

            TriangulationEngine triengine = new TriangulationEngine();
            _geombuffer.Clear();

            foreach (Entity entity in allentities)
            {
                var entitycoordsys = GetHsbCoordSysEntity(entity);
                if (entitycoordsys == null)//Ignore unrelated entities
                    continue;

                if (entity is Element && (entity as Element).GetEntities<GenBeam>().Any()) //Beams are already translated.
                    continue;

                SimpleBody simplebody = null;
                Block block = null;
                // Entities without a RealBody, inserts and BlockItems are built from their block;
                // a null result also covers the cached-block case, whose entry was already added.
                if (entity.RealBody == null || entity is BlockReference || entity is BlockItem)
                {
                    GetBlockBody(entity, ref block, ref simplebody);
                    if (simplebody == null)
                        continue;
                }
                else
                {
                    simplebody = entity.RealBody.GetSimpleBody();
                }

                // At least three face-index entries are needed before triangulating.
                if (simplebody != null && simplebody.FaceIndexList.Count > 2)
                {
                    var points = simplebody.Points;
                    // Triangulate returns three point indices per triangle, and each index is
                    // expanded to its x, y, z: two triangles give 6 indices and 18 doubles.
                    List<int> triangles = triengine.Triangulate(simplebody.Points, simplebody.FaceIndexList);
                    List<double> buffer = new List<double>();
                    List<List<int>> buffer2 = new List<List<int>>();
                    for (int i = 0; i < triangles.Count / 3; i++)
                    {
                        List<int> trianglefaces = new List<int>();
                        trianglefaces.Add(triangles[i * 3]);
                        trianglefaces.Add(triangles[i * 3 + 1]);
                        trianglefaces.Add(triangles[i * 3 + 2]);
                        foreach (var ix in trianglefaces)
                        {
                            var pt = points[ix];
                            buffer.Add(pt.X);
                            buffer.Add(pt.Y);
                            buffer.Add(pt.Z);
                        }

                    }

                    // Local handles use the Id alone, and handles from another project are
                    // prefixed with the project name, e.g. Id 42 from project P becomes "P|42".
                    string handle = entity.Handle.Id.ToString();
                    if (!entity.Handle.IsLocal)
                        handle = entity.Handle.ProjectName + "|" + entity.Handle.Id.ToString();

                    HsbMap gboffer = new HsbMap();
                    gboffer.SetAddHandle("Handle", handle);
                    // The first buffer stored for a handle wins, and later ones are dropped.
                    if (!_geombuffer.ContainsKey(gboffer))
                        _geombuffer.Add(gboffer, buffer);
                    // Only non-insert block entities seed the cache, since an insert's points are
                    // already moved to its placement.
                    if (block != null && !(entity is BlockReference) && !_mappedblocks.ContainsKey(block))
                        _mappedblocks.Add(block, buffer);
                }
            }

            String dwgname = _hsbproject.ProjectInfo.DwgName;

            String path = Path.GetTempPath();
            String tempfile = path + dwgname + ".json";

            // Before export, a FillerSettings map with exactly one DistributionPoint entry loses
            // that entry; this changes the loaded project itself.
            foreach (ElementFillerStyle elementfillerstyle in _hsbproject.GetCollection<ElementFillerStyle>())
            {
                foreach (var fillersettingsmap in elementfillerstyle.Map.GetEntries<HsbMap>("FillerSettings", true))
                {
                    IEnumerable<HsbMapEntry> entries = fillersettingsmap.GetEntries("DistributionPoint");
                    if (entries.Count() == 1)
                        fillersettingsmap.Remove(entries.First());
                }
            }

            HsbMap map = null;
            try
            {
                // An export failure is only shown in a message box, and map stays null.
                map = _hsbproject.ExportModelX();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            BodyToSimpleBodyConvertor bodytosimplebodyconvertor = new BodyToSimpleBodyConvertor();
            // The return value is ignored; the map is changed in place.
            bodytosimplebodyconvertor.DoIt(map);

            map.WriteToFile(tempfile, FormatterEngineType.JSON);
            createdFiles.Add(tempfile);

            // Buffer files go beside the JSON in the temp folder, named dwgname1.hsb, dwgname2.hsb
            // and so on.
            saveGeombuffers(path, dwgname, createdFiles);

            return createdFiles;

        }

        public List<String> CreateIFCTranslationFiles()
        {
            List<String> createdFiles = new List<string>();

            // A fresh empty project replaces the one from LoadModel, and the content comes from
            // ifcToMap.
            _hsbproject = new ModelMapProject();

            _geombuffer.Clear();
            HsbMap hsbmap = new HsbMap();

            ProjectInfo projectinfo = new ProjectInfo();
            projectinfo.ProjectSource = "IFC";
            projectinfo.DrawingUnit = ifcToMap.Unitsystem.LengthUnit;
            // The root map holds "ProjectInfo", marked as IFC with the IFC file's length unit, and
            // a "Model" map that the IFC loader fills together with _geombuffer.
            hsbmap.Add("ProjectInfo", projectinfo.ToMap());
           

            HsbMap modelMap = new HsbMap();
            hsbmap.Add("Model", modelMap);

            ifcToMap.CreateMapFromXbimViewModel(modelMap, _geombuffer);

            String path = Path.GetDirectoryName(_inputfilename);
            String dwgname = Path.GetFileNameWithoutExtension(_inputfilename);

            String outputFile = string.Empty;
            String tmppath = Path.GetTempPath();
            // With a basePath, the JSON and buffer files go there; otherwise both go to the temp
            // folder, named after the input file.
            if (!string.IsNullOrEmpty(_basePath))
            {
                path = Path.GetDirectoryName(_inputfilename);
                dwgname = Path.GetFileNameWithoutExtension(_inputfilename);
                tmppath = _basePath;
                outputFile = Path.Combine(_basePath, dwgname + ".json");
            }
            else
            {
                outputFile = Path.Combine(tmppath, dwgname + ".json");
            }
            hsbmap.WriteToFile(outputFile, FormatterEngineType.JSON);
            createdFiles.Add(outputFile);
            saveGeombuffers(tmppath, dwgname, createdFiles);
            
            // The input IFC file is listed last, after the JSON and buffer files.
            createdFiles.Add(_inputfilename);


            return createdFiles;
        }
    }
}
