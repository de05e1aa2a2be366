/*
 * Keeps the candidate list of one beam-cut analysis and turns it into a ranked list.
 * AnalysedBeamCut clears it, fills Array in AnalysePrivate and calls Analyse. Analyse types each
 * candidate and then bubble-sorts the list, so element 0 becomes the chosen classification.
 */
using System.Collections.Generic;
using lordaLio.Collections;
using lordaLio.Geometry;

namespace lordaLio.BraneFen
{
  partial class AnalysedBeamCut
  {
    private class ClassificationEngineBeamCut
    {
      private List<ClassificationBeamCut> m_Array = new List<ClassificationBeamCut>();

      /// <summary>
      /// Exposes the backing list itself, so entries added through it are the ones Sort orders.
      /// </summary>
      public IList<ClassificationBeamCut> Array { get { return m_Array; } }

      public void Clear()
      {
        m_Array.Clear();
      }

      public void Analyse(List<SortTableEntry<AnalysedBeamCutType>> typeOrder)
      {
        foreach (ClassificationBeamCut cls in Array)
        {
          cls.Classify(typeOrder);
        }
        Sort(typeOrder);
      }


      /// <summary>
      /// Group number of the first entry with this type. A type absent from the order gets −1 and
      /// therefore sorts before every listed type.
      /// </summary>
      private int OrderPosition(AnalysedBeamCutType eType, List<SortTableEntry<AnalysedBeamCutType>> typeOrder)
      {
        for (int i = 0; i < typeOrder.Count; i++)
        {
          if (typeOrder[i].Type == eType)
            return typeOrder[i].Group;
        }

        return -1;
      }

      private void Swap(List<ClassificationBeamCut> d, int i1, int i2)
      {
        ClassificationBeamCut cls = d[i1];
        d[i1] = d[i2];
        d[i2] = cls;
      }

      /// <summary>
      /// Repeats passes until one makes no swap, with lower groups first. Within one group, the
      /// shallower depth comes first; depths within 0.001 count as equal, and then the smaller
      /// |Gamma| wins, or the smaller |Alpha| when both gammas are near 0. Example: same group,
      /// depths 40 and 20, so they are swapped. Swaps need a strict difference, so ties keep
      /// insertion order.
      /// </summary>
      private void Sort(List<SortTableEntry<AnalysedBeamCutType>> typeOrder)
      {
        Tolerance tol = new Tolerance();
        tol.EqualPoint = 0.001;
        tol.EqualVector = 0.001;

        bool bDone = false;
        while (!bDone)
        {
          bDone = true;
          for (int i0 = 0; i0 < m_Array.Count - 1; i0++)
          {
            int group = OrderPosition(m_Array[i0].Type, typeOrder);
            int nextGroup = OrderPosition(m_Array[i0 + 1].Type, typeOrder);
            if (group == nextGroup && System.Math.Abs(m_Array[i0].Depth - m_Array[i0 + 1].Depth) < tol.EqualPoint)
            {
              if (System.Math.Abs(m_Array[i0].Gamma) + System.Math.Abs(m_Array[i0 + 1].Gamma) < tol.EqualVector)
              {
                if (System.Math.Abs(m_Array[i0].Alpha) > System.Math.Abs(m_Array[i0 + 1].Alpha))
                {
                  Swap(m_Array, i0, i0 + 1);
                  bDone = false;
                }
              }
              else
              {
                if (System.Math.Abs(m_Array[i0].Gamma) > System.Math.Abs(m_Array[i0 + 1].Gamma))
                {
                  Swap(m_Array, i0, i0 + 1);
                  bDone = false;
                }
              }
            }
            else if (group == nextGroup)
            {
              if (m_Array[i0].Depth > m_Array[i0 + 1].Depth)
              {
                Swap(m_Array, i0, i0 + 1);
                bDone = false;
              }
            }
            else if (group > nextGroup)
            {
              Swap(m_Array, i0, i0 + 1);
              bDone = false;
            }
          }
        }
      }

    }
  }
}
