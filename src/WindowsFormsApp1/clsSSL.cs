/*
 * Requests certificates through wacs for IIS host names that have an HTTP binding but no HTTPS
 * binding on any site. A first ServerManager pass collects every non-empty HTTPS host into a set.
 * A second pass runs InstallSSLCertificate for each non-empty HTTP host missing from that set and
 * concatenates the returned text.
 */
using Microsoft.Web.Administration;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace WindowsFormsApp1
{
    internal class clsSSL
    {
        // Method to install SSL for newly added binding
        public static string installSSLforNewIIS(string _SoftwarePath)
        {
            // Quoted so that a software path containing spaces stays one token, e.g. C:\Tools
            // gives "C:\Tools\win\wacs.exe".
            string wacsPath = "\"" + _SoftwarePath + "\\win\\wacs.exe\"";

            //create dictionary of http bindings
            HashSet<string> hshttpsBindings = new HashSet<string>();
            using (var serverManager = new ServerManager())
            {
                foreach (var site in serverManager.Sites)
                {
                    foreach (var binding in site.Bindings)
                    {
                        if (binding.Protocol == "https")
                        {
                            string domain = binding.Host;
                            if (!string.IsNullOrEmpty(domain))
                            {
                                hshttpsBindings.Add(domain);
                                Console.WriteLine("HTTPS Binding found: " + domain);
                            }
                        }
                    }
                }
            }

            // Assign SSL certificate to IIS bindings
            string message = "";
            using (var serverManager = new ServerManager())
            {
                foreach (var site in serverManager.Sites)
                {
                    foreach (var binding in site.Bindings)
                    {
                        if (binding.Protocol == "http")
                        {
                            string domain = binding.Host;
                            // The set uses the default case-sensitive comparer, so 'Example.com'
                            // over HTTP and 'example.com' over HTTPS count as different hosts.
                            if (!string.IsNullOrEmpty(domain) && !hshttpsBindings.Contains(domain))
                            {
                                Console.WriteLine($"No HTTPS binding for {domain}. Creating SSL certificate...");
                                message = message + InstallSSLCertificate(wacsPath, domain);
                            }
                            else
                            {
                                Console.WriteLine($"HTTPS binding already exists for {domain}. No action required.");
                            }
                        }
                    }
                }
            }
            return message;
        }

        private static string InstallSSLCertificate(string wacsPath, string hostName)
        {
            // The host goes into the command line unquoted, so only letters, digits, '.', '*', '_'
            // and '-' are allowed. For example, 'shop.example.com' passes, while a name containing
            // a space or a quote is reported and skipped without running wacs.
            if (!Regex.IsMatch(hostName, @"^[A-Za-z0-9.*_-]+$"))
                return "\nInvalid host name skipped: " + hostName;
            string arguments = $"{wacsPath} --source iis --host {hostName} --installation iis";
            return (Form1.ExecuteCommand(arguments));
        }
    }
}
