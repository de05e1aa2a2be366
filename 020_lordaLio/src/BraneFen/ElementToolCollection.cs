/*
 * A list of element tools bound to one target entity. Add and Insert set each tool's TargetEntity
 * to that entity, which ElementTool needs to resolve a proxy ToolEntity through the target's
 * owner. Transforms are forwarded to every tool in list order. GetTools filters the list by
 * runtime type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using lordaLio.Geometry;

#pragma warning disable 1591

namespace lordaLio.BraneFen {
	
	/// <summary>
	/// Typed list that is used to manage <c>ElementTool</c> representing list in the garviNix framework.
	/// </summary>
	public class ElementToolCollection : IList<ElementTool>, ITransformable
	{
		private Entity targetEntity;
		private readonly List<ElementTool> internalList = new List<ElementTool>();

		#region Construction

		internal ElementToolCollection(Entity targetEntity)
		{
			this.targetEntity = targetEntity;
		}

		/// <summary>
		/// AddRange does not set TargetEntity, so tools passed in here keep whatever target they
		/// already had.
		/// </summary>
		internal ElementToolCollection(Entity targetEntity, IEnumerable<ElementTool> tools) : this(targetEntity)
		{
			internalList.AddRange(tools);
		}
		
		public IEnumerable<T> GetTools<T>() where T : ElementTool
		{
			// The query is deferred and reflects the list at the moment it is enumerated; it
			// includes subclasses of T but never null entries. GetTools<ElementTool>() therefore
			// returns every non-null tool.
			return internalList.Where(t => t is T)
				.Select(t => t as T);
		}

		#endregion // Construction

		#region ITransformable interface implementation

		public void TransformBy(Vector3d vecTranslate) {
			internalList.ForEach(t => t.TransformBy(vecTranslate));
		}

		public void TransformBy(CoordSys csTrans) {
			internalList.ForEach(t => t.TransformBy(csTrans));
		}
		#endregion // ITransformable interface implementation
		
		#region IList<ElementTool> Implementation

		public int IndexOf(ElementTool item)
		{
			return internalList.IndexOf(item);
		}

		public void Insert(int index, ElementTool item)
		{
			internalList.Insert(index, item);
			item.TargetEntity = targetEntity;
		}

		public void RemoveAt(int index)
		{
			internalList.RemoveAt(index);
		}

		public ElementTool this[int index] {
			get { return internalList[index]; }
			// Unlike Add and Insert, the setter does not set TargetEntity on the new tool.
			set { internalList[index] = value; }
		}

		#endregion // IList<ElementTool> Implementation

		#region ICollection<ElementTool> Implementation

		public void Add(ElementTool item)
		{
			internalList.Add(item);
			item.TargetEntity = targetEntity;
		}

		public void Clear()
		{
			// Clear and Remove leave TargetEntity set on the tools they take out.
			internalList.Clear();
		}

		public bool Contains(ElementTool item)
		{
			return internalList.Contains(item);
		}

		public void CopyTo(ElementTool[] array, int arrayIndex)
		{
			internalList.CopyTo(array, arrayIndex);
		}

		public int Count {
			get { return internalList.Count; }
		}

		public bool IsReadOnly {
			get { return false; }
		}

		public bool Remove(ElementTool item)
		{
			return internalList.Remove(item);
		}
		#endregion  // ICollection<ElementTool> Implementation
		
		#region IEnumerable<ElementTool> Implementation

		public IEnumerator<ElementTool> GetEnumerator()
		{
			return internalList.GetEnumerator();
		}
		#endregion // IEnumerable<ElementTool> Implementation
		
		#region IEnumerable Implementation

		IEnumerator IEnumerable.GetEnumerator()
		{
			return internalList.GetEnumerator();
		}
		#endregion // IEnumerable Implementation
	}
}
