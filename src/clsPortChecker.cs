using System;
using System.Diagnostics;
using System.Linq;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;

public class clsPortChecker
{

    public static void FindHttpsPorts(string processName)
    {
        try
        {
            // Start the netstat process
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "netstat",
                    Arguments = "-ano",  // Flags to list listening ports with process IDs
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();

            // Read the output
            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Parse the output for port details
            var ports = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                              .Where(line => line.Contains("LISTENING"))
                              .Select(line => ParseNetstatLine(line, processName))
                              .Where(info => info != null) // Filter only lines for the specified process
                              .ToList();

            // Find and output ports for the specified process that support HTTPS
            if (ports.Any())
            {
                Console.WriteLine($"Checking ports listened by process '{processName}' for HTTPS support:");
                foreach (var port in ports)
                {
                    bool isHttps = TestHttpsConnection("127.0.0.1", port.Value);
                    Console.WriteLine($"Port: {port}, Is HTTPS: {isHttps}");
                    clsLogFile.toLog(5, $"Checking ports listened by process '{processName}' for HTTPS support:Port: {port}, Is HTTPS: {isHttps}");
                }
            }
            else
            {
                Console.WriteLine($"No listening ports found for process '{processName}'.");
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error: {ex.Message}");
        }
    }

    /// <summary>
    /// Expects the netstat -ano columns Proto, Local Address, Foreign Address, State, PID; returns
    /// null for lines that do not parse or that belong to another process.
    /// </summary>
    private static int? ParseNetstatLine(string line, string processName)
    {
        try
        {
            var parts = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var localEndPoint = parts[1];
            int processId = int.Parse(parts[4]);

            // Check if the process ID matches any process with the given name
            if (Process.GetProcessesByName(processName).Any(p => p.Id == processId))
            {
                var addressParts = localEndPoint.Split(':');
                int port = int.Parse(addressParts.Last());
                return port;
            }
        }
        catch
        {
            // If parsing fails, consider the line irrelevant
        }
        return null;
    }

    /// <summary>
    /// True only when the TLS handshake finishes; a refused connection, a plain HTTP listener or
    /// any other exception gives false.
    /// </summary>
    private static bool TestHttpsConnection(string host, int port)
    {
        try
        {
            using (var tcpClient = new TcpClient())
            {
                tcpClient.Connect(host, port);
                // A listener that never answers the hello ends the handshake after five seconds.
                tcpClient.ReceiveTimeout = 5000;
                using (var sslStream = new SslStream(tcpClient.GetStream(), false, ValidateServerCertificate))
                {
                    sslStream.AuthenticateAsClient(host);
                    return true; // Successful HTTPS connection
                }
            }
        }
        catch
        {
            return false; // Connection failed, possibly not HTTPS
        }
    }

    /// <summary>
    /// Always returns true, so the probe shows whether TLS is spoken, not whether the certificate
    /// is valid for the host.
    /// </summary>
    private static bool ValidateServerCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
    {
        // Accept any server certificate for testing purposes
        return true;
    }



    /// <summary>
    /// Matches only entries whose Hostname:port, Certificate Hash and Application ID lines follow
    /// one another; IP:port entries never match. appId is passed without braces.
    /// </summary>
    public static void FindPortForAppId(string appId)
    {
        try
        {
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "netsh",
                    Arguments = "http show sslcert",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();

            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            // Use regex to extract SSL bindings and their corresponding App IDs
            var regex = new Regex(
                @"Hostname:port\s*:\s*(\S+)\s+" +
                @"Certificate Hash\s*:\s*\S+\s+" +
                @"Application ID\s*:\s*{" + Regex.Escape(appId) + "}",
                RegexOptions.Multiline | RegexOptions.IgnoreCase
            );

            var matches = regex.Matches(output);

            if (matches.Count > 0)
            {
                Console.WriteLine($"Ports associated with App ID {appId}:");
                foreach (Match match in matches)
                {
                    var ipPort = match.Groups[1].Value;
                    var ip = ipPort.Split(':')[0];
                    // For "example.com:443" this gives host "example.com" and port "443".
                    var port = ipPort.Split(':')[1];
                    Console.WriteLine($"IP: {ip}, Port: {port}");
                    clsLogFile.toLog(5, $"Ports associated with App ID {appId} : " + port);
                }
            }
            else
            {
                Console.WriteLine($"No ports found for App ID {appId}.");
                clsLogFile.toLog(5,$"No ports found for App ID {appId}.");
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error: {ex.Message}");
        }
    }

    /// <summary>
    /// Returns the port of the first accepted hostname entry followed by an Application ID line
    /// containing targetAppId, or an empty string when none is found or netsh fails.
    /// </summary>
    public static string FindPortForAppIdAndHost(string targetAppId, string host)
    {
        try
        {
            var process = new Process
            {
                StartInfo = new ProcessStartInfo
                {
                    FileName = "netsh",
                    Arguments = "http show sslcert",
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                }
            };
            process.Start();

            string output = process.StandardOutput.ReadToEnd();
            process.WaitForExit();

            string[] lines = output.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                // Extract the hostname and application ID from the netsh output

                string hostnamePort = null;

                // A line such as "Hostname:port : example.com:443" splits on ':' into four parts;
                // the last part, "443", is the value kept.
                foreach (var loopLine in lines)
                {
                    // Check if the line contains the hostname:port
                    if (loopLine.Contains("Hostname:port"))
                    {
                        // Each entry starts without a port, so none is kept from an earlier entry.
                        hostnamePort = null;
                        // A host of two characters or fewer disables the filter, so any hostname
                        // entry is accepted; otherwise the match is a substring test.
                        if (!(host.Length <= 2))
                        {
                            if (loopLine.Contains(host))
                            {
                                // Assuming the format is "Hostname:port : <hostname>:<port>"
                                hostnamePort = loopLine.Split(':')[3].Trim();
                            }
                        }
                        else
                        {
                            // Assuming the format is "Hostname:port : <hostname>:<port>"
                            hostnamePort = loopLine.Split(':')[3].Trim();
                        }
                    }
                    // Check if the line contains the Application ID

                    else if (loopLine.Contains("IP:port"))
                    {
                        hostnamePort = null;
                        continue;
                    }
                    else if (loopLine.Contains("Application ID"))
                    {
                        // targetAppId is matched case-sensitively as a substring; the port used is
                        // the one from this entry's hostname line, if it was accepted.
                        if (loopLine.Contains(targetAppId))
                        {
                            if (hostnamePort == null)
                            {
                                // An Application ID line of an IP:port entry or of a hostname
                                // entry that was not accepted is ignored.
                                continue;
                            }
                            // Assuming the format is "Application ID : <application-id>"
                            clsLogFile.toLog(5, "Ports associated with App ID " + targetAppId + " : " + hostnamePort);
                            return hostnamePort;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error reading the file: {ex.Message}");
            }
            return "";

        }
        catch (Exception ex)
        {
            Console.WriteLine($"Error: {ex.Message}");
            return "";
        }
    }
}
