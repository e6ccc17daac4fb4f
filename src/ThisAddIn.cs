/*
 * Keeps the default Outlook calendar in step with the PelvoRix service. Startup sets up the
 * web-service client, prints its database and address, then synchronizes. Synchronize uploads the
 * calendar first, then adds an item for each entry downloaded for today through seven days on.
 * Application must be set before either is called.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;

namespace ValteDex
{
    public class ThisAddIn
    {
        public Application Application;

        private PelvoRixService service = new PelvoRixService();

        public void ThisAddIn_Startup(object sender, EventArgs e)
        {
            var tools = PelvorixWebserviceClient.GetClientToolsSoapClient(true);
            Console.WriteLine("Database " + PelvorixWebserviceClient.DatabaseID + " at " + tools.Endpoint.Address);
            this.Synchronize();
        }

        public void Synchronize()
        {
            Items calendar = this.Application.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
            this.service.UploadAppointments(calendar);
            foreach (var entry in this.service.DownloadAppointments(DateTime.Today, DateTime.Today.AddDays(7)))
            {
                // An entry whose id already sits in some item's PelvoRixId is skipped, so repeated
                // calls add nothing twice; items without the property give null and never match.
                if (calendar.Cast<AppointmentItem>().Any(item => entry.PelvoRixId.Equals(item.UserProperties.Find("PelvoRixId")?.Value)))
                    continue;
                var appointment = (AppointmentItem)calendar.Add(OlItemType.olAppointmentItem);
                appointment.Subject = entry.Subject;
                appointment.Location = entry.Location;
                appointment.Start = entry.StartTime;
                appointment.End = entry.Endtime;
                appointment.UserProperties.Add("PelvoRixId", OlUserPropertyType.olText).Value = entry.PelvoRixId;
                appointment.Save();
            }
            Console.WriteLine("Last refresh: " + this.service.getLastRefreshTime(Properties.Settings.Default.Username));
        }

        public void AddTestAppointment()
        {
            this.service.addTestAppointment();
        }
    }
}
