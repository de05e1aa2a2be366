namespace lordaLio.Monads
{
  /// <summary>Base of <see cref="Just{T}"/> (a value) and <see cref="Nothing{T}"/> (no value).</summary>
  public abstract class Maybe<T>
  {
  }
}
