using System;
using System.ServiceModel;
using Xunit;

namespace ValteDex.Tests
{
    // Against the PelvoRix stand-in; one class, so the tests of the client's statics and settings don't run in parallel.
    public class PelvoRixServerTests
    {
        static PelvoRixServerTests()
        {
            PelvoRixServer.Program.Start("http://localhost:18080/", 7, "pelvorix");
            Properties.Settings.Default.Url = "http://localhost:18080/pelvorix/login.aspx";
        }

        [Fact]
        public void ConnectingFindsTheDatabaseAndWebServiceAddress()
        {
            ClientToolsRef.ClientToolsSoapClient tools = PelvorixWebserviceClient.GetClientToolsSoapClient(true);
            Assert.Equal(7, PelvorixWebserviceClient.DatabaseID);
            Assert.Equal("http://localhost:18080/pelvorix/WS/ClientTools.asmx", PelvorixWebserviceClient.WSURL.ToString());
            Assert.Equal(PelvorixWebserviceClient.WSURL, tools.Endpoint.Address.Uri);
            Assert.Equal(BasicHttpSecurityMode.None, ((BasicHttpBinding)tools.Endpoint.Binding).Security.Mode);
            Assert.Contains(tools.Endpoint.Behaviors, behavior => behavior is CookieBehavior);
        }

        [Fact]
        public void HttpsGetsTransportSecurity()
        {
            PelvorixWebserviceClient.WSURL = new Uri("https://localhost:18080/pelvorix/WS/ClientTools.asmx");
            ClientToolsRef.ClientToolsSoapClient tools = PelvorixWebserviceClient.GetClientToolsSoapClientHTTP();
            Assert.Equal(BasicHttpSecurityMode.Transport, ((BasicHttpBinding)tools.Endpoint.Binding).Security.Mode);
        }
    }
}
