/*
 * Prunes and rebinds certificates in the LocalMachine personal store. deleteOldCertificates groups
 * every certificate there by simple subject name and removes all but the latest-expiring one in
 * each group. setLatestCertificateInIIS kills running InetMgr processes. It then maps each simple
 * name to its latest unexpired certificate and writes the matching thumbprints into the HTTPS
 * bindings of all IIS sites. It commits once and launches iisreset, returning a multi-line log of
 * what it did.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
namespace WindowsFormsApp1
{
    internal class clsDeleteSSL
    {
        public static void deleteOldCertificates()
        {
            // LocalMachine\My is also where GetLatestSslCertificatesGroupedByIssuedTo reads from,
            // so pruning here limits what the binding path can choose.
            X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
            try
            {
                store.Open(OpenFlags.ReadWrite);

                // Group certificates by domain name (SimpleName)
                var certificatesGroupedByDomain = new Dictionary<string, List<X509Certificate2>>();

                // The whole store is grouped before any Remove runs, so nothing is removed while
                // this enumeration is live; every certificate counts, whatever its purpose.
                foreach (var cert in store.Certificates)
                {
                    string simpleName = cert.GetNameInfo(X509NameType.SimpleName, false);
                    if (!certificatesGroupedByDomain.ContainsKey(simpleName))
                    {
                        certificatesGroupedByDomain[simpleName] = new List<X509Certificate2>();
                    }
                    certificatesGroupedByDomain[simpleName].Add(cert);
                }

                // For each domain, keep the newest certificate and delete the rest
                foreach (var domainGroup in certificatesGroupedByDomain)
                {
                    // Newest expiry comes first and index 0 is kept, even when it has already
                    // expired; e.g. expiries in March and June keep June's, and ties keep the one
                    // enumerated first because OrderByDescending is stable.
                    var certificates = domainGroup.Value.OrderByDescending(c => c.NotAfter).ToList();
                    Console.WriteLine($"Certificates for '{domainGroup.Key}':");

                    for (int i = 0; i < certificates.Count; i++)
                    {
                        if (i == 0)
                        {
                            // Keep the latest certificate
                            Console.WriteLine($"Keeping certificate: {certificates[i].Thumbprint}, Expiry: {certificates[i].NotAfter}");
                        }
                        else
                        {
                            // Delete the older certificates
                            Console.WriteLine($"Deleting certificate: {certificates[i].Thumbprint}, Expiry: {certificates[i].NotAfter}");
                            // Each removal takes effect at once; if one throws, the catch below
                            // ends the run with earlier removals done and later groups untouched.
                            store.Remove(certificates[i]);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("An error occurred: " + ex.Message);
            }
            finally
            {
                store.Close();
            }
        }
        public static string setLatestCertificateInIIS()
        {

            // Stop IIS services
            stopIIS();

            // Get the latest SSL certificates grouped by 'Issued To'
            var latestCerts = GetLatestSslCertificatesGroupedByIssuedTo();

            // An empty map means no certificate has a future expiry; IIS is left as is, though
            // InetMgr has already been killed.
            if (latestCerts.Count == 0)
            {
                return ("No valid SSL certificates found.");
            }

            // Assign the latest SSL certificates to IIS sites
            return (SetSslCertificateInIisForAllSites(latestCerts));
        }
        /// <summary>
        /// Kills each process named InetMgr and waits without a timeout for it to exit; the first
        /// failure returns its error at once, skipping any remaining processes.
        /// </summary>
        public static string stopIIS()
        {
            // Stop IIS process
            var iisProcesses = Process.GetProcessesByName("InetMgr");
            if (iisProcesses.Length > 0)
            {
                foreach (var process in iisProcesses)
                {
                    try
                    {
                        process.Kill();
                        process.WaitForExit();
                    }
                    catch (Exception ex)
                    {
                        return ("Error stopping InetMgr: " + ex.Message);
                    }
                }
            }
            else
            {
                return ("InetMgr is not running.");
            }
            return "IIS stopped";

        }

        /// <summary>
        /// Only certificates whose NotAfter is in the future take part, and NotBefore is not
        /// checked. Groups are never empty and their keys are unique, so each value is non-null and
        /// ToDictionary cannot meet a duplicate key.
        /// </summary>
        private static Dictionary<string, X509Certificate2> GetLatestSslCertificatesGroupedByIssuedTo()
        {
            // Open the personal certificate store
            using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);

                // Group certificates by 'Issued To' (subject) and find the latest expiry
                var latestCerts = store.Certificates.Cast<X509Certificate2>()
                    .Where(cert => cert.NotAfter > DateTime.Now) // Valid certificates
                    .GroupBy(cert => cert.GetNameInfo(X509NameType.SimpleName, false)) // Group by subject CN
                    .ToDictionary(
                        group => group.Key, // Issued To (CN)
                        group => group.OrderByDescending(cert => cert.NotAfter).FirstOrDefault() // Get latest cert
                    );

                return latestCerts;
            }
        }

        /// <summary>
        /// All binding edits are saved by the single CommitChanges after the loops, so an exception
        /// before it saves none of them.
        /// </summary>
        private static string SetSslCertificateInIisForAllSites(Dictionary<string, X509Certificate2> latestCerts)
        {
            string message = "";
            // Open IIS server manager
            using (ServerManager serverManager = new ServerManager())
            {
                // Iterate over all sites in IIS
                foreach (var site in serverManager.Sites)
                {
                    Console.WriteLine("Processing site: " + site.Name);
                    message = message + ("\nProcessing site: " + site.Name);
                    // Filter bindings for HTTPS
                    List<Binding> httpsBindings = site.Bindings.Where(b => b.Protocol == "https").ToList();

                    if (httpsBindings.Count == 0)
                    {
                        Console.WriteLine($"No HTTPS bindings found for site '{site.Name}'.");
                        message += ($"\nNo HTTPS bindings found for site '{site.Name}'.");
                        continue;
                    }

                    // Process each HTTPS binding
                    foreach (var binding in httpsBindings)
                    {
                        // Get the associated domain (host) from the binding
                        string domain = binding.Host;
                        // A binding with no host name has nothing to match against the certificate
                        // names and keeps its current certificate.
                        if (string.IsNullOrEmpty(domain))
                        {
                            Console.WriteLine($"No domain associated with the binding for site '{site.Name}', skipping.");
                            message = message + $"\nNo domain associated with the binding for site '{site.Name}', skipping.";
                            continue;
                        }

                        Console.WriteLine("Processing binding for domain: " + domain);
                        message = message + ("\nProcessing binding for domain: " + domain);

                        // Find by matching 'IssuedTo' (subject name) with the end of the domain;
                        // the longest match wins, so a subdomain gets its own certificate first
                        var matchingCert = latestCerts
                            .Where(cert => domain.EndsWith(cert.Key, StringComparison.OrdinalIgnoreCase))
                            .OrderByDescending(cert => cert.Key.Length)
                            .Select(cert => cert.Value)
                            .FirstOrDefault();

                        // Matching is a case-insensitive suffix test. For host 'shop.example.com',
                        // keys 'example.com' (11 chars) and 'shop.example.com' (16) both match and
                        // the longer one wins. 'myexample.com' would also match 'example.com'.
                        if (matchingCert == null)
                        {
                            Console.WriteLine($"No matching SSL certificate found for domain '{domain}'.");
                            message = message + $"\nNo matching SSL certificate found for domain '{domain}'.";
                            continue;
                        }

                        // Update IIS binding with the matching SSL certificate
                        Console.WriteLine($"Updating SSL certificate for binding {binding.EndPoint} on site '{site.Name}' with certificate for '{matchingCert.Subject}'");
                        message = message + $"\nUpdating SSL certificate for binding {binding.EndPoint} on site '{site.Name}' with certificate for '{matchingCert.Subject}'";
                        // Prints the current hash as dash-free hex, the same form as a thumbprint;
                        // a binding with no hash shows an empty value.
                        message = message + $"\nOld value  {(binding.CertificateHash != null ? BitConverter.ToString(binding.CertificateHash).Replace("-", "") : null)}";
                        binding.CertificateHash = null;
                        binding.CertificateHash = StringToByteArray(matchingCert.Thumbprint);
                        message = message + ("\nUpdating SSL certificate for thumbprint " + matchingCert.Thumbprint + " on site '" + site.Name + "' with certificate for '" + matchingCert.Subject + "'");
                        binding.CertificateStoreName = "MY"; // Certificate store name (typically "MY" for personal certificates)

                        
                        // sslFlags 1 turns on Server Name Indication, so IIS chooses the
                        // certificate by host name and several HTTPS hosts can share one IP and
                        // port.
                        binding.SetAttributeValue("sslFlags", 1);
                    }
                }

                // Commit changes to IIS
                serverManager.CommitChanges();
                Console.WriteLine("SSL certificates updated for all sites.");
                message += "\nSSL certificates updated for all sites.";

                // Started after the commit; Process.Start returns without waiting for iisreset to
                // finish.
                Process.Start("iisreset");
            }
            return message;
        }

        /// <summary>
        /// Strips spaces, then parses each character pair as base 16, e.g. '0A FF' gives {0x0A,
        /// 0xFF} and a 40-character thumbprint gives 20 bytes; an odd length makes the last
        /// Substring throw.
        /// </summary>
        private static byte[] StringToByteArray(string hex)
        {
            hex = hex.Replace(" ", "").Trim();
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }
    }
}
