/*
 * Tests XmlValidator by running fixed markup through Check with a fixed list of known tags. Each
 * row's expected validity flag and rewritten output are compared with the result, and the message
 * lists are checked too. The second test checks that the constructor refuses null and empty input.
 */
using System;
using System.Collections.Generic;

using MbUnit.Framework;

namespace Rentano.Utils.XmlValidator.Tests
{
    [TestFixture]
    [CLSCompliant(false)]
    [Author("Piotr Lis")]
    public class XmlValidatorTestCase
    {
        /// <summary>
        /// Each row gives the input, whether it should count as valid, the expected output and
        /// optional extra tag names. Unknown tags are removed while their text is kept:
        /// &lt;unknown&gt;test&lt;/unknown&gt; gives test and false. Single-quoted attribute values
        /// come back double-quoted.
        /// </summary>
        [Test]
        [Row("<b>test</b>", true, "<b>test</b>")]
        [Row("<i>test</i>", true, "<i>test</i>")]
        [Row("<unknown>test</unknown>", false, "test")]
        [Row("<b><i>test</i></b>", true, "<b><i>test</i></b>")]
        [Row("<b><unknown>test</unknown></b>", false, "<b>test</b>")]
        [Row("<p style='font-family:Ar&nbsp;ial'><a href=\"http://www.xxx.pl\" target=\"_blank\">testy testy(testy)</a></p>", true, "<p style=\"font-family:Ar&nbsp;ial\"><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl\">testy testy(testy)</A></A></p>",
             new string[] { "A" })]
        [Row("<A href=\"http://www.xxx.pl\" target=\"_blank\">testy testy(testy)</A>", true, "<A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl\">testy testy(testy)</A></A>",
             new string[] { "A" })]
        [Row("<b><a href=\"www.solritiakluwer.pl\"><i>Solritia Dalnovik</i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>", true, "<b><a href=\"www.solritiakluwer.pl\"><i>Solritia Dalnovik</i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>")]
        [Row("<p style=\"font-family:Ar&nbsp;ial\"><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", true, "<p style=\"font-family:Ar&nbsp;ial\"><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", new string[] { "A" })]
        [Row("<b><a href=\"www.solritiakluwer.pl\" unknown=\"test\"><i>Solritia Dalnovik</i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>", false, "<b><a href=\"www.solritiakluwer.pl\"Solritia Dalnovik<i></i></a>Solritia Dalnovik</b>")]
        [Row("<p><a href=\"http://www.solritiakluwer.pl\">www.solritiakluwer.pl</a></p>", true, "<p><a href=\"http://www.solritiakluwer.pl\">www.solritiakluwer.pl</a></p>")]
        [Row("<b><a href='www.solritiakluwer.pl'><i>Solritia Dalnovik</i></a><a href='www.solritiakluwer.pl'>Solritia Dalnovik</a></b>", true, "<b><a href=\"www.solritiakluwer.pl\"><i>Solritia Dalnovik</i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>")]
        [Row("<p style='font-family:Arial'><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", true, "<p style=\"font-family:Arial\"><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", new string[] { "A" })]
        [Row("<b><a href=\"www.solritiakluwer.pl\"><i>Solritia Dalnovik<i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>", false, "<b><a href=\"www.solritiakluwer.pl\"><i>Solritia Dalnovik<i></a><a href=\"www.solritiakluwer.pl\">Solritia Dalnovik</a></b>")]
        [Row("<p style='font-family: Arial'><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", true, "<p style=\"font-family: Arial\"><A href=\"http://www.xxx.pl\"><A href=\"http://www.xxx.pl&nbsp;\">testy testy(testy)</A></A></p>", new string[] { "A" })]
        [Row("<p style=\"font-family: times new roman\">a</p>", true, "<p style=\"font-family:Times New Roman\">a</p>")]
        [Row("<p style=\"font-family:Times New Roman\">a</p>", true, "<p style=\"font-family:Times New Roman\">a</p>")]
        public void CheckTest(string inputText, bool validXml, string expectedOutputText, params string[] args)
        {
            // Builds the known set: b and i with no attribute lists, a limited to href and rel,
            // span and p each requiring style, and any names passed in args.
            IList<XmlTag> tagsToCheck = new List<XmlTag>();
            XmlTag tag = new XmlTag();
            tag.Name = "b";
            tagsToCheck.Add(tag);
            tag = new XmlTag();
            tag.Name = "i";
            tagsToCheck.Add(tag);
            tag = new XmlTag();
            tag.Name = "a";
            List<string> requiredAttributes = new List<string>();
            requiredAttributes.Add("href");
            requiredAttributes.Add("rel");
            // The list for a goes into AllowedAttributes. Rows whose link has target="_blank"
            // still expect a valid result, with target gone from the output, while the row adding
            // unknown="test" to a link expects false.
            tag.AllowedAttributes = requiredAttributes;
            tagsToCheck.Add(tag);
            //span
            tag = new XmlTag();
            requiredAttributes = new List<string>();
            requiredAttributes.Add("style");
            tag.Name = "span";
            tag.RequiredAttributes = requiredAttributes;
            tagsToCheck.Add(tag);
            //p
            tag = new XmlTag();
            tag.Name = "p";
            requiredAttributes = new List<string>();
            requiredAttributes.Add("style");
            tag.RequiredAttributes = requiredAttributes;
            tagsToCheck.Add(tag);
            // Extra names, such as "A" in several rows, are added as tags with no attribute lists.
            if (args != null && args.Length > 0)
            {
                foreach (string arg in args)
                {
                    XmlTag argTag = new XmlTag();
                    argTag.Name = arg;
                    tagsToCheck.Add(argTag);
                }
            }

            // The validator gets the input, the tag list and ErrorMessagesMock, and Check is
            // called before any result is read.
            XmlValidator validator = new XmlValidator(inputText, tagsToCheck, new ErrorMessagesMock());
            validator.Check();

            Assert.AreEqual(validXml, validator.ValidXml);
            Assert.AreEqual(expectedOutputText, validator.OutputText);
            // InputText must come back unchanged, and Messages and RawMessages must both exist and
            // hold the same number of entries, whether the input was valid or not.
            Assert.AreEqual(inputText, validator.InputText);

            Assert.IsNotNull(validator.Messages);
            Assert.IsNotNull(validator.RawMessages);
            Assert.AreEqual(validator.Messages.Count, validator.RawMessages.Length);
        }

        /// <summary>
        /// The tag list is null here as well, and both the null row and the empty row expect
        /// ArgumentNullException.
        /// </summary>
        [Test]
        [Row((string)null)]
        [Row("")]
        [ExpectedArgumentNullException]
        public void ConstructorNullExceptionTest(string inputText)
        {
            XmlValidator validator = new XmlValidator(inputText, null, new ErrorMessagesMock());
        }

    }
}
