namespace Rentano.Utils.Text
{
    /// <summary>
    /// Zamienia obiekt na tekst lub plik i z powrotem
    /// </summary>
    public interface IObjectSerialization
    {
        string ObjectToString(object obj);
        T StringToObject<T>(string data) where T : class;
        T FileToObject<T>(string fileName) where T : class;
        void ObjectToFile(string fileName, object obj);
    }
}
