namespace ViralPics.Properties
{
    /// <summary>
    /// The user's settings: the main window's last state and size.
    /// </summary>
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int MainState
        {
            get { return ((int)(this["MainState"])); }
            set { this["MainState"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1350")]
        public int MainWidth
        {
            get { return ((int)(this["MainWidth"])); }
            set { this["MainWidth"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("775")]
        public int MainHeight
        {
            get { return ((int)(this["MainHeight"])); }
            set { this["MainHeight"] = value; }
        }
    }
}
