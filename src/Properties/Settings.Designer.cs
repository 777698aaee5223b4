namespace RalriTec.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool SettingBasicMode {
            get {
                return ((bool)(this["SettingBasicMode"]));
            }
            set {
                this["SettingBasicMode"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SettingSplitterDistance {
            get {
                return ((int)(this["SettingSplitterDistance"]));
            }
            set {
                this["SettingSplitterDistance"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SettingSplitterDistancePresets {
            get {
                return ((int)(this["SettingSplitterDistancePresets"]));
            }
            set {
                this["SettingSplitterDistancePresets"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SettingSplitterDistanceStatus {
            get {
                return ((int)(this["SettingSplitterDistanceStatus"]));
            }
            set {
                this["SettingSplitterDistanceStatus"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SettingSplitterDistanceGroups {
            get {
                return ((int)(this["SettingSplitterDistanceGroups"]));
            }
            set {
                this["SettingSplitterDistanceGroups"] = value;
            }
        }
    }
}
