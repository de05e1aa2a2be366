/*
 * Steps to a linked-list node's neighbour, wrapping from last to first or first to last when the
 * circular flag is set; without it, the ends yield null.
 */
using System.Collections.Generic;

namespace lordaLio.Geometry.Extensions
{
	internal static class CircularLinkedList
	{
		public static LinkedListNode<T> NextOrFirst<T>(this LinkedListNode<T> current, bool bIsCircular)
		{
			if ((current.Next == null) & bIsCircular)
				return current.List.First;
			return current.Next;
		}
		public static LinkedListNode<T> PreviousOrLast<T>(this LinkedListNode<T> current, bool bIsCircular)
		{
			if ((current.Previous == null) & bIsCircular)
				return current.List.Last;
			return current.Previous;
		}
	}
}
