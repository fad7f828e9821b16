/*
 * Checks that the validator keeps allowed tags and drops unknown tags and disallowed attributes
 * while keeping their text. It also checks that missing required attributes and malformed markup
 * are reported. The test class supplies the message texts itself through IErrorMessages.
 */
using System;
using System.Collections.Generic;
using Rentano.Utils.XmlValidator;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each message is one short word, so the raw messages can be compared as a single space-joined
    /// string.
    /// </summary>
    public class XmlValidatorTests : IErrorMessages
    {
        public string InvalidXmlError { get { return "invalid"; } }
        public string XmlOmittedDisallowedAttribute { get { return "attribute"; } }
        public string XmlRequierdAttributeNotFound { get { return "required"; } }
        public string XmlOmittedDisallowedTag { get { return "tag"; } }

        /// <summary>
        /// Each row gives input, expected output and messages: "I" passes as "i", the unknown and
        /// br tags go with one message each, id and target are dropped, a p without style is kept
        /// but reported, and misnested tags leave the text unchanged.
        /// </summary>
        [Theory]
        [InlineData("<b><I>x &amp; &#169;</I></b>", "<b><I>x &amp; &#169;</I></b>", "")]
        [InlineData("<b><unknown>x<br/></unknown></b>", "<b>x</b>", "tag tag")]
        [InlineData("<b id='1'><a href='u&nbsp;' target='_blank'>x</a></b>", "<b><a href=\"u&nbsp;\">x</a></b>", "attribute attribute")]
        [InlineData("<p>x</p><p style='s'>y</p>", "<p>x</p><p style=\"s\">y</p>", "required")]
        [InlineData("<b><i>x</b></i>", "<b><i>x</b></i>", "invalid")]
        public void CheckCleansFragment(string input, string output, string messages)
        {
            // a allows only href and p requires style; b and i allow no attributes.
            var tags = new List<XmlTag> { new XmlTag { Name = "b" }, new XmlTag { Name = "i" },
                new XmlTag { Name = "a", AllowedAttributes = { "href" } }, new XmlTag { Name = "p", RequiredAttributes = { "style" } } };
            var validator = new XmlValidator(input, tags, this);
            validator.Check();
            Assert.Equal(output, validator.OutputText);
            Assert.Equal(input, validator.InputText);
            Assert.Equal(messages, string.Join(" ", validator.RawMessages));
            // ValidXml is true exactly when there are no messages.
            Assert.Equal(messages == "", validator.ValidXml);
            Assert.Equal(validator.RawMessages.Length, validator.Messages.Count);
            // Empty input is rejected with ArgumentNullException, like null.
            Assert.Throws<ArgumentNullException>(() => new XmlValidator("", tags, this));
        }
    }
}
