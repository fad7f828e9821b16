namespace Rentano.Utils.Encryption
{
    /// <summary>
    /// Zamienia bajty na tekst i tekst na bajty
    /// </summary>
    public interface IEncoder
    {
        byte[] FromString(string source);
        string ToString(byte[] source);
    }
}
