/*
 * Looks up a named value in a detail context, upper-casing the name before the lookup; a missing
 * key yields null.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class Parameter
    {
        #region Public Properties

        public string Name { get; set; }

        #endregion Public Properties

        #region Public Methods

        public object Value(DetailContext context)
        {
            object result;
            context.Parameters.TryGetValue(this.Name.ToUpper(), out result);
            return result;
        }

        #endregion Public Methods
    }
}
