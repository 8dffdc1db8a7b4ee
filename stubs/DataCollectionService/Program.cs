// Stand-in for the data-collection web service (a server that can't be had): a small local HTTP
// listener that takes the SOAP call doInsertCollectionData(key, fileName, data) of LanmeFen's client
// proxy, unzips the gzip data and keeps it as <folder>/<fileName>.
// Usage: mono bin/DataCollectionService.exe http://localhost:<port>/ <folder>
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;

namespace DataCollectionService
{
    /// <summary>
    /// Serves one request at a time, without end. The file name is cut to its last path segment, so
    /// the file lands in the folder and replaces any file of that name. Any failure, such as bad
    /// XML, a missing element, bad base64 or bad gzip, answers 500 with a SOAP fault holding the
    /// escaped message.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: DataCollectionService <http://localhost:port/> <folder>");
                return 1;
            }
            Directory.CreateDirectory(args[1]);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(args[0]);
            listener.Start();
            Console.WriteLine("listening on " + args[0]);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status = 200;
                string reply;
                try
                {
                    XDocument request = XDocument.Load(context.Request.InputStream);
                    XElement call = request.Descendants().First(e => e.Name.LocalName == "doInsertCollectionData");
                    string fileName = Path.GetFileName(call.Elements().First(e => e.Name.LocalName == "fileName").Value);
                    byte[] data = Convert.FromBase64String(call.Elements().First(e => e.Name.LocalName == "data").Value);
                    using (GZipStream unzip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
                    using (FileStream file = File.Create(Path.Combine(args[1], fileName)))
                    {
                        unzip.CopyTo(file);
                    }
                    Console.WriteLine("received " + fileName);
                    reply = "<doInsertCollectionDataResponse xmlns=\"" + call.Name.NamespaceName + "\" />";
                }
                catch (Exception e)
                {
                    status = 500;
                    reply = "<soap:Fault><faultcode>soap:Server</faultcode><faultstring>" + System.Security.SecurityElement.Escape(e.Message) + "</faultstring></soap:Fault>";
                }
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>"
                    + reply + "</soap:Body></soap:Envelope>");
                context.Response.StatusCode = status;
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
    }
}
