/*
 * Holds one error report as a JSON payload built with Newtonsoft.Json, where each property's
 * JsonProperty attribute fixes its camelCase key, so renaming a C# property leaves the wire format
 * unchanged. New fills every property from its arguments in one call.
 */
using Newtonsoft.Json;

namespace Quabevo.Shell.ViewModels
{   
    public class QuabevoErrorReportInfo
    {         
        /// <summary>
        /// UserId and MemberId are value types, so if they are never set they serialize as 0 rather
        /// than being left out.
        /// </summary>
        [JsonProperty("userId")]
        public long UserId { get; set; }

        [JsonProperty("memberId")]
        public long MemberId { get; set; }

        [JsonProperty("logonUserName")]
        public string LogonUserName { get; set; }

        [JsonProperty("clientId")] 
        public string ClientId { get; set; }
                        
        [JsonProperty("clientVersion")] 
        public string ClientVersion { get; set; }

        [JsonProperty("computerName")] 
        public string ComputerName { get; set; }

        [JsonProperty("operationSystemName")] 
        public string OperationSystemName { get; set; }

        [JsonProperty("errorReport")] 
        public string ErrorReport { get; set; }

        /// <summary>
        /// Copies each argument as given, with no checks, so a null string becomes JSON null under
        /// Newtonsoft's default settings.
        /// </summary>
        public static QuabevoErrorReportInfo New(long userId, long memberId, string logonUserName, string clientId, string clientVersion, string computerName, string operationSystemName, string errorReport)
        {
            var result = new QuabevoErrorReportInfo
            {
                UserId = userId,
                MemberId = memberId,
                LogonUserName = logonUserName,
                ClientId = clientId,
                ClientVersion = clientVersion,
                ComputerName = computerName,
                OperationSystemName = operationSystemName,
                ErrorReport = errorReport
            };

            return result;
        }
    }    
}
