/*
 * Turns an IFC building model, opened through the Xbim toolkit, into lordaLio project data:
 * TslInstance entities whose "source" HsbMap carries a body, names and property-set submaps, plus
 * nested HsbMap trees that mirror the IFC spatial hierarchy. LoadIFC has to run first, because it
 * fills the shared fields (model, geometry context, engine, placement tree, view model, project)
 * that every later method reads. AddIFCDataToProcessMap walks the caller's "bodyimporter" TSLs,
 * matches each one to an IFC element by the Guid in its source map, writes geometry and data back,
 * and adds child TSLs for openings. CreateMapFromXbimViewModel instead copies the view-model tree
 * into maps and puts mesh buffers into a dictionary owned by the caller. Two registry helpers
 * store and read a last-used folder for each file extension.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections;
using System.Windows.Forms;

using lordaLio.BraneFen;
using lordaLio.Collections;
using briraZo;
using lordaLio.Geometry;
using lordaLio.Operations;

using Xbim.Ifc2x3;
using Xbim.Ifc4.Interfaces;
using Xbim.Ifc;
using Xbim.IO;
using Xbim.Common;
using Xbim.Ifc.ViewModels;
using Xbim.ModelGeometry.Scene;
using Xbim.Common.Geometry;
using Xbim.Geometry.Engine.Interop;
using System.Drawing;
using lordaLio.Formatters;
using Microsoft.Win32;

namespace garveVio
{
    /// <summary>
    /// Holds one loaded IFC model at a time; the conversion methods read the fields set by LoadIFC,
    /// so a new LoadIFC call replaces the model, context, engine, placement tree, view model and
    /// project for all later calls.
    /// </summary>
    public class IFCtoMap
    {
        /// <summary>
        /// The static constructor runs once, before the first instance is created or any static
        /// member is used, so assembly resolution is set up before any method here touches lordaLio
        /// or Xbim types.
        /// </summary>
        static IFCtoMap()
        {
            lordaLio.GalvatecResolver.ResolveAssemblies();
        }

        #region Members

        /// <summary>
        /// Full path of the loaded IFC file. RunTest takes the folder and base name for its export
        /// file from this path.
        /// </summary>
        private String _ifcfilename="";
        /// <summary>
        /// Open Xbim store set by LoadIFC. It stays null until a load succeeds, so every lookup
        /// through Instances depends on LoadIFC having run.
        /// </summary>
        private IModel _ifcmodel;
        /// <summary>
        /// Target project. LoadIFC and RunTest create a new one; AddIFCDataToProcessMap replaces it
        /// with the caller's project, and new bodyImporter groups are added to it.
        /// </summary>
        private lordaLio.BraneFen.Project _hsbproject;
        private UnitSystem _unitsystem=new UnitSystem();
        private IIfcProject _ifcProject;
        /// <summary>
        /// Tessellated geometry context built from the model. The triangulation helpers and
        /// createIFCMap read shape instances from it.
        /// </summary>
        internal Xbim3DModelContext _modelcontext;
        /// <summary>
        /// Geometry engine that GetBodyData and CreateElementOpeningDataTSL use to build solids and
        /// run boolean operations.
        /// </summary>
        private XbimGeometryEngine _engine;
        /// <summary>
        /// Placement tree built with the model; GetBodyData asks it for each product's world
        /// transform.
        /// </summary>
        private XbimPlacementTree _placementTree;
        /// <summary>
        /// Not created by this class. CreateMapFromXbimViewModel sets it from its argument, and
        /// createIFCMap adds one mesh buffer per map it builds.
        /// </summary>
        private Dictionary<lordaLio.Collections.HsbMap, List<double>> _geombuffer;
        /// <summary>
        /// Root view model over the IFC project; CreateMapFromXbimViewModel starts its walk from
        /// this root's children.
        /// </summary>
        private XbimModelViewModel _xBimModelVM;
        #endregion

        #region Propreties


        /// <summary>
        /// Holds the Model project Data
        /// </summary>
        public lordaLio.BraneFen.Project HsbProject { get => _hsbproject; set => _hsbproject = value; }
        /// <summary>
        /// Length unit system taken from the IFC project. SetUnits overwrites it on each load or
        /// conversion.
        /// </summary>
        public UnitSystem Unitsystem { get => _unitsystem;set=>_unitsystem=value; }
        #endregion

        #region Constructors
        /// <summary>
        /// Leaves all model fields null; the instance can do nothing useful until LoadIFC succeeds.
        /// </summary>
        public IFCtoMap()
        {

        }
        #endregion


        #region Methods

        /// <summary>
        /// Loads the IFC File from the given location
        /// </summary>
        /// <param name="ifcFilePath">IFC Filename with full path</param>
        /// <returns>Valid if successfull</returns>
        public bool LoadIFC(String ifcFilePath)
        {

            // Any exception from opening the file or building the context is shown in a message
            // box and turned into false. Fields assigned before the failure keep their new values.
            try
            {
                // A path that does not exist returns false before any field changes, so an earlier
                // loaded model stays in use.
                if (!File.Exists(ifcFilePath))
                {
                    return false;
                }


                // The path is stored before the store opens, so it is still recorded if opening
                // then throws.
                _ifcfilename = ifcFilePath;

                // Open the IFC into the Xbim TXN Object Model..
                _ifcmodel = IfcStore.Open(_ifcfilename);

                //Create a new Model Context to Retrieve the Model Geometry
                _modelcontext = new Xbim3DModelContext(_ifcmodel);

                //Creat the Model Context
                _modelcontext.CreateContext();

                //Open the Xbim Geometry Engine
                _engine = new XbimGeometryEngine();

                //Find the IFC Project as Top Level Object
                _ifcProject = _ifcmodel.Instances.OfType<IIfcProject>().First();

                //Creates the Search ranges
                _placementTree = new XbimPlacementTree(_ifcmodel, true);

                //Gets an Xbim Viewmodel
               _xBimModelVM = new XbimModelViewModel(_ifcProject);

                //Open a new Project
                _hsbproject = new lordaLio.BraneFen.Project();

                //Retrieve the Units
                SetUnits();

                // Reaching this line means the store, context, engine, IFC project, placement
                // tree, view model and a fresh project are all set, and units have been applied.
                return true;
            }
            catch(Exception ex)
            {
                // Shows the full exception text, stack trace included, before returning false.
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// Adds the Data from the IFC to the HsbMap Object with a list of "bodyimporter" objects with the Body data as connected Maps
        /// </summary>
        /// <param name="project">The Project with the model data</param>
        /// <returns>Valid Boolean on success</returns>
        public bool AddIFCDataToProcessMap(lordaLio.BraneFen.Project project)
        {
            // Failures while processing any TSL are caught here, shown in a message box and
            // reported as false. TSLs processed before the failure keep their changes.
            try
            {


                // A null project returns false and leaves the previously loaded project in place.
                if (project == null)
                {
                    return false;
                }

                // The caller's project replaces the one LoadIFC created, so
                // CreateBodyImporterEntity and CreateElementOpeningDataTSL add their new entities
                // into the caller's model.
                _hsbproject = project;

                //Retreive the Units from IFC and set the Units accordingly
                SetUnits();


                //Find all the TSL's from the project with the script name bodyimporter
                var bodyimporterTSLs = project.GetEntities<TslInstance>().Where(e => string.Equals(e.ScriptName, "bodyimporter", StringComparison.OrdinalIgnoreCase)).ToList();

                //Exits if count of TSL is invalid
                if (!bodyimporterTSLs.Any())
                {
                    // A project with no bodyimporter TSL (matched by name, ignoring case) returns
                    // false, but it is still the current project and units have already been set.
                    return false;
                }

                // The list was materialised with ToList, so ProcessTsl can remove a roof TSL from
                // the project without disturbing this loop.
                foreach (var tsl in bodyimporterTSLs)
                {
                    // The per-TSL result is not collected; when an element cannot be matched or
                    // extracted, the reason is written to that TSL's "processStatus" entry.
                    ProcessTsl(tsl);
                }

                // True means at least one matching TSL was found and each was processed without an
                // exception, not that every body was extracted.
                return true;
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Runs the import on a fixed IFC member search: it builds a fresh project, adds one
        /// bodyImporter entity for each match and writes the project as .hmlx next to the IFC file.
        /// LoadIFC must have run first.
        /// </summary>
        public bool RunTest()
        {
            try
            {
                // Starts a new project, so entities from earlier imports are not part of this
                // export.
                _hsbproject = new lordaLio.BraneFen.Project();

                //Gets the IFC Project
                _ifcProject = _ifcmodel.Instances.OfType<IIfcProject>().First();
                // Applies units to the new project; SetUnits always sets the project itself to
                // millimetres.
                SetUnits();
                var buildings = _ifcmodel.Instances.OfType<IIfcBuilding>();
                // With a non-empty search name, FindIFCObjects returns elements whose name
                // contains it plus the element with the given GlobalId. An element matching both
                // appears twice and gets two entities.
                var testelements = FindIFCObjects(IFCElementType.IfcMember, "lll", "2dLhebouT1lxxh_EQ0ohXE");
                foreach (var member in testelements)
                {
                    // Elements for which GetBodyData yields no geometry are skipped inside
                    // addBodyImporterEntity.
                    addBodyImporterEntity(member);
                }


                // Example: for a loaded path of C:\models\house.ifc this gives "house".
                var ifcfilename = Path.GetFileNameWithoutExtension(_ifcfilename);

                // Continuing the example, the export path becomes C:\models\house.hmlx, so an
                // existing file of that name is overwritten.
                String path = Path.GetDirectoryName(_ifcfilename) +"\\" + ifcfilename + ".hmlx";

                // Serialises the whole project in the Hmlx format to the path built above.
                _hsbproject.ExportModelX().WriteToFile(path, FormatterEngineType.Hmlx);
            }
            catch (Exception e)
            {
                // Any failure, including a missing model when LoadIFC was not called, is shown and
                // reported as false.
                System.Windows.Forms.MessageBox.Show(e.ToString());
                return false;
            }

            // Only reached when the export finished without an exception.
            return true;
        }

        #region IFC to TSL
        /// <summary>
        /// Resolves one bodyimporter TSL. A roof is replaced by one new TSL per aggregated slab,
        /// and the roof TSL is removed from the project; any other element has its data written
        /// into the existing TSL.
        /// </summary>
        private bool ProcessTsl(lordaLio.BraneFen.TslInstance tsl)
        {
            if (tsl == null)
            {
                // A null TSL is reported as false with no change to the project.
                return false;
            }
            // Reads the first HsbMap stored under "source"; the key, the Guid and the hsbType all
            // come from this map.
            var sourceMap = tsl.Map.GetEntries<HsbMap>("source", true).FirstOrDefault();
            if (sourceMap == null)
            {
                // A TSL without a source map cannot be matched to IFC data and is left untouched.
                return false;
            }
            string guidString = string.Empty;
            if (sourceMap.ContainsKey("Guid"))
            {
                // When the key is present but holds no string, the default is used.
                guidString = sourceMap.Get<string>("Guid", string.Empty);
            }

            // A missing hsbType key is treated as "beam", which later stops after the body and
            // skips openings.
            string hsbType = "beam";

            if (sourceMap.ContainsKey("hsbType"))
            {
                // A present but unreadable hsbType falls back to the empty string here, not to
                // "beam".
                hsbType = sourceMap.Get<string>("hsbType", string.Empty);
            }

            // Linear scan over every IIfcElement in the model for an exact GlobalId match.
            var ifcElement = _ifcmodel.Instances.OfType<IIfcElement>().Where(e => e.GlobalId == guidString).FirstOrDefault();
            if (ifcElement == null)
            {
                // The failure reason is stored on the TSL's own source map so the caller can
                // inspect it.
                sourceMap.SetAddString("processStatus", "Failed To Find Ifc Element");
                return false;
            }
            List<IIfcElement> ifcElementList = new List<IIfcElement>();
            // Roofs are handled through their parts: only slabs found in the roof's aggregate
            // relations are imported.
            if(ifcElement is IIfcRoof)
            {
                // Collects the slabs from all IfcRelAggregates under the roof, ignoring any
                // related object that is not a slab.
                var slab = ifcElement.IsDecomposedBy.OfType<IIfcRelAggregates>().SelectMany(e => { return e.RelatedObjects.Where(f => f is IIfcSlab); }).Cast<IIfcElement>().ToList();
                if (slab.Any())
                {

                    foreach (var sl in slab)
                    {
                        // Each slab gets a new TSL with the roof's hsbType and the slab's
                        // GlobalId, already added to the "House"/"BodyImporter" group.
                        TslInstance tslSlab = CreateBodyImporterEntity(sl.GlobalId, hsbType);
                        if (tslSlab != null)
                        {
                            // Fills the new slab TSL through the same lookup path as any other
                            // element, openings included when the hsbType asks for them.
                            AddBodyToTsl(tslSlab);
                        }


                    }
                }

                // The roof TSL is removed even when no slab was found, so a roof without slabs
                // leaves nothing behind.
                _hsbproject.RemoveEntity(tsl);
            }
            else
            {
                // Non-roof elements keep their TSL, and body, placement and data are written into
                // it.
                AddBodyToTsl(tsl);
            }

            // Returns true after a successful element match; it does not report whether the body
            // was extracted.
            return true;
        }

        /// <summary>
        /// Looks up the TSL's IFC element again by the Guid in its source map, writes the element
        /// data and body into the TSL, and for hsbTypes not listed below adds one opening TSL per
        /// opening of the element or of its aggregating parent.
        /// </summary>
        private bool AddBodyToTsl(lordaLio.BraneFen.TslInstance tsl)
        {
            if (tsl == null)
            {
                // Null TSL: nothing to fill.
                return false;
            }
            var sourceMap = tsl.Map.GetEntries<HsbMap>("source", true).FirstOrDefault();
            if (sourceMap == null)
            {
                // Without a source map there is no Guid to resolve.
                return false;
            }
            string guidString = string.Empty;
            if (sourceMap.ContainsKey("Guid"))
            {
                guidString = sourceMap.Get<string>("Guid", string.Empty);
            }

            // Same default as ProcessTsl: a missing key means "beam".
            string hsbType = "beam";

            if (sourceMap.ContainsKey("hsbType"))
            {
                hsbType = sourceMap.Get<string>("hsbType", string.Empty);
            }

            var ifcElement = _ifcmodel.Instances.OfType<IIfcElement>().Where(e => e.GlobalId == guidString).FirstOrDefault();
            if (ifcElement == null)
            {
                // Records a failed lookup on the source map and stops before any geometry work.
                sourceMap.SetAddString("processStatus", "Failed To Find Ifc Element");
                return false;
            }
            // Writes body, ECS, names and property sets. Its boolean result does not change the
            // path taken below.
            var element = AddElementDataToTSL(tsl,ifcElement);

            // Type names are matched as case-insensitive substrings in this order. For example,
            // "BeamSheet" matches "beam" first and gets no openings, while "sheet" or "opening"
            // fall through to the opening branch.
            if (hsbType.IndexOf("beam", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                return true;
            }
            else if (hsbType.IndexOf("CLT", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                return true;
            }
            else if (hsbType.IndexOf("masselement", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                return true;
            }
            else if (hsbType.IndexOf("meshbody", StringComparison.CurrentCultureIgnoreCase) != -1)
            {
                return true;
            }
            else
            {
                // Starts from the element itself; if it has no voids, the first aggregating parent
                // is used instead, so a slab that is part of a roof can take the roof's openings.
                var hostelement = ifcElement;
                // The parent is only consulted when the element's own opening list is null or
                // empty.
                if (hostelement.HasOpenings == null || !hostelement.HasOpenings.Any())
                {
                    //Check if the parent has the openings
                    hostelement = ifcElement.Decomposes.OfType<IIfcRelAggregates>().Select(f => f.RelatingObject).Cast<IIfcElement>().FirstOrDefault();
                }
                // Null when the element had no openings and no aggregating parent; then no opening
                // TSLs are made.
                if (hostelement != null)
                {
                    var openings = hostelement.HasOpenings;
                    foreach (var opening in openings)
                    {
                        // Each opening becomes a child TSL of this one, clipped against this TSL's
                        // body.
                        CreateElementOpeningDataTSL(ifcElement,tsl,opening);
                    }
                }
                    
            }

            return true;
        }

        /// <summary>
        /// Makes face orientation consistent by ray parity. For each face it probes points near a
        /// corner, just off the face along its computed normal, casts along that normal against
        /// every face plane, and reverses the face's vertex order when the number of interior hits
        /// is odd.
        /// </summary>
        private void CorrectNormals(SimpleBody simpleBody)
        {
            var faces = simpleBody.GetFaces();
            var points = simpleBody.GetPoints();
            foreach (var face in simpleBody.FaceIndexList)
            {
                var pts = face.Select(i => points[i]);
                // Computes one normal for the face's points, using a planarity tolerance.
                var normalOperation = new PointsPlanarSetNormal();//Planarity with Tolerance Factored Distance from the Normal
                var currentVec = normalOperation.Operate(pts);
                // A face whose points give no valid normal aborts the whole correction; the
                // exception reaches the caller's catch.
                if (!currentVec.HasValue || currentVec.Value.IsInvalid())
                {
                    throw new ArgumentOutOfRangeException("invalid face");
                }
                // Builds a plane through the first point with that normal.
                var testPlane = new Plane(pts.First(), currentVec.Value);
                var testvector = currentVec.Value;
                // Probe step of 0.01 mm, converted to the current geometry unit, so probes sit
                // very close to the face.
                var dist = Tolerance.TheGlobal.MMToCurrentGeoUnit(0.01);
                // Builds a cyclic triple for each corner. For a face A,B,C,D the triples are
                // (A,B,C),(B,C,D),(C,D,A),(D,A,B), and the middle point is the corner being
                // probed.
                var faceExtension = Enumerable.Zip(Enumerable.Zip(pts, pts.Skip(1).Concat(pts.Take(1)), (p1, p2) => { return (p1, p2); }),
                    pts.Skip(2).Concat(pts.Take(2)), (pair, p3) => { return (pair.p1, pair.p2, p3); });

                // Set once one probe gives a decisive count for this face, which ends the corner
                // search.
                bool found = false;
                foreach (var item in faceExtension)
                {
                    // Unit vectors from the corner towards both neighbours; their normalised sum
                    // points along the corner's bisector, towards the inside of a convex corner.
                    var v1 = new Vector3d(item.p1 - item.p2).Normalized();
                    // Second edge direction of the same corner, measured from the middle point.
                    var v2 = new Vector3d(item.p3 - item.p2).Normalized();
                    //Test each corner vectors against the normal direction
                    for (int i = 1; i < 12; i++)
                    {

                        //Create test  ray using each corners
                        var noorigin = item.p2 + (v1 + v2).Normalized() * dist * i + testvector * dist;

                        //Check each face to find if the ray is a contained part of the face
                        var rels = faces.Select(f =>
                        {
                            // A new raycast per face plane; the hit point is then tested against
                            // that face's boundary.
                            var raycast = new Raycast();
                            // Intersects the probe ray, taken along the face normal, with another
                            // face's plane.
                            var nz = raycast.Operate(f.GetPlane(), noorigin, currentVec.Value);

                            // An invalid hit, such as a ray parallel to the plane, counts as no
                            // crossing.
                            if (nz.IsInvalid())
                            {
                                return PointToEdgeRelation.NonPlanar;
                            }
                            // Classifies the hit point as interior, on an edge or outside the face
                            // loop.
                            var isinfaceop = new IsPointInsideFaceLoop();
                            // The face's own vertices and plane are the boundary the hit is tested
                            // against.
                            return isinfaceop.Operate(nz, f.GetVertexPoints, f.GetPlane());
                        });

                        // A probe that lands on any face edge is ambiguous for parity counting, so
                        // the next, deeper probe along the bisector is tried (up to 11 steps).
                        if (!rels.All(ht => ht != PointToEdgeRelation.OnEdge))
                            continue;

                        // Counts the faces whose interior the ray crosses; an odd count is the
                        // usual ray-casting test for a point inside a closed body.
                        var sectcount = rels.Count(ht => ht == PointToEdgeRelation.Interior);
                        // Reverses the index list in place, so the change is visible through
                        // simpleBody's face list.
                        if (sectcount % 2 == 1)
                            face.Reverse();

                        // One decisive probe settles this face. A face where every probe touches
                        // an edge keeps its orientation.
                        found = true;
                        break;

                    }
                    // Leaves the corner loop after a decisive probe and moves on to the next face.
                    if (found)
                        break;
                }
            }
        }

        /// <summary>
        /// Reads a faceted B-rep directly into a SimpleBody with a local coordinate system. It only
        /// handles an element with exactly one representation of type "Brep" holding exactly two
        /// items whose first item is an IfcFacetedBrep; any other shape, a face with more or fewer
        /// than one outer bound, or any exception gives null.
        /// </summary>
        internal lordaLio.Geometry.SimpleBody GetSimpleBodyFromBRepRepresentation(IIfcElement ifcElement, bool bCorrectNormals)
        {
            if (ifcElement.Representation.Representations.Count == 1)//Validator checks only one shape presentation for IfcColumn
            {
                var representationType = ifcElement.Representation.Representations[0].RepresentationType;
                if (representationType.Value == "Brep")//Check if the representation type is Brep thus a valid IfcElement is the validator checks as folllows r.RepresentationType == "Brep" && r.Items.Count >2
                {
                    // Exactly two items are required; one or three or more return null.
                    if (ifcElement.Representation.Representations[0].Items.Count == 2)
                    {
                        // Only the first of the two items is read as the faceted B-rep.
                        var bRep = ifcElement.Representation.Representations[0].Items[0] as IIfcFacetedBrep;
                        //check if the representation item is and IfcFacetedBrep thus dealing with points and indices
                        //OR Check if it is a surface Brep withi Advanced case in the Same Method
                        if (bRep != null)
                        {
                            // Any failure while reading faces, matching points or reading the
                            // placement gives null rather than an exception.
                            try
                            {
                                // Shared vertex buffer for the whole body; face index lists refer
                                // to positions in it.
                                var points = new Point3dCollection();
                                // Face index lists; each face adds one list of indices into
                                // points.
                                var indices = new lordaLio.Geometry.Indices();


                                //Creating a Dictionary to map the unique points as index
                                var pointMapping = new Dictionary<int, int>();

                                // Appends one loop's points to a face index list. Points are
                                // deduplicated by their IFC entity label, so two faces that use
                                // the same IfcCartesianPoint instance share one index. Equal
                                // coordinates on different point instances still become separate
                                // vertices.
                                Action<IIfcPolyLoop, List<int>> makeFace = (polyLoop, faceToAddTo) =>
                                {
                                    // A bound whose loop is not an IfcPolyLoop is skipped, and its
                                    // face gets no points from it.
                                    if (polyLoop == null)
                                        return;

                                    foreach (var pt in polyLoop.Polygon)
                                    {
                                        // First time this point instance is seen: its index is the
                                        // current buffer length, e.g. the fourth new point gets
                                        // index 3.
                                        if (!pointMapping.ContainsKey(pt.EntityLabel))
                                        {
                                            pointMapping.Add(pt.EntityLabel, points.Count);
                                            //if we haven't already added the point, add it to the buffer
                                            points.Add(new Point3d(pt.X, pt.Y, pt.Z));
                                        }
                                        // The index used by this face, whether the point was just
                                        // added or already known.
                                        var newPointIndex = pointMapping[pt.EntityLabel];
                                        faceToAddTo.Add(newPointIndex);
                                    }
                                };

                                // Reads the faces of the B-rep's outer shell through the
                                // connected-face-set interface.
                                foreach (var item in (bRep.Outer as IIfcConnectedFaceSet).CfsFaces)
                                {

                                    //An instance of PLine Collection to hold the geomertry data
                                    var pLines = new List<lordaLio.Geometry.PLine>();

                                    //Temp holder for the PlineIndices 
                                    var unqindexList = new HashSet<int>();
                                    // Any face with no outer bound or with several outer bounds
                                    // makes the whole body null.
                                    if (item.Bounds.OfType<IIfcFaceOuterBound>().Count() != 1)
                                    {
                                        return null;
                                    }

                                    //Step-1 : create the all the Plines First with outerbound first
                                    foreach (var bound in item.Bounds.OfType<IIfcFaceOuterBound>())
                                    {
                                        // Index list for this loop; its indices are also collected
                                        // in unqindexList for the later point matching.
                                        var faceToAddTo = new List<int>();
                                        var pPointCollection = new lordaLio.Geometry.Point3dCollection();
                                        makeFace(bound.Bound as IIfcPolyLoop, faceToAddTo);
                                        foreach (var inx in faceToAddTo)
                                        {
                                            unqindexList.Add(inx);
                                            pPointCollection.Add(points[inx]);
                                        }
                                        pLines.Add(new lordaLio.Geometry.PLine(pPointCollection));
                                    }
                                    // Outer bounds are also face bounds, so this pass sees them
                                    // again and must skip them.
                                    foreach (var bound in item.Bounds.OfType<IIfcFaceBound>())
                                    {
                                        // The outer loop was already added in the first pass.
                                        if (bound is IIfcFaceOuterBound)
                                        {
                                            continue;
                                        }
                                        var faceToAddTo = new List<int>();
                                        var pPointCollection = new lordaLio.Geometry.Point3dCollection();
                                        makeFace(bound.Bound as IIfcPolyLoop, faceToAddTo);
                                        foreach (var inx in faceToAddTo)
                                        {
                                            unqindexList.Add(inx);
                                            pPointCollection.Add(points[inx]);
                                        }
                                        // Every inner bound becomes another polyline after the
                                        // outer one.
                                        pLines.Add(new lordaLio.Geometry.PLine(pPointCollection));
                                    }

                                    //Step-2: Create a PlaneProfile
                                    var pPlaneProfile = new PlaneProfile(pLines.First());

                                    //Step-2.b: Add the extra loops as voids 
                                    foreach (var item1 in pLines.Skip(1))
                                    {
                                        // Inner loops are marked as voids before being added, so
                                        // the profile treats them as holes.
                                        item1.IsVoid = true;
                                        pPlaneProfile.Add(item1);
                                    }

                                    //Step-3-Experimental create Single Ring
                                    var pline = pPlaneProfile.CreateSingleRingForLump(true).PLine;

                                    // Vertices of the single ring, written as indices into the
                                    // shared buffer.
                                    var hsbIndices = new List<int>();
                                    foreach (var vertex in pline.GetVertexPoints)
                                    {
                                        // Maps each ring vertex back to a point used by this face,
                                        // within ten times the global point tolerance. If no point
                                        // is close enough, First throws and the body becomes null.
                                        var pindex = unqindexList.First(pi => points[pi].DistanceTo(vertex) < Tolerance.TheGlobal.EqualPoint * 10);
                                        hsbIndices.Add(pindex);
                                    }

                                    ((List<List<int>>)indices).Add(hsbIndices);

                                   
                                }
                                // Faces are stored as single rings; the third argument is an empty
                                // index set.
                                SimpleBody simpleBody = new SimpleBody(points, indices, new lordaLio.Geometry.Indices());
                                if (bCorrectNormals)
                                {
                                    // Optional orientation pass; if it throws on a degenerate
                                    // face, the catch below returns null.
                                    CorrectNormals(simpleBody);
                                }

                                //Step-7 Local Placement Logic
                                var localPlacement = (ifcElement.ObjectPlacement as Xbim.Ifc2x3.GeometricConstraintResource.IfcLocalPlacement)?.RelativePlacement;
                                // Only an Ifc2x3 IfcLocalPlacement is read; any other placement
                                // type or a missing placement gives null.
                                if (localPlacement == null)
                                {
                                    return null;
                                }

                                //Extracting the X,Y Z Location
                                var nInsertionPoint = (localPlacement as Xbim.Ifc2x3.GeometryResource.IfcPlacement).Location;

                                //Transforming the IFC coordinate system to the model coordinate system
                                var pInsertionPoint = new lordaLio.Geometry.Point3d(nInsertionPoint.X, nInsertionPoint.Y, nInsertionPoint.Z);
                                // P holds the placement's three axis directions; index 0 is used
                                // as the X axis.
                                var pCoordSysVecX = new lordaLio.Geometry.Vector3d(localPlacement.P[0].X, localPlacement.P[0].Y, localPlacement.P[0].Z);
                                // Index 1 is the Y axis.
                                var pCoordSysVecY = new lordaLio.Geometry.Vector3d(localPlacement.P[1].X, localPlacement.P[1].Y, localPlacement.P[1].Z);
                                // Index 2 is the Z axis.
                                var pCoordSysVecZ = new lordaLio.Geometry.Vector3d(localPlacement.P[2].X, localPlacement.P[2].Y, localPlacement.P[2].Z);
                                var pCordSys = new lordaLio.Geometry.CoordSys(pInsertionPoint, pCoordSysVecX, pCoordSysVecY, pCoordSysVecZ);
                                // The body carries its placement as a coordinate system instead of
                                // having its points transformed.
                                simpleBody.CoordSys = pCordSys;

                                return simpleBody;
                            }
                            catch (Exception)
                            {
                                // Errors are swallowed; the caller only sees a null body.
                                return null;
                            }
                        }
                    }
                }
            }
            // Reached when the representation count, type, item count or item class does not
            // qualify.
            return null;
        }
        /// <summary>
        /// Builds a SimpleBody from the context's triangulated shapes, choosing which
        /// representation to try first from hsbType: beam, CLT, masselement and sheet types try the
        /// shape without openings first, and all other types try the shape with openings and
        /// additions first. The other representation is used only when the first gives null.
        /// </summary>
        internal lordaLio.Geometry.SimpleBody GetSimpleBodyFromIfcData(IIfcElement ifcElement, String hsbType)
        {


            if ((hsbType.IndexOf("beam", StringComparison.CurrentCultureIgnoreCase) == -1)
                && (hsbType.IndexOf("CLT", StringComparison.CurrentCultureIgnoreCase) == -1)
                && (hsbType.IndexOf("masselement", StringComparison.CurrentCultureIgnoreCase) == -1)
                && (hsbType.IndexOf("sheet", StringComparison.CurrentCultureIgnoreCase) == -1))
            {
                // The last argument is false only for hsbTypes containing "meshbody". For example,
                // "opening" gives true and "MeshBody" gives false.
                var notMeshBody = hsbType.IndexOf("meshbody", StringComparison.CurrentCultureIgnoreCase) == -1;
                var combmesh = HsbxBimExtensions.createSimpleBodyfromIfcTriangulationFaces(ifcElement, _modelcontext, XbimGeometryRepresentationType.OpeningsAndAdditionsIncluded, notMeshBody);
                if (combmesh != null)
                {
                    return combmesh;
                }
                else
                {
                    // Fallback when no triangulation with openings and additions exists.
                    var othermesh = HsbxBimExtensions.createSimpleBodyfromIfcTriangulationFaces(ifcElement, _modelcontext, XbimGeometryRepresentationType.OpeningsAndAdditionsExcluded, notMeshBody);
                    return othermesh;
                }
            }
            else
            {
                // Linear-member types start from the shape without openings and additions.
                var axisMesh = HsbxBimExtensions.createSimpleBodyfromIfcTriangulationFaces(ifcElement, _modelcontext, XbimGeometryRepresentationType.OpeningsAndAdditionsExcluded,true);
                if (axisMesh != null)
                {
                    return axisMesh;
                }
                else
                {
                    // Fallback to the combined shape; this may still be null.
                    var combibodymesh = HsbxBimExtensions.createSimpleBodyfromIfcTriangulationFaces(ifcElement, _modelcontext, XbimGeometryRepresentationType.OpeningsAndAdditionsIncluded,true);
                    return combibodymesh;
                }
            }

        }

        /// <summary>
        /// Joins the bodies of the element and of its direct aggregate children (one level only)
        /// into one SimpleBody. Children without geometry are skipped, and the result is never null
        /// but may be empty.
        /// </summary>
        public lordaLio.Geometry.SimpleBody GetCombinedSimpleBodyFromIfcData(IIfcElement ifcElement, String hsbType)
        {
            List<IIfcElement> elementList = new List<IIfcElement>();
            var simpleBody = new lordaLio.Geometry.SimpleBody();

            elementList.Add(ifcElement);

            //Add the child elements to the list
            var mapSplit = ifcElement.IsDecomposedBy.OfType<IIfcRelAggregates>();
            // Elements that aggregate nothing contribute only their own body.
            if (mapSplit.Count() > 0)
            {
                foreach (var aggregate in mapSplit)
                {
                    foreach (IIfcElement ch in aggregate.RelatedObjects)
                    {
                        elementList.Add(ch);
                    }
                }
            }



            // Each element is converted with the same hsbType, so its representation preference
            // applies to every part.
            foreach (var element in elementList)
            {
                var body = GetSimpleBodyFromIfcData(element, hsbType);

                if (body != null)
                {
                    // Adds the part's geometry to the combined body; null parts are left out.
                    simpleBody.Join(body);
                }

            }
            // An empty body is returned when no part produced geometry; AddElementDataToTSL checks
            // this with IsNothing.
            return simpleBody;
        }

        /// <summary>
        /// Adds the IfcData to the TSL Object as a HsbMap with the GeoLib Body
        /// </summary>
        /// <param name="tsl"></param>
        /// <param name="ifcElement"></param>
        /// <returns></returns>
        private bool AddElementDataToTSL(lordaLio.BraneFen.TslInstance tsl, IIfcElement ifcElement)
        {

            // Without a "source" map there is nowhere to store the data, so nothing is written.
            var sourceMap = tsl.Map.GetEntries<HsbMap>("source", true).FirstOrDefault();
            if (sourceMap == null)
            {
                return false;
            }
            // Missing key means "beam"; a present but unreadable value gives the empty string.
            string hsbType = "beam";

            if (sourceMap.ContainsKey("hsbType"))
            {
                hsbType = sourceMap.Get<string>("hsbType", string.Empty);
            }

            // The body combines the element and its aggregated parts.
            var body = GetCombinedSimpleBodyFromIfcData(ifcElement, hsbType);

            // Covers both a null body and an empty join; the TSL's placement and data are then
            // left unchanged.
            if (body == null || body.IsNothing())
            {
                sourceMap.SetAddString("processStatus", "Failed To Extract Body from Ifc Element");
                return false;
            }
            var coordsysmap = new HsbMap("coordsys");
            // The TSL's ECS comes from the element's object placement as a matrix.
            tsl.ECS = ifcElement.ObjectPlacement.ToMatrix3D().ToCoordsys();


            // The origin is kept equal to the ECS origin.
            tsl.Origin = tsl.ECS.PtOrg;

            if (body != null)
            {
                // The combined body is stored under "body"; CreateElementOpeningDataTSL reads it
                // back from this key.
                sourceMap.AddBody("body", body);
            }
            // Stores the IFC Name attribute as it is.
            sourceMap.Add("IfcName", ifcElement.Name);
            // Stores the runtime class name of the Xbim entity, for example "IfcBeam".
            sourceMap.Add("IfcType", ifcElement.GetType().Name);

            // Collects instance, type, identification and material sets into one map of submaps.
            var ifcPropertySets = CreatePropertySetMap(ifcElement);
            if (ifcPropertySets != null)
            {
                // Only entries that are HsbMaps are copied, each under its own key, as a submap of
                // the TSL.
                if (ifcPropertySets.Keys.Count > 0)
                {
                    foreach (var propset in ifcPropertySets)
                    {
                        if (propset is HsbMap submap)
                        {
                            tsl.SetSubMapX(submap.Key, submap);
                        }
                    }
                }
            }
            // True once the body and data are stored, whether or not any property sets were found.
            return true;
            
        }
        /// <summary>
        /// Creates one child TSL for a single opening of the parent. The opening solid is
        /// intersected with a block that spans the parent body's bounding box in the coordinate
        /// system of its largest face, so the stored body is clipped to the parent's extent. The
        /// child takes the parent's ECS and the name, type and properties of the door or window
        /// filling the opening, if there is one.
        /// </summary>
        private bool CreateElementOpeningDataTSL(IIfcElement ifcParentElement,lordaLio.BraneFen.TslInstance parentEntity, IIfcRelVoidsElement ifcRelVoidsElement)
        {
            var sourceMap = new HsbMap("source");
            var coordsysmap = new HsbMap("coordsys");
           
            // New TSL for the opening; it is only attached to the parent and the project after a
            // valid body is built.
            var tValueStack = new TslInstance();
            tValueStack.Map.Add("source", sourceMap);
            tValueStack.ScriptName = "bodyImporter";
            // The parent's body must already be stored under source/"body" by AddElementDataToTSL;
            // if it is not, no opening TSL is created.
            var basebody = parentEntity.Map.GetEntries<HsbMap>("source", true).FirstOrDefault()?.GetSimpleBody("body");
            if(basebody == null)
            {
                return false;
            }
            // The face with the largest area sets the clipping frame; for a wall or slab this is
            // normally one of the two main faces.
            var baseface = basebody.GetFaces().OrderByDescending(e=>GarviNix.Area(e)).FirstOrDefault();
            var openingElement = ifcRelVoidsElement.RelatedOpeningElement as IIfcOpeningElement;
            sourceMap.Add("hsbType","opening");
            // Stores the opening's GlobalId so the child can be traced back to its IFC element.
            sourceMap.Add("Guid", openingElement.GlobalId);
            // onlyBreps is false, so the opening's first representation item is accepted whatever
            // its geometry type.
            var xbimSolids = GetBodyData(_engine, openingElement, false) as IXbimSolidSet;
            var openingSimpleBody =  xbimSolids.createSimpleBodyfromXbimSolid();



            // Coordinate system of the largest face; its axes define width, height and depth
            // below.
            var cs = baseface.MyCoordSys();



            // Bounding box of the parent body, taken in that face coordinate system.
            var bBox = basebody.BoundingBoxDiagonal(cs);
            // Width is twice the half-diagonal projected on the X axis. For a start point 1000
            // units before the midpoint along X, the width is 2000; Abs removes the sign.
            var width = Math.Abs(cs.VecX.DotProduct(bBox.PtStart - bBox.PtMid()) * 2);
            // Same rule along the face's Y axis.
            var height = Math.Abs(cs.VecY.DotProduct(bBox.PtStart - bBox.PtMid()) * 2);
            // Same rule along the face normal, which gives the parent's thickness.
            var depth = Math.Abs(cs.VecZ.DotProduct(bBox.PtStart - bBox.PtMid()) * 2);

            var newCS = (CoordSys)cs.Clone();
            // Clones the frame so the face's own coordinate system stays unchanged, and divides
            // the box corner by MtoMM to match the units passed to MakeBlock.
            newCS.PtOrg = bBox.PtStart / HsbxBimExtensions.MtoMM;

            var modelBuilder = new IfcModelBuilder();
            // All three sizes are divided by the same MtoMM factor as the origin, so the block and
            // its placement use the same units.
            var shrinkSolid = modelBuilder.MakeBlock(width / HsbxBimExtensions.MtoMM, height / HsbxBimExtensions.MtoMM, depth / HsbxBimExtensions.MtoMM, newCS);
            // Keeps only the part of the opening solid that lies inside the block, using the
            // model's boolean precision.
            var combinedSolid = _engine.CreateSolid(shrinkSolid).Intersection(xbimSolids, _ifcmodel.ModelFactors.PrecisionBoolean);

            // A failed intersection records the reason on the child's source map and creates no
            // TSL.
            if (!combinedSolid.IsValid)
            {
                sourceMap.SetAddString("processStatus", "Failed To Extract Body from Ifc Element");
                return false;
            }

            // Converts the clipped Xbim solid back into a SimpleBody.
            var simpleBody = combinedSolid.createSimpleBodyfromXbimSolid();

            // Null or invalid bodies are rejected before the child is attached anywhere.
            if (simpleBody == null || simpleBody.IsInvalid())
            {
                sourceMap.SetAddString("processStatus", "Failed To Extract Body from Ifc Element");
                return false;
            }

            var coordsyssmap = new HsbMap("coordsys");
            
            // The child takes the parent's ECS and origin, not the opening's own placement.
            tValueStack.ECS = parentEntity.ECS;
            tValueStack.Origin = tValueStack.ECS.PtOrg;
            // The child becomes a sub-entity of the parent TSL.
            parentEntity.Entities.Add(tValueStack);

            if (simpleBody != null)
            {
                sourceMap.AddBody("body", simpleBody);
            }


            // Names and properties come from the opening itself unless a filling is linked to it.
            IIfcElement hostelement = openingElement;
            if (openingElement.HasFillings.Any())
            {
                // Only the first filling is used when several elements fill the same opening.
                hostelement = openingElement.HasFillings.First().RelatedBuildingElement;
            }

            sourceMap.Add("IfcName", hostelement.Name);
            sourceMap.Add("IfcType", hostelement.GetType().Name);

            // The same set structure used for ordinary elements, built here for the filling or the
            // opening.
            var ifcPropertySets = CreatePropertySetMap(hostelement);
            if (ifcPropertySets != null)
            {
                foreach (var propset in ifcPropertySets)
                {
                    if (propset is HsbMap submap)
                    {
                        // Each property set becomes a submap of the child TSL under its own key.
                        tValueStack.SetSubMapX(submap.Key, submap);
                    }
                }
            }


            // The child is also added to the project's "House"/"BodyImporter" group, as well as to
            // the parent's sub-entities.
            CadModelExtension.NewGroup(_hsbproject, "House", "BodyImporter").AddEntity(tValueStack);
            return true;
        }

        /// <summary>
        /// Creates a bodyImporter TSL straight from an IFC element. It stores a triangulated body
        /// (with openings and additions), the placement, name, type and GlobalId, and adds the TSL
        /// to the "House"/"BodyImporter" group.
        /// </summary>
        private void addBodyImporterEntity(IIfcElement ifcElement)
        {
            
            // Used only as a gate: the solid result is not stored.
            var bodyData = GetBodyData(_engine, ifcElement);
            // The stored body is the triangulated shape with openings and additions.
            var body = HsbxBimExtensions.createSimpleBodyfromIfcTriangulationFaces(ifcElement, _modelcontext, XbimGeometryRepresentationType.OpeningsAndAdditionsIncluded, true);
            // When GetBodyData finds no usable solid, for example a first item that is not a
            // faceted B-rep, no entity is created even if a mesh exists.
            if (bodyData == null)
            {
                return;
            }

            var source = new HsbMap("source");
            var coordsysmap = new HsbMap("coordsys");
            var tValueStack = new TslInstance();
            tValueStack.Map.Add("source", source);

            // The ECS comes from the element's object placement; the origin follows it.
            tValueStack.ECS = ifcElement.ObjectPlacement.ToMatrix3D().ToCoordsys();

            tValueStack.Origin = tValueStack.ECS.PtOrg;
            tValueStack.ScriptName = "bodyImporter";

            // A missing mesh still leaves an entity, only without a "body" entry.
            if (body != null)
            {
                source.AddBody("body", body);
            }

            
            source.Add("IfcName", ifcElement.Name);
            source.Add("IfcType", ifcElement.GetType().Name);
            // The Guid entry is what ProcessTsl and AddBodyToTsl later use to find this element
            // again.
            source.Add("Guid", ifcElement.GlobalId.ToString());

            // Written as true for every entity this method creates.
            source.Add("IsValidSolid", true);

            // Adds the TSL to the project's "House"/"BodyImporter" group.
            CadModelExtension.NewGroup(_hsbproject, "House", "BodyImporter").AddEntity(tValueStack);
        }

        /// <summary>
        /// Creates an empty bodyImporter TSL holding only hsbType and Guid and adds it to the
        /// "House"/"BodyImporter" group. AddBodyToTsl must fill in body and placement later.
        /// </summary>
        private TslInstance CreateBodyImporterEntity(string ifcId, string hsbType)
        {
            if (ifcId == null)
            {
                // A null id gives null and adds nothing, and the caller then skips the body step.
                return null;
            }
            var source = new HsbMap("source");
            var coordsysmap = new HsbMap("coordsys");
            var tValueStack = new TslInstance();
            tValueStack.Map.Add("source", source);

            tValueStack.ScriptName = "bodyImporter";

            source.Add("hsbType", hsbType);
            // The GlobalId is stored as given; AddBodyToTsl resolves it by exact string
            // comparison.
            source.Add("Guid", ifcId);

            CadModelExtension.NewGroup(_hsbproject, "House", "BodyImporter").AddEntity(tValueStack);
            return tValueStack;
        }

        #endregion

        #region HelperMethods
        /// <summary>
        /// Extracts the Property sets from an Ifc Object
        /// </summary>
        /// <param name="ifcproduct">The objec thich Property sets are lookedup</param>
        /// <returns>Set of IIfcPropertySetDefinitions</returns>
        private static IEnumerable<IIfcPropertySetDefinition> GetPropertySets(IIfcObject ifcproduct)
        {
            // Used by LookupValue to find a property set by name.
            var relDefines = ifcproduct.IsDefinedBy;
            // An element with no defining relations gives null; LookupValue turns that into an
            // empty sequence.
            if (relDefines.Any())
            {
                foreach (IIfcRelDefinesByProperties r in relDefines)
                {
                    // Returns from inside the loop, so only the first relation's property
                    // definitions are ever returned.
                    return r.RelatingPropertyDefinition.PropertySetDefinitions;
                }
            }
            return null;
        }

        /// <summary>
        /// Creates a HsbMap Object from IfcPropertySet reference
        /// </summary>
        /// <param name="propertysetsmap"></param>
        /// <param name="ifcPropertySet"></param>
        private static void CreatePropertySetMap(HsbMap propertysetsmap, IIfcPropertySet ifcPropertySet)
        {
            // A null set adds nothing to the target map.
            if (ifcPropertySet != null)
            {
                // One submap per property set, named after the set.
                var map = new HsbMap();
                map.SetMapName(ifcPropertySet.Name);
                // Single values are copied as strings; complex properties are flattened one level
                // into the same submap.
                foreach (IIfcProperty ifcProperty in ifcPropertySet.HasProperties)
                {
                    IIfcPropertySingleValue ifcPropertySingleValue = ifcProperty as IIfcPropertySingleValue;
                    IIfcComplexProperty ifcComplexProperty = ifcProperty as IIfcComplexProperty;
                    // Only single values directly inside a complex property are read; nested
                    // complex properties are ignored.
                    if (ifcComplexProperty != null)
                    {
                        foreach (var item in ifcComplexProperty.HasProperties)
                        {
                            var singlevalue = item as IIfcPropertySingleValue;
                            if (singlevalue != null)
                            {
                                // Properties with no nominal value are left out instead of being
                                // stored empty.
                                if (singlevalue.NominalValue != null && singlevalue.NominalValue.Value != null)
                                {
                                    // The key is the property name and the value is the string
                                    // form of the nominal value, for example a length stored as
                                    // "2400".
                                    map.Add(singlevalue.Name.Value.ToString(), singlevalue.NominalValue.Value.ToString());
                                }
                            }
                        }
                    }
                    else
                    {
                        // Properties that are neither single values nor complex, such as
                        // enumerations or lists, are skipped.
                        if (ifcPropertySingleValue != null)
                        {
                            if (ifcPropertySingleValue.NominalValue != null && ifcPropertySingleValue.NominalValue.Value != null)
                            {
                                map.Add(ifcPropertySingleValue.Name.Value.ToString(), ifcPropertySingleValue.NominalValue.Value.ToString());
                            }
                        }
                    }
                }
                // The submap is added under the set's name, so sets from the instance and from its
                // type sit side by side.
                propertysetsmap.Add(ifcPropertySet.Name, map);
            }
        }
        /// <summary>
        /// Create a Property Set Map from IIfcObject type
        /// </summary>
        /// <param name="ifcProduct"></param>
        /// <returns></returns>
        private static HsbMap CreatePropertySetMap(IIfcObject ifcProduct)
        {
            // Collects every property set of the object into one map: instance sets, then type
            // sets, then the Identification and Materials maps.
            var map = new HsbMap();
            //Find IfcRelDefinesByProperties relations
            var relDefineByProp = ifcProduct.IsDefinedBy;
            // Instance-level sets from the object's defining relations.
            if (relDefineByProp != null)
            {


                // Each relation is taken as a property-definition relation.
                foreach (IIfcRelDefinesByProperties rel in relDefineByProp)
                {

                    //Check if the Relationship is a valid Property Set
                    IIfcPropertySet ifcPropertySet = rel.RelatingPropertyDefinition as IIfcPropertySet;

                    // Definitions that are not plain property sets, such as quantity sets, are
                    // skipped.
                    if (ifcPropertySet != null)
                    {
                        CreatePropertySetMap(map, ifcPropertySet);
                    }
                }
            }

            //Find IfcRelDefinesByType relations
            foreach (IIfcRelDefinesByType rel in ifcProduct.IsTypedBy)
            {
                //Retrieve the defining object
                foreach (IIfcPropertySetDefinition item in rel.RelatingType.HasPropertySets)
                {
                    // Sets attached to the type object are added the same way as instance sets.
                    IIfcPropertySet ifcPropertySet = item as IIfcPropertySet;
                    if (ifcPropertySet != null)
                    {
                        CreatePropertySetMap(map, ifcPropertySet);
                    }
                }
            }
            // Adds the Identification submap only when at least one value resolves.
            CreateIdentificationPropertySet(ifcProduct, map);
            // Adds the Materials submap only for objects with a material list.
            CreateMaterialListPropertySet(ifcProduct, map);
            // May be an empty map when the object has no sets, no resolvable identification values
            // and no material list.
            return map;
        }

        /// <summary>
        /// Copies the names of a material list into a "Materials" submap, numbering the entries
        /// from 1. Other material kinds are handled by the Identification map instead.
        /// </summary>
        private static void CreateMaterialListPropertySet(IIfcObject ifcProduct, HsbMap propertySetsMap)
        {
            var map = new HsbMap("Materials");
            map.SetMapName("Materials");
            if (ifcProduct.Material != null && ifcProduct.Material is IIfcMaterialList)
            {
                var iIfcMaterials = ifcProduct.Material as IIfcMaterialList;
                // Numbering starts at 1: a list of timber and insulation gives "material layer 1"
                // and "material layer 2".
                var index = 1;
                foreach (IIfcMaterial ifcMaterial in iIfcMaterials.Materials)
                {
                    map.Add("material layer " + (index++).ToString(), ifcMaterial.Name);
                }
            }
            // An object without a material list adds no Materials entry.
            if(map.Values.Count>0)
            {
                propertySetsMap.Add("Materials", map);
            }

        }

        /// <summary>
        /// Builds an "Identification" submap from formatted lookups of material, type, IFC class,
        /// GUID, description and tag. A result that is empty or still contains "@" counts as
        /// unresolved and is left out.
        /// </summary>
        private static void CreateIdentificationPropertySet(IIfcObject ifcProduct, HsbMap propertySetsMap)
        {
            var map = new HsbMap("Identification");
            map.SetMapName("Identification");
            //IfcMaterial logic - identification.material
            if (ifcProduct.Material != null && !(ifcProduct.Material is IIfcMaterialList))
            {
                // A single material, not a list, is looked up through the format expression; lists
                // go to the Materials map.
                var matname = LookupValue(ifcProduct, "@(identification.material)");
                {
                    // Keeps the value only when it resolved to text without the placeholder
                    // marker; the lookup then runs again for the stored value.
                    if (!string.IsNullOrEmpty(matname) && !matname.Contains("@"))
                    {
                        map.Add("material", LookupValue(ifcProduct, "@(identification.material)"));
                    }
                }
            }
            //IfcTypeObject logic - identification.type
            var type = LookupValue(ifcProduct, "@(identification.type)");
            {
                // The type name is kept only when the element is typed and the expression
                // resolved.
                if (!string.IsNullOrEmpty(type) && !type.Contains("@"))
                {
                    map.Add("type", LookupValue(ifcProduct, "@(identification.type)"));
                }
            }
            //IfcObject logic - identification.ifctype
            var ifctype = LookupValue(ifcProduct, "@(identification.ifctype)");
            {
                // IFC class name of the entity, for example "IfcWall".
                if (!string.IsNullOrEmpty(ifctype) && !ifctype.Contains("@"))
                {
                    map.Add("ifctype", LookupValue(ifcProduct, "@(identification.ifctype)"));
                }
            }

            //IfcRoot Logic -identification.guid
            var guid = LookupValue(ifcProduct, "@(identification.guid)");
            {
                // GlobalId of the element.
                if (!string.IsNullOrEmpty(guid) && !guid.Contains("@"))
                {
                    map.Add("guid", LookupValue(ifcProduct, "@(identification.guid)"));
                }
            }

            //IfcRoot Logic -identification.description
            var description = LookupValue(ifcProduct, "@(identification.description)");
            {
                // Description attribute; elements without a description leave no key.
                if (!string.IsNullOrEmpty(description) && !description.Contains("@"))
                {
                    map.Add("description", LookupValue(ifcProduct, "@(identification.description)"));
                }
            }

            //IfcObject Logic - identification.tag
            var tag = LookupValue(ifcProduct, "@(identification.tag)");
            {
                // Tag attribute, kept under "tag" when it resolves.
                if (!string.IsNullOrEmpty(tag) && !tag.Contains("@"))
                {
                    map.Add("tag", LookupValue(ifcProduct, "@(identification.tag)"));
                }
            }
            // Added only when at least one identification value resolved.
            if(map.Values.Count>0)
            {
                propertySetsMap.Add("Identification", map);
            }
        }


        /// <summary>
        /// Evaluates a format expression against an IFC object. The callback answers each member
        /// name it is asked for: for an element, "identification" returns the element itself, fixed
        /// names return attributes, and other names return a property set of that name. For a
        /// property set it returns the named property, for a single value its nominal value, and
        /// for a material select its Express type name. Unknown names give null.
        /// </summary>
        internal static string LookupValue(IIfcRoot ifcRoot, string formatText)
        {
            return ifcRoot.FormatObject(formatText, (object sourceObject, string memberName) =>
            {
                //do we have an element???
                var ifcElement = sourceObject as IIfcElement;
                if (ifcElement != null)
                {
                    // Returning the element itself lets expressions of the form
                    // identification.member resolve the member against the same element.
                    if (string.Equals(memberName, "identification", StringComparison.OrdinalIgnoreCase))
                    {
                        return ifcElement;
                    }
                    else if (string.Equals(memberName, "material", StringComparison.OrdinalIgnoreCase) && ifcElement.Material is IIfcMaterial)
                    {
                        return (ifcElement.Material as IIfcMaterial).Name;
                    }
                    else if (string.Equals(memberName, "ifctype", StringComparison.OrdinalIgnoreCase))
                    {
                        // Runtime class name, for example "IfcBeam".
                        return ifcElement.GetType().Name;
                    }
                    else if (string.Equals(memberName, "type", StringComparison.OrdinalIgnoreCase) && ifcElement.IsTypedBy.Any())
                    {
                        return ifcElement.IsTypedBy.First().RelatingType.Name;
                    }
                    else if (string.Equals(memberName, "guid", StringComparison.OrdinalIgnoreCase))
                    {
                        return ifcElement.GlobalId;
                    }
                    else if (string.Equals(memberName, "description", StringComparison.OrdinalIgnoreCase))
                    {
                        return ifcElement.Description;
                    }
                    else if (string.Equals(memberName, "tag", StringComparison.OrdinalIgnoreCase))
                    {
                        return ifcElement.Tag;
                    }
                    // Looks up a property set by name, ignoring case, among the sets of the first
                    // defining relation only.
                    var pset = (GetPropertySets(ifcElement) ?? Enumerable.Empty<IIfcPropertySetDefinition>()).Where(e => string.Equals(memberName, e.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

                    if (pset != null)
                    {
                        return pset;
                    }
                }

                // Material selects answer with their Express type name, not a material name.
                var mat = sourceObject as IIfcMaterialSelect;

                if (mat != null)
                {
                    return ((IPersistEntity)mat).ExpressType.Name;
                }

                var singleVal = sourceObject as IIfcPropertySingleValue;

                if (singleVal != null)
                {
                    // Single property values answer with the string form of their nominal value.
                    return singleVal.NominalValue.ToString();
                }

                var pset1 = sourceObject as IIfcPropertySet;

                if (pset1 != null)
                {
                    // Returns the property object with the matching name, ignoring case, or null
                    // when the set has none.
                    return pset1.HasProperties.Where(e => string.Equals(memberName, e.Name, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                }

                // Null signals that the member could not be resolved for this object.
                return null;
            });
        }

        /// <summary>
        /// Gets the Solid data from IFC Elements
        /// </summary>
        /// <param name="engine">A Valid Xbim Engine</param>
        /// <param name="ifcelement">An IfcElement </param>
        /// <returns></returns>
        private IXbimGeometryObject GetBodyData(XbimGeometryEngine engine, IIfcElement ifcelement, bool onlyBreps = true)
        {
            var rep = ifcelement.Representation;
            IXbimGeometryObject XbimGeometryObj = null;
            try
            {

                // An element without a representation gives null.
                if (rep != null)
                {
                    var prod = (IIfcProduct)ifcelement;

                    // World transform of the product, computed from the placement tree built in
                    // LoadIFC.
                    var trans = XbimPlacementTree.GetTransform(prod, _placementTree, _engine);
                    var representations = rep.Representations;
                    var count = representations.Count;

                    // Only the first item of the first representation is read; other items and
                    // representations do not contribute.
                    IIfcRepresentationItem ifcRepItem = rep.Representations.GetAt(0).Items.First();
                    IIfcGeometricRepresentationItem ifcGeometricRepresentationItem = ifcRepItem as IIfcGeometricRepresentationItem;
                    IIfcMappedItem iIfcMappedItem = ifcRepItem as IIfcMappedItem;
                    // A mapped item is built from the first item of its source representation and
                    // wrapped in a solid set with no opening subtraction.
                    if (iIfcMappedItem != null)
                    {
                        var mappedItem = iIfcMappedItem.MappingSource.MappedRepresentation.Items.First();
                        if (mappedItem is IIfcGeometricRepresentationItem)
                        {
                            var geometricRepItem = mappedItem as IIfcGeometricRepresentationItem;
                            var engineGeometry = engine.Create(geometricRepItem);
                            // If the engine cannot build a valid object from the mapped item, the
                            // result is null.
                            if (engineGeometry == null || !engineGeometry.IsValid)
                            {
                                return null;
                            }
                            // The mapped geometry is moved by the element's transform.
                            engineGeometry = engineGeometry.Transform(trans);
                            var solidSet = engine.CreateSolidSet();
                            solidSet.Add(engineGeometry);
                            XbimGeometryObj = solidSet;
                            return XbimGeometryObj;
                        }
                    }

                    if (ifcGeometricRepresentationItem != null)
                    {
                        // onlyBreps false accepts any geometric item; true accepts only faceted
                        // B-reps.
                        if (onlyBreps == false || ifcGeometricRepresentationItem is IIfcFacetedBrep == true)
                        {
                            var iObject = engine.Create(ifcGeometricRepresentationItem);
                            var complex = iObject as IXbimSolidSet;
                            // A single solid is wrapped into a set so later steps always deal with
                            // a set.
                            if (iObject is IXbimSolid)
                            {
                                complex = engine.CreateSolidSet();
                                complex.Add(iObject);
                            }

                            if (complex != null && complex.First != null)
                            {
                                var info = complex.First;
                                var vol = info.Volume;
                            }



                            var openings = ifcelement.HasOpenings;

                            // Invalid engine geometry gives null before any boolean work.
                            if (!iObject.IsValid)
                            {
                                return null;
                            }
                            else
                            {
                                var intersectionobj = engine.CreateSolidSet();
                                // Moves the element geometry into world coordinates before
                                // cutting.
                                var new_intersectionobj = iObject.Transform(trans);
                                intersectionobj.Add(new_intersectionobj);

                                var objectstoremove = engine.CreateSolidSet();
                                // Gathers solids for every opening that voids the element, each
                                // moved by the opening's own placement.
                                foreach (var item in openings)
                                {
                                    var opening = item.RelatedOpeningElement as IIfcOpeningElement;
                                    var openingRepresentations = opening.Representation.Representations;

                                    var rels = _ifcmodel.Instances.Where<IIfcRelFillsElement>(r => r.RelatingOpeningElement == opening);


                                    foreach (var openingRepresentation in openingRepresentations)
                                    {
                                        var openingGeometryItem = openingRepresentation as IIfcGeometricRepresentationItem;
                                        if (openingGeometryItem != null)
                                        {

                                            var openingGeometry = engine.Create(openingGeometryItem);
                                            var openingPlacement = opening.ObjectPlacement.ToMatrix3D();

                                            if (openingGeometry is IXbimSolid)
                                            {
                                                objectstoremove.Add(openingGeometry.Transform(openingPlacement));
                                            }
                                            else if (openingGeometry is IXbimSolidSet)
                                            {
                                                foreach (var t in (openingGeometry as IXbimSolidSet))
                                                {
                                                    objectstoremove.Add(openingGeometry.Transform(openingPlacement));
                                                }
                                            }
                                            else if (openingGeometry is IXbimGeometryObjectSet)
                                            {
                                                foreach (var t in (openingGeometry as IXbimGeometryObjectSet))
                                                {
                                                    objectstoremove.Add(t.Transform(openingPlacement));
                                                }
                                            }
                                        }
                                    }
                                }
                                trans.Invert();


                                // With opening solids present, the cut result's first solid
                                // becomes the only member of a new set; otherwise the transformed
                                // element set is returned unchanged.
                                if (objectstoremove.Count > 0)
                                {
                                    XbimGeometryObj = intersectionobj.Cut(objectstoremove, _ifcmodel.ModelFactors.PrecisionBoolean).First;
                                    intersectionobj = engine.CreateSolidSet();
                                    intersectionobj.Add(XbimGeometryObj);
                                    XbimGeometryObj = intersectionobj;
                                }
                                else
                                {
                                    if (intersectionobj.Count > 1)
                                    {
                                        var ih = engine.CreateSolidSet();
                                    }

                                    XbimGeometryObj = intersectionobj;
                                }


                            }
                        }
                    }

                }

                // A set is returned as is; a single object is returned directly.
                if (XbimGeometryObj != null)
                {
                    var returnset = XbimGeometryObj as IXbimGeometryObjectSet;
                    var xbimobj = XbimGeometryObj;
                    if (returnset != null)
                    {
                        return returnset;
                    }
                    else if (xbimobj != null)
                    {
                        returnset = engine.CreateGeometryObjectSet();
                        returnset.Add(xbimobj);
                        return xbimobj;
                    }

                }
            }
            catch (Exception e)
            {
                // Any engine or model exception gives null.
                return null;
            }
            return null;
        }

        /// <summary>
        /// Gathers the geometric representations of one opening into a solid set, each created by
        /// the engine and moved by the opening's object placement.
        /// </summary>
        private IXbimGeometryObject GetOpeningBodyData(XbimGeometryEngine engine, IIfcRelVoidsElement ifcOpening)
        {
            IXbimGeometryObject XbimGeometryObj = null;

                var result = engine.CreateSolidSet();
                // The related element of the void relation is read as an opening element.
                var opening = ifcOpening.RelatedOpeningElement as IIfcOpeningElement;
                var repss = opening.Representation.Representations;

                var rels = _ifcmodel.Instances.Where<IIfcRelFillsElement>(r => r.RelatingOpeningElement == opening);


                // Each representation of the opening that is a geometric item is built and added
                // to the result.
                foreach (var rep1 in repss)
                {
                    var replected = rep1 as IIfcGeometricRepresentationItem;
                    if (replected != null)
                    {

                        var iofbject = engine.Create(replected);
                        // Placement matrix of the opening itself, applied to every solid built
                        // from it.
                        var transuseidded = opening.ObjectPlacement.ToMatrix3D();

                        if (iofbject is IXbimSolid)
                        {
                            result.Add(iofbject.Transform(transuseidded));
                        }
                        else if (iofbject is IXbimSolidSet)
                        {
                            foreach (var t in (iofbject as IXbimSolidSet))
                            {
                                result.Add(iofbject.Transform(transuseidded));
                            }
                        }
                        else if (iofbject is IXbimGeometryObjectSet)
                        {
                            foreach (var t in (iofbject as IXbimGeometryObjectSet))
                            {
                                result.Add(t.Transform(transuseidded));
                            }
                        }
                    }
                    
                }

            if (XbimGeometryObj != null)
            {
                var returnset = XbimGeometryObj as IXbimGeometryObjectSet;
                var xbimobj = XbimGeometryObj;
                if (returnset != null)
                {
                    return returnset;
                }
                else if (xbimobj != null)
                {
                    returnset = engine.CreateGeometryObjectSet();
                    returnset.Add(xbimobj);
                    return xbimobj;
                }

            }
            return null;
        }

        #endregion
        #endregion


        #region SearchAndRetrieval
        /// <summary>
        /// Element classes that findIfcItems can search for; IfcElement selects every element in
        /// the model.
        /// </summary>
        public enum IFCElementType
        {
            IfcBuildingElementProxy,
            IfcCurtainWall,
            IfcDoor,
            IfcElementAssembly,
            IfcOpeningElement,
            IfcRoof,
            IfcSlab,
            IfcWall,
            IfcWindow,
            IfcElement,
            IfcBeam,
            IfcMember,
            IfcPlate
            
        }
        /// <summary>
        /// Returns the elements of the given class filtered by name and GUID, as in findIfcItems.
        /// The result is a new list, empty when no element set was produced.
        /// </summary>
        public List<IIfcElement> FindIFCObjects(IFCElementType type,string name, string guid)
        {
            List<IIfcElement> elements = new List<IIfcElement>();
            var engine = new XbimGeometryEngine();
            // Empty or null name means every element of the class, with the GUID ignored.
            var mlist = findIfcItems(type, name,guid);
          
            if (mlist != null)
            {
                foreach (var member in mlist)
                {
                    var meshAxisOnly = member.IsDecomposedBy.OfType<IIfcRelAggregates>().Count() > 0;
                    if (meshAxisOnly)
                    {
                        elements.Add(member);
                    }
                    else
                    {
                        elements.Add(member);
                    }
                }
               
            }
           return elements;
        }
     

        /// <summary>
        /// Picks every instance of the requested Xbim interface and, when search is non-empty,
        /// keeps the elements whose name contains the search text (ignoring case) plus the elements
        /// whose GlobalId equals guid.
        /// </summary>
        private List<IIfcElement> findIfcItems(IFCElementType ifcType, string search, string guid)
        {
            List<IIfcElement> elements = null;
            // Each case maps one enum value to the matching IFC interface and casts the results to
            // IIfcElement.
            switch (ifcType)
            {
                case IFCElementType.IfcElement:
                    elements = _ifcmodel.Instances.OfType<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcBuildingElementProxy:
                    elements = _ifcmodel.Instances.OfType<IIfcBuildingElementProxy>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcCurtainWall:
                    elements = _ifcmodel.Instances.OfType<IIfcCurtainWall>().Cast<IIfcElement>().ToList();
                    break;
               
                case IFCElementType.IfcWindow:
                    elements = _ifcmodel.Instances.OfType<IIfcWindow>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcDoor:
                    elements = _ifcmodel.Instances.OfType<IIfcDoor>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcWall:
                    elements = _ifcmodel.Instances.OfType<IIfcWall>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcSlab:
                    elements = _ifcmodel.Instances.OfType<IIfcSlab>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcRoof:
                    elements = _ifcmodel.Instances.OfType<IIfcRoof>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcOpeningElement:
                    elements = _ifcmodel.Instances.OfType<IIfcOpeningElement>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcElementAssembly:
                    elements = _ifcmodel.Instances.OfType<IIfcElementAssembly>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcPlate:
                    elements = _ifcmodel.Instances.OfType<IIfcPlate>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcBeam:
                    elements = _ifcmodel.Instances.OfType<IIfcBeam>().Cast<IIfcElement>().ToList();
                    break;
                case IFCElementType.IfcMember:
                    elements = _ifcmodel.Instances.OfType<IIfcMember>().Cast<IIfcElement>().ToList();
                    break;
            }
            if (elements != null)
            {
                // An empty search returns the whole class, even when a guid was given.
                if (string.IsNullOrEmpty(search))
                {
                    return elements;
                }

                // Case-insensitive substring match on the name. For example, the search "beam"
                // matches an element named "Roof Beam 12".
                List<IIfcElement> filteredElements = elements.Where(e => e.Name.ToString().ToLower().Contains(search.ToLower())).ToList();
                // Exact GlobalId matches are appended after the name matches, so an element
                // matching both is listed twice.
                var filteredelmentsguid = elements.Where(e=> e.GlobalId == guid).ToList();
                filteredElements.AddRange(filteredelmentsguid);
                return filteredElements;
            }
            // Only reached for an enum value with no case above.
            return null;
        }

        /// <summary>
        /// Sets the target project to millimetres and sets the class unit system from the IFC
        /// project's length unit name: "metre" gives metres, "foot" gives feet, anything else
        /// millimetres. Needs _ifcProject and _hsbproject to be set.
        /// </summary>
        private void SetUnits()
        {
            // Reads the name of the IFC length unit of the project context.
            var lenunit = _ifcProject.UnitsInContext.GetUnit(IfcUnitEnum.LENGTHUNIT);
            // The project's unit is always millimetres, whatever unit the IFC file uses.
            _hsbproject.UnitSystem = new UnitSystem(LengthUnit.Millimeter);
            // Millimetres is the default unless the IFC unit name matches below.
            _unitsystem = new UnitSystem(LengthUnit.Millimeter);
            // Compared in lower case, so "METRE" also selects metres.
            if (lenunit.ToLower() == "metre")
            {

                _unitsystem = new UnitSystem(LengthUnit.Meter);
            }
            else if (lenunit.ToLower() == "foot")
            {
                _unitsystem = new UnitSystem(LengthUnit.Foot);
            }
            // Applies the chosen unit system so that later unit conversions use it.
            _unitsystem.SetUnitSytem();
        }

        #endregion

        #region HibridMaps
        /// <summary>
        /// Builds the map for one shape instance: a coordinate system, colour (hex or named, and
        /// ARGB), transparency and a new handle. The instance's mesh points are stored in
        /// _geombuffer under that map. Returns null when the product or shape instance is null.
        /// </summary>
        private HsbMap createIFCMap(IIfcProduct ifcproduct, XbimShapeInstance shapeinstance)
        {
            HsbMap mv1 = null;
            if (ifcproduct != null && shapeinstance != null)
            {

                var transform = shapeinstance.Transformation;


                // The coordinate system normally comes from the shape instance's transformation.
                var coordsys = transform.ToCoordsys();
                var matrix = shapeinstance.Transformation;


                Color color = Color.DimGray;

                double transparency = 0;



                // Mesh points for this instance, read from the model context and later stored with
                // the map.
                var buffer = HsbxBimExtensions.GetMeshPoints(ifcproduct, shapeinstance, _modelcontext);
                // A transformation whose text contains NaN is replaced by the product's object
                // placement.
                if (matrix.ToString().Contains("NaN"))
                {
                    coordsys = ifcproduct.ObjectPlacement.ToMatrix3D().ToCoordsys();
                }

                // The surface style is looked up by the shape instance's style label.
                var style = _ifcmodel.Instances[shapeinstance.StyleLabel] as IIfcSurfaceStyle;


                if (style != null)
                {
                    // Only the first style item is read; non-shading styles keep the default
                    // colour.
                    var surfaceStyleElektType = style.Styles.First();
                    var IfcSurfaceStyleShading = surfaceStyleElektType as IIfcSurfaceStyleShading;
                    if (IfcSurfaceStyleShading != null)
                    {
                        // IFC colour components run from 0 to 1 and are scaled to 0 to 255. For
                        // example, 0.5 gives 127.5, which Convert.ToInt32 rounds to the even value
                        // 128.
                        color = Color.FromArgb(Convert.ToInt32((Convert.ToDouble(IfcSurfaceStyleShading.SurfaceColour.Red.Value)) * 255), Convert.ToInt32((Convert.ToDouble(IfcSurfaceStyleShading.SurfaceColour.Green.Value)) * 255), Convert.ToInt32((Convert.ToDouble(IfcSurfaceStyleShading.SurfaceColour.Blue.Value)) * 255));
                        var rendering = IfcSurfaceStyleShading as IIfcSurfaceStyleRendering;
                        if (rendering != null)
                        {
                            if (rendering.Transparency.HasValue)
                            {
                                // Transparency is copied only when the rendering style sets it;
                                // otherwise it stays 0.
                                transparency = (double)rendering.Transparency;
                            }
                        }
                    }
                }


                mv1 = new HsbMap();
                // The coordinate system is written into the map before the other entries.
                GarviNix.AddCoordSys(mv1, coordsys);

                // Colours built from RGB values become "#RRGGBB". The named default DimGray comes
                // out as its name, "DimGray".
                var hexColor = ColorTranslator.ToHtml(color);

                mv1.Add("colorrgb", hexColor.ToString());

                // The same colour as a signed ARGB integer.
                mv1.Add("argb", color.ToArgb());

                mv1.SetAddDouble("transparency", transparency);
                // A new random handle each call, so converting the same model twice gives
                // different handles.
                mv1.SetAddHandle("Handle", Guid.NewGuid().ToString());
                // Uses the dictionary the caller passed to CreateMapFromXbimViewModel; if it was
                // never set, this throws.
                _geombuffer.Add(mv1, buffer);
            }
            return mv1;
        }
        /// <summary>
        /// Recursively copies view-model nodes into maps. Each node becomes an "IfcEntity" entry
        /// under its parent map, holding the name, a handle, IfcId and property sets. With one
        /// shape instance, that instance's entries go straight into the node map; with several, the
        /// node map gets the element's placement and each instance becomes a "Subcomponent" child.
        /// </summary>
        private void CreateMapFromNodeChild(HsbMap map, IEnumerable<IXbimViewModel> treenodes, IXbimViewModel parent)
        {

            foreach (IXbimViewModel node in treenodes)
            {



                var datamap = new HsbMap();

                // Display name from the view model, stored under "Name".
                datamap.Add("Name", node.Name);
                // The map name is the node's Express class name, for example "IfcWall".
                datamap.SetMapName(node.Entity.ExpressType.ExpressName);
                // The node map is added to the parent under the shared key "IfcEntity", once per
                // child node.
                map.Add("IfcEntity", datamap);
                datamap.SetAddHandle("Handle", Guid.NewGuid().ToString());
                //Add PropertySet
                var ifcObj = _ifcmodel.Instances[node.Entity.EntityLabel] as IIfcObject;


                IIfcProduct ifcproduct = null;
                HsbMap vpropertySetMap = new HsbMap();
                if (ifcObj != null)
                {
                    // GlobalId, stored only for nodes that are IFC objects.
                    datamap.Add("IfcId", ifcObj.GlobalId);
                    vpropertySetMap = CreatePropertySetMap(ifcObj);
                    ifcproduct = _ifcmodel.Instances[node.Entity.EntityLabel] as IIfcProduct;

                    // The property-set map is nested under "PropSet[]".
                    datamap.Add("PropSet[]", vpropertySetMap);
                }
                if (ifcproduct != null)
                {


                    // Shapes with openings and additions included are left out, so each part
                    // contributes only its other shape instances.
                    var shapeinstances = _modelcontext.ShapeInstancesOf(ifcproduct).Where(
                        e => e.RepresentationType != XbimGeometryRepresentationType.OpeningsAndAdditionsIncluded
                    ).ToList();
                    for (int i = 0; i < shapeinstances.Count(); i++)
                    {
                        var mymap = createIFCMap(ifcproduct, shapeinstances[i]);
                        // Several shape instances mean the node is split into subcomponent maps.
                        if (shapeinstances.Count() > 1)
                        {
                            // The node's own placement is written once, before the first
                            // subcomponent.
                            if (i == 0)
                            {
                                //Add coordinatesysthem for main parents
                                var element = ifcproduct as IIfcElement;
                                // Defaults to a fresh CoordSys for products that are not elements.
                                CoordSys placement = new CoordSys();
                                if (element != null)
                                {
                                    placement = element.ObjectPlacement.ToMatrix3D().ToCoordsys();
                                }
                                GarviNix.AddCoordSys(datamap, placement);

                            }

                            var childMap = new HsbMap();
                            childMap.Add("Name", node.Name);
                            // Map name gets the suffix "Subcomponent", for example
                            // "IfcWallSubcomponent".
                            childMap.SetMapName(node.Entity.ExpressType.ExpressName + "Subcomponent");

                            // Copies every entry of the instance map into the subcomponent map.
                            foreach (var subitem in mymap)
                            {
                                childMap.Add(subitem);
                            }

                            // Each subcomponent is added under the node's "IfcEntity" key, like
                            // its child nodes.
                            datamap.Add("IfcEntity", childMap);


                        }
                        else
                        {
                            // A single instance's colour, coordinate system and handle entries are
                            // merged straight into the node map.
                            foreach (var item in mymap)
                            {
                                datamap.Add(item);
                            }
                        }
                    }
                }

                //continue adding child map to root 
                if (node.Children.Any())
                {
                    // Children are handled after the node's own data, so the map tree has the same
                    // nesting as the view model.
                    CreateMapFromNodeChild(datamap, node.Children, node);
                }
            }
        }


        /// <summary>
        /// This main method to write the model map.
        /// It will add / remove the coordsys data from the child nodes and the root node
        /// </summary>
        /// <param name="map"></param>
        /// <returns></returns>
        public bool CreateMapFromXbimViewModel(HsbMap map, Dictionary<HsbMap, List<double>> geombuffer)
        {
            // The dictionary is stored before the null check, so it replaces any earlier buffer
            // even when nothing is built.
            _geombuffer = geombuffer;
            
            if (_xBimModelVM == null)
            {
                // No view model means no loaded model; nothing is added.
                return false;
            }

            // The walk starts from the root's children, so the root itself gets no map.
            CreateMapFromNodeChild(map, _xBimModelVM.Children, _xBimModelVM);

            return true;
        }



        #endregion
        #region Utilities

        #region RegistryMethods
        /// <summary>
        /// This methond saves the last accessed folder on the save dialog to the 
        /// registry so that its available for the next time its displayed.
        /// </summary>
        /// <param name="strFileExtention"></param>
        /// <param name="strFolderName"></param>
        public static void SaveLastAccessedFolderToRegistry(string strFileExtention, string strFolderName)
        {
            RegistryKey myKey;
            // A writable open returns null when the key does not exist yet.
            if (Registry.CurrentUser.OpenSubKey("Software\\LordaLio\\telbeNix", true) == null)
            {
                myKey = Registry.CurrentUser.CreateSubKey("Software\\LordaLio\\telbeNix");
            }
            else
            {
                myKey = Registry.CurrentUser.OpenSubKey("Software\\LordaLio\\telbeNix", true);
            }


            // Overwrites any earlier folder stored for the same extension.
            myKey.SetValue("LastSaved" + strFileExtention, strFolderName);
        }
        /// <summary>
        /// This methond reads the last accessed folder path from the registry 
        /// and returns it to the caller. 
        /// </summary>
        /// <param name="strFileExtention"></param>
        /// <returns></returns>
        public static string ReadLastAccessedFolderFromRegistry(string strFileExtention)
        {
            RegistryKey myKey;
            if (Registry.CurrentUser.OpenSubKey("Software\\LordaLio\\telbeNix", true) == null)
            {
                // Reading also creates the key if it is missing, so the first call leaves an empty
                // key behind.
                myKey = Registry.CurrentUser.CreateSubKey("Software\\LordaLio\\telbeNix");
            }
            else
            {
                myKey = Registry.CurrentUser.OpenSubKey("Software\\LordaLio\\telbeNix", true);
            }


            // The default value applies when the extension has no stored folder yet.
            return myKey.GetValue("LastSaved" + strFileExtention, Environment.GetFolderPath(Environment.SpecialFolder.Personal)).ToString();
        }

        #endregion
        #endregion
    }
}
