/*
 * Extension methods for Maybe. Bind and SelectMany chain steps so that a Nothing skips the rest,
 * which also lets LINQ query syntax run over Maybe values; DefaultValue and Do unwrap the result.
 */
using System;

namespace lordaLio.Monads
{
	public static class MaybeMonad
	{
		public static Maybe<B> Bind<A, B>(this Maybe<A> a, Func<A, Maybe<B>> func)
		{
			// Anything that is not a Just, including a null reference, is treated as Nothing.
			var just = a as Just<A>;
			if (just != null)
				return func(just.Value);
			else
			{
				Maybe<B> nothing = new Nothing<B>();
				return nothing;
			}
		}
		public static Maybe<T> ToMaybe<T>(this T value)
		{
			// Wraps null as well, producing a Just that holds null.
			return new Just<T>(value);
		}
		public static Maybe<C> SelectMany<A, B, C>(this Maybe<A> a, Func<A, Maybe<B>> func, Func<A, B, C> select)
		{
			return
				a.Bind(
				aval => func(aval).Bind(
				bval => select(aval, bval).ToMaybe()));
		}
		public static B DefaultValue<A, B>(this Maybe<A> a, B defaultValue, Func<A, B> func)
		{
			var just = a as Just<A>;
			return just != null ? func(just.Value) : defaultValue;
		}
		public static A DefaultValue<A>(this Maybe<A> a, A defaultValue)
		{
			return a.DefaultValue(defaultValue, val => val);
		}
		public static void Do<A>(this Maybe<A> a, Action<A> justAction, Action nothingAction)
		{
			var just = a as Just<A>;
			if (just == null)
			{
				// Either action may be null and is then skipped.
				if (nothingAction != null)
					nothingAction();
			}
			else if (justAction != null)
				justAction(just.Value);
		}
	}
	public class Nothing<T> : Maybe<T>
	{
		public override string ToString()
		{
			return "Nothing";
		}
	}
}
