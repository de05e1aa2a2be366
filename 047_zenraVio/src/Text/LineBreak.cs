namespace zenraVio.Text
{
   /// <summary>
   /// Line breaker character type.
   /// </summary>
   public enum LineBreak
   {
      /// <summary>
      /// Newline character type \n
      /// </summary>
      BackslashN = 0,
      /// <summary>
      /// Html break character type. &lt;BR&gt;
      /// </summary>
      BR
   }
}
