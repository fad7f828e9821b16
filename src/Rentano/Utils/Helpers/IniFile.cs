/*
 * Wraps the Windows private-profile functions in kernel32 to read and write keys in an INI file.
 * The static IniReadValue and IniWriteValue take the file path on each call and are also used by
 * other code directly. An instance fixes one rooted path and adds typed getters and setters, all
 * of which go through those two methods. An indexer works on a configurable common section, and
 * two listing methods copy section names or section contents out of an unmanaged buffer.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Text;
using System.IO;

namespace Rentano.Utils.Helpers
{
    /// <summary>
    /// Reads and writes data in an INI file
    /// </summary>
    public class IniFile
    {
        /// <summary>
        /// Size of the unmanaged buffer used by SectionNames and SectionContents; the same value is
        /// passed to the API as the buffer size.
        /// </summary>
        private const uint MAX_BUFFER = 32767;
        private static readonly string _defaultCommonSectionName = "Common";
        private string _commonSectionName = _defaultCommonSectionName;
        private readonly string _iniPath;

        [DllImport("kernel32")]
        private static extern long WritePrivateProfileString(string section,
            string key, string val, string filePath);
        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section,
                 string key, string def, StringBuilder retVal,
            int size, string filePath);

        [DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileSectionNames
            (IntPtr lpszReturnBuffer, uint nSize, string lpFileName);

        [DllImport("kernel32.dll")]
        private static extern uint GetPrivateProfileSection
            (string lpAppName, IntPtr lpReturnedString, uint nSize, string lpFileName);

        /// <summary>
        /// WritePrivateProfileString creates the file or the section when they do not exist yet.
        /// </summary>
        public static void IniWriteValue(string path, string Section, string Key, string Value)
        {
            WritePrivateProfileString(Section, Key, Value, path);
        }

        /// <summary>
        /// A missing file, section or key comes back as the empty default. The API cuts off values
        /// longer than the 255-character buffer.
        /// </summary>
        public static string IniReadValue(string path, string Section, string Key)
        {
            StringBuilder temp = new StringBuilder(255);
            GetPrivateProfileString(Section, Key, "", temp,
                                            255, path);

            return temp.ToString();
        }

        private IniFile() { }
        /// <summary>
        /// The path must be rooted because the profile functions look for a bare file name in the
        /// Windows directory, not in the current directory.
        /// </summary>
        public IniFile(string path)
        {
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");
            if (!Path.IsPathRooted(path))
                throw new ArgumentException("Path must be rooted.", "path");
            _iniPath = path;
        }
        /// <summary>
        /// Reads and writes go to CommonSectionName; a key missing there reads as an empty string.
        /// </summary>
        public string this[string key]
        {
            get
            {
                return GetString(CommonSectionName, key);
            }
            set
            {
                SetString(CommonSectionName, key, value);
            }
        }
        /// <summary>
        /// Section used by the indexer, which takes no section argument.
        /// </summary>
        public string CommonSectionName
        {
            get
            {
                return _commonSectionName;
            }
            // A null or empty value resets the section to "Common", so the indexer never gets an
            // empty section name.
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    _commonSectionName = value;
                    return;
                }
                _commonSectionName = _defaultCommonSectionName;
            }
        }
        public string GetString(string section, string key)
        {
            return IniReadValue(_iniPath, section, key);
        }
        /// <summary>
        /// A missing key reads as "", which fails to parse and throws FormatException, the same as
        /// any non-numeric text.
        /// </summary>
        public int GetInteger(string section, string key)
        {
            string val = IniReadValue(_iniPath, section, key);
            int retVal;
            if (int.TryParse(val, out retVal))
                return retVal;
            throw new FormatException();
        }
        public double GetDouble(string section, string key)
        {
            string val = IniReadValue(_iniPath, section, key);
            double retVal;
            if (double.TryParse(val, out retVal))
                return retVal;
            throw new FormatException();
        }
        public DateTime GetDateTime(string section, string key)
        {
            string val = IniReadValue(_iniPath, section, key);
            DateTime retVal;
            if (DateTime.TryParse(val, out retVal))
                return retVal;
            throw new FormatException();
        }
        public void SetString(string section, string key, string value)
        {
            IniWriteValue(_iniPath, section, key, value);
        }
        public void SetInteger(string section, string key, int value)
        {
            IniWriteValue(_iniPath, section, key, value.ToString());
        }
        /// <summary>
        /// ToString uses the current culture, as does the parse in GetDouble, so a value reads back
        /// as written only under the same culture.
        /// </summary>
        public void SetDouble(string section, string key, double value)
        {
            IniWriteValue(_iniPath, section, key, value.ToString());
        }
        public void SetDateTime(string section, string key, DateTime value)
        {
            IniWriteValue(_iniPath, section, key, value.ToString());
        }
        /// <summary>
        /// The API fills the buffer with names that each end in a null, followed by one final null,
        /// and returns the count without that final null. Copying LenWritten - 1 bytes drops the
        /// last name's terminator, so Split yields no empty tail. For example, with sections a and
        /// b the buffer is a\0b\0\0, LenWritten is 4, the copy is a\0b, and the result is [a, b].
        /// </summary>
        public string[] SectionNames()
        {
            if (!File.Exists(_iniPath))
            {
                return new string[] { };
            }
            // Allocate a 32kb buffer to hold the section names from the INI file
            IntPtr MyGlobalMemory = Marshal.AllocCoTaskMem((int)MAX_BUFFER);
            // Call the API and save the actual length written
            uint LenWritten = GetPrivateProfileSectionNames(MyGlobalMemory, MAX_BUFFER, _iniPath);
            // The API returns 0 OR N-2 if the buffer is too small - it doesnt indicate a required size
            if ((LenWritten == (MAX_BUFFER - 2)) || (LenWritten == 0))
            {
                // Memory from AllocCoTaskMem is not collected, so each exit after the allocation
                // frees it.
                Marshal.FreeCoTaskMem(MyGlobalMemory);
                return new string[] { };
            }
            // Create a StringBuilder to store the section names
            StringBuilder szBuffer = new StringBuilder((int)LenWritten);
            // Copy to string builder
            for (int i = 0; i < (LenWritten - 1); i++)
            {
                // The import uses the default ANSI character set, so each byte is widened to one
                // char.
                szBuffer.Append((char)Marshal.ReadByte(MyGlobalMemory + i));
            }
            // Free the buffer for return
            Marshal.FreeCoTaskMem(MyGlobalMemory);
            // Return array of names
            return szBuffer.ToString().Split(new char[] { '\0' });
        }

        /// <summary>
        /// Uses the same buffer handling as SectionNames, but each entry returned is a key=value
        /// line of the named section. An absent section gives an empty array.
        /// </summary>
        public string[] SectionContents(string sectionName)
        {
            if (!File.Exists(_iniPath))
            {
                return new string[] { };
            }
            // Create a 32k buffer
            IntPtr MyGlobalMemory = Marshal.AllocCoTaskMem((int)MAX_BUFFER);
            // Call the function and save the len
            uint LenWritten = GetPrivateProfileSection(sectionName, MyGlobalMemory, MAX_BUFFER, _iniPath);
            // Catch errors - as above
            if ((LenWritten == (MAX_BUFFER - 2)) || (LenWritten == 0))
            {
                Marshal.FreeCoTaskMem(MyGlobalMemory);
                return new string[] { };
            }
            // Create string builder for storage
            StringBuilder szBuffer = new StringBuilder((int)LenWritten);
            // Copy to string builder
            for (int i = 0; i < (LenWritten - 1); i++)
            {
                szBuffer.Append((char)Marshal.ReadByte(MyGlobalMemory + i));
            }
            // Free buffer and return
            Marshal.FreeCoTaskMem(MyGlobalMemory);
            return szBuffer.ToString().Split(new char[] { '\0' });
        }
    }

}
