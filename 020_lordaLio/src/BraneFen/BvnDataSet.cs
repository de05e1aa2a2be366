/*
 * Holds one BVN data set: a position number, flip and rotation values, text lines and the beams
 * they apply to. ToMap writes all of these into an HsbMap.
 */
using lordaLio.Collections;
using System.Collections.Generic;
using System.Linq;
namespace lordaLio.BraneFen
{
    public class BvnDataSet
    {
        private string[] lines;


        /// <summary>
        /// This constructor leaves Beams null, so AddBeam and ToMap need Beams to be assigned
        /// first.
        /// </summary>
        public BvnDataSet() { }
        public BvnDataSet(IEnumerable<Beam> appliesTo, int posNum, int flip, int rotation, string[] bvnLines)
        {
            lines = bvnLines;
            Flip = flip;
            Rotation = rotation;
            PosNum = posNum;
            // Copies the given beams into an array at construction time.
            Beams = appliesTo.ToArray();
        }

        public int PosNum { get; internal set; }
        public int Flip { get; internal set; }
        public int Rotation { get; internal set; }

        public string[] Lines
        {
            get
            {
                // Lines never returns null: an unset value becomes an empty array on first read.
                if (lines == null)
                {
                    lines = new string[0];
                }
                return lines;
            }
            set
            { 
                lines = value;
            }
        }
        public IEnumerable<Beam> Beams { get; internal set; }

        internal void AddBeam(Beam beam) {
            // Each call wraps the previous sequence in a new lazy Concat rather than copying into
            // a list.
            Beams =Beams.Concat(new[] { beam });
        }
        internal HsbMap ToMap()
        {
            HsbMap result = new HsbMap("BvnDataSet");
            HsbMap beamsMap = new HsbMap("Handle[]");
            beamsMap.SetMapName("beams");
            // Each beam is written as a "Han" entry holding its handle path; null or empty lines
            // are left out further below.
            foreach( var beam in Beams) {
                beamsMap.Add("Han", beam.Handle.HandlePath, true);
            }
            result.Add(beamsMap);
            result.Add("HundeggerDxaFlip", Flip);
            result.Add("HundeggerDxaRotation", Rotation);
            foreach (var line in Lines)
            {
                if (!string.IsNullOrEmpty(line))
                { 
                    result.Add("Line",line);
                }
            }
           result.Add("PosNum", PosNum);
            return result;
        }
    }
}
