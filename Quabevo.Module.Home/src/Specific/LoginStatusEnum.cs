namespace Quabevo.Module.Home.Specific
{
    //内部登陆时BIZ返回的登陆状态
    public enum LoginStatusEnum
    {
        /// <summary>默认（一部登陆时为默认状态）</summary>
        Defalut = 0,
        /// <summary>正在登录</summary>
        LoggingIn = 1,
        /// <summary>密码错误</summary>
        PasswordError = 2,
        /// <summary>网络错误</summary>
        NetworkError = 3,
        /// <summary>账户已经被删除</summary>
        DeleteError = 4,
        /// <summary>账户已经被暂停</summary>
        DisableError = 5,
        /// <summary>输入为空</summary>
        InputNull = 6,
    }
    //从Biz中登陆出来的状态值
    public enum ComStatus
    {
        //New (新创会员），
        New = 0,
        //ApprovedRevised (变更许可会员），
        Approved_Revised = 1,
        //Rejected (入会未通过会员），
        Rejected = 2,
        //Approved（入会许可会员），
        Approved = 3,
        //UserdDeleted(用户已注销会员），
        UserdDeleted = 4,
        //Deleted(删除会员），
        Deleted = 5,
        //Frozen(冻结会员）,
        Frozen = 6,
        //RejectedRevised(变更不许可会员），
        Rejected_Revised = 7,
        //InfoIncomplete（信息不完整会员）
        InfoIncomplete = 8,
    }
}
