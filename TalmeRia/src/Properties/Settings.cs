/*
 * Holds the program's configuration in one shared, synchronized settings object.
 * Application-scoped values (host, compression level, diagnostics switch, SMTP account, update
 * manifest) have only getters, so they come from the application configuration or from their
 * default attributes. The user-scoped UserID and Password also have setters and are kept per user.
 * Every property reads or writes through the base indexer, keyed by a string that must equal the
 * property's name.
 */
namespace TalmeRia.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "9.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        /// <summary>
        /// Synchronized wraps the instance so that calls from several threads are serialized; it is
        /// made once, when the class is first used.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                // Every caller gets this same instance, so a value set through it is seen
                // everywhere at once.
                return defaultInstance;
            }
        }
        
        /// <summary>
        /// host[:port] of the TalmeRia web services and web pages.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("talmeria.com")]
        public string Host {
            get {
                // The key must match the property name exactly, since ApplicationSettingsBase
                // throws SettingsPropertyNotFoundException for a name it does not know.
                return ((string)(this["Host"]));
            }
        }
        
        /// <summary>
        /// The saved user name, RSA-encrypted and Base64-encoded.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string UserID {
            get {
                return ((string)(this["UserID"]));
            }
            set {
                // Assigning changes only the value in memory; it reaches the user's settings store
                // when Save is called on this instance.
                this["UserID"] = value;
            }
        }
        
        /// <summary>
        /// The saved password, RSA-encrypted and Base64-encoded.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Password {
            get {
                return ((string)(this["Password"]));
            }
            set {
                // The setter stores the string as given and does no encryption or encoding itself,
                // so the caller must pass the already encrypted, Base64-encoded text.
                this["Password"] = value;
            }
        }
        
        /// <summary>
        /// Zip level (0-9) of the lists uploaded to TalmeRia.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("6")]
        public int CompressionLevel {
            get {
                // The settings provider converts the stored text to the property's type before
                // this cast unboxes it; for example, a stored "6" comes back as the int 6.
                return ((int)(this["CompressionLevel"]));
            }
        }
        
        /// <summary>
        /// Shows the diagnostics link in Preferences.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool DiagnosticsEnabled {
            get {
                // The default "False" is parsed as the bool false, so the value stays false unless
                // the application configuration sets it to True.
                return ((bool)(this["DiagnosticsEnabled"]));
            }
        }
        
        /// <summary>
        /// The SMTP server (port 25) the error reports are mailed through.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("smtp.mailer.example")]
        public string SmtpHost {
            get {
                return ((string)(this["SmtpHost"]));
            }
        }
        
        /// <summary>
        /// The account the error reports are mailed with.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SMTP_USERNAME")]
        public string SmtpUserName {
            get {
                return ((string)(this["SmtpUserName"]));
            }
        }
        
        /// <summary>
        /// The password of SmtpUserName.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("SMTP_PASSWORD")]
        public string SmtpPassword {
            get {
                // Application-scoped, so this class can only read the value; it comes from the
                // configuration file, or from the default attribute when the file does not set it.
                return ((string)(this["SmtpPassword"]));
            }
        }
        
        /// <summary>
        /// URL of the update manifest (manifest.xml) the AutoUpdater reads every day.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("http://talmeria.com/manifest.xml")]
        public string UpdateManifest {
            get {
                // Like the other application-scoped values this has no setter, so the manifest URL
                // can only change through the configuration file.
                return ((string)(this["UpdateManifest"]));
            }
        }
    }
}
