namespace zenraVio.ObjectUtilities
{
   /// <summary>
   /// A generic interface to provide a clone method that returns a value of type T.
   /// </summary>
   /// <typeparam name="T">The type that it is supposed to make a copy of.</typeparam>
   public interface ICloneable<T>
   {
      /// <summary>
      /// This method is supposed to return a copy of the object in question.
      /// </summary>
      /// <returns>A copy of the initial object.</returns>
      T Clone();
   }
}
