using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// The parameter lists the screens open by their parameter classes' names (the bills' LoadCommonParamList('…'), the
    /// invoice and payment LoadNewInfo) show the values stored under the type each name stands for (as the bills'
    /// SaveCommonParam and the parameter settings store them).
    /// </summary>
    public class CommonParamNameTests : DataTest
    {
        [Fact]
        public void EachListTheScreensOpenByNameShowsTheValuesOfItsType()
        {
            var service = Get<ICommonParamService>();
            var names = new[]
            {
                new { Name = "DeliveryModeParam", Type = CommonParamType.DeliveryMode },
                new { Name = "DempartmentParam", Type = CommonParamType.Department },
                new { Name = "InvoiceTypeParam", Type = CommonParamType.InvoiceType },
                new { Name = "OutReasonParam", Type = CommonParamType.OutReason },
                new { Name = "PaymentConventionParam", Type = CommonParamType.PaymentConvention },
                new { Name = "PaymentModeParam", Type = CommonParamType.PaymentMode },
                new { Name = "PaymentTypeParam", Type = CommonParamType.PaymentType },
                new { Name = "ReturnedModeParam", Type = CommonParamType.ReturnedMode },
                new { Name = "ReturnedReasonParam", Type = CommonParamType.ReturnedReason },
                new { Name = "UnitParam", Type = CommonParamType.UnitParam },
            };
            foreach (var x in names)
            {
                var param = CommonParam.New(x.Type);
                param.ParamName = "A " + x.Type;
                service.Save(param);
            }
            foreach (var x in names)
            {
                Assert.Equal(new[] { "A " + x.Type, "无" }, service.GetParams(x.Name).Select(p => p.ParamName));
            }
        }
    }
}
