// Stand-in for IIS's configuration API (Microsoft.Web.Administration): it reads the sites and
// bindings of an applicationHost.config file and writes changed attributes back to it. The file is
// the one that APPLICATIONHOST_CONFIG names, else applicationHost.config in the working directory.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Xml.Linq;

namespace Microsoft.Web.Administration
{
    public class ServerManager : IDisposable
    {
        readonly string path = Environment.GetEnvironmentVariable("APPLICATIONHOST_CONFIG") ?? "applicationHost.config";
        readonly XDocument document;

        public ServerManager()
        {
            document = XDocument.Load(path);
            Sites = document.Root.Element("system.applicationHost").Element("sites").Elements("site")
                .Select(site => new Site(site)).ToList();
        }

        /// <summary>
        /// This is a plain List, read once when the object is made, where the real library gives a
        /// SiteCollection.
        /// </summary>
        public List<Site> Sites { get; }

        public void CommitChanges()
        {
            document.Save(path);
        }

        /// <summary>
        /// This does nothing here, while the real ServerManager releases what it holds.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class Site
    {
        internal Site(XElement element)
        {
            Name = (string)element.Attribute("name");
            Bindings = element.Elements("bindings").Elements("binding").Select(binding => new Binding(binding)).ToList();
        }

        public string Name { get; }

        public List<Binding> Bindings { get; }
    }

    public class Binding
    {
        readonly XElement element;

        internal Binding(XElement element)
        {
            this.element = element;
        }

        // bindingInformation is "ip:port:host", where the address * means any.
        string[] Information => ((string)element.Attribute("bindingInformation")).Split(':');

        public string Protocol => (string)element.Attribute("protocol");

        public string Host => Information[2];

        public IPEndPoint EndPoint => new IPEndPoint(Information[0] == "*" ? IPAddress.Any : IPAddress.Parse(Information[0]), int.Parse(Information[1]));

        public byte[] CertificateHash
        {
            get
            {
                string hex = (string)element.Attribute("certificateHash");
                return hex == null ? null : Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray();
            }
            set { SetAttributeValue("certificateHash", value == null ? null : BitConverter.ToString(value).Replace("-", "")); }
        }

        public string CertificateStoreName
        {
            get { return (string)element.Attribute("certificateStoreName"); }
            set { SetAttributeValue("certificateStoreName", value); }
        }

        public void SetAttributeValue(string name, object value)
        {
            element.SetAttributeValue(name, value);
        }
    }
}
