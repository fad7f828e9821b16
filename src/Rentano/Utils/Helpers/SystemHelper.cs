using System;
using System.Diagnostics;
using System.IO;
using System.Web;
using System.Windows.Forms;

namespace Rentano.Utils.Helpers
{
    /// <summary>
    /// Klasa zawiera pomocnicze metody dotyczące komunikacji z systemem
    /// </summary>
    public static class SystemHelper
    {
        /// <summary>
        /// Metoda uruchamia proces w przeglądarce internetowej z ustawionym w niej wskazanym adresem URL
        /// </summary>
        /// <param name="target">Wskazany adres URL</param>
        /// <returns>Obiekt reprezentujący żądany proces</returns>
        public static Process OpenUrlInDefaultBrowser(string target)
        {
            // Going through rundll32 with FileProtocolHandler hands the URL to the registered
            // protocol handler without using the shell on this process.
            ProcessStartInfo info = new ProcessStartInfo("rundll32.exe", "url.dll,FileProtocolHandler " + (target));
            // With UseShellExecute false the environment is copied explicitly; Path is set again
            // so rundll32.exe can be found.
            info.EnvironmentVariables["Path"] = Environment.GetEnvironmentVariable("Path");
            info.UseShellExecute = false;
            return Process.Start(info);
        }

        /// <summary>
        /// Dodaje puklowaną ikonę uprawnień administratora do kontrolki typu Button (tylko dla Windows Vista)
        /// </summary>
        /// <param name="button">Wskazany przycisk</param>
        public static void AddShieldToButton(Button button)
        {
            if (new SystemInfoHelper().IsReallyVista())
            {
                button.FlatStyle = FlatStyle.System;
                // BCM_SETSHIELD draws the shield only on a FlatStyle.System button, so the style
                // has to be set before the message is sent.
                HelpersNativeMethods.SendMessage(button.Handle, 0x160C /* BCM_SETSHIELD */, 0, 0xFFFFFFFF);
            }
        }

        /// <summary>
        /// Uruchamia wskazany proces z prawami administratora (tylko Windows Vista)
        /// </summary>
        /// <param name="applicationPath">Ścieżka do wskazanego procesu</param>
        /// <param name="onProcessEnd">Zdarzenie, które ma się wykonać po zakończeniu pracy tego procesu</param>
        /// <param name="parameters">Opcjonalne parametry uruchomienia wskazanego procesu; są łączone spacją</param>
        /// <exception cref="ArgumentNullException">Gdy ścieżka do wskazanego procesu nie została podana</exception>
        public static void RunElevated(string applicationPath, EventHandler onProcessEnd, params string[] parameters)
        {
            // An empty string is rejected here too, even though the exception type says null.
            if (string.IsNullOrEmpty(applicationPath))
                throw new ArgumentNullException("applicationPath");

            Process p = new Process();
            if (onProcessEnd != null)
            {
                // Exited fires only when EnableRaisingEvents is set, and it runs on a worker
                // thread, so a handler that touches UI has to marshal back.
                p.EnableRaisingEvents = true;
                p.Exited += onProcessEnd;
            }
            // The runas verb works only through the shell, so UseShellExecute must stay true.
            p.StartInfo.UseShellExecute = true;
            p.StartInfo.WorkingDirectory = Environment.CurrentDirectory;
            p.StartInfo.FileName = applicationPath;
            if (parameters != null && parameters.Length > 0)
                p.StartInfo.Arguments = string.Join(" ", parameters);
            if (new SystemInfoHelper().IsReallyVista())
                p.StartInfo.Verb = "runas";
            p.Start();
        }

        /// <summary>
        /// Zwraca ścieżkę do aplikacji WWW (do katalogu głównego; końcowe / jest usuwane)
        /// </summary>
        /// <returns>ścieżka do aplikacji WWW</returns>
        public static string GetWebAppPath()
        {
            var httpContext = HttpContext.Current;
            string appUrlPath = string.Empty;
            if ((httpContext != null) && (httpContext.Request != null))
            {
                var uri = httpContext.Request.Url;
                appUrlPath = string.Format("{0}://{1}{2}{3}", uri.Scheme, uri.Host, uri.IsDefaultPort? string.Empty:":"+uri.Port, httpContext.Request.ApplicationPath);
                appUrlPath = appUrlPath.TrimEnd('/');
            }
            return appUrlPath;
        }

        /// <summary>
        /// Zwraca standardową ścieżkę do katalogu szablonów pełnej instalacji (jeżeli ścieżka jest postaci ~/* to używa MapPath(templateDir) aby ją zmapować) 
        /// </summary>
        /// <param name="templateDir">Szalbon ścieżki</param>
        /// <returns>Ścieżka do szablonów</returns>
        public static string ExpandTemplateDir(string templateDir)
        {
            // A null argument falls back to the current working directory.
            if (templateDir == null)
                templateDir = Directory.GetCurrentDirectory();
            if (templateDir.StartsWith("~/"))
            {
                HttpContext context = HttpContext.Current;
                // Outside a web request a "~/" path is not mapped and goes on to DirectoryInfo
                // unchanged, relative to the current directory.
                if (context!=null && context.Request!=null)
                    templateDir = context.Server.MapPath(templateDir);
            }
            // DirectoryInfo.FullName makes the path absolute and normalises separators; the
            // directory does not need to exist.
            templateDir = new DirectoryInfo(templateDir).FullName;
            return templateDir;
        }

    }
}
