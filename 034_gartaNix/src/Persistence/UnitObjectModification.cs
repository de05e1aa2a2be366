using System;
using System.Windows.Forms;
using zenraVio;

using IcmFile=System.IntPtr;

namespace gartaNix.Persistence
{	
    /// <summary>
    /// Enumeration with the values to handle when the form is closed
    /// </summary>
    [CreatedBy("Alex Sample", "01/06/06", Url = "http://www.vendor.example", Contact = "alex.sample@vendor.example")]
	public enum UnitObjectModification
	{
		/// <summary>
		/// PersistToFile passes DontChangeObject; the other two members name a conversion
		/// direction.
		/// </summary>
		DontChangeObject,
		ChangeObjectFrom_CurrentUnitTomm,
		ChangeObjectFrom_mmToCurrentUnit
	}	
}
