using System.Collections.Generic;
using Quabevo.Data.Entity.Authority;
using Quabevo.Data.Service;
using Quabevo.Module.Bill.Base.Authority;
using Xunit;

namespace Quabevo.Tests.View
{
    /// <summary>
    /// 008's AuthorityAttribute for a child account: the rights the screens added (e.g. the store-room list's VipParkLot,
    /// the sale payments' SalePayment_New) are checked against the module right they stand for.
    /// </summary>
    public class ChildAccountAuthorityTests
    {
        private static bool Check(ModuleAuthority module, params ModuleAuthorityInfo[] granted)
        {
            // LoginStoring.Login fills the list from the server's answer for a child account.
            var property = typeof(LoginStoring).GetProperty("ModuleAuthorityInfos");
            property.SetValue(null, new List<ModuleAuthorityInfo>(granted));
            try
            {
                return new AuthorityAttribute { Module = module, IsNoMsg = true }.Execute();
            }
            finally
            {
                property.SetValue(null, null);
            }
        }

        [Fact]
        public void AddedRight_PassesWithTheModuleFlagItStandsFor()
        {
            // Authority is the flag mask of AuthorityFlag (read 1, modify 2, add 8).
            var allocateModify = new ModuleAuthorityInfo { ModuleCode = AuthModule.Allocate, Authority = AuthorityFlag.Read | AuthorityFlag.Modify };
            var saleRead = new ModuleAuthorityInfo { ModuleCode = AuthModule.Sale, Authority = AuthorityFlag.Read };
            var saleAdd = new ModuleAuthorityInfo { ModuleCode = AuthModule.Sale, Authority = AuthorityFlag.Read | AuthorityFlag.Add };

            Assert.True(Check(ModuleAuthority.VipParkLot, allocateModify));
            Assert.False(Check(ModuleAuthority.VipParkLot, saleAdd));
            Assert.True(Check(ModuleAuthority.SalePayment_New, saleAdd));
            Assert.False(Check(ModuleAuthority.SalePayment_New, saleRead));
            Assert.False(Check(ModuleAuthority.IsSubChild, allocateModify, saleAdd));
        }
    }
}
