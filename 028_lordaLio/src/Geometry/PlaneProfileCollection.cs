/*
 * Keeps plane profiles as one group: each transform is passed to every profile and changes it in
 * place, and cloning builds new profile objects from the current ones.
 */
namespace lordaLio.Geometry
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
    public class PlaneProfileCollection : System.Collections.ObjectModel.Collection<PlaneProfile>, ITransformable, System.ICloneable
    {
        public PlaneProfileCollection() : base() { }
        public PlaneProfileCollection(System.Collections.Generic.IEnumerable<PlaneProfile> PlaneProfiles) : this()
        {
            foreach (PlaneProfile pp in PlaneProfiles)
            {
                // Adds a newly constructed profile rather than the caller's instance, so elements
                // are distinct objects from those in the source sequence.
                Add(new PlaneProfile(pp));
            }
        }

        public void TransformBy(Vector3d vecTranslate)
        {
            foreach (PlaneProfile pp in this)
                pp.TransformBy(vecTranslate);
        }
        public void TransformBy(CoordSys csTrans)
        {
            foreach (PlaneProfile pp in this)
                pp.TransformBy(csTrans);
        }
        public object Clone()
        {
            // Reuses the copying constructor, so the clone's profiles are separate objects that
            // later transforms of this collection leave alone.
            return new PlaneProfileCollection(this);
        }
    }
}
