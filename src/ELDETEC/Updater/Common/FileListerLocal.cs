/*
 * Lists the files directly inside one folder as a read-only list sorted with a replaceable
 * comparer, and wraps a single path in a FileInfo. Both methods reject a null or empty argument
 * with ArgumentNullException and trace entry and exit through NLog.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using NLog;

namespace ELDETEC.Updater.Common
{
    public class FileListerLocal
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Defaults to a case-insensitive comparison under Polish culture rules. List.Sort uses
        /// whatever is set when GetFilesList runs, and a null comparer makes it fall back to the
        /// default string comparer.
        /// </summary>
        private IComparer<string> _comparer;

        public FileListerLocal()
        {
            _comparer = 
                StringComparer.Create(new CultureInfo("pl-PL"), true);
        }

        public IComparer<string> Comparer
        {
            get { return _comparer; }
            set { _comparer = value; }
        }

        /// <summary>
        /// Pobiera pliki z podanego folderu
        /// </summary>
        /// <param name="directory">Nazwa folderu</param>
        public IList<string> GetFilesList(string directory)
        {
            _logger.Trace("GetFilesList({0})", directory);
            #region Argument Validation
            // Validate arguments
            if (string.IsNullOrEmpty(directory))
            {
                _logger.Debug("Argument directory is null or empty");
                throw new ArgumentNullException("directory");
            }
            #endregion

            var list = new List<string>();

            // Directory.GetFiles returns full paths of files at the top level only, without
            // subfolders; a missing folder makes it throw, and nothing is caught here.
            list.AddRange(Directory.GetFiles(directory));
            list.Sort(Comparer);

            _logger.Trace("exit");
            // Callers get a wrapper that cannot be added to or removed from.
            return list.AsReadOnly();
        }

        public FileInfo FileInfo(string filename)
        {
            _logger.Trace("FileInfo({0})", filename);
            #region Argument Validation
            // Validate arguments
            if (string.IsNullOrEmpty(filename))
            {
                _logger.Debug("Argument filename is null or empty");
                throw new ArgumentNullException("filename");
            }
            #endregion

            _logger.Trace("exit");
            // The file is not checked for existence; FileInfo only describes the path.
            return new FileInfo(filename);
        }
    }
}
