/*
 * Runs clsDeleteSSL against the machine's certificate stores, using certificates that
 * TemporaryCertificates adds and removes again, and an IIS configuration file written for each
 * test.
 */
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using Xunit;

namespace WindowsFormsApp1.Tests
{
    public class DeleteSslTests
    {
        [Fact]
        public void SetLatestPutsTheNewestThumbprintOnBindingsWhoseHostEndsWithItsSubject()
        {
            using (var certificates = new TemporaryCertificates())
            {
                certificates.Add("My", "example.test", 30);
                // Same subject as the one above, but valid 60 days instead of 30, so it is the one
                // chosen for hosts that end with example.test.
                string newest = certificates.Add("My", "example.test", 60).Thumbprint;
                // A subject equal to a binding's host wins there over the longer-lived
                // example.test certificate, whose subject that host also ends with.
                string own = certificates.Add("My", "www.example.test", 20).Thumbprint;
                string path = TestEnvironment.UseConfig(
                    "<site name='a'><bindings>" +
                    "<binding protocol='https' bindingInformation='*:443:shop.example.test' certificateHash='0123456789ABCDEF0123456789ABCDEF01234567' certificateStoreName='WebHosting' />" +
                    "<binding protocol='https' bindingInformation='*:8443:' certificateHash='0123456789ABCDEF0123456789ABCDEF01234567' />" +
                    "<binding protocol='https' bindingInformation='*:443:www.example.test' />" +
                    "</bindings></site>");

                string message = clsDeleteSSL.setLatestCertificateInIIS();

                var bindings = XDocument.Load(path).Descendants("binding").ToList();
                // The stub writes the hash as uppercase hex without dashes, the same form as
                // Thumbprint, so the strings compare equal.
                Assert.Equal(newest, (string)bindings[0].Attribute("certificateHash"));
                Assert.Equal("MY", (string)bindings[0].Attribute("certificateStoreName"));
                Assert.Equal("1", (string)bindings[0].Attribute("sslFlags"));
                // A binding with an empty host keeps its old hash and gets no sslFlags.
                Assert.Equal("0123456789ABCDEF0123456789ABCDEF01234567", (string)bindings[1].Attribute("certificateHash"));
                Assert.Null(bindings[1].Attribute("sslFlags"));
                Assert.Equal(own, (string)bindings[2].Attribute("certificateHash"));
                Assert.Contains("Old value  0123456789ABCDEF0123456789ABCDEF01234567", message);
            }
        }

        [Fact]
        public void DeleteOldKeepsOnlyTheCertificateOfEachSubjectThatEndsLast()
        {
            using (var certificates = new TemporaryCertificates())
            {
                certificates.Add("My", "old.example.test", 10);
                // It is valid longest but added second of three, so the survivor is chosen by end
                // date, not by order.
                string last = certificates.Add("My", "old.example.test", 40).Thumbprint;
                certificates.Add("My", "old.example.test", 20);

                clsDeleteSSL.deleteOldCertificates();

                using (var store = new X509Store(StoreName.My, StoreLocation.LocalMachine))
                {
                    store.Open(OpenFlags.ReadOnly);
                    // validOnly false counts self-signed, untrusted certificates too, which are
                    // the only kind this test makes.
                    var left = store.Certificates.Find(X509FindType.FindBySubjectName, "old.example.test", false);
                    Assert.Equal(new[] { last }, left.Cast<X509Certificate2>().Select(c => c.Thumbprint));
                }
            }
        }
    }
}
