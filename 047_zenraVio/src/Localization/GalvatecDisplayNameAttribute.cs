using System;
using System.ComponentModel;

namespace zenraVio.Localization
{
    public class GalvatecDisplayNameAttribute : DisplayNameAttribute
    {
        //**************************************************************************
        //                              Constructors
        //**************************************************************************
        public GalvatecDisplayNameAttribute()
        {
        }

        //**************************************************************************
        public GalvatecDisplayNameAttribute(String strDisplayName)
            : base(strDisplayName)

        {
        }

        //**************************************************************************
        //                              Public methods
        //**************************************************************************
        public override String DisplayName
        {
            // This goes through Translator.TM on every read, unlike GalvatecCategoryAttribute,
            // whose base class caches the result. The parameterless constructor gives an empty
            // base name.
            get { return Translator.TM(base.DisplayName); }
        }
    }
}
