using System;
using System.Configuration;

namespace ValteDex.Properties
{
    internal sealed partial class Settings : ApplicationSettingsBase
    {
        private static Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public String Username
        {
            get { return (String)this["Username"]; }
            set { this["Username"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public String Password
        {
            get { return (String)this["Password"]; }
            set { this["Password"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("http://localhost:8080/pelvorix/login.aspx")]
        public String Url
        {
            get { return (String)this["Url"]; }
            set { this["Url"] = value; }
        }
    }
}
