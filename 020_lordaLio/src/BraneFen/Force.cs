/*
 * Holds one force: its load case, a direction vector, a magnitude and attached engineering data.
 */
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
    public class Force
    {
        #region Properties

        /// <summary>
        /// Used as the key when the force is stored in a ForceCollection.
        /// </summary>
        public LoadCase LoadCase { get; set; }
        public Vector3d Direction {
            get
            {
                return direction;
            }
            set
            {
                direction = value;
            }
        }
        public double Magnitude { get; set; }
        public IEngineeringData EngineeringData { get; set; }
        private Vector3d direction; 

        #endregion Properties
    }
}
