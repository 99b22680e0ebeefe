// Stand-in for the report server's web service. It answers GET Report.asmx?WSDL with the WSDL of
// the class Report below, and SOAP 1.1 POSTs of its five operations, over the .rpt files of a
// folder. Usage: mono WebService.exe <port> <key> <folder>   (listens on http://127.0.0.1:<port>/)
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Security;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Xml;
using R_6;

namespace R6Stubs
{
    [WebService]
    public class Report
    {
        internal static ReportFolder Folder;

        [WebMethod]
        public bool Check_Link(string key)
        {
            return Folder.Check(key);
        }

        [WebMethod]
        public string Get_ReportFiles()
        {
            return StringEncrypt.Encrypt(Folder.FileList(), Folder.Key, Encoding.Default);
        }

        [WebMethod]
        public string Get_ReportContent(string file_shorthand)
        {
            return Folder.Content(file_shorthand);
        }

        /// <summary>
        /// key_file is the key and the report's name joined by Definition.Separator.
        /// </summary>
        [WebMethod]
        public int Generate_Reports(string key_file)
        {
            string[] parts = key_file.Split(new[] { Definition.Separator }, StringSplitOptions.None);
            if (!Folder.Check(parts[0])) throw new ArgumentException("wrong key");
            return Folder.Generate(parts[1]);
        }

        [WebMethod]
        public string Send_Report(int page)
        {
            return Folder.Page(page);
        }
    }

    public static class WebServiceHost
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";

        public static HttpListener Start(int port, string key, string folder)
        {
            Report.Folder = new ReportFolder(folder, key);
            string url = "http://127.0.0.1:" + port + "/";
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); }
                    catch (HttpListenerException) { return; }
                    Answer(context, url + "Report.asmx");
                }
            }) { IsBackground = true }.Start();
            return listener;
        }

        private static void Answer(HttpListenerContext context, string endpoint)
        {
            string body;
            context.Response.ContentType = "text/xml; charset=utf-8";
            // Every GET answers the WSDL whatever its path or query. An ASP.NET .asmx page answers
            // the WSDL only for ?WSDL and otherwise serves a help page.
            if (context.Request.HttpMethod == "GET")
            {
                ServiceDescriptionReflector reflector = new ServiceDescriptionReflector();
                reflector.Reflect(typeof(Report), endpoint);
                MemoryStream wsdl = new MemoryStream();
                reflector.ServiceDescriptions[0].Write(wsdl);
                body = Encoding.UTF8.GetString(wsdl.ToArray());
            }
            else
            {
                try
                {
                    body = Envelope(Call(new StreamReader(context.Request.InputStream).ReadToEnd()));
                }
                catch (Exception e)
                {
                    context.Response.StatusCode = 500;
                    Exception cause = e is TargetInvocationException ? e.InnerException : e;
                    body = Envelope("<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + SecurityElement.Escape(cause.Message) + "</faultstring></soap:Fault>");
                }
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// Calls the operation named by the envelope's body with its parameters and gives the
        /// response element.
        /// </summary>
        private static string Call(string request)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(request);
            XmlElement call = document.GetElementsByTagName("Body", SoapNamespace)[0].ChildNodes.OfType<XmlElement>().First();
            // The operation is chosen by the Body's first element alone and the SOAPAction header
            // is never read, whereas ASP.NET web services route by SOAPAction by default.
            MethodInfo method = typeof(Report).GetMethod(call.LocalName);
            object[] args = method.GetParameters()
                .Select(p => Convert.ChangeType(call.ChildNodes.OfType<XmlElement>().First(n => n.LocalName == p.Name).InnerText, p.ParameterType))
                .ToArray();
            object result = method.Invoke(new Report(), args);
            string text = result is bool ? XmlConvert.ToString((bool)result) : result.ToString();
            return "<" + method.Name + "Response xmlns=\"http://tempuri.org/\"><" + method.Name + "Result>"
                + SecurityElement.Escape(text) + "</" + method.Name + "Result></" + method.Name + "Response>";
        }

        private static string Envelope(string content)
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"" + SoapNamespace + "\"><soap:Body>"
                + content + "</soap:Body></soap:Envelope>";
        }

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("Report web service stand-in on http://127.0.0.1:" + args[0] + "/Report.asmx");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
