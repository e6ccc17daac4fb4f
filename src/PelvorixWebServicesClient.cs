/*
 * Builds WCF SOAP clients for a ClientTools service whose endpoint is discovered from application
 * settings. setupDatabase reads the configured URL, loads its oob_client XML for DatabaseID, then
 * calls SetDatabaseIDAndWSUrl, which fetches the same document again and sets both static fields.
 * Either factory runs that discovery when WSURL is still null. Each factory picks transport
 * security by whether the URL contains https:, and only GetClientToolsSoapClient attaches
 * CookieBehavior, which adds a message inspector to the client runtime.
 */
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.Xml;

namespace ValteDex
{
    class PelvorixWebserviceClient
    {
        /// <summary>
        /// Both fields are shared across the process; a null WSURL means discovery has not run yet.
        /// </summary>
        public static int DatabaseID;
        public static Uri WSURL;
        public static ClientToolsRef.ClientToolsSoapClient GetClientToolsSoapClientHTTP()
        {
            if (WSURL == null)
            {
                setupDatabase();
            }
            ClientToolsRef.ClientToolsSoapClient tools = new ClientToolsRef.ClientToolsSoapClient("ClientToolsSoap",
                new EndpointAddress(WSURL));

            var basicBind = (BasicHttpBinding)tools.Endpoint.Binding;
            // ToLower makes the match case-insensitive, and it scans the whole string, not only
            // the scheme.
            if (WSURL.ToString().ToLower().Contains("https:"))
            {
                basicBind.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            else
            {
                basicBind.Security.Mode = BasicHttpSecurityMode.None;
            }

            tools.Endpoint.Binding = basicBind;
            return tools;
        }

        public static ClientToolsRef.ClientToolsSoapClient GetClientToolsSoapClient(bool resetDatabase)
        {
            // resetDatabase forces rediscovery even when WSURL is already set, so changed settings
            // take effect.
            if (WSURL == null || resetDatabase)
            {
                setupDatabase();
            }
            ClientToolsRef.ClientToolsSoapClient tools = new ClientToolsRef.ClientToolsSoapClient("ClientToolsSoap",
                new EndpointAddress(WSURL));

            var basicBind = (BasicHttpBinding)tools.Endpoint.Binding;
            if (WSURL.ToString().ToLower().Contains("https:"))
            {
                basicBind.Security.Mode = BasicHttpSecurityMode.Transport;
            }
            else
            {
                basicBind.Security.Mode = BasicHttpSecurityMode.None;
            }
            tools.Endpoint.Binding = basicBind;
            var requestBehavior = new CookieBehavior();
            tools.Endpoint.Behaviors.Add(requestBehavior);

            return tools;
        }


        public static void setupDatabase()
        {
            XmlDocument document = new XmlDocument();
            // A null resolver stops Load from fetching external resources such as DTDs.
            document.XmlResolver = null;

            String username = Properties.Settings.Default.Username;
            String passwordOrHash = Properties.Settings.Default.Password;
            String url = Properties.Settings.Default.Url;
            // The Uri is built before the query string is appended, so SetDatabaseIDAndWSUrl
            // receives the bare configured URL. A malformed setting throws here.
            Uri webServiceUrl = new Uri(url);
            url += "?oob_client=1";

            document.Load(url);
            // A missing node makes SelectSingleNode return null and this line throw. The value is
            // overwritten by SetDatabaseIDAndWSUrl anyway.
            DatabaseID = Convert.ToInt32(document.SelectSingleNode("//oob/DatabaseID").InnerText);

            SetDatabaseIDAndWSUrl(webServiceUrl);
        }

        public static void SetDatabaseIDAndWSUrl(Uri url)
        {
            try
            {
                using (var client = new System.Net.WebClient())
                {
                    client.Headers[System.Net.HttpRequestHeader.UserAgent] = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1; .NET CLR 2.0.50727)";

                    var xDoc = System.Xml.Linq.XDocument.Parse(client.DownloadString(new Uri(url + "?oob_client=1")));
                    // Missing oob or DatabaseID elements, or non-numeric text, throw here and are
                    // wrapped by the catch below.
                    PelvorixWebserviceClient.DatabaseID = Convert.ToInt32(xDoc.Element("oob").Element("DatabaseID").Value);
                    String urlPath = xDoc.Element("oob").Element("URLPath").Value;

                    // A relative path starting with / replaces the base's whole path. Example: a
                    // base path of /app/ with URLPath crm yields /crm/WS/ClientTools.asmx on the
                    // same scheme and host.
                    PelvorixWebserviceClient.WSURL = new Uri(url, "/" + urlPath + "/WS/ClientTools.asmx");
                }
            }
            catch (Exception e)
            {
                // WSURL keeps its previous value on any failure, but DatabaseID may already have
                // changed if only the URLPath lookup failed.
                throw new InvalidOperationException("No PelvoRix configuration at " + url, e);
            }
        }
    }

    /// <summary>
    /// Only ApplyClientBehavior has any effect; the other three interface methods are empty.
    /// </summary>
    public class CookieBehavior : IEndpointBehavior
    {
        public void AddBindingParameters(ServiceEndpoint serviceEndpoint, BindingParameterCollection bindingParameters)
        {}

        public void ApplyClientBehavior(ServiceEndpoint serviceEndpoint, System.ServiceModel.Dispatcher.ClientRuntime behavior)
        {
            behavior.MessageInspectors.Add(new CookieManagerMessageInspector());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint serviceEndpoint, System.ServiceModel.Dispatcher.EndpointDispatcher endpointDispatcher)
        { }

        public void Validate(ServiceEndpoint serviceEndpoint)
        { }
    }
}
