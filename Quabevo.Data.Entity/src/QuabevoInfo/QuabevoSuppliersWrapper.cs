/*
 * Reads the recommended supplier reply and turns each supplier's raw level and certification
 * strings into values a view can bind to. Every entry keeps the JSON strings as they arrive and
 * derives, on each read, an enum, a display label, an icon pack URI and a flag for whether an icon
 * exists. Unknown, empty or missing codes map to None, which gives an empty label, an empty image
 * path and a false flag.
 */
using System.Collections.Generic;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;
using Newtonsoft.Json;

namespace Quabevo.Data.Entity.QuabevoInfo {
    /// <summary>
    /// 供应商推荐结果
    /// </summary>
    public class QuabevoRecommendedSupplierWrapper : QuabevoResponseInfoBase {
        /// <summary>
        /// Null when the reply has no "list" key, so check it before enumerating.
        /// </summary>
        [JsonProperty("list")]
        public List<QuabevoRecommendedSupplier> Suppliers { get; set; }
    }

    /// <summary>
    /// 百销通推荐供应商信息
    /// </summary>
    public class QuabevoRecommendedSupplier {
        /// <summary>用于存储字段Login</summary>
        private string _loginName;
        /// <summary>
        /// 供应商名称
        /// </summary>
        [JsonProperty("comName")]
        public string Name { get; set; }

        /// <summary>
        /// 供应商登陆名
        /// </summary>
        [JsonProperty("comLogName")]
        public string LoginName {
            // Plain pass-through to _loginName, with no extra logic on get or set.
            get { return _loginName; }
            set { _loginName = value; }
        }

        /// <summary>
        /// 百销通会员等级
        /// </summary>
        [JsonProperty("csLevel")]
        public string MemberLevelJsonReturned { get; set; }

        /// <summary>
        /// Private and without a JSON attribute, so it is neither read nor written as JSON and only
        /// feeds the other level properties. The value is worked out again on each read.
        /// </summary>
        private QuabevoGalleTroMemberLevel MemberLevel {
            get {
                if (string.IsNullOrWhiteSpace(MemberLevelJsonReturned)) {
                    return QuabevoGalleTroMemberLevel.None;
                }
                // Exact string match: "25" gives Basic and "30" gives Senior, while any other
                // text, including " 25" with a space, gives None.
                switch (MemberLevelJsonReturned) {
                    case "25":
                        return QuabevoGalleTroMemberLevel.Basic;
                    case "30":
                        return QuabevoGalleTroMemberLevel.Senior;
                    default:
                        return QuabevoGalleTroMemberLevel.None;
                }
            }
        }

        /// <summary>
        /// 会员等级
        /// </summary>
        public string MemberLevelChs {
            // Get-only and not marked JsonIgnore, so Json.NET writes it when this object is
            // serialized but ignores it when reading. None gives an empty string.
            get {
                switch (MemberLevel) {
                    case QuabevoGalleTroMemberLevel.Basic:
                        return "百销通基础版";
                    case QuabevoGalleTroMemberLevel.Senior:
                        return "百销通高级版";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns a pack URI for an icon embedded in the theme assembly, or an empty string for
        /// None, so bind visibility to HasMemberLevelImg rather than test the path.
        /// </summary>
        public string MemberLevelImg {
            get {
                switch (MemberLevel) {
                    case QuabevoGalleTroMemberLevel.Basic:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/QuabevoSupplier/icon-basic.png";
                    case QuabevoGalleTroMemberLevel.Senior:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/QuabevoSupplier/icon-senior.png";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// True for Basic and Senior, false for None.
        /// </summary>
        public bool HasMemberLevelImg {
            get { return MemberLevel != QuabevoGalleTroMemberLevel.None; }
        }

        /// <summary>
        /// 供应商认证类型
        /// </summary>
        [JsonProperty("certFlag")]
        public string CertTypeJsonReturned { get; set; }

        /// <summary>
        /// "1" gives Addr, "2" gives Ccic and "3" gives Id. Null, whitespace or any other string
        /// gives None, which hides the label and icon.
        /// </summary>
        public QuabevoGalleTroCertType CertType {
            get {
                if (string.IsNullOrWhiteSpace(CertTypeJsonReturned)) {
                    return QuabevoGalleTroCertType.None;
                }
                switch (CertTypeJsonReturned) {
                    case "1":
                        return QuabevoGalleTroCertType.Addr;
                    case "2":
                        return QuabevoGalleTroCertType.Ccic;
                    case "3":
                        return QuabevoGalleTroCertType.Id;
                    default:
                        return QuabevoGalleTroCertType.None;
                }
            }
        }

        /// <summary>
        /// Returns the label for each certification type, or an empty string for None.
        /// </summary>
        public string CertTypeChs {
            get {
                switch (CertType) {
                    case QuabevoGalleTroCertType.Addr:
                        return "实地认证";
                    case QuabevoGalleTroCertType.Ccic:
                        return "资质认证";
                    case QuabevoGalleTroCertType.Id:
                        return "身份认证";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns a pack URI to the matching embedded icon, or an empty string for None.
        /// </summary>
        public string CertTypeImg {
            get {
                switch (CertType) {
                    case QuabevoGalleTroCertType.Addr:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/QuabevoSupplier/icon-addr.png";
                    case QuabevoGalleTroCertType.Ccic:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/QuabevoSupplier/icon-ccic.png";
                    case QuabevoGalleTroCertType.Id:
                        return "pack://application:,,,/Quabevo.Special.Theme;Component/DynamicRes/Images/QuabevoSupplier/icon-id.png";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Lets the view hide the certification icon when CertType is None.
        /// </summary>
        public bool HasCertTypeImg {
            get { return CertType != QuabevoGalleTroCertType.None; }
        }

        /// <summary>
        /// 供应商主营商品：食品百货
        /// </summary>
        [JsonProperty("mainProds")]
        public string MainProds { get; set; }

        /// <summary>
        /// False for null, empty or whitespace-only text.
        /// </summary>
        public bool HasMainProd {
            get { return !string.IsNullOrWhiteSpace(MainProds); }
        }
    }
}
