using System;
using System.Collections.Generic;
using System.Linq;

namespace lordaLio.Geometry
{
	/// <summary>
	/// Each inner list is one outline given as point numbers, in order.
	/// </summary>
	public class Indices : List<List<int>>, ICloneable
	{
		public Indices()
			: base()
		{ }

		public Indices(int capacity)
			: base(capacity)
		{ }

		public Indices(List<int[]> indexList)
			: base(indexList.Count)
		{
			for (int i = 0; i < indexList.Count; i++)
			{
				this.Add(indexList[i]);
			}
		}

		/// <summary>
		/// The source is enumerated again for each element, so it must yield the same sequence
		/// every time.
		/// </summary>
		public Indices(IEnumerable<IEnumerable<int>> indexList)
			: base(indexList.Count())
		{
			for (int i = 0; i < indexList.Count(); i++)
			{
				this.Add(indexList.ElementAt(i).ToArray());
			}
		}

		public new void Add(params int[] indexList)
		{
			base.Add(new List<int>(indexList));
		}

		public object Clone()
		{
			Indices cloned = new Indices();
			for (int i = 0; i < this.Count; i++)
			{
				// Copies each inner list, so changing the clone leaves this object unchanged.
				cloned.Add(new List<int>(this[i]));
			}
			return cloned;
		}

		/// <summary>
		/// Reverses the indice list at a specific index
		/// </summary>
		/// <param name="nIndex">the index</param>
		public void ReverseAt(int nIndex)
		{
			// An index out of range is ignored rather than thrown.
			if (nIndex < 0 || nIndex >= this.Count)
				return;
			this[nIndex].Reverse();
		}

		/// <summary>
		/// Reverses all the indice lists held in this object
		/// </summary>
		public void ReverseAll()
		{
			this.ForEach((lst) =>
			{
				lst.Reverse();
			});
		}

		// This method requires a slightly simpler type, so convert the
		// internal implementation into an externally-friendly version.
		internal Indices DecomposeIntoRings(int index)
		{
			// Returns null for an index out of range.
			if (index < 0 || index >= this.Count)
				return null;
			return DecomposeIndiceIntoRings(this[index]);
		}

		private class TaggedPointIndex
		{
			public int PointIndex { get; }
			public int Tag { get; set; }

			public TaggedPointIndex(int pointIndex, int tag)
			{
				this.PointIndex = pointIndex;
				this.Tag = tag;
			}
		}

		// This implementation works with a more complex data type.
		private static Indices DecomposeIndiceIntoRings(IList<int> indices)
		{
			const int kUnset = 0;

			List<TaggedPointIndex> taggedPointIndices = new List<TaggedPointIndex>();
			int tag = kUnset;

			for (int i = 0; i < indices.Count; i++)
			{
				var pointIndex = indices[i];
				// All earlier occurrences of this point number, so a point seen twice or more is
				// caught.
				var tags = taggedPointIndices.Where(n => n.PointIndex.Equals(pointIndex)).ToList();
				var tp = new TaggedPointIndex(pointIndex, kUnset);

				if (tags.Any())
				{
					var tagIndices = tags.Select(s => taggedPointIndices.IndexOf(s)).ToList();
					tagIndices.Add(i);	// Temp stored tagIndex, then add
					// If the repeats sit next to each other, as in 5,5 or 5,5,5, they do not close
					// a loop; their tags are cleared and the point is kept untagged.
					if (Enumerable.Range(tagIndices.Min(), tagIndices.Count).SequenceEqual(tagIndices))
					{
						// Across from bridgeEdge of the same type is okay and should still be traced
						tags.ForEach(f => f.Tag = kUnset);
						taggedPointIndices.Add(tp);
					}
					else
					{
						// Non-adjacent repeats share a fresh tag, so with 1,2,3,1 both occurrences
						// of 1 get tag 1.
						var tagNumber = ++tag;
						tags.ForEach(f => f.Tag = tagNumber);
						var newTP = new TaggedPointIndex(pointIndex, tagNumber);
						taggedPointIndices.Add(newTP);
					}
				}
				else
				{
					// This tag0, but we still need to add it
					taggedPointIndices.Add(tp);
				}
			}

			// So we were able to terminate without recursing further. Easy.
			if (taggedPointIndices.All(a => a.Tag == kUnset))
			{
				// No loops were found, so the outline comes back as one ring in its original
				// order.
				var resultIndices0 = taggedPointIndices.Select(s => s.PointIndex).ToList();
				var decomposed0 = new Indices
				{
					resultIndices0
				};
				return decomposed0;
			}

			var decomposedRings = new Indices();
			var processed = new List<TaggedPointIndex>();

			foreach (var taggedPointIndex in taggedPointIndices)
			{
				if (taggedPointIndex.Tag == kUnset)
				{
					continue;
				}

				// Each tag is handled once, at its first occurrence.
				if (processed.Any(n => n.Tag == taggedPointIndex.Tag))
				{
					continue;
				}

				var tagIndices = taggedPointIndices.Where(w => w.Tag == taggedPointIndex.Tag)
					.Select(s => taggedPointIndices.IndexOf(s)).ToList();

				// Now that we have the bridging edge - it's known that the bridge can only be so wide
				// Also - we should confirm that the polygon is not malformed
				// Identify all the individual points composing the polygon
				var indicePair = new List<KeyValuePair<int, int>>();

				// Build unique single edge pairs
				for (var tagIndex = 0; tagIndex < tagIndices.Count - 1; tagIndex++)
				{
					var si = tagIndices[tagIndex];
					var ei = tagIndices[tagIndex + 1];
					indicePair.Add(new KeyValuePair<int, int>(si, ei));
				}

				// Confirm that the bridge makes sense and is not mal-formed
				// In the event of mal-formed - no ring should be produced, no recursion should be followed
				// That is, we can safely continue
				var traceBridge = true;
				foreach (var pair in indicePair)
				{
					// A tagged point between two occurrences of the same tag means the loops
					// overlap; this tag is skipped here and left for the recursive pass.
					for (var intermediate = pair.Key + 1; intermediate < pair.Value; intermediate++)
					{
						// So the intermediate node was TAG_2, but it was in between two like edges
						if (taggedPointIndices[intermediate].Tag != kUnset)
						{
							// So this is not a bridging edge
							traceBridge = false;
							break; //without break we may waste time, no more modifications necessary
						}
					}

					// The bridge was malformed - break
					if (!traceBridge)
					{
						break; // cancel modifications if some nodes failed
					}
				}

				// If no violating conditions were set, we may start tracing
				if (traceBridge)
				{
					foreach (var pair in indicePair)
					{
						// Occurrences next to each other enclose no points and give no ring, but
						// are still marked processed.
						var modIndex = !(pair.Key + 1 == pair.Value);
						var decomp = new List<int>();

						for (var cIndex = pair.Key; cIndex <= pair.Value; cIndex++)
						{
							var pIndex = taggedPointIndices[cIndex];
							if (modIndex)
							{
								// Only add the individual point if more nodes are contained within it
								decomp.Add(pIndex.PointIndex);
							}
							processed.Add(pIndex);
						}

						if (decomp.Any())
						{
							decomposedRings.Add(decomp);
						}
					}
				}
			}

			// So these were things that were not caught in the previous iteration
			// - i.e. more than one edge. We grab these as well. 
			var remainingTaggedPoints = new List<TaggedPointIndex>(taggedPointIndices);

			// Whatever was not traced, untagged points included, goes through the same
			// decomposition again.
			processed.ForEach(f => remainingTaggedPoints.Remove(f));

			// Each pass removes at least one traced span when any tag passes the check above; the
			// recursion relies on that to get shorter.
			if (!processed.Any())
			{
				// Nothing could be traced, so the rest is kept as one ring.
				decomposedRings.Add(remainingTaggedPoints.Select(s => s.PointIndex).ToList());
				return decomposedRings;
			}

			if (remainingTaggedPoints.Any())
			{
				var remain = DecomposeIndiceIntoRings(remainingTaggedPoints.Select(s => s.PointIndex).ToList());
				decomposedRings.AddRange(remain);
			}

			return decomposedRings;
		}

		/// <summary>
		/// Checks if any two consecutive indices in the index list are same and removes them to clear the redundancy.
		/// Typically one indice in between is the culprit
		/// </summary>
		/// <param name="indices"></param>
		internal static void RemoveConsequtiveEqualsInList(List<int> indices)
		{
			for(int iLoop = 0; iLoop < indices.Count; iLoop++)
			{
				if (indices.Count < 2)
					return;
				// The last point is compared with the first, so the list is treated as closed; for
				// 3,4,3 the first 3 goes, leaving 4,3.
				int nextIndex = (iLoop + 1) % indices.Count;
				if(indices[iLoop] == indices[nextIndex])
				{
					indices.RemoveAt(iLoop);
					// Stays on the same position so the element that moved up is compared too.
					iLoop--;
				}
			}
		}

		public static List<bool> IdentifyBridgeEdges(List<int> indices)
		{
			var ret = new List<bool>(indices.Count);
			for (int i = 0; i < indices.Count; i++)
			{
				ret.Add(false);
			}

			for (int index = 0; index < indices.Count; index++)
			{
				if (ret[index])
				{
					continue;
				}

				var nextIndex = (index + 1) % indices.Count;
				var nextIndex2 = (nextIndex + 1) % indices.Count;
				// Pattern a,b,a: the edge there and back marks both edges and skips the next one.
				if (indices[index] == indices[nextIndex2])
				{
					ret[index] = true;
					ret[nextIndex] = true;
					index++;
					if (index >= indices.Count)
					{
						break;
					}
				}

				var index1 = indices[index];
				var index2 = indices[nextIndex];

				// Looks for the same edge walked the other way, b to a, further on; both edges are
				// then marked as a bridge.
				for (int searchIndex = index + 2; searchIndex < indices.Count; searchIndex++)
				{
					if (ret[searchIndex])
					{
						continue;
					}

					var searchNextIndex = (searchIndex + 1) % indices.Count;
					var searchIndex1 = indices[searchIndex];
					var searchIndex2 = indices[searchNextIndex];

					if (index1 == searchIndex2 &&
						(searchIndex1 == index2))
					{
						ret[index] = true;
						ret[searchIndex] = true;
						break;
					}
				}
			}

			return ret;
		}
	}
}
