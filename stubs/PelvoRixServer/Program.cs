// Stand-in for the PelvoRix server: a GET with oob_client=1, on any page, gets the oob document with the
// database ID and web service path; any other request a plain HTML page.
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace PelvoRixServer
{
    public class Program
    {
        public static void Main(String[] args)
        {
            Start(args[0], Convert.ToInt32(args[1]), args[2]);
            Console.WriteLine("PelvoRix stand-in listening on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(String prefix, int databaseId, String urlPath)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            String oob = "<oob><DatabaseID>" + databaseId + "</DatabaseID><URLPath>" + urlPath + "</URLPath></oob>";
            new Thread(() =>
            {
                while (true)
                {
                    HttpListenerContext context = listener.GetContext();
                    bool asked = context.Request.HttpMethod == "GET" && context.Request.QueryString["oob_client"] == "1";
                    byte[] body = Encoding.UTF8.GetBytes(asked ? oob : "<html><body>PelvoRix</body></html>");
                    context.Response.ContentType = asked ? "text/xml" : "text/html";
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                }
            }) { IsBackground = true }.Start();
        }
    }
}
