using System;
using System.Collections.Generic;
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
    /// http://host/ConnectionSettings/) optional. Services named in <paramref name="at"/> go to their
    /// own host and protocol instead (https = 2, http = 1).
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

        public static string FilePath =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "garvinix", "ConnectionSettings", "garvinixConnectionSettings.json");

        public static void Write(IDictionary<string, Tuple<string, int>> at = null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            string entries = string.Join(",", Enumerable.Range(0, Services.GetLength(0)).Select(i =>
            {
                Tuple<string, int> own = at != null && at.ContainsKey(Services[i, 0]) ? at[Services[i, 0]] : Tuple.Create(Host, 1);
                return "{\"Domain\":\"" + own.Item1 + "\",\"Name\":\"" + Services[i, 0] + "\",\"InternalHttpPath\":\"" + Services[i, 1] +
                       "\",\"InternalFTPPath\":\"webroot/" + Services[i, 1] + "\",\"HttpProtocolAssociated\":" + own.Item2 + ",\"FTPProtocolAssociated\":1}";
            }));
            string json = "{\"Version\":19,\"PrincipalConnectionSettingsManagerHttpJsonFilePath\":\"http://" + Host +
                          "/ConnectionSettings/garvinixConnectionSettings.json\",\"SecondaryConnectionSettingsManagerHttpJsonFilePath\":\"\"," +
                          "\"ConnectionSettingsAssociated\":[" + entries + "]}";
            lock (Services)
                if (!File.Exists(FilePath) || File.ReadAllText(FilePath) != json)
                    File.WriteAllText(FilePath, json);
        }
    }
}
