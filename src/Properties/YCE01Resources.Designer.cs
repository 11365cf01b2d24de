namespace GARDAREL.Properties {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class YCE01Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("GARDAREL.Properties.YCE01Resources", typeof(YCE01Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CaptionProgramToRadio {
            get {
                return ResourceManager.GetString("CaptionProgramToRadio", resourceCulture);
            }
        }

        internal static string CaptionInitialize {
            get {
                return ResourceManager.GetString("CaptionInitialize", resourceCulture);
            }
        }

        internal static string CaptionStart {
            get {
                return ResourceManager.GetString("CaptionStart", resourceCulture);
            }
        }

        internal static string CaptionStart00 {
            get {
                return ResourceManager.GetString("CaptionStart00", resourceCulture);
            }
        }

        internal static string CaptionStart01 {
            get {
                return ResourceManager.GetString("CaptionStart01", resourceCulture);
            }
        }

        internal static string Dialog00_01 {
            get {
                return ResourceManager.GetString("Dialog00_01", resourceCulture);
            }
        }

        internal static string Dialog00_04 {
            get {
                return ResourceManager.GetString("Dialog00_04", resourceCulture);
            }
        }

        internal static string Dialog00_12 {
            get {
                return ResourceManager.GetString("Dialog00_12", resourceCulture);
            }
        }

        internal static string Dialog01_02 {
            get {
                return ResourceManager.GetString("Dialog01_02", resourceCulture);
            }
        }

        internal static string Dialog01_03 {
            get {
                return ResourceManager.GetString("Dialog01_03", resourceCulture);
            }
        }

        internal static string Dialog01_05 {
            get {
                return ResourceManager.GetString("Dialog01_05", resourceCulture);
            }
        }

        internal static string Dialog01_22 {
            get {
                return ResourceManager.GetString("Dialog01_22", resourceCulture);
            }
        }

        internal static string Dialog01_23 {
            get {
                return ResourceManager.GetString("Dialog01_23", resourceCulture);
            }
        }

        internal static string Status01 {
            get {
                return ResourceManager.GetString("Status01", resourceCulture);
            }
        }

        internal static byte[] Firmware {
            get {
                return ((byte[])(ResourceManager.GetObject("Firmware", resourceCulture)));
            }
        }
    }
}
