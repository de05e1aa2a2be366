/*
 * Provides a property-grid category attribute whose shown text is translated. When the base
 * CategoryAttribute first reads its Category, it passes the stored name to GetLocalizedString. The
 * override hands that name to Translator.TM.
 */
using System;
using System.ComponentModel;

namespace zenraVio.Localization
{
    public class GalvatecCategoryAttribute : CategoryAttribute
    {
        //**************************************************************************
        //                              Constructors
        //**************************************************************************
        public GalvatecCategoryAttribute()
        {
        }

        //**************************************************************************
        public GalvatecCategoryAttribute(String strCategory)
            : base(strCategory)
        {
        }

        //**************************************************************************
        //                            Protected Methods
        //**************************************************************************
        protected override String GetLocalizedString(String strValue)
        {
            // A null return from Translator.TM makes the base class keep the untranslated name.
            return Translator.TM(strValue);
        }
    }
}
