/*
 * Indexes BVN data sets by position number and by beam handle. The first set added for a PosNum
 * becomes the stored one. A later set with the same PosNum only contributes its beams, which are
 * merged into the stored set. Each beam maps to the first set it was registered with, unless
 * Update reassigns it.
 */
using lordaLio.Collections;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.BraneFen
{
    public class BvnDataSetCollection
    {
        private Dictionary<int, BvnDataSet> bvnPosNumLookup = new Dictionary<int, BvnDataSet>();
        private Dictionary<Handle, BvnDataSet> bvnHandleLookup = new Dictionary<Handle, BvnDataSet>();
        private List<BvnDataSet> dataSets = new List<BvnDataSet>();

        public void Add(BvnDataSet bvnDataSet)
        {
            BvnDataSet resultBvnDataSet = bvnDataSet;
            // Example: adding set A with PosNum 5 and beams b1 and b2 stores A. Adding B with
            // PosNum 5 and beams b2 and b3 then maps only b3, appending it to A's beams.
            if (!bvnPosNumLookup.ContainsKey(bvnDataSet.PosNum))
            {
                dataSets.Add(bvnDataSet);
                bvnPosNumLookup.Add(bvnDataSet.PosNum, bvnDataSet);
            }
            else
                resultBvnDataSet = bvnPosNumLookup[bvnDataSet.PosNum];
            foreach (Beam beam in bvnDataSet.Beams)
            {
                if (!bvnHandleLookup.ContainsKey(beam.Handle))
                {
                    bvnHandleLookup.Add(beam.Handle, resultBvnDataSet);
                    // Beams are appended only when merging into an earlier set, because a newly
                    // stored set already lists its own beams.
                    if (resultBvnDataSet != bvnDataSet)
                        resultBvnDataSet.AddBeam(beam);
                }
            }
        }

        internal void Update(BvnDataSet bvnDataSet, Beam beam)
        {
            // Reassigns the beam's lookup entry without removing the beam from its previous set's
            // Beams. The beam is appended only if no beam with the same Handle.Id is already
            // listed.
            bvnHandleLookup[beam.Handle] = bvnDataSet;
            if (! bvnDataSet.Beams.Any(b => b.Handle.Id == beam.Handle.Id))
            {
                bvnDataSet.AddBeam(beam);
            }
        }
        public bool IsEmpty { get => bvnPosNumLookup.Count == 0 && bvnHandleLookup.Count == 0; }
        public BvnDataSet GetBvnDataForPosNum(int posNum)
        {
            BvnDataSet result;
            bvnPosNumLookup.TryGetValue(posNum, out result);
            return result;
        }
        public BvnDataSet GetBvnDataForBeam(Beam beam)
        {
            BvnDataSet result;
            bvnHandleLookup.TryGetValue(beam.Handle, out result);
            return result;
        }



        public void Clear()
        {
            bvnHandleLookup.Clear();
            bvnPosNumLookup.Clear();
            dataSets.Clear();
        }

        internal HsbMap ToMap()
        {
            HsbMap result = new HsbMap("BvnDataSet[]");
            // Only stored sets are written, one per PosNum, and sets without beams are skipped.
            foreach (BvnDataSet dataSet in dataSets.Where(d => d.Beams.Count() > 0))
            {
                result.Add(dataSet.ToMap());
            }
            return result;
        }
    }
}
