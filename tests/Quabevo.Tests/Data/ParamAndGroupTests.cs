/*
 * Each test saves through the service under test or through Seed, then reads the rows back through
 * that same service.
 */
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// Common parameters are stored under their type's name and found by it; suppliers keep their group and move to the
    /// recycle bin by Status, which takes them out of the supplier lists.
    /// </summary>
    public class ParamAndGroupTests : DataTest
    {
        [Fact]
        public void CommonParamsAreFoundByTheTypeTheyWereStoredUnder()
        {
            var service = Get<ICommonParamService>();
            // New sets the type from the enum, and the assert below shows that it is stored as the
            // enum's name.
            var cash = CommonParam.New(CommonParamType.PaymentType);
            cash.ParamName = "Cash";
            service.Save(cash);
            // Rows of two other types are saved so that the lookups have to filter by type.
            service.Save(new CommonParam { ParamTypeEnum = CommonParamType.RankParam, ParamName = "A" });
            service.Save(new CommonParam { ParamTypeEnum = CommonParamType.Department, ParamName = "Sales" });
            Assert.Equal("PaymentType", cash.ParamType);
            Assert.Equal(new[] { "Cash" }, service.GetParams(CommonParamType.PaymentType, false).Select(x => x.ParamName));
            // A type with nothing saved gives an empty result.
            Assert.Empty(service.GetParams(CommonParamType.InvoiceType, false));
            // The string overload matches the stored type name directly.
            Assert.Equal(new[] { "A" }, service.GetParams("RankParam", false).Select(x => x.ParamName));
            Assert.True(service.CheckCommonParam(CommonParamType.PaymentType, "Cash"));
            // Departments have their own lookup, which returns only the Department row saved
            // above.
            Assert.Equal(new[] { "Sales" }, service.GetDepartmentParams(false).Select(x => x.ParamName));
        }

        [Fact]
        public void SupplierKeepsItsGroupAndGoesToTheRecycleBinByStatus()
        {
            var service = Get<ISupplierInfoService>();
            // The other group is already present before any supplier is saved.
            Assert.Equal("其他", service.GetSupplierGroupInfoByCode("other").GroupName);
            var acme = Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme", GROUP_CODE = "other" });
            Seed(new SupplierInfo { SupplierNo = "GYS-2", SupplierName = "Bolt" });
            Assert.Equal("other", service.GetSupplierInfosList().Single(x => x.SupplierNo == "GYS-1").GROUP_CODE);
            // Moving a supplier to the recycle bin is only a status change, saved through the
            // ordinary Save.
            acme.Status = Status.Recycle;
            service.Save(acme);
            Assert.Equal(new[] { "GYS-1" }, service.GetSupplierInfosFromRecycle().Select(x => x.SupplierNo));
            // The recycled supplier leaves the normal list, which keeps only the supplier without
            // a group.
            Assert.Equal(new[] { "GYS-2" }, service.GetSupplierInfosList().Select(x => x.SupplierNo));
        }
    }
}
