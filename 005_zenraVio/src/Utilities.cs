/*
 * Dummy is an empty class; UtilitiesX reports whether Excel is installed by trying to create its
 * COM application object, then quitting it.
 */
using System;
using System.Runtime.InteropServices;

namespace zenraVio
{
	public class Dummy
	{
		public Dummy()
		{

		}
	}

	public static class UtilitiesX
	{
		public static bool IsMicrosoftExcelInstalled()
		{
			Microsoft.Office.Interop.Excel.Application excel = null;

			try
			{
				excel = (Microsoft.Office.Interop.Excel.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("00024500-0000-0000-C000-000000000046")));
			}
			catch (Exception)
			{
				// Any failure while creating the instance counts as Excel being absent.
				return false;
			}
			finally
			{
				if (excel != null)
				{
					excel.Quit();

					excel = null;
				}
			}

			return true;
		}
	}
}
