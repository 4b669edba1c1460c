namespace NetTools.Model.Resources {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ModelResource {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ModelResource() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NetTools.Model.Resources.ModelResource", typeof(ModelResource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string DeviceInfo_AnybusSerialNumber {
            get {
                return ResourceManager.GetString("DeviceInfo_AnybusSerialNumber", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_AnybusVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_AnybusVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_GatewayAddress {
            get {
                return ResourceManager.GetString("DeviceInfo_GatewayAddress", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_HmiAppVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_HmiAppVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_HmiBootVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_HmiBootVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_HostName {
            get {
                return ResourceManager.GetString("DeviceInfo_HostName", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_IoBoardAppVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_IoBoardAppVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_IoBoardBootVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_IoBoardBootVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_IpAddress {
            get {
                return ResourceManager.GetString("DeviceInfo_IpAddress", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_MacAddress {
            get {
                return ResourceManager.GetString("DeviceInfo_MacAddress", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_MainBoardAppVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_MainBoardAppVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_MainBoardBootVersion {
            get {
                return ResourceManager.GetString("DeviceInfo_MainBoardBootVersion", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_Name {
            get {
                return ResourceManager.GetString("DeviceInfo_Name", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_PumpSerialNumber {
            get {
                return ResourceManager.GetString("DeviceInfo_PumpSerialNumber", resourceCulture);
            }
        }
        
        internal static string DeviceInfo_SubnetAddress {
            get {
                return ResourceManager.GetString("DeviceInfo_SubnetAddress", resourceCulture);
            }
        }
        
        internal static string NetworkingConfig_InvalidHostNameCharacters {
            get {
                return ResourceManager.GetString("NetworkingConfig_InvalidHostNameCharacters", resourceCulture);
            }
        }
        
        internal static string NetworkingConfig_InvalidHostNameLength {
            get {
                return ResourceManager.GetString("NetworkingConfig_InvalidHostNameLength", resourceCulture);
            }
        }
    }
}
