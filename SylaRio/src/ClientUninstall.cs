namespace SylaRio
{
    /// <summary>
    /// The feedback record sent on uninstall; every public property with a non-blank value becomes
    /// one JSON field named after the property, so renaming a property renames the field.
    /// </summary>
    class ClientUninstall
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string memberId { get; set; }

        /// <summary>
        /// 登录名
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 客户端版本
        /// </summary>
        public string clientVersion { get; set; }

        /// <summary>
        /// 退出程序的原因
        /// </summary>
        public string unloadReason { get; set; }

        /// <summary>
        /// 退出程序的原因（其他）
        /// </summary>
        public string unloadReasonOther { get; set; }

        /// <summary>
        /// 客户端标识符
        /// </summary>
        public string clientGuid { get; set; }

        /// <summary>
        /// 计算机名
        /// </summary>
        public string computerName { get; set; }
       
        /// <summary>
        /// 操作系统类型
        /// </summary>
        public string systemType { get; set; }

        /// <summary>
        /// Always "0", so every report carries this field even though Main never sets it.
        /// </summary>
        public string adderRole
        {
            get
            {
                // 0 游客 1 普通用户 2 销售人员
                return "0";
            }
        }

        /// <summary>
        /// 用户标识
        /// </summary>
        public string adderNo { get; set; }

        /// <summary>
        /// 新增IP
        /// </summary>
        public string adderIp { get; set; }
    }
}
