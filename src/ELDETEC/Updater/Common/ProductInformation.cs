/*
 * Holds one product's update settings, read from and written to an XML file whose root element is
 * Product, plus a map from raw version strings to display names. FromFile deserialises the file
 * and then overwrites Product with the file name without its extension, so the product key comes
 * from the file name rather than from the XML content. Instances order by Product alone, using the
 * culture-sensitive string comparison.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using Rentano.Utils.Text;

namespace ELDETEC.Updater.Common
{
    [Serializable()]
    [XmlRoot("Product")]
    public class ProductInformation : IComparable<ProductInformation>
    {
        private string _product = string.Empty;
        public string Product
        {
            get { return _product; }
            set { _product = value; }
        }

        private string _productName = string.Empty;
        public string ProductName
        {
            get { return _productName; }
            set { _productName = value; }
        }

        private string _proxyUrl = string.Empty;
        public string ProxyUrl
        {
            get { return _proxyUrl; }
            set { _proxyUrl = value; }
        }

        private string _copySetupTo = string.Empty;
        public string CopySetupTo
        {
            get { return _copySetupTo; }
            set { _copySetupTo = value; }
        }

        private List<VersionInfo> _versionMap = new List<VersionInfo>();
        public List<VersionInfo> VersionMap
        {
            get { return _versionMap; }
            set { _versionMap = value; }
        }

        /// <summary>
        /// Returns the String of the first VersionMap entry whose Version matches exactly, or the
        /// input unchanged when none matches; e.g. with the entry ("2.1", "Spring"), "2.1" gives
        /// "Spring" and "2.2" gives "2.2".
        /// </summary>
        public string VersionName(string version)
        {
            VersionInfo info = VersionMap.Find(x => x.Version == version);
            return info == null ? version : info.String;
        }

        public static ProductInformation FromFile(string fileName)
        {
            var instance = new XmlString().FileToObject<ProductInformation>(fileName);
            // Set after deserialisation, so any Product value stored in the XML is replaced;
            // "C:\cfg\app.xml" gives "app".
            instance.Product = Path.GetFileNameWithoutExtension(fileName);
            return instance;
        }

        public void ToFile(string fileName)
        {
            new XmlString().ObjectToFile(fileName, this);
        }

        public int CompareTo(ProductInformation other)
        {
            // Only Product takes part in the ordering; every other field is ignored.
            return Product.CompareTo(other.Product);
        }
    }
}
