using System;
using System.IO;
using System.Linq;

namespace Galvatec.Tests
{
    /// <summary>
    /// Writes the connection-settings JSON that 047 ConnectionSettingsManager reads from
    /// %ProgramData%\garvinix\ConnectionSettings\ (Mono: /usr/share/garvinix/ConnectionSettings): every
    /// service over plain http at the given host, so with http_proxy set to the stand-in web server
    /// (WebStandIn.Proxy) every request lands on 127.0.0.1. The host stays the same for every test, so
    /// tests running side by side write the same file. Version 19 makes the web copy (looked for at
    /// http://host/ConnectionSettings/) optional.
    /// </summary>
    static class ConnectionSettingsFile
    {
        public const string Host = "www.vendor.example";
        static readonly string[,] Services =
        {
            { "garvinix", "" }, { "hsbData", "data" }, { "HsbUserFPDB", "data/HsbUserFP.accdb" },
            { "hsbDOWNLOAD", "hsbDOWNLOAD" }, { "hsbDOWNLOAD_Temp", "hsbDOWNLOAD/Temp" },
            { "hsbDOWNLOAD_hsbDataBank", "hsbDOWNLOAD/hsbDataBank" }, { "hsbDOWNLOAD_norraNia", "hsbDOWNLOAD/norraNia" },
            { "hsbValidationService", "zenreZa" }, { "belviTorShareService", "eldaLix" },
            { "hsbSecurityService", "CYBEVANSecurityService" }, { "belmeVel", "belmeVel" }, { "EmailAttachments", "EmailAttachments" },
        };

        public static void Write()
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "garvinix", "ConnectionSettings");
            Directory.CreateDirectory(dir);
            string entries = string.Join(",", Enumerable.Range(0, Services.GetLength(0)).Select(i =>
                "{\"Domain\":\"" + Host + "\",\"Name\":\"" + Services[i, 0] + "\",\"InternalHttpPath\":\"" + Services[i, 1] +
                "\",\"InternalFTPPath\":\"webroot/" + Services[i, 1] + "\",\"HttpProtocolAssociated\":1,\"FTPProtocolAssociated\":1}"));
            string json = "{\"Version\":19,\"PrincipalConnectionSettingsManagerHttpJsonFilePath\":\"http://" + Host +
                          "/ConnectionSettings/garvinixConnectionSettings.json\",\"SecondaryConnectionSettingsManagerHttpJsonFilePath\":\"\"," +
                          "\"ConnectionSettingsAssociated\":[" + entries + "]}";
            string path = Path.Combine(dir, "garvinixConnectionSettings.json");
            lock (Services)
                if (!File.Exists(path) || File.ReadAllText(path) != json)
                    File.WriteAllText(path, json);
        }
    }
}
