namespace Meltalix.Lang {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public class MainLang {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Created on first use and reused afterwards.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The name must match the embedded resource, or the first lookup throws
                    // MissingManifestResourceException.
                    resourceMan = new global::System.Resources.ResourceManager("Meltalix.Lang.MainLang", typeof(MainLang).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Nie ustawiono użytkownika programu FK.
        /// </summary>
        public static string ProgramFkNoUser {
            get {
                // resourceCulture is never set in this class, so lookups use the current UI
                // culture.
                return ResourceManager.GetString("ProgramFkNoUser", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Zalogowano do klienta.
        /// </summary>
        public static string ZalogowanoDoKlienta {
            get {
                return ResourceManager.GetString("ZalogowanoDoKlienta", resourceCulture);
            }
        }
    }
}
