namespace Rentano.Utils.XmlValidator.Tests
{
    /// <summary>
    /// Every message returns the same fixed text, so tests can compare messages without real
    /// resources.
    /// </summary>
    public class ErrorMessagesMock : IErrorMessages
    {
        private const string SampleMessage = "test message";

        #region Implementation of IErrorMessages

        /// <summary>
        ///  Wiadomość zwracana przy fatalnym błędzie w XML
        /// </summary>
        public string InvalidXmlError
        {
            get { return ErrorMessagesMock.SampleMessage; }
        }

        /// <summary>
        /// wiadomość opisująca występeienie niedozwolonego atrybutu
        /// </summary>
        public string XmlOmittedDisallowedAttribute
        {
            get { return ErrorMessagesMock.SampleMessage; }
        }

        /// <summary>
        /// wiadomość opisująca brak wymaganego atrybutu
        /// </summary>
        public string XmlRequierdAttributeNotFound
        {
            get { return ErrorMessagesMock.SampleMessage; }
        }

        /// <summary>
        /// wiadomość opisująca wystąpienie niedozwolonego taga
        /// </summary>
        public string XmlOmittedDisallowedTag
        {
            get { return ErrorMessagesMock.SampleMessage; }
        }
        #endregion
    }
}
