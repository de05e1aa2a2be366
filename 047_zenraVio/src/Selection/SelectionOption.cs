namespace zenraVio.Selection
{
   /// <summary>
   /// Defines what kind of element(s) to take into account from a list of items.
   /// </summary>
   public enum SelectionOption
   {
      /// <summary>
      /// Determines the take all elements of the in question list of items.
      /// </summary>
      All,
      /// <summary>
      /// Determines that in question list of items, only the selected tems should be taking into account.
      /// </summary>
      Selected,
      /// <summary>
      /// Determines that in question list of items, only the unselected tems should be taking into account.
      /// </summary>
      Unselected
   }
}
