using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

namespace WindowsFormsApp1
{
    internal class clsSSL2
    {
        /// <summary>
        /// Checks IIS certificates and renews those that expire soon or are missing, using the wacs path parameter.
        /// </summary>
        /// <param name="_SoftwarePath">The path to the WACS installation.</param>
        /// <returns>A message detailing the actions taken.</returns>
        public static string CheckAndRenewCertificatesIIS(string _SoftwarePath)
        {
            string wacsPath = "\"" + _SoftwarePath + "\\win\\wacs.exe\"";

            HashSet<string> handledDomains = new HashSet<string>();
            string message = "";

            // Open the IIS server manager
            using (var serverManager = new ServerManager())
            {
                // Iterate over all sites and their HTTPS bindings
                foreach (var site in serverManager.Sites)
                {
                    // A host that has several HTTPS bindings is checked, and may be renewed, once
                    // per binding.
                    foreach (var binding in site.Bindings)
                    {
                        if (binding.Protocol == "https")
                        {
                            string domain = binding.Host;
                            if (!string.IsNullOrEmpty(domain))
                            {
                                // Check if there is an existing SSL certificate for the binding
                                string thumbprint = binding.CertificateHash != null ? BitConverter.ToString(binding.CertificateHash).Replace("-", "") : null;

                                if (thumbprint != null)
                                {
                                    // The WebHosting store is searched first, then the personal
                                    // store, where setLatestCertificateInIIS binds certificates.
                                    X509Certificate2 cert = GetCertificateFromWebHostingStore(thumbprint) ?? GetCertificateByThumbprint(thumbprint);
                                    if (cert != null)
                                    {
                                        // Check if the certificate expires within the next 15 days
                                        if (cert.NotAfter <= DateTime.Now.AddDays(15))
                                        {
                                            Console.WriteLine($"Certificate for {domain} is expired. Renewing SSL certificate...");
                                            message = message + "\n" + $"{domain} Certificate is expired. Renewing SSL certificate...";
                                            message = message + InstallSSLCertificate(wacsPath, domain);
                                        }
                                        else
                                        {
                                            Console.WriteLine($"Certificate for {domain} is valid until {cert.NotAfter}. No action required.");
                                            message = message + $"\n{domain} Certificate valid until {cert.NotAfter}. No action required.";
                                        }
                                    }
                                    else
                                    {
                                        // Certificate is not found in either store, so install it
                                        Console.WriteLine($"No certificate found for {domain}. Creating SSL certificate...");
                                        message = message + "\n" + $"{domain} No certificate found. Creating SSL certificate...";
                                        message = message + InstallSSLCertificate(wacsPath, domain);
                                    }
                                    handledDomains.Add(domain);
                                }
                            }
                        }
                    }
                }
            }

            return message;
        }

        /// <summary>
        /// Gets the certificate from the Web Hosting store by thumbprint.
        /// </summary>
        /// <param name="thumbprint">The certificate thumbprint.</param>
        /// <returns>The certificate if found; otherwise, null.</returns>
        private static X509Certificate2 GetCertificateFromWebHostingStore(string thumbprint)
        {
            using (X509Store store = new X509Store("WebHosting", StoreLocation.LocalMachine))
            {
                store.Open(OpenFlags.ReadOnly);
                // validOnly is false, so expired certificates are still found and go through the
                // expiry check.
                X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprint, false);
                if (certs.Count > 0)
                {
                    return certs[0]; // Return the first matching certificate
                }
            }
            return null; // Return null if no certificate is found
        }

        /// <summary>
        /// Retrieves a certificate from the store based on its thumbprint.
        /// </summary>
        /// <param name="thumbprint">The thumbprint of the certificate to retrieve.</param>
        /// <returns>An X509Certificate2 object representing the certificate if found; otherwise, null.</returns>
        static X509Certificate2 GetCertificateByThumbprint(string thumbprint)
        {
            // Open the certificate store
            using (X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
            {
                // Open the store in read-only mode
                store.Open(OpenFlags.ReadOnly);

                // Find the certificate by its thumbprint
                X509Certificate2Collection certs = store.Certificates.Find(
                    X509FindType.FindByThumbprint,
                    thumbprint,
                    false); // Set to false to allow for non-valid certificates

                // If certificate found, return it
                if (certs.Count > 0)
                {
                    return certs[0]; // Return the first certificate found
                }
            }
            return null; // Return null if certificate not found
        }

        /// <summary>
        /// Installs an SSL certificate for the specified hostname using wacs.
        /// </summary>
        /// <param name="wacsPath">The path to the WACS executable.</param>
        /// <param name="hostName">The hostname for which to install the SSL certificate.</param>
        /// <returns>The result of the wacs execution.</returns>

        private static string InstallSSLCertificate(string wacsPath, string hostName)
        {
            // Same character filter as for installation: a host name cannot add spaces, quotes or
            // options to the wacs command line.
            if (!Regex.IsMatch(hostName, @"^[A-Za-z0-9.*_-]+$"))
                return "\nInvalid host name skipped: " + hostName;
            string arguments = $"{wacsPath} --source iis --host {hostName} --installation iis";

            return (Form1.ExecuteCommand(arguments));
        }
    }
}
