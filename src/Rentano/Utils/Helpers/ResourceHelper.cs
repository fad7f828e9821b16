/*
 * Reads manifest resources from an assembly and returns them as a stream, a string or a byte
 * array. The assembly is given either as an Assembly or as a file path loaded with
 * Assembly.LoadFile. Each path overload loads the assembly and delegates to its Assembly overload.
 * The string and byte forms both read through GetResourceStream, so the compressed-name lookup
 * applies to every form.
 */
using System;
using System.IO;
using System.Reflection;

using SevenZip.Compression.LZMA;

namespace Rentano.Utils.Helpers
{
    public static class ResourceHelper
    {
        public static Stream GetResourceStream(string assemblyFile, string resourceFullName)
        {
          if (String.IsNullOrEmpty(assemblyFile)) throw new ArgumentNullException("assemblyFile");
          if (String.IsNullOrEmpty(resourceFullName)) throw new ArgumentNullException("resourceFullName");
          Assembly assembly = Assembly.LoadFile(assemblyFile);
          return GetResourceStream(assembly, resourceFullName);
        }
        
        public static Stream GetResourceStream(Assembly resourceAssembly, string resourceFullName)
        {
          if (resourceAssembly == null) throw new ArgumentNullException("resourceAssembly");
          if (String.IsNullOrEmpty(resourceFullName)) throw new ArgumentNullException("resourceFullName");
          
          // A resource stored under the name plus ".confused" takes precedence and is decompressed
          // through SevenZipHelper. The plain name is tried only when that is absent, so
          // "App.Data.txt" is looked up first as "App.Data.txt.confused".
          Stream stream = resourceAssembly.GetManifestResourceStream(resourceFullName + ".confused");
          
          if (stream != null)
            stream = SevenZipHelper.Decompress(stream);
          else
            stream = resourceAssembly.GetManifestResourceStream(resourceFullName);
          
          // Null when neither name exists; the caller owns a non-null stream and must dispose it.
          return stream;
        }
        
        public static string GetResourceString(string assemblyFile, string resourceFullName)
        {
          if (String.IsNullOrEmpty(assemblyFile)) throw new ArgumentNullException("assemblyFile");
          Assembly assembly = Assembly.LoadFile(assemblyFile);
          return GetResourceString(assembly, resourceFullName);
        }

        public static string GetResourceString(Assembly resourceAssembly, string resourceFullName)
        {
          if (resourceAssembly == null) throw new ArgumentNullException("resourceAssembly");
          if (String.IsNullOrEmpty(resourceFullName)) throw new ArgumentNullException("resourceFullName");
          
          Stream resourceStream = GetResourceStream(resourceAssembly, resourceFullName);
          
          if (resourceStream == null) return null;

          // Disposing the reader also closes the resource stream.
          using (StreamReader sr = new StreamReader(resourceStream))
          {
            return sr.ReadToEnd();
          }
        }
        
        public static byte[] GetResourceBytes(Assembly resourceAssembly, string resourceFullName)
        {
          // Argument checks happen inside GetResourceStream, which throws for a null assembly or
          // an empty name.
          Stream resourceStream = GetResourceStream(resourceAssembly, resourceFullName);
          
          if (resourceStream == null) return null;
          
          MemoryStream ms = new MemoryStream();
          byte[] buffer = new byte[8192];
          
          using (BinaryReader sr = new BinaryReader(resourceStream))
          {
            int bytesRead;
            // Each read takes at most 8192 bytes, so a 20000-byte resource needs at least three
            // reads.
            while ((bytesRead = sr.Read(buffer, 0, buffer.Length)) != 0)
              ms.Write(buffer, 0, bytesRead);
          }
          
          ms.Close();

          // ToArray still returns the written bytes after Close.
          return ms.ToArray();
        }
        
        public static byte[] GetResourceBytes(string assemblyFile, string resourceFullName)
        {
          if (String.IsNullOrEmpty(assemblyFile)) throw new ArgumentNullException("assemblyFile");
          Assembly assembly = Assembly.LoadFile(assemblyFile);
          return GetResourceBytes(assembly, resourceFullName);
        }

    }
}
