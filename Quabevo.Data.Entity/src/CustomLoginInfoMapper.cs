/*
 * Maps LoginInfo to the LOGIN_INFO table for DapperExtensions queries and writes, where every
 * column name matches its property name.
 */
using DapperExtensions.Mapper;

namespace Quabevo.Data.Entity
{
    public class CustomLoginInfoMapper : ClassMapper<LoginInfo>
    {
        public CustomLoginInfoMapper()
        {
            Table("LOGIN_INFO");
            // An Assigned key means the insert writes whatever Id the caller sets, so the caller
            // must fill it first.
            Map(f => f.Id).Column("Id").Key(KeyType.Assigned);
            Map(f => f.LoginName).Column("LoginName");
            Map(f => f.InputName).Column("InputName");
            Map(f => f.ComName).Column("ComName");
            Map(f => f.Pwd).Column("Pwd");
            Map(f => f.UserId).Column("UserId");
            Map(f => f.MemberId).Column("MemberId");
            Map(f => f.IsDeleted).Column("IsDeleted");
            Map(f => f.HasLock).Column("HasLock");
            Map(f => f.Token).Column("Token");
        }
    }
}
