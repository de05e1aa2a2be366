/*
 * Tests a map-server facade against a separate server process started on a free loopback port.
 * Each test starts its own process and reads its first line of standard output before it connects.
 * Each test then runs its steps in a fixed order (connect, create user, log in, then map or user
 * requests) and kills the process in a finally block. The collection below keeps these tests from
 * running in parallel with others.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using lordaLio.altaNo;
using Xunit;

namespace Galvatec.Tests
{
    // Runs alone: starting a process under Mono while other tests load assemblies can hang the fork.
    [CollectionDefinition("MapServer", DisableParallelization = true)]
    public class MapServerCollection { }

    [Collection("MapServer")]
    public class MapServerTests
    {
        // Starts the map-server stand-in (stubs/MapServer) on 127.0.0.1 and returns its ws:// address.
        static Process StartServer(out string address)
        {
            // Port 0 lets the operating system choose a free port; the listener is stopped at once
            // so the server process can bind that same port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MapServer.exe");
            // Type.GetType("Mono.Runtime") is non-null only under Mono; there the executable path
            // is passed, quoted, as mono's first argument, e.g. mono "…/MapServer.exe" 5123, and
            // otherwise the executable is started directly with the port as its only argument.
            bool mono = Type.GetType("Mono.Runtime") != null;
            // Redirecting standard output requires UseShellExecute to be false.
            var info = new ProcessStartInfo(mono ? "mono" : exe, (mono ? "\"" + exe + "\" " : "") + port)
            { UseShellExecute = false, RedirectStandardOutput = true };
            Process server = Process.Start(info);
            // Blocks until the server writes its first line, so no request is sent before it is
            // ready.
            Assert.Equal("listening", server.StandardOutput.ReadLine());
            address = "ws://127.0.0.1:" + port + "/";
            return server;
        }

        [Fact]
        public void LogsInSendsGetsAndRemovesAMap()
        {
            string address;
            Process server = StartServer(out address);
            try
            {
                var facade = new MapServerFacade(address);
                // No Connect or LogIn has happened yet, so sending a map must be refused as
                // unauthenticated.
                Assert.Equal(ErrorCode.UserNotAuthenticated, facade.SendMap("ann", "roof", "plans", new lordaLio.Collections.HsbMap(), 5000).Error);
                Assert.True(facade.Connect(5000).Success);
                Assert.True(facade.CreateUser("ann", "pw", "ann@example.org", 5000).Success);
                // A second CreateUser with the same name must fail even with a different password.
                Assert.Equal(ErrorCode.UserAlreadyExistsErrorCreatingNewUser, facade.CreateUser("ann", "pw2", "ann@example.org", 5000).Error);
                Assert.Equal(ErrorCode.InvalidLogInCredentials, facade.LogIn("ann", "wrong", 5000).Error);
                Assert.True(facade.LogIn("ann", "pw", 5000).Success);

                var map = MapTests.MapWithEveryKind();
                Assert.True(facade.SendMap("ann", "roof", "plans", map, 5000).Success);
                InvokeResult got = facade.GetMap("ann", "roof", "plans", 5000);
                Assert.True(got.Success);
                // The map read back must equal, by HsbMap.Equals, the map that was sent, with
                // every kind of entry from MapTests.MapWithEveryKind.
                Assert.True(map.Equals(got.Map));

                Assert.True(facade.RemoveMap("ann", "roof", "plans", 5000).Success);
                // After removal the same name, group and map key no longer resolve.
                Assert.Equal(ErrorCode.MapNotFound, facade.GetMap("ann", "roof", "plans", 5000).Error);

                // A password with a quote and a backslash is sent escaped.
                Assert.True(facade.CreateUser("cid", "a\"b\\c", "cid@example.org", 5000).Success);
                Assert.True(facade.LogIn("cid", "a\"b\\c", 5000).Success);
            }
            finally
            {
                // Killing in finally stops the server process even when an assertion above throws.
                server.Kill();
            }
        }

        [Fact]
        public void RemoveMapReportsSuccessOnlyOnTheServersAnswer()
        {
            string address;
            Process server = StartServer(out address);
            // The facade is created outside the try so it can still be used after the server is
            // killed.
            var facade = new MapServerFacade(address);
            try
            {
                Assert.True(facade.Connect(5000).Success);
                Assert.True(facade.CreateUser("dan", "pw", "dan@example.org", 5000).Success);
                Assert.True(facade.LogIn("dan", "pw", 5000).Success);
            }
            finally
            {
                server.Kill();
            }
            // Waiting for exit makes sure the process is gone before RemoveMap, so its 500 ms
            // timeout passes with no answer and the call reports RequestTimeout instead of
            // success.
            server.WaitForExit();

            // The server is gone, so no answer confirms the removal.
            Assert.Equal(ErrorCode.RequestTimeout, facade.RemoveMap("dan", "roof", "plans", 500).Error);
        }

        [Fact]
        public void SendsForgotPasswordRequestsAndDeletesALoggedInUser()
        {
            string address;
            Process server = StartServer(out address);
            try
            {
                var facade = new MapServerFacade(address);
                // A new facade is not connected until Connect succeeds.
                Assert.False(facade.IsConnected);
                Assert.True(facade.Connect(5000).Success);
                Assert.True(facade.IsConnected);
                Assert.True(facade.CreateUser("bob", "pw", "bob@example.org", 5000).Success);
                Assert.True(facade.SendForgetPasswordRequest("bob", 5000).Success);

                // Without a session of its own the facade sends no delete request.
                Assert.Equal(ErrorCode.UserNotAuthenticated, facade.DeleteUser("bob", 5000).Error);
                Assert.True(facade.LogIn("bob", "pw", 5000).Success);
                Assert.True(facade.DeleteUser("bob", 5000).Success);
                // After the user is deleted, the same credentials no longer log in.
                Assert.False(facade.LogIn("bob", "pw", 5000).Success);
            }
            finally
            {
                server.Kill();
            }
        }
    }
}
