/*
 * Row-driven tests for XmlString.RemoveDtd and XmlString.NormalizeXml, each Row giving an input
 * and the exact expected output. The rows show normalization dropping the DOCTYPE, whitespace
 * between tags and line breaks inside text, and writing self-closing elements as "<to />".
 */
using MbUnit.Framework;

namespace Rentano.Utils.Text.Tests
{
    [TestFixture]
    [Author("Jan Testowy", "jan.testowy@mail.example")]
    [TestsOn(typeof (XmlString))]
    public class XmlStringTestCase
    {
        private XmlString xmlString;

        /// <summary>
        /// One instance is created per fixture and shared by every row; the XmlString code keeps no
        /// fields, so the rows cannot affect one another.
        /// </summary>
        [FixtureSetUp]
        public void FixtureSetUp()
        {
            this.xmlString = new XmlString();
        }

        [Test]
        [Row(null, null)]
        [Row("<to>   \r\n to too   </to> \n\r  ", "<to>to too</to>")]
        [Row("<!DOCTYPE to to too> <to> \r\n too too  \r\n too</to>", "<to>too too</to>")]
        public void RemoveDtdTest(string test, string expected)
        {
            Assert.AreEqual(xmlString.RemoveDtd(test), expected);
        }

        [Test]
        [Row("<to>   \r\n to too   </to> \n\r  ", "<to>to too</to>")]
        [Row("<to>   \r\n to too   </to>", "<to>to too</to>")]
        [Row("<!DOCTYPE to to too> <to> \r\n too too  \r\n too</to>", "<to>too too too</to>")]
        [Row("<!DOCTYPE to to too> <to >\r\ntoo </to> <to/>         ", "<to>too</to><to />")]
        [Row("<!DOCTYPE to to too> <to num=\"1\" to=\"2\">\r\ntoo </to>   <to   />  ", "<to num=\"1\" to=\"2\">too</to><to />")]
        [Row("<to\r\n num=\"1\" />", "<to num=\"1\" />")]
        [Row(@"   <to  
            num=""1""  \r\n>too</to>       
            <to    />  ", "<to num=\"1\">too</to><to />")]
        public void XmlNormalizeTest(string test, string expected)
        {
            Assert.AreEqual(xmlString.NormalizeXml(test), expected);
        }
    }
}
