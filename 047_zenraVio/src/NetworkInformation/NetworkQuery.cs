/*
 * Static network helpers. They list nearby Wi-Fi BSSIDs through the NativeWifi WlanClient, run a
 * traceroute on a worker thread and collect the hop addresses, classify IPv4 addresses as private,
 * and ask public web services for the machine's public address. The traceroute and public-address
 * calls return at once. Their results arrive later through an optional callback on the worker
 * thread and are also stored in TraceRTResult and SavedPublicIP. lockObject is held for the whole
 * of each trace, so concurrent traces run one after another, and reading TraceRTResult waits until
 * a running trace ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using NativeWifi;
using VRK.Net;
using System.Diagnostics;
using System.Windows.Forms;

namespace zenraVio.NetworkInformation
{
    public static class NetworkQuery
    {
        static object lockObject = new object();
        

        private static IEnumerable<IPAddress> traceRTResult;
        /// <summary>
        /// Never returns null: if no trace has finished yet, an empty list is created on first
        /// read. After a trace, it returns the list that trace built.
        /// </summary>
        public static IEnumerable<IPAddress> TraceRTResult
        {
            get
            {
                lock (lockObject)
                {
                    if (traceRTResult == null)
                        traceRTResult = new List<IPAddress>();

                    return traceRTResult;
                }
            }

            private set { traceRTResult = value; }
        }


        private static string savedPublicIP;
        /// <summary>
        /// Null until a GetPublicIPAsync call completes. It then holds whatever GetPublicIP
        /// returned, including an empty string when every service failed.
        /// </summary>
        public static string SavedPublicIP
        {
            get { return savedPublicIP; }
            private set { savedPublicIP = value; }
        }

        /// <summary>
        /// Walks every BSS entry of every wireless interface and writes each BSSID as lowercase
        /// two-digit hex with no separators; for example, bytes 0x0A, 0x1B, 0xFF become "0a1bff".
        /// Entries with a null BSSID or a null SSID are skipped. A BSSID seen on two interfaces is
        /// listed twice.
        /// </summary>
        public static IEnumerable<string> GetAvailableWifiMacAddressCollection()
        {
            var client = new WlanClient();
            var bssidCollection = new List<string>();

            foreach (WlanClient.WlanInterface wlanIface in client.Interfaces)
            {
                var bssNetworks = wlanIface.GetNetworkBssList();

                foreach (var network in bssNetworks)
                {
                    var bssEntry = network;

                    var mac = bssEntry.dot11Bssid;

                    if (mac != null && bssEntry.dot11Ssid.SSID != null)
                    {
                        var macLength = (uint)mac.Length;
                        var macAddress = new string[macLength];

                        for (var i = 0; i < macLength; i++)
                            macAddress[i] = mac[i].ToString("x2");

                        var macDisplay = string.Join("", macAddress);

                        bssidCollection.Add(macDisplay);
                    }


                }
            }

            return bssidCollection;
        }

        

        /// <summary>
        /// Keeps only public IPv4 hops plus IPv6 hops. No callback is given, so the result is read
        /// from TraceRTResult once the trace ends.
        /// </summary>
        public static void TraceRtPublic(string hostNameOrAddress)
        {
            TraceRt(hostNameOrAddress, null, true);
        }

        public static void TraceRt(string hostNameOrAddress, bool onlyPublicIP4)
        {
            TraceRt(hostNameOrAddress, null, onlyPublicIP4: onlyPublicIP4);
        }

        /// <summary>
        /// Returns immediately. A null or empty host starts nothing, and the callback is then never
        /// invoked. The trace runs on a new foreground thread, which keeps the process alive until
        /// the trace completes.
        /// </summary>
        public static void TraceRt(string hostNameOrAddress, Action<IEnumerable<IPAddress>> callback, bool onlyPublicIP4)
        {
            if (string.IsNullOrEmpty(hostNameOrAddress)) return;
            new Thread(rt =>
            {
                lock (lockObject)
                { 
                    var traceResult = new List<IPAddress>();

                    // After Trace() the worker blocks on doneEvent until the Done handler signals
                    // it. This way the using blocks dispose the tracer and the event only after
                    // the trace has finished.
                    using (var t = new Tracert())
                    {
                        using (var doneEvent = new AutoResetEvent(false))
                        {
                            t.HostNameOrAddress = hostNameOrAddress;

                            int nodeCount = 0;
                            int roundTripMoreThanZero = 0;
                            t.RouteNodeFound += (sender, e) =>
                            {
                                nodeCount++;

                                if (e.Node.RoundTripTime > 0)
                                    roundTripMoreThanZero++;

                                Trace.WriteLine(e.Node.RoundTripTime);
                                Trace.WriteLine(e.Node.Address);

                                if (e.Node.Address.AddressFamily == AddressFamily.InterNetwork)
                                {
                                    if (onlyPublicIP4)
                                    {
                                        if (!IsPrivateIP4Address(e.Node.Address) && !IsNullIP4Address(e.Node.Address))
                                            traceResult.Add(e.Node.Address);
                                    }
                                    else
                                    {
                                        if (!IsNullIP4Address(e.Node.Address))
                                            traceResult.Add(e.Node.Address);
                                    }
                                }
                                else if (e.Node.Address.AddressFamily == AddressFamily.InterNetworkV6)
                                {
                                    traceResult.Add(e.Node.Address);
                                }
                            };

                            // Publishes the collected list to TraceRTResult and passes the same
                            // list to the callback, on whichever thread raises Done.
                            t.Done += (c, e) =>
                            {
                                doneEvent.Set();
                                TraceRTResult = traceResult;
                                if (callback != null)
                                    callback.Invoke(traceResult);
                            };

                            t.Trace();

                            doneEvent.WaitOne();
                        }
                    }
                } 
            
            }).Start();
        }

        /// <summary>
        /// Null counts as a null address, so it is filtered out. Addresses that are not IPv4 are
        /// never counted as null.
        /// </summary>
        private static bool IsNullIP4Address(IPAddress address)
        {
            if (address == null) return true;

            if (address.AddressFamily != AddressFamily.InterNetwork) return false;

            return address.ToString() == "0.0.0.0";
        }
        public static bool IsPrivateIP4Address(IPAddress address)
        {
            if (address == null) return false;

            if (address.AddressFamily != AddressFamily.InterNetwork) return false;

            var parts = address.ToString().Split('.');

            if (parts == null || parts.Count() != 4)
            {
                return false;
            }

            byte a, b, k, d;

            if (!byte.TryParse(parts[0], out a))
                return false;

            if (!byte.TryParse(parts[1], out b))
                return false;

            if (!byte.TryParse(parts[2], out k))
                return false;

            if (!byte.TryParse(parts[3], out d))
                return false;

            // 10.0.0.0/8
            if (a == 10)
                return true;

            // 172.16.0.0/12
            if (a == 172 && b >= 16 && b <= 31)
                return true;

            // 192.168.0.0/16            
            if (a == 192 && b == 168)
                return true;

            // 169.254.0.0/16
            if (a == 169 && b == 254)
                return true;

            return false;
        }


        public static void GetPublicIPAsync()
        {
            GetPublicIPAsync(null);
        }

        /// <summary>
        /// Runs GetPublicIP on a new thread and stores the answer in SavedPublicIP before invoking
        /// the callback, so the callback and later readers see the same value.
        /// </summary>
        public static void GetPublicIPAsync(Action<string> callback)
        {
            new Thread(publicIP =>
            {
                NetworkQuery.savedPublicIP = GetPublicIP();

                if (callback != null)
                    callback(NetworkQuery.savedPublicIP );

            }).Start();
        }

        /// <summary>
        /// Tries three services in turn and moves to the next one on any exception. The first two
        /// return the response body untrimmed. Returns an empty string when all three fail.
        /// </summary>
        public static string GetPublicIP()
        {
            try             
            {
                System.Net.WebClient c = new System.Net.WebClient();
                string strRemoteAddress = c.DownloadString("http://myip.ozymo.com/");

                return strRemoteAddress;
            }
            catch
            {
                try
                {
                    System.Net.WebClient googleImAliveCheck = new WebClient();
                    string url = "http://automation.whatismyip.com/n09230945.asp";
                    using (WebClient client = new WebClient())
                    return new UTF8Encoding().GetString(googleImAliveCheck.DownloadData(url));
                }
                catch
                {
                    try
                    {
                        WebResponse objResponse = WebRequest.Create("http://checkip.dyndns.org/").GetResponse();
                        System.IO.StreamReader sr = new System.IO.StreamReader(objResponse.GetResponseStream());
                        string strRemoteIsAlive = sr.ReadToEnd();
                        sr.Close();
                        objResponse.Close();

                        if (strRemoteIsAlive == null)
                            return string.Empty;


                        //Find IP Address in the string
                        int first = strRemoteIsAlive.IndexOf("Address: ") + 9;
                        int last = strRemoteIsAlive.LastIndexOf("</body>");
                        // The third service returns HTML, so the address is cut out of the text.
                        // For example, "Address: " at index 100 makes first 109, and "</body>" at
                        // 120 makes last 120, so the 11 characters between them are returned. When
                        // last does not come after first, the result is empty.
                        if (first >= 0)
                        {
                            if (last - first > 0)
                            {
                                strRemoteIsAlive = strRemoteIsAlive.Substring(first, last - first);
                                return strRemoteIsAlive;
                            }
                        }

                        return string.Empty;
                    }
                    catch
                    {
                        return string.Empty;
                    }
                }
            }
        }

    }
}
