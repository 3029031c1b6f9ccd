/*
 * Checks clsSSL and clsSSL2 with the stubs folder passed as the win-acme folder; the assertions
 * look for the replies in the text each call returns.
 */
using System;
using Xunit;

namespace WindowsFormsApp1.Tests
{
    public class SslTests
    {
        [Fact]
        public void InstallAsksWacsOnlyForHostsWithoutHttpsAndSkipsInvalidNames()
        {
            // Site a has only an HTTP binding, so its host is new; b's host already has HTTPS and
            // is skipped; c's host contains a space and is rejected as invalid.
            TestEnvironment.UseConfig(
                "<site name='a'><bindings><binding protocol='http' bindingInformation='*:80:new.example.test' /></bindings></site>" +
                "<site name='b'><bindings><binding protocol='http' bindingInformation='*:80:secure.example.test' />" +
                "<binding protocol='https' bindingInformation='*:443:secure.example.test' /></bindings></site>" +
                "<site name='c'><bindings><binding protocol='http' bindingInformation='*:80:bad host' /></bindings></site>");

            string message = clsSSL.installSSLforNewIIS(TestEnvironment.Stubs);

            // The request names IIS as both source and installation.
            Assert.Contains("certificate requested for new.example.test (source iis, installation iis)", message);
            Assert.DoesNotContain("secure.example.test", message);
            Assert.Contains("Invalid host name skipped: bad host", message);
        }

        [Fact]
        public void RenewRenewsWhatEndsWithin15DaysOrIsMissingFromBothStores()
        {
            using (var certificates = new TemporaryCertificates())
            {
                // Five days left falls within the 15-day window, so this one is renewed, while the
                // 60-day ones are kept.
                string soon = certificates.Add("WebHosting", "soon.example.test", 5).Thumbprint;
                string later = certificates.Add("WebHosting", "later.example.test", 60).Thumbprint;
                // It is held in My rather than WebHosting and is still found valid, so both stores
                // are searched.
                string personal = certificates.Add("My", "personal.example.test", 60).Thumbprint;
                TestEnvironment.UseConfig(
                    "<site name='a'><bindings>" +
                    $"<binding protocol='https' bindingInformation='*:443:soon.example.test' certificateHash='{soon}' />" +
                    $"<binding protocol='https' bindingInformation='*:443:later.example.test' certificateHash='{later}' />" +
                    $"<binding protocol='https' bindingInformation='*:443:personal.example.test' certificateHash='{personal}' />" +
                    "<binding protocol='https' bindingInformation='*:443:gone.example.test' certificateHash='0123456789ABCDEF0123456789ABCDEF01234567' />" +
                    "</bindings></site>");

                string message = clsSSL2.CheckAndRenewCertificatesIIS(TestEnvironment.Stubs);

                Assert.Contains("soon.example.test Certificate is expired. Renewing SSL certificate...", message);
                Assert.Contains("certificate requested for soon.example.test", message);
                Assert.Contains("later.example.test Certificate valid until", message);
                Assert.DoesNotContain("certificate requested for later.example.test", message);
                Assert.Contains("personal.example.test Certificate valid until", message);
                // The hash of gone.example.test matches no certificate in either store, so a new
                // one is requested.
                Assert.Contains("gone.example.test No certificate found. Creating SSL certificate...", message);
                Assert.Contains("certificate requested for gone.example.test", message);
            }
        }
    }
}
