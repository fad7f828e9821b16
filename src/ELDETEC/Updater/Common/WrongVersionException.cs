using System;

namespace ELDETEC.Updater.Common
{
    /// <summary>
    /// A version that is no valid version number
    /// </summary>
    [Serializable]
    public class WrongVersionException : ArgumentException
    {
        public WrongVersionException()
            : base("Niepoprawny numer wersji.", "version")
        {
        }
    }
}
