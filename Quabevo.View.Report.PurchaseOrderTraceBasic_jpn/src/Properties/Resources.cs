/*
 * Gives lazy, static access to this assembly's embedded resources through one ResourceManager
 * created on first use, plus a culture value that callers can read and set.
 */
namespace Quabevo.View.Report.PurchaseOrderTraceBasic_jpn.Properties {
    /// <summary>
    ///   強類型資源類別，用於查詢當地語系字串等等。
    /// </summary>
    // 這個類別是利用 StronglyTypedResourceBuilder
    // 類別透過 ResGen 或 Visual Studio 這類工具自動產生。
    // 若要加入或移除成員，請編輯 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// Stays null until the ResourceManager getter first runs, then holds the cached instance
        /// for all later calls.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// Is null unless the Culture setter assigns a value.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // Only the first read builds the manager, and every later read returns the cached
                // instance.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name has to match the manifest name under which the resources are
                    // embedded in this assembly, or lookups will find nothing.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Quabevo.View.Report.PurchaseOrderTraceBasic_jpn.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   使用此強類型資源類別，為所有資源查閱
        ///   參閱目前執行緒的 CurrentUICulture 屬性。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Stores the value in the static field, so it is shared by every user of this class.
            set {
                resourceCulture = value;
            }
        }
    }
}
