//------------------------------------------------------------------------------
// ユーザー設定 (SavedConfiguration から使用)
//------------------------------------------------------------------------------

namespace DATACONNECTION.Properties {

    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirectorySetting {
            get {
                return ((string)(this["DirectorySetting"]));
            }
            set {
                this["DirectorySetting"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirectoryMemory {
            get {
                return ((string)(this["DirectoryMemory"]));
            }
            set {
                this["DirectoryMemory"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirectoryImage {
            get {
                return ((string)(this["DirectoryImage"]));
            }
            set {
                this["DirectoryImage"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string DirectoryFirmware {
            get {
                return ((string)(this["DirectoryFirmware"]));
            }
            set {
                this["DirectoryFirmware"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isEnableStartUpCheck {
            get {
                return ((bool)(this["isEnableStartUpCheck"]));
            }
            set {
                this["isEnableStartUpCheck"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isEnableStartUpCheck70S {
            get {
                return ((bool)(this["isEnableStartUpCheck70S"]));
            }
            set {
                this["isEnableStartUpCheck70S"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isEnableStartUpCheck70R {
            get {
                return ((bool)(this["isEnableStartUpCheck70R"]));
            }
            set {
                this["isEnableStartUpCheck70R"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isEnableStartUpCheck70Sp {
            get {
                return ((bool)(this["isEnableStartUpCheck70Sp"]));
            }
            set {
                this["isEnableStartUpCheck70Sp"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool isEnableStartUpCheck70Rp {
            get {
                return ((bool)(this["isEnableStartUpCheck70Rp"]));
            }
            set {
                this["isEnableStartUpCheck70Rp"] = value;
            }
        }
    }
}
