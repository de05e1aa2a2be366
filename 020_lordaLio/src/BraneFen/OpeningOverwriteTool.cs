using lordaLio.Collections;
namespace lordaLio.BraneFen
{
    /// <summary>
    /// Describes all framing tools of an opening in the zone index it was generated.
    /// </summary>
    public class OpeningOverwriteTool : ConstructionTool
	{
		#region Fields
		private Handle openingHandle;
		private Opening opening;
        /// <summary>
        /// Nullable so that a flag missing from the source map stays unset and is not written back
        /// by ToMap.
        /// </summary>
        private bool? interruptBlockingRuns;
        private bool? allowModuleAssignment;
        #endregion

        #region Constructor
        internal OpeningOverwriteTool(HsbMap map, Element element) : base(map, element)
		{			
			this.openingHandle = new Handle(map.GetHandle("Opening"));
			this.ZoneIndex = map.GetInt("ZoneIndex");
			this.All = map.GetBool("All");

            // Each optional flag is read only when its key exists, which keeps it distinct from an
            // explicit false.
            if (map.ContainsKey("AllowModuleAssignmentOfDistributionBeams"))
            {
                this.allowModuleAssignment = map.GetBool("AllowModuleAssignmentOfDistributionBeams");
            }

            if (map.ContainsKey("InterruptBlockingRuns"))
            {
                this.interruptBlockingRuns = map.GetBool("InterruptBlockingRuns");
            }
		}
		#endregion

		#region Properties
		/// <summary>
		/// All items of the zone should be manipulated by this tool.
		/// </summary>
		public bool All { get; private set; }

		/// <summary>
		/// Opening this framing was generated for
		/// </summary>
		public Opening Opening
		{
			get
			{
				// Resolved lazily through the element's owner and cached; it stays null if the
				// handle does not resolve to an Opening, and resolving is tried again on the next
				// read.
				if (opening == null)
					opening = this.Element.Owner.ResolveEntity(openingHandle) as Opening;

                return opening;
			}
		}

		/// <summary>
		/// Zone index within the opening
		/// </summary>
		public int ZoneIndex { get; private set; }

        /// <summary>
        /// Interrupting of blocking runs defined by an instance of this tool.
        /// </summary>
        public bool InterruptBlockingRuns => interruptBlockingRuns ?? true;


        /// <summary>
        /// Allowing of moduel beam assigment for the distribution beams defined by an instance of this tool.
        /// </summary>
        public bool AllowModuleBeamAssignment => allowModuleAssignment ?? true;


        #endregion


        #region Functions
        /// <summary>
        /// Creates the HsbMap reprentation of this instance.
        /// </summary>
        /// <returns></returns>
        public override HsbMap ToMap()
		{
			HsbMap map = base.ToMap().WithKey("OpeningOverwrite");
			map.Add("ZoneIndex", ZoneIndex);
			// When the opening cannot be resolved an empty handle path is written.
			map.Add("Opening", this.Opening == null ? string.Empty : this.Opening.Handle.HandlePath, true);
			map.Add("All", this.All);
            // Only flags that were present on load are written, so a round trip keeps maps without
            // them unchanged.
            if (this.allowModuleAssignment.HasValue)
            {
                map.Add("AllowModuleAssignmentOfDistributionBeams", this.allowModuleAssignment.Value);
            }

            if (this.interruptBlockingRuns.HasValue)
            {
                map.Add("InterruptBlockingRuns", this.interruptBlockingRuns.Value);
            }

            return map;
		}
		#endregion
	}
}
