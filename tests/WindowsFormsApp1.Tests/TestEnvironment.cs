using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WindowsFormsApp1.Tests
{
    /// <summary>
    /// Puts stubs/ first on PATH, as the README's start command does, and writes the IIS
    /// configuration that a test needs.
    /// </summary>
    static class TestEnvironment
    {
        public static readonly string Stubs;

        static TestEnvironment()
        {
            var folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
                folder = folder.Parent;
            Stubs = Path.Combine(folder.FullName, "stubs");
            Environment.SetEnvironmentVariable("PATH", Stubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
        }

        /// <summary>Writes an applicationHost.config with these sites and points the IIS stand-in at it.</summary>
        public static string UseConfig(string sites)
        {
            string path = Path.Combine(Path.GetTempPath(), "applicationHost." + Guid.NewGuid() + ".config");
            File.WriteAllText(path, "<configuration><system.applicationHost><sites>" + sites + "</sites></system.applicationHost></configuration>");
            Environment.SetEnvironmentVariable("APPLICATIONHOST_CONFIG", path);
            return path;
        }

        /// <summary>Makes a self-signed certificate with openssl: cert.pem and key.pem in the folder returned.</summary>
        public static string MakeCertificate(string subject, int days)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            var process = Process.Start(new ProcessStartInfo("openssl", $"req -x509 -newkey rsa:2048 -nodes -keyout key.pem -out cert.pem -subj /CN={subject} -days {days}") { WorkingDirectory = folder, UseShellExecute = false, RedirectStandardError = true });
            process.StandardError.ReadToEnd();
            process.WaitForExit();
            return folder;
        }
    }

    /// <summary>Certificates added to the machine's stores by a test, removed again at its end.</summary>
    sealed class TemporaryCertificates : IDisposable
    {
        readonly List<(string store, X509Certificate2 certificate)> added = new List<(string, X509Certificate2)>();

        public X509Certificate2 Add(string storeName, string subject, int days)
        {
            string folder = TestEnvironment.MakeCertificate(subject, days);
            var certificate = new X509Certificate2(Path.Combine(folder, "cert.pem"));
            Directory.Delete(folder, true);
            using (var store = new X509Store(storeName, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadWrite);
                store.Add(certificate);
            }
            added.Add((storeName, certificate));
            return certificate;
        }

        public void Dispose()
        {
            foreach (var (storeName, certificate) in added)
                using (var store = new X509Store(storeName, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadWrite);
                    store.Remove(certificate);
                }
        }
    }

    /// <summary>Collects what the logger hands to submitLog, as the window does.</summary>
    sealed class LogCapture : IDisposable
    {
        readonly List<string> messages = new List<string>();

        public LogCapture()
        {
            clsLogFile.submitLog = (message, reset, level) => { lock (messages) messages.Add(message); };
        }

        /// <summary>All messages so far, once they contain every text (they arrive in any order) or ten seconds have passed.</summary>
        public string WaitFor(params string[] texts)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                string all;
                lock (messages)
                    all = string.Join("\n", messages);
                if (Array.TrueForAll(texts, all.Contains) || watch.Elapsed > TimeSpan.FromSeconds(10))
                    return all;
                Thread.Sleep(20);
            }
        }

        public void Dispose()
        {
            clsLogFile.submitLog = null;
        }
    }
}
