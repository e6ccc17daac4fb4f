/*
 * Drives the add-in by hand: adds an appointment per command-line argument, starts the add-in, has
 * the service add two test appointments, synchronizes and prints every calendar item with its
 * PelvoRixId.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using ValteDex;

// Plays Outlook's part for the add-in.
class Program
{
    static void Main(String[] args)
    {
        var outlook = new Application();
        Items calendar = outlook.Session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar).Items;
        DateTime start = DateTime.Today.AddHours(9);
        foreach (String subject in args)
        {
            var appointment = (AppointmentItem)calendar.Add(OlItemType.olAppointmentItem);
            appointment.Subject = subject;
            appointment.Start = start;
            // End and the next start get one value, so arguments a and b give a from 9 to 10 and b
            // from 10 to 11.
            appointment.End = start = start.AddHours(1);
        }
        var addIn = new ThisAddIn() { Application = outlook };
        addIn.ThisAddIn_Startup(outlook, EventArgs.Empty);
        addIn.AddTestAppointment();
        addIn.AddTestAppointment();
        addIn.Synchronize();
        foreach (AppointmentItem appointment in calendar)
            Console.WriteLine(appointment.Start + "  " + appointment.Subject + "  " + appointment.UserProperties.Find("PelvoRixId").Value);
    }
}
