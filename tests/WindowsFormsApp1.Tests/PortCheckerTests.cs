/*
 * Checks clsPortChecker against listeners in a python child process, a small IIS configuration,
 * and a fake netsh script put first on PATH.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Xunit;

namespace WindowsFormsApp1.Tests
{
    public class PortCheckerTests
    {
        const string IisAppId = "4dc3e181-e14b-4a21-b022-59fc669b0914";

        /// <summary>
        /// Two HTTPS bindings carry a certificate hash, on 8443 and 9443; the one on 7443 has none,
        /// so it must not be reported.
        /// </summary>
        const string Sites =
            "<site name='a'><bindings>" +
            "<binding protocol='https' bindingInformation='*:8443:a.example.test' certificateHash='0123456789ABCDEF0123456789ABCDEF01234567' />" +
            "<binding protocol='https' bindingInformation='*:9443:b.example.test' certificateHash='0123456789ABCDEF0123456789ABCDEF01234567' />" +
            "<binding protocol='https' bindingInformation='*:7443:c.example.test' />" +
            "</bindings></site>";

        // The listeners stand in another process: under Mono the test's own one holds the window
        // system's wake-up listener, which never answers a TLS handshake.
        [Fact]
        public void FindHttpsPortsTellsTheTlsListenerOfAProcessFromThePlainOne()
        {
            // A one-day certificate for localhost, used by the listener that speaks TLS.
            string certificate = TestEnvironment.MakeCertificate("localhost", 1);
            string script = Path.Combine(TestEnvironment.Stubs, "..", "tests", "WindowsFormsApp1.Tests", "listeners.py");
            var listeners = Process.Start(new ProcessStartInfo("python3", $"\"{script}\" \"{certificate}/cert.pem\" \"{certificate}/key.pem\"") { UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true });
            try
            {
                // The script's first output line lists its ports; the assertions expect the first
                // to be the TLS one and the other two to be plain.
                string[] ports = listeners.StandardOutput.ReadLine().Split(' ');
                using (var log = new LogCapture())
                {
                    // Uses the name the system gives the python process, so the search targets
                    // that process.
                    string name = Process.GetProcessById(listeners.Id).ProcessName;
                    // The search runs on a worker with a 30-second limit, so a handshake that
                    // never ends fails the test instead of hanging it.
                    Assert.True(Task.Run(() => clsPortChecker.FindHttpsPorts(name)).Wait(TimeSpan.FromSeconds(30)));

                    string messages = log.WaitFor($"Port: {ports[0]}, Is HTTPS:", $"Port: {ports[1]}, Is HTTPS:", $"Port: {ports[2]}, Is HTTPS:");
                    Assert.Contains($"Port: {ports[0]}, Is HTTPS: True", messages);
                    Assert.Contains($"Port: {ports[1]}, Is HTTPS: False", messages);
                    Assert.Contains($"Port: {ports[2]}, Is HTTPS: False", messages);
                }
            }
            finally
            {
                // This is done in finally, so the listeners and the key files don't outlive a
                // failing test.
                listeners.Kill();
                Directory.Delete(certificate, true);
            }
        }

        [Fact]
        public void FindPortForAppIdLogsThePortsOfHttpsBindingsWithACertificate()
        {
            TestEnvironment.UseConfig(Sites);
            using (var log = new LogCapture())
            {
                clsPortChecker.FindPortForAppId(IisAppId);

                string messages = log.WaitFor(": 8443", ": 9443");
                Assert.Contains($"Ports associated with App ID {IisAppId} : 8443", messages);
                Assert.Contains($"Ports associated with App ID {IisAppId} : 9443", messages);
                Assert.DoesNotContain("7443", messages);
            }
        }

        [Fact]
        public void FindPortForAppIdAndHostKeepsToItsHostAndFindsNoneForAnUnknownId()
        {
            TestEnvironment.UseConfig(Sites);

            // With only the IIS configuration, the host picks 9443 out of the two ports that have
            // a certificate; an ID not in the configuration gives an empty string.
            Assert.Equal("9443", clsPortChecker.FindPortForAppIdAndHost(IisAppId, "b.example.test"));
            Assert.Equal("", clsPortChecker.FindPortForAppIdAndHost("00000000-0000-0000-0000-000000000000", ""));

            // Another program's entry comes first in HTTP.sys's table, which IIS's stand-in can't write.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // The fake prints two entries: a.example.test:7443 under another ID, then
            // b.example.test:9443 under IisAppId.
            File.WriteAllText(Path.Combine(folder, "netsh"), "#!/bin/sh\nprintf '" +
                "    Hostname:port : a.example.test:7443\\n    Application ID : {11111111-1111-1111-1111-111111111111}\\n\\n" +
                $"    Hostname:port : b.example.test:9443\\n    Application ID : {{{IisAppId}}}\\n'\n");
            Process.Start("chmod", $"+x \"{folder}/netsh\"").WaitForExit();
            string path = Environment.GetEnvironmentVariable("PATH");
            // The folder is placed ahead of stubs/ so this netsh is the one found.
            Environment.SetEnvironmentVariable("PATH", folder + Path.PathSeparator + path);
            try
            {
                // The result is empty even though the IIS configuration has an HTTPS binding with
                // a certificate for a.example.test, so the host's entry in this table decides.
                Assert.Equal("", clsPortChecker.FindPortForAppIdAndHost(IisAppId, "a.example.test"));
            }
            finally
            {
                // PATH is process-wide, so it is put back for the tests that follow.
                Environment.SetEnvironmentVariable("PATH", path);
                Directory.Delete(folder, true);
            }
        }
    }
}
