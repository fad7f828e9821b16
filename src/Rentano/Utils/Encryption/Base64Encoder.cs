namespace Rentano.Utils.Encryption {
  /// <summary>
  /// Encodes or decodes data with Base64 standard
  /// </summary>
  public class Base64Encoder : IEncoder {
    /// <summary>
    /// Returns byte array from given base64 encoded string
    /// </summary>
    /// <param name="source">source string</param>
    /// <returns>byte array data</returns>
    public byte[] FromString(string source) {
      // Null throws ArgumentNullException. Text that is not valid Base64 throws FormatException.
      return System.Convert.FromBase64String(source);
    }

    /// <summary>
    /// Returns encoded string from given byte array
    /// </summary>
    /// <param name="source">Source array</param>
    /// <returns>string contains base64 string</returns>
    public string ToString(byte[] source) {
      // Output has no line breaks. Null throws ArgumentNullException.
      return System.Convert.ToBase64String(source);
    }
  }
}
