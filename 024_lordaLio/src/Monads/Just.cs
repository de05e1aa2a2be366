namespace lordaLio.Monads
{
  /// <summary>It's a container to hold a value</summary>
  ///
  /// <remarks>
  /// This class is preferable over using a simple object, because it
  /// does not support any type of dynamic binding and is therefore
  /// type-safe.
  /// </remarks>
  ///
  /// <example>
  /// <![CDATA[
  /// Wrap values of type T
  /// Just<T> v = new Just<T>(t);
  /// ]]>
  /// </example>
  /// 
  public class Just<T> : Maybe<T>
  {
    ///
    /// <summary>Returns the value</summary>
    ///
    public T Value { get; private set; }


    ///
    /// <summary>Constructor</summary>
    ///
    public Just(T value)
    {
      // Only the constructor assigns Value, so a Just keeps the same value after construction.
      Value = value;
    }


    ///
    /// <summary>Prints the value nice.</summary>
    ///
    public override string ToString()
    {
      // Delegates to the held value's own ToString and adds no wrapper text.
      return Value.ToString();
    }
  }
}
