// Stand-in for Outlook's interop assembly (Outlook can't run here): a calendar in memory.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders { olFolderCalendar }

    public enum OlItemType { olAppointmentItem }

    public enum OlUserPropertyType { olText }

    public class Application
    {
        public NameSpace Session = new NameSpace();
    }

    public class NameSpace
    {
        private MAPIFolder calendar = new MAPIFolder();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders folderType)
        {
            return this.calendar;
        }
    }

    public class MAPIFolder
    {
        public Items Items = new Items();
    }

    public class Items : IEnumerable
    {
        private ArrayList items = new ArrayList();

        public object Add(object type)
        {
            // Ignores type and always makes an AppointmentItem; Outlook makes the type asked for.
            AppointmentItem item = new AppointmentItem();
            this.items.Add(item);
            return item;
        }

        public IEnumerator GetEnumerator()
        {
            return this.items.GetEnumerator();
        }
    }

    public class AppointmentItem
    {
        public String GlobalAppointmentID = Guid.NewGuid().ToString("N");
        public String Subject, Location;
        public DateTime Start, End;
        public UserProperties UserProperties = new UserProperties();
        public bool Saved;

        public void Save()
        {
            // Only sets Saved; Outlook's Save writes the item to its folder.
            this.Saved = true;
        }
    }

    public class UserProperties
    {
        private Hashtable properties = new Hashtable();

        public UserProperty Find(String name)
        {
            return (UserProperty)this.properties[name];
        }

        public UserProperty Add(String name, OlUserPropertyType type)
        {
            return (UserProperty)(this.properties[name] = new UserProperty());
        }
    }

    public class UserProperty
    {
        public object Value;
    }
}
