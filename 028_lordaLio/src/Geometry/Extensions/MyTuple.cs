/*
 * Holds one mutable value, set in the constructor and changeable afterwards.
 */
namespace lordaLio.Geometry.Extensions
{
	internal class MyTuple<T1>
	{
		public T1 Item1 { get; set; }
		public MyTuple(T1 Item1)
		{
			this.Item1 = Item1;
		}
	}
}
