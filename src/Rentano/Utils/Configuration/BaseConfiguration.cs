using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Web;
using System.Web.Configuration;

namespace Rentano.Utils.Configuration
{
    /// <summary>
    /// Klasa udostępnia mechanizm podstawowej konfiguracji dla aplikacji biznesowych.
    /// Może być dziedziczona i rozbudowywana na potrzeby danej aplikacji.
    /// </summary>
    public class BaseConfiguration
    {
        /// <summary>
        /// Konfiguracja przechowywana jako zbiór par Nazwa:Wartość
        /// </summary>
        protected StringDictionary Dictionary
        {
            get { return _dictionary; }
            set { _dictionary = value; }
        }

        /// <summary>
        /// Konfiguracja przechowywana jako zbiór par Nazwa:Wartość
        /// </summary>
        private StringDictionary _dictionary = new StringDictionary();

        /// <summary>
        /// General ctor
        /// </summary>
        public BaseConfiguration()
        {
        }

        /// <summary>
        /// Konstruktor dla przekazanego obiektu konfiguracji
        /// </summary>
        /// <param name="configuration">Plik konfiguracyjny</param>
        public BaseConfiguration(System.Configuration.Configuration configuration)
        {
            // Load rejects a null configuration with ArgumentNullException.
            this.Load(configuration);
        }

        /// <summary>
        /// Konstruktor dla klasy configuruacji otwietego z podaną ścieżką do pliku
        /// MOŻE rzucać wyjątek System.Configuration.ConfigurationErrorsException
        /// </summary>
        /// <param name="configurationFile">Pelna sciezka do pliku konfiguracyjnego</param>
        /// <param name="isWebConfig">Czy plik jest plikiem konfiguracji dla aplikacji WWW</param>
        public BaseConfiguration(string configurationFile, bool isWebConfig)
        {
            System.Configuration.Configuration configuration;
            if (isWebConfig)
            {
                // The default path needs HttpContext.Current, so it works only while a web request
                // is being handled.
                if (String.IsNullOrEmpty(configurationFile))
                    configurationFile = HttpContext.Current.Request.ApplicationPath + "/Web.config";

                configuration = WebConfigurationManager.OpenWebConfiguration(configurationFile);
            }
            else
            {
                // Unlike web mode, there is no default file here.
                if (String.IsNullOrEmpty(configurationFile))
                    throw new ArgumentNullException("configurationFile", "brak nazwy pliku konfiguracyjnego");

                // Maps the given file as the exe configuration, so any path can be read, not just
                // the running program's own file.
                ExeConfigurationFileMap configMap = new ExeConfigurationFileMap();
                configMap.ExeConfigFilename = configurationFile;
                configuration = ConfigurationManager.OpenMappedExeConfiguration(configMap, ConfigurationUserLevel.None);
            }

            //Odczytaj zawartosc pliku config
            this.Load(configuration);
        }

        /// <summary>
        /// Konstruktor dla istniejącej konfiguracji przechowywanej jako dictionary 
        /// </summary>
        /// <param name="dictionary">zawiera wpisy konfiguracji</param>
        public BaseConfiguration(StringDictionary dictionary)
        {
            // Copies the entries, so later changes to the source dictionary are not seen here.
            foreach (string key in dictionary.Keys)
            {
                this._dictionary.Add(key, dictionary[key]);
            }

        }

        /// <summary>
        /// Ładuje konfiguracje aplikacji
        /// </summary>
        public void Load(System.Configuration.Configuration configuration)
        {
            if (configuration == null)
                throw new ArgumentNullException("configuration", "obiekt konfiguracji jest pusty");

            // Clearing first makes a repeated Load replace the entries rather than merge with
            // them.
            _dictionary.Clear();

            //Odczytaj zawartosc pliku config
            AppSettingsSection settings = configuration.AppSettings;

            foreach (string key in settings.Settings.AllKeys)
            {
                // StringDictionary keeps keys in lower case, so lookups ignore case. Add throws if
                // two keys differ only in case.
                _dictionary.Add(key, settings.Settings[key].Value);
            }
        }

        /// <summary>
        /// Pobiera wartości dla podanego klucza w obiekcie konfiguracji
        /// </summary>
        /// <param name="key">Klucz</param>
        /// <returns>Wartość</returns>
        public string this[string key]
        {
            get
            {
                // Both a missing key and an empty value throw, so callers never get back null or
                // "".
                if (!_dictionary.ContainsKey(key))
                    throw new ConfigurationErrorsException("brak klucza konfiguracji " + key);

                string val = _dictionary[key];
                if (string.IsNullOrEmpty(val))
                    throw new ConfigurationErrorsException("brak wartości dla klucza konfiguracji " + key);

                return val;
            }
        }

        /// <summary>
        /// Sprawdzapoprawność wczytania konfiguracji
        /// Czy nie ma problemow z odczytem wartości
        /// </summary>
        /// <returns>czy wartości konfiguracji są unikatowe?</returns>
        public bool AreValuesUnique()
        {
            // Compares every value with all earlier ones, case-sensitively. An empty configuration
            // counts as unique.
            List<string> uniqueList = new List<string>();
            foreach (string key in this.Dictionary.Values)
            {
                if (uniqueList.Contains(key))
                    return false;
                uniqueList.Add(key);
            }
            return true;
        }

        /// <summary>
        /// Podaje lokalizacje m.in plikow konfiguracji
        /// </summary>
        public static string BinPath
        {
            get
            {
                // CodeBase gives the assembly's original location rather than a shadow copy.
                // LocalPath turns that file URI into a directory path.
                return Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            }
        }
    }

}
