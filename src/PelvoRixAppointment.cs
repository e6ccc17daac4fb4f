using System;

namespace ValteDex
{
    class PelvoRixAppointment
    {
        public String PelvoRixId { get; set; }
        public String Subject { get; set; }
        public String Location { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime Endtime { get; set; }
    }
}
