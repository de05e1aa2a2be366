/*
 * Resolves per-user settings and install folders: a company folder, two detail folders built under
 * it, a length unit and a language, all read from the current user's registry key on Windows, plus
 * an install folder found on disk near the loaded assembly. The company path, both detail paths
 * and the length unit can each be overridden by an explicit value. While no override is set, their
 * getters re-read the registry on every access, so later registry edits are picked up. Setting an
 * override raises the matching static event. The static constructor reads the registry once and
 * locates the install and program folders before any member is used, and on other platforms the
 * registry steps are skipped and the defaults remain.
 */
using lordaLio.Collections;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;

namespace lordaLio.BraneFen
{
    public static partial class GarviNix
    {
        private static string companyPath = string.Empty;
        private static string language = string.Empty;
        private static string lastProjectPath = string.Empty;

        private static string programPath = string.Empty;

        /// <summary>
        /// Cached results of the last registry read; each is the company path joined with a
        /// relative folder name from the registry, and both keep their old value when the key is
        /// missing or the platform is not Windows.
        /// </summary>
        private static string sfWallDetailPath = string.Empty;
        private static string roofDetailPath=string.Empty;

        /// <summary>
        /// Set once by FindInstallPath during static construction and empty before that.
        /// </summary>
        private static string installPath = string.Empty;

        /// <summary>
        /// Last unit read from the registry; it starts as Millimeter and is kept when the stored
        /// code is missing or is not one of the four codes handled in ReadGarviNix.
        /// </summary>
        private static LengthUnit lengthUnit = LengthUnit.Millimeter;

        /// <summary>
        /// Overrides: null (or Unknown for the unit) means "use the registry", and any other value
        /// wins over the registry in the getters.
        /// </summary>
        private static string explicitCompanyPath = null;

        private static string explicitSFWallDetailPath = null;

        private static string explicitRoofDetailPath = null;

        private static LengthUnit explicitLengthUnit = LengthUnit.Unknown;


        /// <summary>
        /// Raised with a null sender because the class is static; only the setters raise them, and
        /// a registry re-read never does.
        /// </summary>
        public static event EventHandler CompanyPathChanged;
        public static event EventHandler StickFrameDetailPathChanged;
        public static event EventHandler RoofDetailPathChanged;
        public static event EventHandler LengthUnitChanged;

        static GarviNix()
        {
            // Runs first so the cached detail paths and unit are filled before any getter; it goes
            // through CompanyPath, which has no override yet and so reads the registry.
            ReadGarviNix();
            // Must come before the program-path step below, which builds on installPath.
            FindInstallPath();

            // Example: with installPath root\app, programPath becomes root\app\Program if that
            // folder exists, otherwise root\app itself.
            if (programPath == string.Empty)
            {
                programPath = Path.Combine(installPath, "Program");

                if (!Directory.Exists(programPath))
                {
                    programPath = installPath;
                }
            }
        }

        private static void FindInstallPath()
        {
            DirectoryInfo directoryInfo = new FileInfo(typeof(GarviNix).Assembly.Location).Directory;
            DirectoryInfo parentDirectory = directoryInfo;
            // Walks upward from the assembly's folder until one contains a NetAc subfolder or the
            // root is reached; with the assembly in root\app\bin\x64 and root\app\NetAc present,
            // it stops at root\app after two steps.
            while (!Directory.Exists(Path.Combine(parentDirectory.FullName, "NetAc")) && parentDirectory.Parent != null)
			{
                parentDirectory = parentDirectory.Parent;
			}

            // Checked again because the loop also stops at the root without a match, in which case
            // the assembly's own folder is used.
            if (Directory.Exists(Path.Combine(parentDirectory.FullName, "NetAc")))
			{
                installPath = parentDirectory.FullName;
            }
			else
			{
                installPath = directoryInfo.FullName;
			}
        }

        public static LengthUnit LengthUnit
        {
            get
            {
                // Unknown marks "no override", so the registry is re-read on every get, and that
                // re-read also refreshes the cached detail paths.
                if (explicitLengthUnit == LengthUnit.Unknown)
                {
                    ReadGarviNix();

                    return lengthUnit;
                }
                else
                {
                    return explicitLengthUnit;
                }
            }
            set
            {
                // Equal values return early so the event fires only on a real change; assigning
                // Unknown clears the override and hands the getter back to the registry.
                if (explicitLengthUnit == value)
                {
                    return;
                }
                explicitLengthUnit = value;
                OnLengthUnitChanged();
            }
        }

        /// <summary>
        /// Returns "en" off Windows or when the key is missing, but an empty string when the key
        /// exists without a language value.
        /// </summary>
        private static string ReadLanguage()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GALVATEC-Soft\GALVATEC-CAD"))
                {
                    if (key != null)
                    {
                        return (key.GetValue("GALVATEC-LANG", string.Empty)).ToString();
                    }
                }
            }

            return "en";
        }

        private static void ReadGarviNix()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GALVATEC-Soft\GALVATEC-CAD"))
                {
                    if (key != null)
                    {
                        // A missing value defaults to an empty string, and joining that leaves
                        // just CompanyPath, so the detail path then equals the company folder
                        // itself.
                        roofDetailPath = Path.Combine(CompanyPath, (key.GetValue("GALVATEC-COMPANY-ROOF", string.Empty)).ToString());
                        sfWallDetailPath = Path.Combine(CompanyPath, (key.GetValue("GALVATEC-COMPANY-SF", string.Empty)).ToString());
                        // Read without a default, so null marks a missing value and leaves
                        // lengthUnit unchanged.
                        object unitObj = key.GetValue("GALVATEC-UNIT");
                        if (unitObj != null)
                        {
                            // The value must be binary data of at least four bytes; the first four
                            // are read as an Int32 in machine byte order, and only the four codes
                            // below change the unit.
                            switch (BitConverter.ToInt32((byte[])unitObj, 0))
                            {
                                case 25:
                                    lengthUnit = LengthUnit.Millimeter;
                                    break;
                                case 24:
                                    lengthUnit = LengthUnit.Inch;
                                    break;
                                case 2:
                                    lengthUnit = LengthUnit.Foot;
                                    break;
                                case 31:
                                    lengthUnit = LengthUnit.Meter;
                                    break;
                                default:
                                    break;
                            }

                            if (lengthUnit == LengthUnit.Unknown)
                            {
                                lengthUnit = LengthUnit.Millimeter;
                            }
                        }
                    }
                }
            }
        }

        private static string GetCompanyPath()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"Software\GALVATEC-Soft\GALVATEC-CAD"))
                {
                    if (key != null)
                    {
                        // Expands %NAME% environment-variable references in the stored path before
                        // returning it.
                        return Environment.ExpandEnvironmentVariables((key.GetValue("GALVATEC-COMPANY", string.Empty)).ToString());
                    }
                }
            }

            return string.Empty;
        }

        public static string GetGarviNixFolderPath(GarviNixFolder folder)
        {
            // Region content folders sit under InstallPath\Content; any enum value without a case
            // falls through to an empty string.
            switch (folder)
            {
                case GarviNixFolder.Company:
                    return CompanyPath;
                case GarviNixFolder.WallDetail:
                    return StickFrameDetailPath;
                case GarviNixFolder.RoofDetail:
                    return RoofDetailPath;
                case GarviNixFolder.Installation:
                    return InstallPath;
                case GarviNixFolder.ContentDACH:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "DACH");
                case GarviNixFolder.ContentUK:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "UK");
                case GarviNixFolder.ContentNordic:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Nordic");
                case GarviNixFolder.ContentNorthAmerica:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "NorthAmerica");
                case GarviNixFolder.ContentItaly:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "IT");
                case GarviNixFolder.ContentDutch:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Dutch");
                case GarviNixFolder.ContentGeneral:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "General");
                case GarviNixFolder.ContentJapan:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Japan");
                case GarviNixFolder.ContentLatinAmerica:
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "LatinAmerica");
                case GarviNixFolder.ContentHsbMake:
                    // This folder name differs from the one yielded by GetGarviNixContentPaths.
                    return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "hsbmake");
                case GarviNixFolder.Custom:
                    return Path.Combine(InstallPath, "Custom");
	            case GarviNixFolder.Content:
	                    return Path.Combine(InstallPath, "Content");
	            case GarviNixFolder.CommonApplicationData:
					// These two ignore the install folder and come from the operating system's
					// special-folder lookup.
					return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                case GarviNixFolder.UserApplicationData:
                    return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            }

            return string.Empty;
        }


        /// <summary>
        /// Works as an iterator, so nothing is computed until it is enumerated and InstallPath is
        /// read at that time; it yields ten region folders in a fixed order.
        /// </summary>
        public static IEnumerable<string> GetGarviNixContentPaths()
        {
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "DACH");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "UK");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Nordic");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "NorthAmerica");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "IT");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Dutch");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "General");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "Japan");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "LatinAmerica");
            yield return Path.Combine(InstallPath, "Content" + Path.DirectorySeparatorChar + "GalvatecMake");
        }

        public static string InstallPath
		{
			get
			{
                return installPath;
			}
		}

        public static string CompanyPath
        {
            get
            {
                // With no override, the registry is queried on every get rather than cached.
                if (explicitCompanyPath == null)
                {
                    return GetCompanyPath();
                }
                else
                {
                    return explicitCompanyPath;
                }
            }
            set
            {
                // Equal values return early without an event; the stored override is the expanded
                // form, and because ExpandEnvironmentVariables throws on null, null is only
                // accepted while no override exists.
                if (explicitCompanyPath == value)
                {
                    return;
                }
                explicitCompanyPath = Environment.ExpandEnvironmentVariables(value);
                OnCompanyPathChanged();
            }
        }

        public static string Language
        {
            get
            {
                // Not cached, so each get opens the registry again.
                return ReadLanguage();
            }
        }

        public static string ProgramPath
        {
            get
            {
                return programPath;
            }
        }

        public static string RoofDetailPath
        {
            get
            {
                if (explicitRoofDetailPath == null)
                {
                    // ReadGarviNix refreshes every cached registry value, including the unit, not
                    // only this path.
                    ReadGarviNix();

                    return roofDetailPath;
                }
                else
                {
                    return explicitRoofDetailPath;
                }
            }
            set
            {
                // No equality check here, unlike CompanyPath and LengthUnit, so every assignment
                // raises RoofDetailPathChanged.
                explicitRoofDetailPath = Environment.ExpandEnvironmentVariables(value);
                OnRoofDetailPathChanged();
            }
        }

        public static string StickFrameDetailPath
        {
            get
            {
                if (explicitSFWallDetailPath == null)
                {
                    ReadGarviNix();

                    return sfWallDetailPath;
                }
                else
                {
                    return explicitSFWallDetailPath;
                }
            }
            set
            {
                // Same as RoofDetailPath: every assignment raises the event, even when the value
                // is unchanged.
                explicitSFWallDetailPath = Environment.ExpandEnvironmentVariables(value);
                OnStickFrameDetailPathChanged();
            }
        }

        private static void OnCompanyPathChanged()
        {
            // Each helper invokes its event only when there are subscribers.
            CompanyPathChanged?.Invoke(null, EventArgs.Empty);
        }
        private static void OnStickFrameDetailPathChanged()
        {
            StickFrameDetailPathChanged?.Invoke(null, EventArgs.Empty);
        }
        private static void OnRoofDetailPathChanged()
        {
            RoofDetailPathChanged?.Invoke(null, EventArgs.Empty);
        }

        private static void OnLengthUnitChanged()
        {
            LengthUnitChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
