/*
 * Reads and writes a lam distribution style through HsbMap. Both the public map constructor and
 * FromMap hand the "DictObject" sub-map to the base class and pass the outer map to one shared
 * static loader. That loader fills the lam height, the grading, the LamSet list and the LamLayout
 * list; each layout holds its own SimpleLam list. ToMap writes the same keys back, so a map it
 * produces can be loaded again by the constructor or by FromMap. Clone builds a fresh instance,
 * then relies on CopyMembersTo and an explicit Name copy.
 */
using System.Collections.Generic;
using lordaLio.Collections;


namespace lordaLio.BraneFen
{
    /// <summary>
    /// Represents a complete LamDistributionStyle.
    /// </summary>
    /// <created>17/Jul/2013 16:26:31</created>
    public class LamDistributionStyle : DictionaryObject
    {
        /// <summary>
        /// Gets the sets of a certain type of lams.
        /// </summary>
        public IEnumerable<LamSet> LamSets { get; internal set; }

        /// <summary>
        /// Gets the layouts of a certain type of lams.
        /// </summary>
        public IEnumerable<LamLayout> LamLayouts { get; internal set; }

        /// <summary>
        /// Gets the height of the lam.
        /// </summary>
        [UnitType(UnitType.Length)]
        public double LamHeight { get; internal set; }

        /// <summary>
        /// Gets the grading name in the configuration of CAP for LAM.
        /// </summary>
        public string LamGrading { get; internal set; }

        /// <summary>
        /// Parameterless constructor used by Clone before members are copied in.
        /// </summary>
        internal LamDistributionStyle() : base()
        {
        }

        internal LamDistributionStyle(Handle handle)
            : base(handle)
        {
            // Name is set to an empty string after the base constructor has run, so a style
            // created from a handle starts with an empty name.
            this.Name = string.Empty;
        }

        /// <summary>
        /// styleMap must carry a "DictObject" sub-map for the base part; everything else is read
        /// from styleMap itself by the loader.
        /// </summary>
        public LamDistributionStyle(HsbMap styleMap)
            : base(styleMap.GetMap("DictObject"))
        {
            LoadLamDistributionStyleFromMap(styleMap, this);
        }

        /// <summary>
        /// Static so that both the constructor and FromMap can fill an existing instance. When
        /// "LamSet[]" or "LamLayout[]" is absent, the matching property becomes an empty list
        /// rather than null.
        /// </summary>
        private static void LoadLamDistributionStyleFromMap(HsbMap lamMap, LamDistributionStyle lamDistributionStyle)
        {
            lamDistributionStyle.LamHeight = lamMap.GetDouble("LamHeight");
            lamDistributionStyle.LamGrading = lamMap.GetString("LamGrading");

            var lamSets = new List<LamSet>();
            if (lamMap.ContainsKey("LamSet[]"))
            {
                foreach (HsbMapEntry setEntry in lamMap.GetMap("LamSet[]"))
                {
                    // Every entry of the list map is cast to HsbMap whatever its key, so a non-map
                    // entry throws InvalidCastException.
                    var setMap = (HsbMap)setEntry;
                    // The stored key names differ from the property names, e.g. "MinimumAmount"
                    // fills MinAmount. They must stay in step with the keys written in ToMap.
                    var lamSet = new LamSet
                                       {
                                           Priority = setMap.GetInt("Priority"),
                                           MinAmount = setMap.GetInt("MinimumAmount"),
                                           Fraction = setMap.GetInt("Fraction"),
                                           WoodClass = setMap.GetString("WoodClass")
                                       };
                    lamSets.Add(lamSet);
                }
            }

            lamDistributionStyle.LamSets = lamSets;

            var lamLayouts = new List<LamLayout>();
            if (lamMap.ContainsKey("LamLayout[]"))
            {
                foreach (HsbMapEntry layoutEntry in lamMap.GetMap("LamLayout[]"))
                {
                    var layoutMap = (HsbMap)layoutEntry;
                    var lamLayout = new LamLayout
                                          {
                                              BeamHeight = layoutMap.GetDouble("BeamHeight")
                                          };
                    // Each layout's "SimpleLam[]" is read without a ContainsKey check, unlike the
                    // two top-level lists. ToMap always writes it, even for a layout with no lams.
                    HsbMap simpleLamsMap = layoutMap.GetMap("SimpleLam[]");
                    var simpleLams = new List<SimpleLam>();
                    foreach (HsbMapEntry simpleLamsMapEntry in simpleLamsMap)
                    {
                        var simpleLamsSetMap = (HsbMap)simpleLamsMapEntry;
                        var simpleLam =
                            new SimpleLam
                                  {
                                      Index = simpleLamsSetMap.GetInt("Index"),
                                      WoodClass = simpleLamsSetMap.GetString("WoodClass"),
                                  };

                        simpleLams.Add(simpleLam);
                    }

                    lamLayout.Lams = simpleLams;
                    lamLayouts.Add(lamLayout);
                }
            }

            lamDistributionStyle.LamLayouts = lamLayouts;
        }

        protected override void FromMap(HsbMap map)
        {
            // Same split as the map constructor: the base part comes from "DictObject", and the
            // lam data from the outer map.
            base.FromMap(map.GetMap("DictObject"));
            LoadLamDistributionStyleFromMap(map, this);
        }

        /// <summary>
        /// Converts the object to <see cref="HsbMap"/>.
        /// </summary>
        /// <returns>The <see cref="HsbMap"/> that can be send between .NET and CAD.</returns>
        public override HsbMap ToMap()
        {
            var ret = new HsbMap(MapType.Object).WithKey("LamDistributionStyle");
            // "MAV" is written with value 1 but is not read back by the loader.
            ret.Add("MAV", 1);
            ret.Add("DictObject", base.ToMap());
            ret.Add("LamHeight", this.LamHeight, UnitType.Length);
            ret.Add("LamGrading", this.LamGrading);

            var lamSetsMap = new HsbMap(MapType.List);
            // A null LamSets or LamLayouts is written as an empty list, so both "LamSet[]" and
            // "LamLayout[]" are always present. Reloading such a map gives empty lists.
            foreach (LamSet lamSet in this.LamSets ?? new List<LamSet>())
            {
                var setMap = new HsbMap(MapType.Object);
                setMap.Add("Priority", lamSet.Priority);
                setMap.Add("MinimumAmount", lamSet.MinAmount);
                setMap.Add("Fraction", lamSet.Fraction);
                setMap.Add("WoodClass", lamSet.WoodClass);
                // The entry key "LamSet" is not used when reading; the loader walks all entries of
                // "LamSet[]".
                lamSetsMap.Add("LamSet", setMap);
            }

            ret.Add("LamSet[]", lamSetsMap);

            var lamLayoutsMap = new HsbMap(MapType.List);
            foreach (LamLayout lamLayout in this.LamLayouts ?? new List<LamLayout>())
            {
                var layoutMap = new HsbMap(MapType.Object);
                layoutMap.Add("BeamHeight", lamLayout.BeamHeight, UnitType.Length);
                var simpleLamsMap = new HsbMap(MapType.List);
                // A layout with null Lams still gets an empty "SimpleLam[]" map, which the loader
                // expects to find.
                foreach (SimpleLam simpleLam in lamLayout.Lams ?? new List<SimpleLam>())
                {
                    var simpleLamMap = new HsbMap(MapType.Object);
                    simpleLamMap.Add("Index", simpleLam.Index);
                    simpleLamMap.Add("WoodClass", simpleLam.WoodClass);
                    simpleLamsMap.Add("SimpleLam", simpleLamMap);
                }

                layoutMap.Add("SimpleLam[]", simpleLamsMap);
                lamLayoutsMap.Add("LamLayout", layoutMap);
            }

            ret.Add("LamLayout[]", lamLayoutsMap);
            return ret;
        }

        /// <summary>
        /// Creates a new LamDistributionStyle which is a deep clone of this one.
        /// </summary>
        /// <returns>The newly created LamDistributionStyle.</returns>
        public override object Clone()
        {
            var lamDistributionStyle = new LamDistributionStyle();
            CopyMembersTo(lamDistributionStyle);
            // Name is assigned after CopyMembersTo, so this value is the one the clone keeps.
            lamDistributionStyle.Name = this.Name;
            return lamDistributionStyle;
        }
    }
}
