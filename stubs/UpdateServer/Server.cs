// Stand-in for the update web service (Service.asmx): it answers ServiceProxy's four SOAP 1.1
// operations (document/literal) from its data file (products.xml) and the request, serves the setup
// files under /setup/<product>/<file> with their length, and logs each FirstRun on the console.
// Start: UpdateServer.exe [port, default 5080] [data file]
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;

namespace UpdateServer
{
    public class Server
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://webtest.example/ELDETEC.Updater/";
        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFile;
        private readonly string _setupBaseUrl;

        public Server(int port, string dataFile)
        {
            _dataFile = Path.GetFullPath(dataFile);
            _setupBaseUrl = "http://127.0.0.1:" + port + "/setup/";
            // Any host name: a request that reaches this port through a proxy is answered too.
            _listener.Prefixes.Add("http://*:" + port + "/");
        }

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
            string dataFile = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "products.xml");
            new Server(port, dataFile).Start();
            Console.WriteLine("Update service stand-in on http://127.0.0.1:{0}/Service.asmx", port);
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            new Thread(() =>
            {
                while (true)
                    Handle(_listener.GetContext());
            }) { IsBackground = true }.Start();
        }

        private void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string[] path = context.Request.Url.AbsolutePath.Split('/');
                bool setup = path[1] == "setup";
                response.ContentType = setup ? "application/octet-stream" : "text/xml; charset=utf-8";
                byte[] body = setup ? SetupFile(Uri.UnescapeDataString(path[2])) : Answer(context.Request);
                if (body == null)
                {
                    response.StatusCode = 404;
                }
                else
                {
                    response.ContentLength64 = body.Length;
                    response.OutputStream.Write(body, 0, body.Length);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                response.StatusCode = 500;
            }
            response.Close();
        }

        private XElement Product(string name)
        {
            return XElement.Load(_dataFile).Elements("Product").FirstOrDefault(p => (string)p.Attribute("Name") == name);
        }

        private byte[] SetupFile(string name)
        {
            XElement product = Product(name);
            string file = product == null ? null : Path.Combine(Path.GetDirectoryName(_dataFile), (string)product.Attribute("Setup"));
            return file != null && File.Exists(file) ? File.ReadAllBytes(file) : null;
        }

        private byte[] Answer(HttpListenerRequest request)
        {
            XElement call = XDocument.Load(request.InputStream).Descendants(Soap + "Body").Elements().First();
            string operation = call.Name.LocalName;
            string name = (string)call.Element(Ns + "product");
            string version = (string)call.Element(Ns + "version");
            XElement product = Product(name);
            string newVersion = product == null ? null : (string)product.Attribute("Version");
            string setupUrl = product == null ? null : _setupBaseUrl + Uri.EscapeDataString(name) + "/" + Path.GetFileName((string)product.Attribute("Setup"));

            XElement result;
            switch (operation)
            {
                case "GetUpdateVersion":
                    result = new XElement(Ns + "GetUpdateVersionResult", newVersion);
                    break;
                case "GetUpdateSetup":
                    result = new XElement(Ns + "GetUpdateSetupResult", setupUrl);
                    break;
                case "FirstRun":
                    Console.WriteLine("FirstRun: {0} {1}", name, version);
                    result = null;
                    break;
                case "GetUpdateInformation":
                    bool hasUpdate = product != null && new Version(newVersion) > new Version(version);
                    result = new XElement(Ns + "GetUpdateInformationResult",
                        new XElement(Ns + "ProductName", name),
                        new XElement(Ns + "ProductTradeName", product == null ? null : (string)product.Attribute("TradeName")),
                        new XElement(Ns + "CurrentVersion", version),
                        new XElement(Ns + "NewVersion", newVersion),
                        new XElement(Ns + "NewVersionName", product == null ? null : (string)product.Attribute("VersionName")),
                        new XElement(Ns + "ChangeLog", product == null ? null : product.Value),
                        new XElement(Ns + "SetupUrl", setupUrl),
                        new XElement(Ns + "HasUpdate", hasUpdate ? "true" : "false"));
                    break;
                default:
                    throw new NotSupportedException("Unknown operation " + operation);
            }
            XDocument envelope = new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", new XElement(Ns + (operation + "Response"), result))));
            using (MemoryStream stream = new MemoryStream())
            {
                envelope.Save(stream);
                return stream.ToArray();
            }
        }
    }
}
