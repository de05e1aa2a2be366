/*
 * Event data for a change that has not happened yet, adding a Cancel flag that handlers can raise
 * to stop it.
 */
namespace zenraVio.Persistence
{
    [CreatedBy("Jane Doe, Sample Software Ltd", "25/11/2005", Url = "http://www.codeproject.com/csharp/propertybag.asp", Contact = "http://author.example/contact")]
    public class UpdatingEventArgs : UpdatedEventArgs
    {
        #region Private Fields
        private bool blnCancel;
        #endregion Private Fields

        #region Constructors
        public UpdatingEventArgs (string Name, object OldValue, object NewValue) : base(Name, OldValue, NewValue)
        {
           blnCancel = false;
        }
        #endregion Constructors

        #region Public Properties
        /// <summary>
        /// Cancel can only be switched on: assigning false is ignored, so once any handler cancels,
        /// later handlers cannot undo it. Reads and writes both lock on the instance.
        /// </summary>
        public bool Cancel
        {
           get
           {
              lock(this)
                 return blnCancel;
           }
           set
           {
              lock (this)
              {
                 if (value == true)
                    blnCancel = value;
              }
           }
        }
        #endregion Public Properties

    } 
}
