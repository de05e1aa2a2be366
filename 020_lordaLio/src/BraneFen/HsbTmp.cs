/*
 * Holds a set of named string settings plus a length unit, and moves them between a per-user
 * registry key on Windows, a text file of KEY=VALUE lines, and in-memory copies. CreateFromHsbTmp
 * fills an instance from a file, CurrentHsbTmp fills one from the registry key, WriteHsbTmp writes
 * one back to that key, and Clone copies every property. All of these paths use the same key
 * names, with REVISION as the one key lacking the HSB- prefix, so a property added to one path
 * belongs in the others too. Units is kept as an enum but read and written as short text through
 * UnitsShort. On platforms other than Windows the registry read returns defaults and the write
 * does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace lordaLio.BraneFen
{
    using System.IO;
    using System.Reflection;
    using lordaLio.Collections;
    using Microsoft.Win32;

    public class HsbTmp: ICloneable
	{
        public String Company { get; set; }

        public String CompanyElementRoof { get; set; }

        public String CompanyStickFrame { get; set; }
		public String Data { get; set; }

		public String Dir { get; set; }
		public String Domain { get; set; }
		public String Language { get; set; }
		public String OptionDir { get; set; }
		public String Program { get; set; }
		public String Project { get; set; }
		public String Special { get; set; }
		public LengthUnit Units { get; set; }
		/// <summary>
		/// Text form of Units. The setter matches case-sensitively, so "CM" gives Centimeter while
		/// "cm" falls through to Millimeter. The getter turns Unknown into "MM", so copying
		/// UnitsShort onto itself changes Unknown into Millimeter.
		/// </summary>
		public String UnitsShort
		{
			get { return ConvertLengthUnitToShort(this.Units); }
			set { this.Units = ConvertLengthUnitToLong(value); }
		}
		public String Version { get; set; }
		public String Revision { get; set; }
	
        /// <summary>
        /// Writes every property as a string value under the hsbtmp key, with Units written as its
        /// short code. CreateSubKey opens the key, or creates it if it does not exist yet.
        /// </summary>
        public void WriteHsbTmp()
        {
			// Outside Windows the method returns without writing anything.
			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				using (var regKey = Registry.CurrentUser.CreateSubKey(@"Software\LordaLio\GARVINIX\hsbtmp"))
				{
					regKey.SetValue(@"HSB-COMPANY", this.Company);
					regKey.SetValue(@"HSB-COMPANYELEMENTROOF", this.CompanyElementRoof);
					regKey.SetValue(@"HSB-COMPANYSTICKFRAME", this.CompanyStickFrame);
					regKey.SetValue(@"HSB-DATA", this.Data);
					regKey.SetValue(@"HSB-DIR", this.Dir);
					regKey.SetValue(@"HSB-DOMAIN", this.Domain);
					regKey.SetValue(@"HSB-LANGUAGE", this.Language);
					regKey.SetValue(@"HSB-OPTIONDIR", this.OptionDir);
					regKey.SetValue(@"HSB-PROGRAM", this.Program);
					regKey.SetValue(@"HSB-PROJECT", this.Project);
					regKey.SetValue(@"HSB-SPECIAL", this.Special);
					regKey.SetValue(@"HSB-UNITS", this.UnitsShort);
					regKey.SetValue(@"HSB-VERSION", this.Version);
					regKey.SetValue(@"REVISION", this.Revision);
					regKey.Close();
				}
			}
        }
		/// <summary>
		/// Strings start empty rather than null, and Units starts as Unknown, which UnitsShort
		/// reports as "MM".
		/// </summary>
		public HsbTmp()
		{
			this.Company = string.Empty;
			this.CompanyElementRoof = string.Empty;
			this.CompanyStickFrame = string.Empty;
			this.Data = string.Empty;
			this.Dir = string.Empty;
			this.Domain = string.Empty;
			this.Language = string.Empty;
			this.OptionDir = string.Empty;
			this.Program = string.Empty;
			this.Project = string.Empty;
			this.Special = string.Empty;
			this.Units = LengthUnit.Unknown;
			this.Version = string.Empty;
			this.Revision = string.Empty;
		}
		/// <summary>
		/// File.OpenText throws if the path does not exist. A line is used only when splitting on
		/// '=' gives exactly two parts: "HSB-DIR=C:\x" sets Dir, while "A=B=C" and lines with no
		/// '=' are skipped. Unknown keys are ignored, a repeated key keeps its last value, and keys
		/// not present in the file keep their constructor defaults.
		/// </summary>
		public static HsbTmp CreateFromHsbTmp(string hsbtmp)
		{
			using (var hsbTmpFile = File.OpenText(hsbtmp))
			{
				var hsbTmp = new HsbTmp();
				String line;
				while ((line = hsbTmpFile.ReadLine()) != null)
				{
					String[] tokens = line.Split('=');
					if (tokens.Length == 2)
					{
						// Only the key is upper-cased, so "hsb-dir" matches. Values keep their
						// case and any surrounding spaces.
						switch (tokens[0].ToUpper())
						{
							case "HSB-COMPANY":
								hsbTmp.Company = tokens[1];
								break;
							case "HSB-COMPANYELEMENTROOF":
								hsbTmp.CompanyElementRoof = tokens[1];
								break;
							case "HSB-COMPANYSTICKFRAME":
								hsbTmp.CompanyStickFrame = tokens[1];
								break;
							case "HSB-DATA":
								hsbTmp.Data = tokens[1];
								break;
							case "HSB-DIR":
								hsbTmp.Dir = tokens[1];
								break;
							case "HSB-DOMAIN":
								hsbTmp.Domain = tokens[1];
								break;
							case "HSB-LANGUAGE":
								hsbTmp.Language = tokens[1];
								break;
							case "HSB-OPTIONDIR":
								hsbTmp.OptionDir = tokens[1];
								break;
							case "HSB-PROGRAM":
								hsbTmp.Program = tokens[1];
								break;
							case "HSB-PROJECT":
								hsbTmp.Project = tokens[1];
								break;
							case "HSB-SPECIAL":
								hsbTmp.Special = tokens[1];
								break;
							case "HSB-UNITS":
								// Unit text goes through UnitsShort, so "INCH" gives Inch and any
								// unmatched text, including lowercase "inch", gives Millimeter.
								hsbTmp.UnitsShort = tokens[1];
								break;
							case "HSB-VERSION":
								hsbTmp.Version = tokens[1];
								break;
							case "REVISION":
								hsbTmp.Revision = tokens[1];
								break;
						}
					}
				}
				return hsbTmp;
			}
		}
		/// <summary>
		/// Copies each property into a new instance. Sharing the string values is harmless because
		/// strings are immutable.
		/// </summary>
		public object Clone()
		{
			var hsbtmp = new HsbTmp();
			hsbtmp.Company = this.Company;
			hsbtmp.CompanyElementRoof = this.CompanyElementRoof;
			hsbtmp.CompanyStickFrame = this.CompanyStickFrame;
			hsbtmp.Data = this.Data;
			hsbtmp.Dir = this.Dir;
			hsbtmp.Domain = this.Domain;
			hsbtmp.Language = this.Language;
			hsbtmp.OptionDir = this.OptionDir;
			hsbtmp.Program = this.Program;
			hsbtmp.Project = this.Project;
			hsbtmp.Special = this.Special;
			hsbtmp.Units = this.Units;
			hsbtmp.Version = this.Version;
			hsbtmp.Revision = this.Revision;
			return hsbtmp;
		}
        /// <summary>
        /// Prefers the assembly's AssemblyFileVersionAttribute text. Without one, it falls back to
        /// the assembly version number from the assembly name.
        /// </summary>
        private static string GetAssemblyFileVersion()
        {
            Type type = typeof(HsbTmp);
            object[] attributes = type.Assembly.GetCustomAttributes(typeof(AssemblyFileVersionAttribute), false);
            if (attributes.Length > 0)
            {
                return (attributes[0] as AssemblyFileVersionAttribute).Version;
            }
            return type.Assembly.GetName().Version.ToString();
        }
        /// <summary>
        /// Starts from a default instance, so outside Windows the result has empty strings and
        /// Units set to Unknown.
        /// </summary>
        public static HsbTmp CurrentHsbTmp()
        {
            var hsbTmp = new HsbTmp();
			if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
			{
				using (var regKey = Registry.CurrentUser.OpenSubKey(@"Software\LordaLio\GARVINIX\hsbtmp"))
				{
					// OpenSubKey returns null when the key does not exist, and a fresh default
					// instance is returned in that case.
					if (regKey == null)
					{
						return new HsbTmp();
					}
					// Each missing value falls back to the given default, and ToString turns
					// stored values into text.
					hsbTmp.Company = regKey.GetValue(@"HSB-COMPANY", String.Empty).ToString();
					hsbTmp.CompanyElementRoof = regKey.GetValue(@"HSB-COMPANYELEMENTROOF", String.Empty).ToString();
					hsbTmp.CompanyStickFrame = regKey.GetValue(@"HSB-COMPANYSTICKFRAME", String.Empty).ToString();
					hsbTmp.Data = regKey.GetValue(@"HSB-DATA", String.Empty).ToString();
					hsbTmp.Dir = regKey.GetValue(@"HSB-DIR", String.Empty).ToString();
					hsbTmp.Domain = regKey.GetValue(@"HSB-DOMAIN", String.Empty).ToString();
					hsbTmp.Language = regKey.GetValue(@"HSB-LANGUAGE", String.Empty).ToString();
					hsbTmp.OptionDir = regKey.GetValue(@"HSB-OPTIONDIR", String.Empty).ToString();
					hsbTmp.Program = regKey.GetValue(@"HSB-PROGRAM", String.Empty).ToString();
					hsbTmp.Project = regKey.GetValue(@"HSB-PROJECT", String.Empty).ToString();
					hsbTmp.Special = regKey.GetValue(@"HSB-SPECIAL", String.Empty).ToString();
					// The default "mm" is lowercase and does not match the "MM" case, so it
					// reaches the default branch and still gives Millimeter. A registry read
					// therefore never leaves Units as Unknown, unlike the constructor.
					hsbTmp.UnitsShort = regKey.GetValue(@"HSB-UNITS", "mm").ToString();
					hsbTmp.Version = regKey.GetValue(@"HSB-VERSION", String.Empty).ToString();
					hsbTmp.Revision = regKey.GetValue(@"REVISION", String.Empty).ToString();
					regKey.Close();
				}
			}
			return hsbTmp;
        }
        /// <summary>
        /// Matching is exact and case-sensitive. Null or unlisted text, such as "mm" or "ft", maps
        /// to Millimeter.
        /// </summary>
        private LengthUnit ConvertLengthUnitToLong(string units)
        {
            switch (units)
            {
                case "CM":
                    return LengthUnit.Centimeter;
                case "FOOT":
                    return LengthUnit.Foot;
                case "INCH":
                    return LengthUnit.Inch;
                case "M":
                    return LengthUnit.Meter;
                case "MM":
                default:
                    return LengthUnit.Millimeter;
            }
        }
        /// <summary>
        /// Unknown and any enum value not listed here both map to "MM".
        /// </summary>
        private String ConvertLengthUnitToShort(LengthUnit units)
        {
            switch (units)
            {
                case LengthUnit.Centimeter:
                    return "CM";
                case LengthUnit.Foot:
                    return "FOOT";
                case LengthUnit.Inch:
                    return "INCH";
                case LengthUnit.Meter:
                    return "M";
                case LengthUnit.Millimeter:
                    return "MM";
                case LengthUnit.Unknown:
                default:
                    return "MM";
            }
        }
    }
}
