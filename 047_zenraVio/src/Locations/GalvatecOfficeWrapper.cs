/*
 * Pairs an office object with a selection flag inherited from Selector. Static helpers build,
 * copy, filter and serialize collections of these wrappers. GetGalvatecOfficeWrappers makes one
 * wrapper per office from GalvatecOffice.OfficesAsDic, keyed by officeId, all sharing one selected
 * state. CloneGalvatecOfficeWrappers copies such a dictionary. The list helpers filter by
 * SelectionOption and return either office objects sorted by name or office ids, which can also be
 * joined with commas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using zenraVio.Selection;

namespace zenraVio.Locations
{
    /// <summary>
    /// GalvatecOffice selectable wrapper
    /// </summary>
    public class GalvatecOfficeWrapper: Selector
    {
        #region Attributes

        /// <summary>
        /// GalvatecOffice associated by this wrapper
        /// </summary>
        private GalvatecOffice m_GalvatecOffice = null;

        #endregion Attributes

        #region Properties

        /// <summary>
        /// Get or set GalvatecOffice associated by this wrapper
        /// </summary>
        public GalvatecOffice OfficeAssociated
        {
            get { return m_GalvatecOffice; }
            set { m_GalvatecOffice = value; }
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public GalvatecOfficeWrapper()
        { }

        /// <summary>
        /// ExtendedConstructor
        /// </summary>
        /// <param name="office">Office that this wrapper will have</param>
        /// <param name="bIsSelected">Selection value that wrapper will have</param>
        public GalvatecOfficeWrapper(GalvatecOffice office, bool bIsSelected) 
            : base(bIsSelected)
        {
            // The office may be null. The static helpers skip wrappers whose office is null before
            // reading its id.
            m_GalvatecOffice = office;
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Creates a copy of this office wrapper
        /// </summary>
        /// <returns>Office wrapper copy</returns>
        public GalvatecOfficeWrapper Clone()
        {
            // The copy keeps the current IsSelected value and calls the office's own Clone, so it
            // needs a non-null office.
            return new GalvatecOfficeWrapper(m_GalvatecOffice.Clone(), this.IsSelected);
        }

        /// <summary>
        /// Creates a dictionary which has as key GalvatecOffice id from GalvatecOffice manager
        /// and as value its GalvatecOfficeWrapper
        /// </summary>
        /// <param name="bSelectAll">Select all wrappers</param>
        /// <returns>Galvatec offices ids with its GalvatecOfficeWrapper</returns>
        public static Dictionary<int, GalvatecOfficeWrapper> GetGalvatecOfficeWrappers
            (bool bSelectAll)
        {
            // Each call returns a new dictionary. The wrappers in it hold the same office objects
            // found in OfficesAsDic, not copies of them.
            Dictionary<int, GalvatecOfficeWrapper> 
                dicGalvatecOfficeWrappersByGalvatecOfficeId =
                new Dictionary<int, GalvatecOfficeWrapper>();

            // A null or empty office dictionary yields an empty result rather than null.
            Dictionary<int, GalvatecOffice> dicGalvatecOffices = GalvatecOffice.OfficesAsDic;

            if (dicGalvatecOffices == null)
            {
                return dicGalvatecOfficeWrappersByGalvatecOfficeId;
            }

            if (dicGalvatecOffices.Count == 0)
            {
                return dicGalvatecOfficeWrappersByGalvatecOfficeId;
            }

            foreach (var config in dicGalvatecOffices)
            {
                GalvatecOffice galvatecOffice = config.Value;

                if (galvatecOffice != null)
                {
                    GalvatecOfficeWrapper galvatecOfficeWrapper =
                        new GalvatecOfficeWrapper(galvatecOffice, bSelectAll);

                    // The key is the office's own officeId, not the source dictionary key. Add
                    // throws on a repeated id, so two offices sharing an officeId would end the
                    // loop with an exception.
                    dicGalvatecOfficeWrappersByGalvatecOfficeId.Add(
                        galvatecOfficeWrapper.OfficeAssociated.officeId,
                        galvatecOfficeWrapper);
                }
            }

            return dicGalvatecOfficeWrappersByGalvatecOfficeId;
        }

        /// <summary>
        /// Returns the office objects themselves, not copies, filtered by selection. Null wrappers
        /// and wrappers without an office are skipped.
        /// </summary>
        public static List<GalvatecOffice> GetOfficesFromGalvatecOfficeWrappers
            (List<GalvatecOfficeWrapper> lstGalvatecOfficeWrappers,
            SelectionOption selectionOption)
        {
            List<GalvatecOffice> lstSelectedOffices = new List<GalvatecOffice>();

            if (lstGalvatecOfficeWrappers == null)
            {
                return lstSelectedOffices;
            }

            if (lstGalvatecOfficeWrappers.Count == 0)
            {
                return lstSelectedOffices;
            }

            // The selection flag becomes 0 or 1 and is kept if it lies within the lower and upper
            // limits. All allows 0 to 1, Selected allows 1 to 1, and Unselected allows 0 to 0. Any
            // other option leaves both limits at 0, so it behaves like Unselected.
            int iLowerLimit = 0;
            int iUpperLimit = 0;

            if (selectionOption == SelectionOption.All)
            {
                iLowerLimit = 0;
                iUpperLimit = 1;
            }
            else if (selectionOption == SelectionOption.Selected)
            {
                iLowerLimit = 1;
                iUpperLimit = 1;
            }
            else if (selectionOption == SelectionOption.Unselected)
            {
                iLowerLimit = 0;
                iUpperLimit = 0;
            }

            foreach (var officeWrapper in lstGalvatecOfficeWrappers)
            {
                if (officeWrapper != null)
                {
                    if (officeWrapper.OfficeAssociated != null)
                    {
                        // Convert.ToInt16 turns true into 1 and false into 0. For example, a
                        // selected wrapper under Unselected gives 1, which falls outside 0 to 0,
                        // so it is skipped.
                        int iIsSelected = Convert.ToInt16(officeWrapper.IsSelected);

                        if ((iIsSelected >= iLowerLimit) &&
                            (iIsSelected <= iUpperLimit))
                        {
                            lstSelectedOffices.Add(officeWrapper.OfficeAssociated);
                        }
                    }
                }
            }

            // Sorting by officeName drops the input order. OrderBy is stable, so offices with
            // equal names keep their relative order, and duplicate wrappers produce duplicate
            // offices.
            lstSelectedOffices = lstSelectedOffices.OrderBy(
                galvatecOffice => galvatecOffice.officeName).ToList();

            return lstSelectedOffices;
        }

        /// <summary>
        /// Creates a new dictionary which contains deep copies of GalvatecOfficeWrappers
        /// of provided dictionary
        /// </summary>
        /// <param name="dicGalvatecOfficeWrappersToCopy">Wrappers to copy</param>
        /// <returns>Copy of the provided dictionary</returns>
        public static Dictionary<int, GalvatecOfficeWrapper>
            CloneGalvatecOfficeWrappers(
            Dictionary<int, GalvatecOfficeWrapper> dicGalvatecOfficeWrappersToCopy)
        {
            Dictionary<int, GalvatecOfficeWrapper> dicClone =
                new Dictionary<int,GalvatecOfficeWrapper>();

            if (dicGalvatecOfficeWrappersToCopy == null)
            {
                return dicClone;
            }

            if (dicGalvatecOfficeWrappersToCopy.Count == 0)
            {
                return dicClone;
            }

            foreach (var config in dicGalvatecOfficeWrappersToCopy)
            {
                if (config.Value != null)
                {
                    if (config.Value.OfficeAssociated != null)
                    {
                        // The first wrapper for a given officeId wins, and later ones are ignored
                        // rather than throwing. The key again comes from the office, not from the
                        // source key.
                        if (!dicClone.ContainsKey(config.Value.OfficeAssociated.officeId))
                        {
                            // Clone is only reached after the null-office check above, so its call
                            // to the office's Clone has an office to copy.
                            GalvatecOfficeWrapper galvatecOfficeWrapper = config.Value.Clone();
                            dicClone.Add(galvatecOfficeWrapper.OfficeAssociated.officeId,
                                galvatecOfficeWrapper);
                        }
                    }
                }
            }

            return dicClone;
        }

        /// <summary>
        /// Returns the office ids from the selected office wrappers
        /// </summary>
        /// <param name="lstGalvatecOfficeWrappers">Full list of Galvatec office wrappers</param>
        /// <param name="selectionOption">Filter office ids by IsSelected property</param>
        /// <returns>List of selected Galvatec office ids</returns>
        public static List<int> GetGalvatecOfficeIds(List<GalvatecOfficeWrapper> lstGalvatecOfficeWrappers,
            SelectionOption selectionOption = SelectionOption.All)
        {
            List<int> lstSelectedOfficeIds = new List<int>();

            if (lstGalvatecOfficeWrappers == null ||
                lstGalvatecOfficeWrappers.Count == 0)
            {
                return lstSelectedOfficeIds;
            }

            foreach (GalvatecOfficeWrapper galvatecOfficeWrapper in lstGalvatecOfficeWrappers)
            {
                if (galvatecOfficeWrapper != null)
                {
                    if (galvatecOfficeWrapper.OfficeAssociated != null)
                    {
                        // Unlike GetOfficesFromGalvatecOfficeWrappers, an option outside All,
                        // Selected and Unselected lets no office through here. Input order and
                        // duplicate ids are kept.
                        bool bAllowOffice = false;

                        if (selectionOption == SelectionOption.All)
                        {
                            bAllowOffice = true;
                        }
                        else if (
                            (selectionOption == SelectionOption.Selected) &&
                            (galvatecOfficeWrapper.IsSelected)
                            )
                        {
                            bAllowOffice = true;
                        }
                        else if (
                            (selectionOption == SelectionOption.Unselected) &&
                            (!galvatecOfficeWrapper.IsSelected)
                            )
                        {
                            bAllowOffice = true;
                        }

                        if (bAllowOffice)
                        {
                            lstSelectedOfficeIds.Add(galvatecOfficeWrapper.OfficeAssociated.officeId);
                        }
                    }
                }
            }

            return lstSelectedOfficeIds;
        }

        /// <summary>
        /// Returns "" for null or empty input and also when the filter lets no id through.
        /// Otherwise it passes the ids, in input order and including duplicates, to Utilities with
        /// "," as the separator.
        /// </summary>
        public static string GetGalvatecOfficeIdsSeparatedByComma(
            List<GalvatecOfficeWrapper> lstGalvatecOfficeWrappers,
            SelectionOption selectionOption = SelectionOption.All)
        {
            if (lstGalvatecOfficeWrappers == null ||
                lstGalvatecOfficeWrappers.Count == 0)
            {
                return "";
            }

            List<int> lstOfficeIds = GetGalvatecOfficeIds(lstGalvatecOfficeWrappers, selectionOption);

            if (lstOfficeIds == null || lstOfficeIds.Count == 0)
            {
                return "";
            }

            // Only called with a non-empty id list, because the empty case already returned "".
            return Utilities.GetStringTokensSeparatedBySeparatorFromList(
                lstOfficeIds, ",");
        }

        #endregion Public Methods

    }
}
