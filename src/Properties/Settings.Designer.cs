using System;
using System.Configuration;

namespace ValteDex.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default = new Settings();

        [UserScopedSetting, DefaultSettingValue("")]
        public String Username
        {
            get { return (String)this["Username"]; }
        }

        [UserScopedSetting, DefaultSettingValue("")]
        public String Password
        {
            get { return (String)this["Password"]; }
        }

        [UserScopedSetting, DefaultSettingValue("http://localhost:8080/pelvorix/login.aspx")]
        public String Url
        {
            get { return (String)this["Url"]; }
            set { this["Url"] = value; }
        }
    }
}
