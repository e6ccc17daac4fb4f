// Stand-in for the PelvoRix server: answers oob_client=1 on any page with the oob document.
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
            Console.WriteLine("PelvoRix stand-in on " + args[0]);
            Thread.Sleep(Timeout.Infinite);
        }

        public static void Start(String prefix, int databaseId, String urlPath)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    var context = listener.GetContext();
                    bool oob = context.Request.HttpMethod == "GET" && context.Request.QueryString["oob_client"] == "1";
                    context.Response.Close(Encoding.UTF8.GetBytes(oob ? "<oob><DatabaseID>" + databaseId + "</DatabaseID><URLPath>" + urlPath + "</URLPath></oob>" : "<html>PelvoRix</html>"), false);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
