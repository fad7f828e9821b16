/*
 * Pairs a raw version string with the name shown for it, as held in ProductInformation.VersionMap
 * and looked up by ProductInformation.VersionName.
 */
namespace ELDETEC.Updater.Common
{
    public class VersionInfo
    {
        private string _version;
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        private string _string;
        public string String
        {
            get { return _string; }
            set { _string = value; }
        }

        /// <summary>
        /// XML deserialisation of the VersionMap list needs this parameterless constructor to
        /// create each entry before setting its properties.
        /// </summary>
        public VersionInfo()
        {
        }

        public VersionInfo(string version, string stringValue)
        {
            _version = version;
            _string = stringValue;
        }
    }
}
