/*
 * xUnit tests of the cookie inspector, the web-service client, the service's upload and download,
 * and the add-in, run against an HTTP listener on localhost:18080. Each test that uses Outlook
 * builds its own Application, so calendars don't mix.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using Xunit;

namespace ValteDex.Tests
{
    // One class, so that tests of the client's statics and settings don't run in parallel.
    public class ValteDexTests
    {
        static ValteDexTests()
        {
            // A static constructor runs once, so one listener serves all tests; it answers the oob
            // query with database 7 and path pelvorix, which the connection test expects back.
            PelvoRixServer.Program.Start("http://localhost:18080/", 7, "pelvorix");
            Properties.Settings.Default.Url = "http://localhost:18080/";
        }

        [Fact]
        public void CookieInspectorSendsNoCookieUntilAReplySetsOne()
        {
            var inspector = new CookieManagerMessageInspector();
            var request = Message.CreateMessage(MessageVersion.None, "");
            inspector.BeforeSendRequest(ref request, null);
            // With no cookie held, no HTTP request property is added at all.
            Assert.Empty(request.Properties);

            var response = new HttpResponseMessageProperty();
            response.Headers["Set-Cookie"] = "session=42";
            var reply = Message.CreateMessage(MessageVersion.None, "");
            reply.Properties[HttpResponseMessageProperty.Name] = response;
            inspector.AfterReceiveReply(ref reply, null);
            // The same request is inspected again, now getting the cookie from the reply.
            inspector.BeforeSendRequest(ref request, null);
            Assert.Equal("session=42", ((HttpRequestMessageProperty)request.Properties[HttpRequestMessageProperty.Name]).Headers["Cookie"]);
        }

        [Fact]
        public void ConnectingFindsTheDatabaseAndWebServiceAddress()
        {
            var tools = PelvorixWebserviceClient.GetClientToolsSoapClient(true);
            Assert.Equal(7, PelvorixWebserviceClient.DatabaseID);
            // The expected address is built from the listener's address, the returned path
            // pelvorix and WS/ClientTools.asmx.
            Assert.Equal(new Uri("http://localhost:18080/pelvorix/WS/ClientTools.asmx"), tools.Endpoint.Address.Uri);
            Assert.Equal(BasicHttpSecurityMode.None, ((BasicHttpBinding)tools.Endpoint.Binding).Security.Mode);
            Assert.Contains(tools.Endpoint.Behaviors, behavior => behavior is CookieBehavior);
            // A base address other than the listener's is expected to throw
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => PelvorixWebserviceClient.SetDatabaseIDAndWSUrl(new Uri("http://localhost:1/")));

            // An https WSURL should give transport security; this static stays set afterwards.
            PelvorixWebserviceClient.WSURL = new Uri("https://localhost/");
            tools = PelvorixWebserviceClient.GetClientToolsSoapClientHTTP();
            Assert.Equal(BasicHttpSecurityMode.Transport, ((BasicHttpBinding)tools.Endpoint.Binding).Security.Mode);
        }

        [Fact]
        public void UploadSkipsOnlyAppointmentsWhosePelvoRixIdHoldsAValue()
        {
            Items calendar = new Application().Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
            var empty = (AppointmentItem)calendar.Add(OlItemType.olAppointmentItem);
            var uploaded = (AppointmentItem)calendar.Add(OlItemType.olAppointmentItem);
            // Both items carry the property, but only one gives it a value; the one with a null
            // Value must be uploaded, stamped with its GlobalAppointmentID plus 99999 and saved.
            empty.UserProperties.Add("PelvoRixId", OlUserPropertyType.olText);
            uploaded.UserProperties.Add("PelvoRixId", OlUserPropertyType.olText).Value = "1";
            new PelvoRixService().UploadAppointments(calendar);
            Assert.Equal(empty.GlobalAppointmentID + "99999", empty.UserProperties.Find("PelvoRixId").Value);
            Assert.True(empty.Saved && !uploaded.Saved);
        }

        [Fact]
        public void DownloadReturnsTheEntriesInItsRangeAndSetsTheRefreshTime()
        {
            var service = new PelvoRixService();
            service.addTestAppointment();
            // Only the test appointment falls within today and the next two days; it is expected
            // to last 30 minutes and start within a day.
            var entry = Assert.Single(service.DownloadAppointments(DateTime.Today, DateTime.Today.AddDays(2)));
            Assert.Equal(30, (entry.Endtime - entry.StartTime).TotalMinutes);
            Assert.InRange(entry.StartTime, DateTime.Now.AddMinutes(-1), DateTime.Now.AddDays(1));
            // A 2016 range is expected to yield a single entry with id 10001.
            Assert.Equal("10001", Assert.Single(service.DownloadAppointments(new DateTime(2016, 1, 1), new DateTime(2017, 1, 1))).PelvoRixId);
            Assert.NotEqual("", service.getLastRefreshTime(""));
        }

        [Fact]
        public void StartUploadsTheCalendarAndSynchronizeAddsATestAppointmentOnce()
        {
            var addIn = new ThisAddIn() { Application = new Application() };
            Items calendar = addIn.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
            var own = (AppointmentItem)calendar.Add(OlItemType.olAppointmentItem);
            // Startup synchronizes, so the own appointment is uploaded and stamped before the test
            // appointment exists; Startup ignores its null arguments.
            addIn.ThisAddIn_Startup(null, null);
            Assert.Equal(own.GlobalAppointmentID + "99999", own.UserProperties.Find("PelvoRixId").Value);
            addIn.AddTestAppointment();
            addIn.Synchronize();
            addIn.Synchronize();
            // Two items are expected, the own appointment and one downloaded test appointment: the
            // second Synchronize finds its PelvoRixId and adds no copy.
            Assert.Equal(2, calendar.Cast<object>().Count());
        }
    }
}
