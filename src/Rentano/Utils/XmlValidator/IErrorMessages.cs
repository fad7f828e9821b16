namespace Rentano.Utils.XmlValidator
{
    /// <summary>
    /// Teksty komunikatów walidatora; podaje je wywołujący
    /// </summary>
    public interface IErrorMessages
    {
        /// <summary>
        /// Wiadomość zwracana przy fatalnym błędzie w XML
        /// </summary>
        string InvalidXmlError { get; }

        /// <summary>
        /// Wiadomość opisująca wystąpienie niedozwolonego atrybutu
        /// </summary>
        string XmlOmittedDisallowedAttribute { get; }

        /// <summary>
        /// Wiadomość opisująca brak wymaganego atrybutu
        /// </summary>
        string XmlRequierdAttributeNotFound { get; }

        /// <summary>
        /// Wiadomość opisująca wystąpienie niedozwolonego taga
        /// </summary>
        string XmlOmittedDisallowedTag { get; }
    }
}
