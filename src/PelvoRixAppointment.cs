/*
 * Fields of one downloaded appointment, which Synchronize copies into a new Outlook item.
 */
using System;

namespace ValteDex
{
    class PelvoRixAppointment
    {
        public String PelvoRixId, Subject, Location;
        public DateTime StartTime, Endtime;
    }
}
