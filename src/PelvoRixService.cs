/*
 * Keeps an in-memory list of calendar entries and answers time-range queries over it, while
 * tagging Outlook appointments with a generated identifier. The constructor seeds the list with
 * one fixed entry, and addTestAppointment appends random ones. DownloadAppointments filters the
 * list and records the time of the call, which getLastRefreshTime returns. UploadAppointments
 * walks Outlook items, skips any whose PelvoRixId property already holds a value, and stores the
 * result of UploadAppointment on the rest before saving each item.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;

namespace ValteDex
{
    class PelvoRixService
    {
        private String lastRefreshTime = "";

        private List<PelvoRixAppointment> list = new List<PelvoRixAppointment>();

        /// <summary>
        /// One static instance serves every PelvoRixService, so all calls draw from a single
        /// sequence.
        /// </summary>
        private static Random random = new Random();

        public PelvoRixService()
        {
            list = new List<PelvoRixAppointment>();
            // Fixed sample entry.
            list.Add(new PelvoRixAppointment() { PelvoRixId = "10001", Subject = "test appointment 1", Location = "some conf room in boliva", StartTime = DateTime.Parse("10/03/2016 12:00 PM"), Endtime = DateTime.Parse("10/03/2016 1:00 PM") });
        }

        public void UploadAppointments(Items appointments)
        {
            foreach (AppointmentItem appointment in appointments)
            {
                // Check if appointment already exists. If it does, don't upload it again
                UserProperty outlookCaseId = appointment.UserProperties.Find("PelvoRixId");
                // An appointment counts as already uploaded only when the PelvoRixId property
                // exists and holds a value.
                bool newAssignment = outlookCaseId == null;

                if (!newAssignment) {
                    if (outlookCaseId.Value != null) 
                        continue;
                }

                if (newAssignment)
                    outlookCaseId = appointment.UserProperties.Add("PelvoRixId", OlUserPropertyType.olText);
                // This line runs for items with no PelvoRixId property and for items whose
                // property exists but is null; the change persists only through the Save that
                // follows.
                outlookCaseId.Value = this.UploadAppointment(appointment);
                appointment.Save();
            }
        }

        public List<PelvoRixAppointment> DownloadAppointments(DateTime startTime, DateTime endTime)
        {
            lastRefreshTime = DateTime.Now.ToString();
            // Overlap test with strict comparisons, so entries that only touch a boundary are
            // excluded. Example: for a 12:00–13:00 window, an entry from 11:30 to 12:00 fails
            // Endtime > startTime, while one from 12:30 to 13:30 matches.
            return list.FindAll(entry => entry.StartTime < endTime && entry.Endtime > startTime);
        }

        public String UploadAppointment(AppointmentItem appointment)
        {
            // No remote call happens here; the result is the global ID with a literal suffix
            // appended.
            return appointment.GlobalAppointmentID + "99999";
        }
 

        /// <summary>
        /// The email argument is ignored. The result is an empty string until DownloadAppointments
        /// has run, then the local time of its latest call.
        /// </summary>
        public String getLastRefreshTime(String email)
        {
            return lastRefreshTime;
        }

        public void addTestAppointment()
        {
            PelvoRixAppointment calentry = new PelvoRixAppointment();
            // The offset runs from 0 to 23 hours, so each generated entry starts within the next
            // day and lasts 30 minutes.
            DateTime startTime = DateTime.Now.AddHours(getRandomHour());
            calentry.StartTime = startTime;
            calentry.Endtime = startTime.AddMinutes(30);
            calentry.Subject = DateTime.Now.ToString();
            calentry.PelvoRixId = getRandomNumber();
            list.Add(calentry);
        }

        public String getRandomNumber()
        {
            // Yields "0" to "9999".
            return Convert.ToString(random.Next(0, 10000));
        }

        public int getRandomHour()
        {
            // The upper bound of Next is exclusive, so values run from 0 through 23.
            return random.Next(0, 24);
        }
    }

}
