namespace LCDremote.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "15.3.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10.0.0.228")]
        public string SETUP_IP {
            get {
                return ((string)(this["SETUP_IP"]));
            }
            set {
                this["SETUP_IP"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5000")]
        public string SETUP_PORT {
            get {
                return ((string)(this["SETUP_PORT"]));
            }
            set {
                this["SETUP_PORT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SETUP_LCDADR {
            get {
                return ((int)(this["SETUP_LCDADR"]));
            }
            set {
                this["SETUP_LCDADR"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1024")]
        public int SETUP_SIZE_X {
            get {
                return ((int)(this["SETUP_SIZE_X"]));
            }
            set {
                this["SETUP_SIZE_X"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("600")]
        public int SETUP_SIZE_Y {
            get {
                return ((int)(this["SETUP_SIZE_Y"]));
            }
            set {
                this["SETUP_SIZE_Y"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("3")]
        public int SETUP_RASTER_X {
            get {
                return ((int)(this["SETUP_RASTER_X"]));
            }
            set {
                this["SETUP_RASTER_X"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("4")]
        public int SETUP_RASTER_Y {
            get {
                return ((int)(this["SETUP_RASTER_Y"]));
            }
            set {
                this["SETUP_RASTER_Y"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SETUP_TITEL_TEXT {
            get {
                return ((string)(this["SETUP_TITEL_TEXT"]));
            }
            set {
                this["SETUP_TITEL_TEXT"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SETUP_LCD_TYPE {
            get {
                return ((int)(this["SETUP_LCD_TYPE"]));
            }
            set {
                this["SETUP_LCD_TYPE"] = value;
            }
        }
    }
}
