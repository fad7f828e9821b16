/*
 * Serializes objects with BinaryFormatter into a Base64Stream wrapper and back, either to an ASCII
 * string or to a file. The wrapper is built with false on every write path and true on every read
 * path. In each method it is opened inside the using block of the underlying stream, so it is
 * disposed first.
 */
using System;
using System.Text;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using NORRADOR;

namespace Rentano.Utils.Text
{
    public class Base64String : IObjectSerialization
    {
        public string ObjectToString(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            string data = string.Empty;
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream())
            {
                using (Base64Stream base64Stream = new Base64Stream(ms, false))
                {
                    formatter.Serialize(base64Stream, obj);
                }
                // ms.ToArray runs after the wrapper's using block has ended, so it includes
                // whatever the wrapper writes up to and during its disposal.
                data = Encoding.ASCII.GetString(ms.ToArray());
            }
            return data;
        }

        /// <summary>
        /// Null or empty input returns null without calling the formatter. A deserialized object of
        /// some other type also gives null, because of the as cast.
        /// </summary>
        public T StringToObject<T>(string base64) where T : class
        {
            if (string.IsNullOrEmpty(base64))
                return (default(T));
            T result = default(T);
            BinaryFormatter formatter = new BinaryFormatter();
            using (MemoryStream ms = new MemoryStream(Encoding.ASCII.GetBytes(base64)))
            {
                using (Base64Stream base64Stream = new Base64Stream(ms, true))
                {
                    result = (formatter.Deserialize(base64Stream) as T);
                }
            }
            return result;
        }

        public T FileToObject<T>(string fileName) where T : class
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            T result = default(T);
            BinaryFormatter formatter = new BinaryFormatter();
            // FileMode.Open needs an existing file, whereas ObjectToFile opens with
            // FileMode.Create and overwrites any file already there.
            using (FileStream fs = new FileStream(fileName, FileMode.Open))
            {
                using (Base64Stream base64Stream = new Base64Stream(fs, true))
                {
                    result = (formatter.Deserialize(base64Stream) as T);
                }
            }
            return result;
        }

        public void ObjectToFile(string fileName, object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            BinaryFormatter formatter = new BinaryFormatter();
            using (FileStream fs = new FileStream(fileName, FileMode.Create))
            {
                using (Base64Stream base64Stream = new Base64Stream(fs, false))
                {
                    formatter.Serialize(base64Stream, obj);
                }
            }
        }
    }
}
