/*
 * Obsolete enum naming stud properties, StudComponentThickness through StudSubLabel, None at zero.
 */
using System;

namespace lordaLio.Cad.Details.Dynamic
{
	[Obsolete("The detail API have been moved to hsbDetails.dll")]
	public enum ContextParameter
	{
		None,
		StudComponentThickness,
		StudThickness,
		StudWidth,
		StudMaterial,
		StudGrade,
		StudLabel,
		StudSubLabel
	}
}
