/*
 * Event arguments carrying one read-only value, used for DebugRun.PrintMessage.
 */
using System;

namespace lordaLio
{
	public class EventArgs<T> : EventArgs
	{
		private T value;

		public EventArgs(T value)
		{
			this.value = value;
		}

		public T Value
		{
			get
			{
				return value;
			}
		}
	}
}
