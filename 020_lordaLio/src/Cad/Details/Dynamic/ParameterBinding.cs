/*
 * Pairs a BeamSection property name with the name of a context parameter. The name is kept as a
 * string, and the ContextParameter property converts it to and from the enum by member name.
 */
namespace lordaLio.Cad.Details.Dynamic
{
    using System;

    [Obsolete("The detail API have been moved to hsbDetails.dll")]
    public class ParameterBinding
    {
        #region Private Fields

        private string parameterName;

        #endregion Private Fields

        #region Public Constructors

        public ParameterBinding(string propertyName, string parameterName)
        {
            this.PropertyName = propertyName;
            this.ParameterName = parameterName;
        }

        public ParameterBinding(string propertyName, ContextParameter parameter)
        {
            this.PropertyName = propertyName;
            this.ContextParameter = parameter;
        }

        #endregion Public Constructors

        #region Public Properties

        public ContextParameter ContextParameter
        {
            get
            {
                // Any text that is not the exact name of a ContextParameter member reads back as
                // None; setting the enum stores its member name, which then becomes ParameterName.
                if (Enum.IsDefined(typeof(ContextParameter), this.parameterName))
                {
                    return (ContextParameter)Enum.Parse(typeof(ContextParameter), this.parameterName);
                }

                return ContextParameter.None;
            }
            set
            {
                this.parameterName = value.ToString();
            }
        }

        public string ParameterName
        {
            get { return this.parameterName; }
            set { this.parameterName = value; }
        }

        public string PropertyName { get; set; }

        #endregion Public Properties
    }
}
