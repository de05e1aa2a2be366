using System.Linq;
using briraZo;
using dralaLor;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    /// <summary>
    /// Class SIP
    /// </summary>
    public class Sip : GenBeam
    {
        /// <summary>
        /// The sip components
        /// </summary>
        private SipComponentCollection components;

        /// <summary>
        /// The sip edges
        /// </summary>
        private SipEdgeCollection sipEdges;

        /// <summary>
        /// The envelope pline
        /// </summary>
        private PLine envelope = new PLine();

        /// <summary>
        /// The envelope cnc formatted pline
        /// </summary>
        private PLine envelopeCnc = new PLine();

        /// <summary>
        /// The shadow pline
        /// </summary>
        private PLine shadow = new PLine();

        /// <summary>
        /// The shadow cnc formatted pline
        /// </summary>
        private PLine shadowCnc = new PLine();

        /// <summary>
        /// The openings contour plines
        /// </summary>
        private PLineCollection openings = new PLineCollection();

        /// <summary>
        /// The shadow openings contour plines
        /// </summary>
        private PLineCollection shadowOpenings = new PLineCollection();

        /// <summary>
        /// Style of this sip
        /// </summary>
        private SipStyle sipStyle;

        /// <summary>
        /// Holds the surface quality style definition refered by the bottom arrow
        /// </summary>
        private SurfaceQualityStyle surfaceQualityOverrideBottomStyle;

        /// <summary>
        /// Holds the surface quality style definition refered by the top arrow
        /// </summary>
        private SurfaceQualityStyle surfaceQualityOverrideTopStyle;

        /// <summary>
        /// The surface quality override top style name
        /// </summary>
        private string surfaceQualityOverrideTopStyleName;

        /// <summary>
        /// The surface quality override bottom style name
        /// </summary>
        private string surfaceQualityOverrideBottomStyleName;

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        private Sip() : this(Handle.NullHandle)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        /// <param name="handle">
        /// The handle.
        /// </param>
        protected Sip(Handle handle) : base(handle)
        {
            // Starts the style name as empty rather than null, so Style returns a string before
            // any style is loaded.
            styleName = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class.
        /// </summary>
        /// <param name="sipMap">The sip map.</param>
        /// <param name="parentProject">The parent project.</param>
        public Sip(HsbMap sipMap, Project parentProject) : base(sipMap, parentProject)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        /// <param name="handle">
        ///  handle
        /// </param>
        /// <param name="origin">
        /// origin
        /// </param>
        /// <param name="vecX">
        /// vecX
        /// </param>
        /// <param name="vecY">
        /// vecY
        /// </param>
        /// <param name="vecZ">
        /// vecZ
        /// </param>
        /// <param name="length">
        /// length
        /// </param>
        /// <param name="width">
        /// width
        /// </param>
        /// <param name="height">
        /// height
        /// </param>
        /// <param name="xFlag">
        /// xFlag
        /// </param>
        /// <param name="yFlag">
        /// yFlag
        /// </param>
        /// <param name="zFlag">
        /// zFlag
        /// </param>
        /// <param name="body">
        /// The body
        /// </param>
        public Sip(
            Handle handle,
            Point3d origin,
            Vector3d vecX,
            Vector3d vecY,
            Vector3d vecZ,
            double length,
            double width,
            double height,
            double xFlag,
            double yFlag,
            double zFlag,
            SimpleBody body)
            : this(handle)
        {
            this.Initialise(origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag);
            // A null body leaves the body the base class set up during initialisation.
            if (body == null)
            {
                return;
            }
            this.RealBody = body;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        /// <param name="origin">
        /// origin
        /// </param>
        /// <param name="vecX">
        /// vecX
        /// </param>
        /// <param name="vecY">
        /// vecY
        /// </param>
        /// <param name="vecZ">
        /// vecZ
        /// </param>
        /// <param name="length">
        /// length
        /// </param>
        /// <param name="width">
        /// width
        /// </param>
        /// <param name="height">
        /// height
        /// </param>
        /// <param name="xFlag">
        /// xFlag
        /// </param>
        /// <param name="yFlag">
        /// yFlag
        /// </param>
        /// <param name="zFlag">
        /// zFlag
        /// </param>
        /// <param name="body">
        /// The body
        /// </param>
        public Sip(
            Point3d origin,
            Vector3d vecX,
            Vector3d vecY,
            Vector3d vecZ,
            double length,
            double width,
            double height,
            double xFlag,
            double yFlag,
            double zFlag,
            SimpleBody body)
            : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag, body)
        {
            this.Initialise(origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag);

            if (body == null)
            {
                return;
            }
            this.RealBody = body;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        /// <param name="handle">
        /// The handle
        /// </param>
        /// <param name="origin">
        /// origin
        /// </param>
        /// <param name="vecX">
        /// vecX
        /// </param>
        /// <param name="vecY">
        /// vecY
        /// </param>
        /// <param name="vecZ">
        /// vecZ
        /// </param>
        /// <param name="length">
        /// length
        /// </param>
        /// <param name="width">
        /// width
        /// </param>
        /// <param name="height">
        /// height
        /// </param>
        /// <param name="xFlag">
        /// xFlag
        /// </param>
        /// <param name="yFlag">
        /// yFlag
        /// </param>
        /// <param name="zFlag">
        /// zFlag
        /// </param>
        private Sip(
            Handle handle,
            Point3d origin,
            Vector3d vecX,
            Vector3d vecY,
            Vector3d vecZ,
            double length,
            double width,
            double height,
            double xFlag,
            double yFlag,
            double zFlag)
            : this(handle)
        {
            this.Initialise(origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip" /> class
        /// </summary>
        /// <param name="origin">
        /// origin
        /// </param>
        /// <param name="vecX">
        /// vecX
        /// </param>
        /// <param name="vecY">
        /// vecY
        /// </param>
        /// <param name="vecZ">
        /// vecZ
        /// </param>
        /// <param name="length">
        /// length
        /// </param>
        /// <param name="width">
        /// width
        /// </param>
        /// <param name="height">
        /// height
        /// </param>
        /// <param name="xFlag">
        /// xFlag
        /// </param>
        /// <param name="yFlag">
        /// yFlag
        /// </param>
        /// <param name="zFlag">
        /// zFlag
        /// </param>
        public Sip(
            Point3d origin,
            Vector3d vecX,
            Vector3d vecY,
            Vector3d vecZ,
            double length,
            double width,
            double height,
            double xFlag,
            double yFlag,
            double zFlag)
            : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height, xFlag, yFlag, zFlag)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip"/> class.
        /// </summary>
        /// <param name="origin">The origin.</param>
        /// <param name="vecX">The vec X.</param>
        /// <param name="vecY">The vec Y.</param>
        /// <param name="vecZ">The vec Z.</param>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        public Sip(Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
            : this(Handle.NullHandle, origin, vecX, vecY, vecZ, length, width, height)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Sip"/> class.
        /// </summary>
        /// <param name="handle">The handle.</param>
        /// <param name="origin">The origin.</param>
        /// <param name="vecX">The vec X.</param>
        /// <param name="vecY">The vec Y.</param>
        /// <param name="vecZ">The vec Z.</param>
        /// <param name="length">The length.</param>
        /// <param name="width">The width.</param>
        /// <param name="height">The height.</param>
        internal Sip(Handle handle, Point3d origin, Vector3d vecX, Vector3d vecY, Vector3d vecZ, double length, double width, double height)
            : this(handle, origin, vecX, vecY, vecZ, length, width, height, 0, 0, 0)
        {
        }

        /// <summary>
        /// Build SIP from map
        /// </summary>
        /// <param name="map">The map.</param>
        protected override void FromMap(HsbMap map)
        {
            // base beam attributes
            base.FromMap(map.GetMap("GenBeam"));

            // The base class reads only the "GenBeam" submap. All SIP-specific keys are read from
            // the outer map, matching the layout ToMap writes.
            LoadSipFromMap(map, this, ParentProject);
        }

        /// <summary>
        /// Loads the sip from map.
        /// </summary>
        /// <param name="sipMap">The sip map.</param>
        /// <param name="sip">The sip.</param>
        /// <param name="parentProject">The parent project.</param>
        private static void LoadSipFromMap(HsbMap sipMap, Sip sip, Project parentProject)
        {
            // fromMap
            sip.WoodGrainDirection = sipMap.GetVector3d("WoodGrainDirection");
            sip.NominalLength = sipMap.GetDouble("LengthNormed");
            sip.NominalWidth = sipMap.GetDouble("WidthNormed");
            sip.OpeningCount = sipMap.Get("OpeningCount", 0);
            sip.styleName = sipMap.Get("Style", string.Empty);
            // Slope is stored in the map's angle unit and converted to the project's unit. For
            // example, 90 stored in degrees becomes about 1.5708 when the project uses radians.
            sip.Slope = UnitSystem.ConvertAngleUnit(sipMap.UnitSystem.AngleUnit, parentProject.UnitSystem.AngleUnit, sipMap.GetDouble("Slope"));

            // fromMap StyleData
            var styleData = sipMap.GetMap("StyleData");
            sip.FoamIndex = styleData.Get("Foam_Index", 0);
            // Components are cleared first so that loading into an existing Sip replaces them
            // instead of appending duplicates.
            sip.Components.Clear();
            var componentMaps = styleData.GetEntries<HsbMap>("Component");
            foreach (var componentMap in componentMaps)
            {
                SipComponent component = new SipComponent();
                component.Name = componentMap.GetString("Name");
                component.Material = componentMap.GetString("Material");
                component.Thickness = componentMap.GetDouble("Thickness");
                component.Area = componentMap.GetDouble("NetArea");
                component.Volume = componentMap.GetDouble("Volume");
                component.Length = componentMap.GetDouble("Length");
                component.Width = componentMap.GetDouble("Width");
                component.RealBody = componentMap.GetBody("realBody");
                sip.Components.Add(component);
            }

            // An outline whose key is missing keeps its current value, which is an empty PLine on
            // a fresh instance.
            if (sipMap.ContainsKey("plEnvelope"))
            {
                sip.envelope = sipMap.GetPLine("plEnvelope");
            }
            if (sipMap.ContainsKey("plEnvelopeCnc"))
            {
                sip.envelopeCnc = sipMap.GetPLine("plEnvelopeCnc");
            }
            if (sipMap.ContainsKey("plShadow"))
            {
                sip.shadow = sipMap.GetPLine("plShadow");
            }
            if (sipMap.ContainsKey("plShadowCnc"))
            {
                sip.shadowCnc = sipMap.GetPLine("plShadowCnc");
            }

            // Openings are cleared even when "plOpening[]" is absent, so a missing key means no
            // openings.
            sip.openings.Clear();
            if (sipMap.ContainsKey("plOpening[]"))
            {
                var openingPlineMap = sipMap.GetMap("plOpening[]");
                for (int i = 0; i < openingPlineMap.Count; i++)
                {
                    PLine tool = openingPlineMap.GetPLine(i);
                    sip.openings.Add(tool);
                }
            }

            // Shadow openings follow the same rule. ToMap omits this key when the list is empty.
            sip.shadowOpenings.Clear();
            if (sipMap.ContainsKey("plOpeningShadow[]"))
            {
                var openingPlineMap = sipMap.GetMap("plOpeningShadow[]");
                for (int i = 0; i < openingPlineMap.Count; i++)
                {
                    PLine tool = openingPlineMap.GetPLine(i);
                    sip.shadowOpenings.Add(tool);
                }
            }

            sip.SipEdges.LoadFromMap(sipMap);

            // StyleRef
            if (sipMap.ContainsKey("StyleRef"))
            {
                // The stored handle is resolved in the parent project and matched against its
                // SipStyle collection. No match leaves the style null.
                var styleRef = parentProject.GetHandle(sipMap.GetHandle("StyleRef"));
                sip.sipStyle = parentProject.GetCollection<SipStyle>().FirstOrDefault(s => s.Handle == styleRef);
                // A stored style name wins. The definition's name is used only when the map gave
                // no name and a definition was found.
                if (string.IsNullOrEmpty(sip.styleName) && sip.StyleDefinition != null)
                {
                    sip.styleName = sip.StyleDefinition.Name;
                }
            }

            // SurfaceQualityStyle links
            if (sipMap.ContainsKey("SurfaceQualityOverrideBottomRef") || sipMap.ContainsKey("SurfaceQualityOverrideTopRef"))
            {
                // Override references are handle strings. An empty or missing one leaves that
                // side's override unchanged.
                var surfaceQualityStyles = parentProject.GetCollection<SurfaceQualityStyle>();
                var bottomOverrideStyleRef = sipMap.Get("SurfaceQualityOverrideBottomRef", string.Empty);
                var topOverrideStyleRef = sipMap.Get("SurfaceQualityOverrideTopRef", string.Empty);
                if (!string.IsNullOrEmpty(bottomOverrideStyleRef))
                {
                    // A reference with no matching style in the project sets the override to null.
                    sip.surfaceQualityOverrideBottomStyle = surfaceQualityStyles.FirstOrDefault(s => s.Handle == parentProject.GetHandle(bottomOverrideStyleRef));
                }

                if (!string.IsNullOrEmpty(topOverrideStyleRef))
                {
                    sip.surfaceQualityOverrideTopStyle = surfaceQualityStyles.FirstOrDefault(s => s.Handle == parentProject.GetHandle(topOverrideStyleRef));
                }
            }
        }

        #region Public

        /// <summary>
        /// Gets or sets the definition of the style.
        /// </summary>
        /// <value>The style definition.</value>
        public SurfaceQualityStyle SurfaceQualityOverrideBottomStyleDefinition
        {
            // Setting the definition also sets the name to match, or clears it for null, and then
            // resolves the style against this project.
            get
            {
                return this.surfaceQualityOverrideBottomStyle;
            }

            set
            {
                this.surfaceQualityOverrideBottomStyle = value;
                if (value != null)
                {
                    this.surfaceQualityOverrideBottomStyleName = value.Name;
                }
                else
                {
                    this.surfaceQualityOverrideBottomStyleName = null;
                }
                this.ResolveOverwrites();
            }
        }

        /// <summary>
        /// Gets or sets the definition of the style.
        /// </summary>
        /// <value>The style definition.</value>
        public SurfaceQualityStyle SurfaceQualityOverrideTopStyleDefinition
        {
            get
            {
                return this.surfaceQualityOverrideTopStyle;
            }

            set
            {
                this.surfaceQualityOverrideTopStyle = value;
                if (value != null)
                {
                    this.surfaceQualityOverrideTopStyleName = value.Name;
                }
                else
                {
                    this.surfaceQualityOverrideTopStyleName = null;
                }
                this.ResolveOverwrites();
            }
        }

        /// <summary>
        /// Gets or sets the name of the surface quality override top style.
        /// </summary>
        /// <value>The name of the surface quality override top style.</value>
        public string SurfaceQualityOverrideTopStyleName
        {
            get
            {
                return this.surfaceQualityOverrideTopStyleName;
            }

            // The name is kept even if no style in the project has it. In that case the definition
            // is cleared and ToMap writes the name instead of a reference.
            set
            {
                this.surfaceQualityOverrideTopStyleName = value;
                var style = this.GetSurfaceQualityStyleFromName(value);
                if (style != null)
                {
                    this.surfaceQualityOverrideTopStyle = style;
                    return;
                }

                this.surfaceQualityOverrideTopStyle = null;
            }
        }

        /// <summary>
        /// Gets the surface quality top.
        /// Holds the value for the surface quality at the top area.
        /// </summary>
        /// <value>The surface quality top.</value>
        public int SurfaceQualityTop
        {
            get
            {
                // Effective top quality is the override first, then the SIP style's top style, and
                // 0 when neither exists.
                var topStyle = this.SurfaceQualityTopStyleDefinition;
                if (topStyle == null)
                {
                    return 0;
                }

                return topStyle.Quality;
            }
        }

        /// <summary>
        /// Gets the surface quality top style definition.
        /// </summary>
        /// <value>The surface quality top style definition.</value>
        public SurfaceQualityStyle SurfaceQualityTopStyleDefinition
        {
            get
            {
                // The override always takes precedence over the style. A null SIP style with no
                // override gives null.
                var overridenTopStyle = this.SurfaceQualityOverrideTopStyleDefinition;
                if (overridenTopStyle != null)
                {
                    return overridenTopStyle;
                }

                return this.sipStyle?.SurfaceQualityTopStyle;
            }
        }

        /// <summary>
        /// Gets the surface quality bottom.
        /// Holds the value for the surface quality at the bottom area.
        /// </summary>
        /// <value>The surface quality bottom.</value>
        public int SurfaceQualityBottom
        {
            get
            {
                // Same fallback as the top side: override first, then the SIP style, then 0.
                var bottomStyle = this.SurfaceQualityBottomStyleDefinition;
                if (bottomStyle == null)
                {
                    return 0;
                }

                return bottomStyle.Quality;
            }
        }

        /// <summary>
        /// Gets the surface quality bottom style definition.
        /// </summary>
        /// <value>The surface quality bottom style definition.</value>
        public SurfaceQualityStyle SurfaceQualityBottomStyleDefinition
        {
            get
            {
                var overridenBottomStyle = this.SurfaceQualityOverrideBottomStyleDefinition;
                if (overridenBottomStyle != null)
                {
                    return overridenBottomStyle;
                }

                return this.sipStyle?.SurfaceQualityBottomStyle;
            }
        }

        /// <summary>
        /// Gets or sets the name of the surface quality override bottom style.
        /// </summary>
        /// <value>The name of the surface quality override bottom style.</value>
        public string SurfaceQualityOverrideBottomStyleName
        {
            get
            {
                return this.surfaceQualityOverrideBottomStyleName;
            }

            set
            {
                // Same rules as the top name setter. Whitespace or unknown names leave the
                // definition null.
                this.surfaceQualityOverrideBottomStyleName = value;
                var style = this.GetSurfaceQualityStyleFromName(value);
                if (style != null)
                {
                    this.surfaceQualityOverrideBottomStyle = style;
                    return;
                }

                this.surfaceQualityOverrideBottomStyle = null;
            }
        }

        /// <summary>
        /// Slope of wallshadow
        /// </summary>
        /// <value>The slope.</value>
        public double Slope
        {
            get;
            set;
        }

        /// <summary>
        /// The desired wood grain direction in app coord sys
        /// </summary>
        /// <value>The wood grain direction.</value>
        public Vector3d WoodGrainDirection
        {
            get;
            set;
        }

        /// <summary>
        /// Shows the nominal width.
        /// </summary>
        /// <value>The nominal width.</value>
        [UnitType(UnitType.Length)]
        public double NominalWidth
        {
            get; set;
        }

        /// <summary>
        /// Shows the length nominal
        /// </summary>
        /// <value>The nominal length.</value>
        [UnitType(UnitType.Length)]
        public double NominalLength
        {
            get; set;
        }


        /// <summary>
        /// Gets or sets the envelope.
        /// </summary>
        /// <value>The envelope.</value>
        public PLine Envelope
        {
            get
            {
                return this.envelope;
            }

            set
            {
                this.envelope = value;
            }
        }

        /// <summary>
        /// Gets or sets the envelope CNC.
        /// </summary>
        /// <value>The envelope CNC.</value>
        public PLine EnvelopeCnc
        {
            get
            {
                return this.envelopeCnc;
            }

            set
            {
                this.envelopeCnc = value;
            }
        }

        /// <summary>
        /// Gets or sets the shadow.
        /// </summary>
        /// <value>The shadow.</value>
        public PLine Shadow
        {
            get
            {
                return this.shadow;
            }

            set
            {
                this.shadow = value;
            }
        }

        /// <summary>
        /// Gets or sets the shadow CNC.
        /// </summary>
        /// <value>The shadow CNC.</value>
        public PLine ShadowCnc
        {
            get
            {
                return this.shadowCnc;
            }

            set
            {
                this.shadowCnc = value;
            }
        }

        /// <summary>
        /// Gets or sets the openings.
        /// </summary>
        /// <value>The openings.</value>
        public PLineCollection Openings
        {
            get
            {
                return this.openings;
            }

            set
            {
                this.openings = value;
            }
        }

        /// <summary>
        /// Gets or sets the shadow openings.
        /// </summary>
        /// <value>The shadow openings.</value>
        public PLineCollection ShadowOpenings
        {
            get
            {
                return this.shadowOpenings;
            }

            set
            {
                this.shadowOpenings = value;
            }
        }

        /// <summary>
        /// Gets the components of sip
        /// </summary>
        /// <value>The components.</value>
        public SipComponentCollection Components
        {
            get
            {
                if (this.components == null)
                {
                    this.components = new SipComponentCollection(this);
                }
                return this.components;
            }
        }

        /// <summary>
        /// Gets or sets the sip edges.
        /// </summary>
        /// <value>The sip edges.</value>
        public SipEdgeCollection SipEdges
        {
            get
            {
                if (this.sipEdges == null)
                {
                    this.sipEdges = new SipEdgeCollection();
                }
                return this.sipEdges;
            }

            set
            {
                this.sipEdges = value;
            }
        }


        /// <summary>
        /// Gets the count of openings.
        /// </summary>
        /// <value>The count of openings.</value>
        public int OpeningCount
        {
            get; private set;
        }

        /// <summary>
        /// Gets or sets the index of foam.
        /// </summary>
        /// <value>The index of foam.</value>
        internal int FoamIndex
        {
            get; set;
        }



        /// <summary>
        /// Gets or sets the style.
        /// </summary>
        /// <value>The style.</value>
        public string Style
        {
            get
            {
                return this.styleName;
            }
            set
            {
                // An unchanged value raises no PropertyChanged event.
                if (this.styleName == value)
                {
                    return;
                }
                this.styleName = value;
                this.OnPropertyChanged("Style");
            }
        }

        /// <summary>
        /// The style
        /// </summary>
        private string styleName;

        /// <summary>
        /// Gets or sets the definition of the style.
        /// </summary>
        /// <value>The style definition.</value>
        public SipStyle StyleDefinition
        {
            get
            {
                return this.sipStyle;
            }
            set
            {
                this.sipStyle = value;
                // Resolution needs a real parent project. A Sip that is not yet in one resolves
                // later in OnObjectAddedToProject.
                if (value != null && this.ParentProject != Project.NullProject)
                {
                    this.ResolveStyle();
                }
            }
        }

        #endregion

        /// <summary>
        /// Called when the entity is added to its project.
        /// </summary>
        protected override void OnObjectAddedToProject()
        {
            // The style is resolved before the overrides. Both are done here because styles
            // assigned before the Sip joined a project may belong to another project.
            this.ResolveStyle();
            this.ResolveOverwrites();
        }

        private void ResolveOverwrites()
        {
            // An override owned by another project is replaced by this project's counterpart, so
            // stored references point into this project.
            if (this.surfaceQualityOverrideTopStyle != null && this.surfaceQualityOverrideTopStyle.ParentProject != this.ParentProject)
            {
                var resolvedTopStyle = this.ResolveDictionaryObject(this.surfaceQualityOverrideTopStyle);
                this.surfaceQualityOverrideTopStyle = resolvedTopStyle;
            }

            if (this.surfaceQualityOverrideBottomStyle != null && this.surfaceQualityOverrideBottomStyle.ParentProject != this.ParentProject)
            {
                var resolvedBottomStyle = this.ResolveDictionaryObject(this.surfaceQualityOverrideBottomStyle);
                this.surfaceQualityOverrideBottomStyle = resolvedBottomStyle;
            }
        }

        /// <summary>
        /// Methode GetSurfaceQualityStyleFromName
        /// </summary>
        /// <param name="styleName">
        /// styleName
        /// </param>
        /// <returns>
        /// Result SurfaceQualityStyle
        /// </returns>
        private SurfaceQualityStyle GetSurfaceQualityStyleFromName(string styleName)
        {
            // Null, empty or whitespace names never match a style and give null.
            if (string.IsNullOrWhiteSpace(styleName))
            {
                return null;
            }

            return this.ParentProject.GetCollection<SurfaceQualityStyle>().FirstOrDefault(x => x.Name == styleName);
        }

        /// <summary>
        /// Resolves the style.
        /// </summary>
        private void ResolveStyle()
        {
            if (this.sipStyle == null)
            {
                return;
            }

            // The style is resolved first so that its surface quality styles are checked on the
            // project-owned instance.
            if (this.sipStyle.ParentProject != this.ParentProject)
            {
                var resolvedStyle = this.ResolveDictionaryObject(this.sipStyle);
                this.sipStyle = resolvedStyle;
            }

            // Surface styles from another project are swapped on the resolved SIP style itself,
            // which affects every Sip using it.
            if (this.sipStyle.SurfaceQualityTopStyle != null && this.sipStyle.SurfaceQualityTopStyle.ParentProject != this.ParentProject)
            {
                var resolvedTopStyle = this.ResolveDictionaryObject(this.sipStyle.SurfaceQualityTopStyle);
                this.sipStyle.SurfaceQualityTopStyle = resolvedTopStyle;
            }

            if (this.sipStyle.SurfaceQualityBottomStyle != null && this.sipStyle.SurfaceQualityBottomStyle.ParentProject != this.ParentProject)
            {
                var resolvedBottomStyle = this.ResolveDictionaryObject(this.sipStyle.SurfaceQualityBottomStyle);
                this.sipStyle.SurfaceQualityBottomStyle = resolvedBottomStyle;
            }
        }

        /// <summary>
        /// Returns content as map.
        /// </summary>
        /// <returns>HsbMap with content.</returns>
        public override HsbMap ToMap()
        {
            HsbMap map = new HsbMap(MapType.Object)
            {
                UnitSystem = this.UnitSystem
            };

            map.Add("MAV", 1);

            // base beam map
            map.Add(base.ToMap());

            // SIP Specifics
            map.Add("WidthNormed", this.NominalWidth, UnitType.Length);
            // Lengths are written with a metric unit type so the map's unit system can convert
            // them when read.
            map.Add("LengthNormed", this.NominalLength, UnitType.Length);
            map.Add("Slope", Slope, UnitType.Angle);
            map.Add("WoodGrainDirection", this.WoodGrainDirection);

            // OpeningCount is written as stored, independent of how many opening outlines exist.
            map.Add("OpeningCount", this.OpeningCount);

            // Style Related Data
            map.Add("Style", styleName);
            // The style name is always written. The handle reference is added only when a
            // definition is linked.
            if (this.sipStyle != null)
            {
                map.Add("StyleRef", this.sipStyle.Handle.HandlePath);
            }

            // A linked override is written as a handle reference. Only a name with no matching
            // style is written by name.
            if (this.surfaceQualityOverrideTopStyle != null)
            {
                map.Add("SurfaceQualityOverrideTopRef", this.surfaceQualityOverrideTopStyle.Handle.HandlePath);
            }
            else if (!string.IsNullOrWhiteSpace(this.SurfaceQualityOverrideTopStyleName))
            {
                // wenn wir auf ein nicht im Projekt existendes Style verlinken
                map.Add("SurfaceQualityOverrideTopStyleName", this.SurfaceQualityOverrideTopStyleName);
            }

            if (this.surfaceQualityOverrideBottomStyle != null)
            {
                map.Add("SurfaceQualityOverrideBottomRef", this.surfaceQualityOverrideBottomStyle.Handle.HandlePath);
            }
            else if (!string.IsNullOrWhiteSpace(this.SurfaceQualityOverrideBottomStyleName))
            {
                // wenn wir auf ein nicht im Projekt existendes Style verlinken
                map.Add("SurfaceQualityOverrideBottomStyleName", this.SurfaceQualityOverrideBottomStyleName);
            }

            // The style data map carries the unit system so component dimensions convert
            // consistently with the SIP map.
            HsbMap styleData = new HsbMap("StyleData");
            styleData.Add("Foam_Index", FoamIndex);
            styleData.UnitSystem = this.UnitSystem;
            foreach (var item in Components)
            {
                HsbMap sipComponentMap = new HsbMap("Component")
                {
                    UnitSystem = this.UnitSystem
                };
                sipComponentMap.Add("Name", item.Name);
                sipComponentMap.Add("Material", item.Material);
                sipComponentMap.Add("Thickness", item.Thickness, UnitType.Length);
                sipComponentMap.Add("NetArea", item.Area, UnitType.Area);
                sipComponentMap.Add("Volume", item.Volume, UnitType.Volume);
                sipComponentMap.Add("Length", item.Length, UnitType.Length);
                sipComponentMap.Add("Width", item.Width, UnitType.Length);
                if (item.RealBody != null)
                {
                    sipComponentMap.AddBody("RealBody", item.RealBody);
                }
                styleData.Add(sipComponentMap);
            }
            map.Add(styleData);

            // SIP Plines and SipEdges
            map.SetAddPLine("plEnvelope", this.envelope?.Clone() as PLine);
            // Outlines are written as clones, so later changes to this Sip do not alter the map.
            map.SetAddPLine("plEnvelopeCnc", this.envelopeCnc?.Clone() as PLine);
            map.SetAddPLine("plShadow", this.shadow?.Clone() as PLine);
            map.SetAddPLine("plShadowCnc", this.shadowCnc?.Clone() as PLine);

            // The opening list is always written, even when empty. The shadow list below is
            // omitted when empty, and the loader treats a missing key as no entries.
            HsbMap openingPlineMap = new HsbMap(MapType.Object)
            {
                UnitSystem = this.UnitSystem
            };
            for (int i = 0; i < openings.Count; i++)
            {
                // Each opening is added under the repeated key "plOpening". A null entry is added
                // as null.
                openingPlineMap.Add("plOpening", openings[i]?.Clone() as PLine);
            }

            map.Add("plOpening[]", openingPlineMap);

            if (shadowOpenings.Count > 0)
            {
                HsbMap shadowOpeningPlineMap = new HsbMap(MapType.Object)
                {
                    UnitSystem = this.UnitSystem
                };
                for (int i = 0; i < shadowOpenings.Count; i++)
                {
                    shadowOpeningPlineMap.Add("plOpeningShadow", shadowOpenings[i]?.Clone() as PLine);
                }

                map.Add("plOpeningShadow[]", shadowOpeningPlineMap);
            }

            // SIP Edges
            HsbMap sipEdgesMap = this.SipEdges.SaveToMap();
            // Edges inherit the SIP unit system so their geometry converts like the rest of the
            // map.
            sipEdgesMap.UnitSystem = this.UnitSystem;
            map.Add(sipEdgesMap);


            // The key is set last and names the map for the reader.
            map.Key = "SIP";
            return map;
        }

        /// <summary>
        /// Transforms the Sip. Including Real Body
        /// </summary>
        /// <param name="coordSys">
        /// coordSys
        /// </param>
        public override void TransformBy(CoordSys coordSys)
        {
            // Base geometry and body are moved first. Then every outline, opening, shadow opening,
            // edge and component is moved, so all stay aligned with the body.
            base.TransformBy(coordSys);
            this.envelope.TransformBy(coordSys);
            this.envelopeCnc.TransformBy(coordSys);
            this.shadow.TransformBy(coordSys);
            this.shadowCnc.TransformBy(coordSys);
            for (int i = 0; i < this.openings.Count; i++)
            {
                this.openings[i].TransformBy(coordSys);
            }
            for (int i = 0; i < this.shadowOpenings.Count; i++)
            {
                this.shadowOpenings[i].TransformBy(coordSys);
            }

            // Edges and components are moved through their ITransformable implementation.
            foreach (SipEdge sipEdge in this.SipEdges)
            {
                ((ITransformable)sipEdge).TransformBy(coordSys);
            }

            foreach (SipComponent item in Components)
            {
                ((ITransformable)item).TransformBy(coordSys);
            }
        }

        /// <summary>
        /// Transforms the Sip. Including Real Body
        /// </summary>
        /// <param name="vector">
        /// vector
        /// </param>
        public override void TransformBy(Vector3d vector)
        {
            // The vector overload moves the same set of parts in the same order as the
            // coordinate-system overload.
            base.TransformBy(vector);
            this.envelope.TransformBy(vector);
            this.envelopeCnc.TransformBy(vector);
            this.shadow.TransformBy(vector);
            this.shadowCnc.TransformBy(vector);
            for (int i = 0; i < this.openings.Count; i++)
            {
                this.openings[i].TransformBy(vector);
            }
            for (int i = 0; i < this.shadowOpenings.Count; i++)
            {
                this.shadowOpenings[i].TransformBy(vector);
            }

            foreach (SipEdge sipEdge in this.SipEdges)
            {
                ((ITransformable)sipEdge).TransformBy(vector);
            }

            foreach (var item in Components)
            {
                ((ITransformable)item).TransformBy(vector);
            }
        }

        /// <summary>
        /// Clone element without child
        /// </summary>
        /// <returns>instance with new handle</returns>
        public override object Clone()
        {
            // The parameterless constructor gives the clone a null handle and an empty style name
            // before the values below are copied.
            var result = new Sip();

            result.Slope = Slope;
            result.WoodGrainDirection = WoodGrainDirection;
            result.NominalWidth = NominalWidth;
            result.NominalLength = NominalLength;
            result.FoamIndex = this.FoamIndex;
            result.styleName = this.styleName;
            result.OpeningCount = this.OpeningCount;
            // Components, outlines, openings, shadow openings and edges are cloned one by one, so
            // the clone holds its own instances.
            foreach (var component in this.Components)
            {
                result.Components.Add(component.Clone() as SipComponent);
            }
            result.Envelope = Envelope?.Clone() as PLine;
            result.EnvelopeCnc = EnvelopeCnc?.Clone() as PLine;
            result.Shadow = Shadow?.Clone() as PLine;
            result.ShadowCnc = ShadowCnc?.Clone() as PLine;
            foreach (var opening in Openings)
            {
                result.Openings.Add(opening.Clone() as PLine);
            }
            foreach (var opening in this.ShadowOpenings)
            {
                result.ShadowOpenings.Add(opening.Clone() as PLine);
            }
            foreach (SipEdge sipEdge in this.SipEdges)
            {
                result.SipEdges.Add(sipEdge.Clone() as SipEdge);
            }

            // The style and override definitions and the override names are assigned directly,
            // without going through the property setters, so no resolution is done here.
            result.sipStyle = this.sipStyle;
            result.surfaceQualityOverrideTopStyle = this.surfaceQualityOverrideTopStyle;
            result.surfaceQualityOverrideBottomStyle = this.surfaceQualityOverrideBottomStyle;
            result.surfaceQualityOverrideTopStyleName = this.surfaceQualityOverrideTopStyleName;
            result.surfaceQualityOverrideBottomStyleName = this.surfaceQualityOverrideBottomStyleName;
            // Shared base members are copied last, after the SIP-specific state has been set.
            CopyMembersTo(result);

            return result;
        }
    }
}
