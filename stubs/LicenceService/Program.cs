// Stand-in for the licence web service: HTTP on 127.0.0.1 with the routes that GetLicenseBL calls.
// It holds no licences, so it refuses: each answer is computed from the request, and none grants anything.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

namespace LicenceService
{
    /// <summary>
    /// Serves requests one at a time on the loopback port given as the first argument. The first
    /// path segment naming a known route, in any case, picks the answer; the segment after it is
    /// read as the serial key, and a path with no such route gets 404. Integer routes answer 0, and
    /// the answer is written as one element in the data-contract serialization namespace.
    /// </summary>
    static class Program
    {
        static readonly string[] IntRoutes = { "getisactive", "getlicensetype", "gettotaldays", "getdaysleft", "export", "updatetotaldays" };
        static readonly string[] StringRoutes = { "getminregdate", "getupgradedserialkey", "getupgradedserialkey4xy", "getsubscriptions", "getsubscriptionsversion", "updatesubscriptions", "getproductkey", "getauthcode", "saveauthcode" };

        static void Main(string[] args)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            listener.Start();
            Console.WriteLine("LicenceService listening on http://127.0.0.1:" + args[0] + "/");
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                try
                {
                    Answer(context);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("LicenceService: " + ex.Message);
                }
                context.Response.Close();
            }
        }

        static void Answer(HttpListenerContext context)
        {
            string[] segments = context.Request.Url.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries).Select(Uri.UnescapeDataString).ToArray();
            int at = Array.FindIndex(segments, s => IntRoutes.Contains(s.ToLower()) || StringRoutes.Contains(s.ToLower()));
            if (at < 0)
            {
                context.Response.StatusCode = 404;
                return;
            }
            string route = segments[at].ToLower();
            string serialKey = segments.Length > at + 1 ? segments[at + 1] : string.Empty;
            string answer;
            if (IntRoutes.Contains(route)) answer = Element("int", "0");
            else if (route == "getminregdate") answer = Element("string", DateTime.Now.ToString("dd-MM-yyyy"));
            else if (route.StartsWith("getupgradedserialkey")) answer = Element("string", serialKey);
            else if (route.StartsWith("getsubscriptions")) answer = Element("string", string.Empty);
            else if (route == "getproductkey" || route == "getauthcode") answer = Element("string", Refusal(context.Request));
            else answer = Element("string", "false");
            Console.WriteLine(context.Request.HttpMethod + " " + route + " " + serialKey + " -> " + answer);
            byte[] body = Encoding.UTF8.GetBytes(answer);
            context.Response.ContentType = "application/xml; charset=utf-8";
            context.Response.OutputStream.Write(body, 0, body.Length);
        }

        /// <summary>Reads the posted direktdata and refuses its serial key.</summary>
        static string Refusal(HttpListenerRequest request)
        {
            XmlDocument posted = new XmlDocument();
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                posted.LoadXml(reader.ReadToEnd());
            }
            XmlNode serialKey = posted.GetElementsByTagName("SerialKey").Cast<XmlNode>().FirstOrDefault();
            return "Licensnummer " + (serialKey == null ? string.Empty : serialKey.InnerText) + " finns inte i licensregistret. Ingen produktnyckel kan ges.";
        }

        static string Element(string name, string text)
        {
            return "<" + name + " xmlns=\"http://schemas.microsoft.com/2003/10/Serialization/\">" + SecurityElement.Escape(text) + "</" + name + ">";
        }
    }
}
