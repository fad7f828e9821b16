using System.Text;

namespace Rentano.Utils.Text {
  /// <summary>
  /// UTF8 Encoding descendat without preambule string
  /// </summary>
  public sealed class UTF8EncodingWithoutPreamble : UTF8Encoding {
    private static readonly UTF8EncodingWithoutPreamble instance;

    static UTF8EncodingWithoutPreamble() {
      instance = new UTF8EncodingWithoutPreamble();
      // The instance is created before _preamble is assigned. GetPreamble reads the field only
      // when called, so it is set by then.
      _preamble = new byte[0];
    }

    /// <summary>
    /// Override preambule with empty array
    /// </summary>
    /// <returns>empty array</returns>
    public override byte[] GetPreamble() {
      // The same empty array is returned on every call, so writers emit no byte-order mark.
      return _preamble;
    }
    /// <summary>
    /// Gets instance of the current class
    /// </summary>
    public static UTF8EncodingWithoutPreamble Instance
    { get { return instance; } }

    static byte[] _preamble;
  }
}
