/*
 * Holds a profile description to generate and an optional base profile, both set only by the
 * constructors and exposed read-only.
 */
namespace zenraVio
{
    public class AcadProfileGenerationInfo
    {
        AcadProfileInfo            m_NewAcadProfileInfo;
        AcadProfileInfo            m_BaseAcadProfileInfo;

        public AcadProfileInfo NewAcadProfileInfo
        {
            get
            {
                return m_NewAcadProfileInfo;
            }
        }


        public AcadProfileInfo BaseAcadProfileInfo
        {
            get
            {
                return m_BaseAcadProfileInfo;
            }
        }


        /// <summary>
        /// Leaves m_BaseAcadProfileInfo null, so readers of BaseAcadProfileInfo must handle null.
        /// </summary>
        public AcadProfileGenerationInfo(AcadProfileInfo newAcadProfileInfo)
        {
            m_NewAcadProfileInfo = newAcadProfileInfo;
        }


        /// <summary>
        /// Chains to the one-argument constructor, so the new profile is assigned in one place.
        /// </summary>
        public AcadProfileGenerationInfo(AcadProfileInfo newAcadProfileInfo,
                                         AcadProfileInfo baseAcadProfileInfo) : this(newAcadProfileInfo)
        {
            m_BaseAcadProfileInfo = baseAcadProfileInfo;
        }
    }
}
