/*
 * Checks the supplier, product and customer services on rows written with Seed. Edits through Save
 * or SaveWithCache replace contact and photo lists, and a later read does not find them appended.
 * Products pick up their category and stock, name checks find duplicates, a customer delete only
 * hides the row, and ABC classes round-trip. Reads go through GetMirror, GetProdInfo or the list
 * queries.
 */
using System.Collections.Generic;
using System.Linq;
using Quabevo.Data.Entity;
using Quabevo.Data.Service;
using Xunit;

namespace Quabevo.Tests.Data
{
    /// <summary>
    /// Adding suppliers, products and customers needs ClassFactory (PrimaryNumChecker): they are written as the
    /// repositories write them, then edited through the services.
    /// </summary>
    public class PartnerTests : DataTest
    {
        [Fact]
        public void SupplierEditReplacesItsContacts()
        {
            var service = Get<ISupplierInfoService>();
            var acme = Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme" });
            var bolt = Seed(new SupplierInfo { SupplierNo = "GYS-2", SupplierName = "Bolt" });
            // Seeding fills each Id, so two seeded rows must end up with different ones.
            Assert.NotEqual(acme.Id, bolt.Id);
            acme.Remarks = "main";
            acme.ContacterInfos = new List<ContacterInfo> { new ContacterInfo { ContacterName = "Li", TelNo = "1" }, new ContacterInfo { ContacterName = "无" } };
            service.Save(acme);
            acme.ContacterInfos = new List<ContacterInfo> { new ContacterInfo { ContacterName = "Wu", TelNo = "2" } };
            // The second save replaces the two contacts with one, so the read below finds exactly
            // one.
            service.Save(acme);
            var read = service.GetMirror(new SupplierInfo { SupplierNo = "GYS-1" });
            Assert.Equal("main", read.Remarks);
            Assert.Equal("Wu", read.ContacterInfos.Single().ContacterName);
            bolt.SupplierName = "Acme";
            // Renaming the second supplier to the first one's name makes it a duplicate among the
            // normal rows.
            Assert.True(service.CheckIsSameInNormal(bolt));
        }

        [Fact]
        public void ProductTakesItsCategoryAndStock()
        {
            var service = Get<IProdInfoService>();
            var first = Seed(new ProdInfo { ProdNo = "SP-1", ProdName = "Bolt" });
            Seed(new ProdInfo { ProdNo = "SP-2", ProdName = "Nut", DescItem = "M4", Unit = "pc" });
            var category = new ProdCategoryInfo { CategoryName = "Metal", Level = 1 };
            // With no parent given, the generated code is 020000 here, which the category list
            // later shows ahead of the template's existing other entry.
            category.CatCode = service.GenerateCatCode(category, null);
            service.InsertProdCategory(category);
            first.CatCode = category.CatCode;
            service.Save(first);
            // Takes product numbers mapped to quantities; the 7 set for SP-1 is read back as
            // NowQuantity.
            Get<IWarehouseInfoService>().UpdateWarehouse(new Dictionary<string, decimal> { { "SP-1", 7 } });
            var read = service.GetMirror(new ProdInfo { ProdNo = "SP-1" });
            Assert.Equal("020000", read.FK_CAT_CODE);
            Assert.Equal("Metal", read.CategoryName);
            Assert.Equal(7, read.NowQuantity);
            Assert.Equal(new[] { "020000", "other" }, service.GetProdCategorys().Select(x => x.CatCode));
            // A product that matches a stored one in name, description and unit counts as the
            // same, even though it has no number.
            Assert.True(service.CheckIsSameInNormal(new ProdInfo { ProdName = "Nut", DescItem = "M4", Unit = "pc" }));
        }

        [Fact]
        public void ProductPhotosAreReplacedAndReadBackWithTheProduct()
        {
            // As ProductDetailViewModel.Save stores the pictures after the product, and Modify reads them back.
            var service = Get<IProdInfoService>();
            var bolt = Seed(new ProdInfo { ProdNo = "SP-1", ProdName = "Bolt" });
            Seed(new ProdInfo { ProdNo = "SP-2", ProdName = "Nut" });
            bolt.Photos = new List<PhotoInfoOfProd> { new PhotoInfoOfProd { InfoName = "a.png" }, new PhotoInfoOfProd { InfoName = "b.png" } };
            service.SavePhotoInfoOfProd(bolt);
            bolt.Photos = new List<PhotoInfoOfProd> { new PhotoInfoOfProd { InfoName = "c.png" } };
            // The second save replaces the product's earlier two photos, and the product that was
            // never given photos has none.
            service.SavePhotoInfoOfProd(bolt);
            Assert.Equal(new[] { "c.png" }, service.GetPhotoInfoOfProd("SP-1").Select(x => x.InfoName));
            Assert.Equal(new[] { "c.png" }, service.GetMirror(new ProdInfo { ProdNo = "SP-1" }).Photos.Select(x => x.InfoName));
            Assert.Empty(service.GetPhotoInfoOfProd("SP-2"));
        }

        [Fact]
        public void NewProductsLetTheSupplierDeleteScanTheProductCache()
        {
            // The product detail and the import make new products with ProdInfo.New, written as AddProdInfo writes them.
            // The product cache holds the saved product (SaveWithCache) or, once loaded, the stored row (GetAll). The
            // recycle bin's permanent delete and 清空 run SupplierInfoService.DeleteSuppliernfo, which scans that cache
            // as below; it can't run whole here (the cache's managers and its product service come from ClassFactory).
            var bolt = ProdInfo.New(null, true);
            bolt.ProdNo = "WP-1";
            bolt.ProdName = "Bolt";
            Seed(bolt);
            // Builds what the product cache would hold, that is the stored rows from GetAll plus
            // the product just saved.
            var cache = Get<IProdInfoService>().GetAll(false).Concat(new[] { bolt });
            // Calling Contains on a null SupplierNos would throw, so the test also requires every
            // product made by ProdInfo.New to carry a non-null list; none may match the supplier.
            Assert.Empty(cache.Where(x => x.SupplierNos.Contains(Supplier.SupplierNo)));
        }

        [Fact]
        public void AnAllZeroCustomNumberLeavesTheNextFree()
        {
            Seed(new ProdInfo { ProdNo = "SP-1", ProdName = "Bolt", ProdCustomNo = "WP00000" });
            Seed(new ProdInfo { ProdNo = "SP-2", ProdName = "Nut", ProdCustomNo = "WP00001" });
            // WP00000 and WP00001 are both taken, so the next free index for the WP prefix is 2.
            Assert.Equal(2, Get<IProdInfoService>().GetProdCustomNoIndex("WP"));
        }

        [Fact]
        public void CustomerEditReplacesContactsAndDeleteIsSoft()
        {
            var service = Get<ICustomerInfoService>();
            var customer = Seed(new CustomerInfo { CustomerNo = "KH-1", CustomerName = "Zed" });
            customer.ContacterInfos = new List<CustomerContacterInfo> { new CustomerContacterInfo { ContacterName = "Li" } };
            // SaveWithCache replaces the customer's contacts, so the mirror shows the name of the
            // single contact left.
            service.SaveWithCache(customer);
            customer.ContacterInfos = new List<CustomerContacterInfo> { new CustomerContacterInfo { ContacterName = "Wu", TelNo = "2" } };
            service.SaveWithCache(customer);
            Assert.Equal("Wu", service.GetMirror(new CustomerInfo { CustomerNo = "KH-1" }).ContacterName);
            Assert.True(service.IsNameSame(new CustomerInfo { CustomerName = "Zed" }));
            customer.IsDeleted = true;
            // Saving with IsDeleted set hides the customer from the row count and from the name
            // check.
            service.SaveWithCache(customer);
            Assert.Equal(0, service.GetRowCount());
            Assert.False(service.IsNameSame(new CustomerInfo { CustomerName = "Zed" }));
        }

        [Fact]
        public void AbcClassesAreStored()
        {
            // As ABCCategoryCalc's SupSaveDb/ProdSaveDb write them; read back as a record is opened.
            var acme = Seed(new SupplierInfo { SupplierNo = "GYS-1", SupplierName = "Acme" });
            var bolt = Seed(new ProdInfo { ProdNo = "SP-1", ProdName = "Bolt" });
            acme.ABCCategory = "A";
            Get<ISupplierInfoService>().Save(acme);
            bolt.ABCCategory = "C";
            Get<IProdInfoService>().Save(bolt);
            Assert.Equal("A", Get<ISupplierInfoService>().GetMirror(new SupplierInfo { SupplierNo = "GYS-1" }).ABCCategory);
            // Suppliers are read back through GetMirror and products through GetProdInfo, each as
            // its record is opened.
            Assert.Equal("C", Get<IProdInfoService>().GetProdInfo("SP-1").ABCCategory);
        }
    }
}
