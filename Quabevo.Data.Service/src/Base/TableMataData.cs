/*
 * Turns a module or bill type into its list of column titles and field names, read from an
 * embedded XML template that is parsed into RssXDoc when the class is initialised. The Load
 * methods return the raw Title or Field texts found under the element whose name equals the
 * ModuleType's ToString. The Parse methods expand each "%…自定义字段%" placeholder into the user's
 * custom property names, giving each a suffix chosen by its type. Those properties sit in one
 * static list that InitCustomProps sets and every member reads, so it must be set before any Parse
 * call that meets a placeholder and before GetValidCustomPropNames. The typed properties at the
 * end filter that same list by CustomPropType.
 */
using System;
using System.Collections.Generic;
using Quabevo.Data.Entity;
using System.Linq;
using System.Xml.Linq;
using Quabevo.Core.Common;
using Quabevo.Core.Infrastructure;

namespace Quabevo.Data.Service.Base
{
    /// <summary>
    /// This holds the report and bill templates in an XML string that is parsed once when the type
    /// is first used, plus the user's custom properties set through InitCustomProps. All members
    /// are static, so the stored properties are shared by every caller.
    /// </summary>
    public class TableMataData
    {
        #region 自定义字段

        /// <summary>
        /// 自定义字段通用标记
        /// </summary>
        public static readonly string BillCustomPropSubfix = "(自定义)";
        /// <summary>
        /// 供应商自定义字段通用标记
        /// </summary>
        public static readonly string SupplierCustomPropSubfix = "(供应商自定义)";
        /// <summary>
        /// 客户自定义字段通用标记
        /// </summary>
        public static readonly string CustomerCustomPropSubfix = "(客户自定义)";
        /// <summary>
        /// 物品自定义字段通用标记
        /// </summary>
        public static readonly string ProdCustomPropSubfix = "(物品自定义)";

        #endregion

        #region 加载配置

        /// <summary>
        /// 普通字段中的特殊字符
        /// </summary>
        private static readonly string Mark = @"*~$()_+-=\&@/!%^#?<>,.:;'[]{}/";

        /// <summary>
        /// 配置文件字符串
        /// </summary>
        private static readonly string tablematadata = @"<BusinessFields xmlns:xsi='http://www.w3.org/2001/XMLSchema-instance' xmlns:xsd='http://www.w3.org/2001/XMLSchema'>
  <MoudleType>
    <Report_ProductPurchaseAggregate>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计采购数量</Title>
            <Title>合计采购金额</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>采购次数</Field>
            <Field>采购数量</Field>
            <Field>采购均价</Field>
            <Field>采购金额</Field>
          </Fields>
    </Report_ProductPurchaseAggregate>

    <Report_PurchaseOrderAggregateBySupplierBasic>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计采购次数</Title>
            <Title>合计采购金额</Title>
            </Titles>
            <Fields>
            <Field>供应商</Field>
            <Field>供应商自定义字段1</Field>
            <Field>供应商自定义字段2</Field>
            <Field>供应商自定义字段3</Field>
            <Field>供应商自定义字段4</Field>
            <Field>供应商自定义字段5</Field>
            <Field>采购次数</Field>
            <Field>采购金额</Field>
            <Field>占比</Field>
          </Fields>
    </Report_PurchaseOrderAggregateBySupplierBasic>

    <Report_WarehouseAggregate>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计期初结存数量</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库金额</Title>
            <Title>合计期末结存数量</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>期初结存数量</Field>
            <Field>入库次数</Field>
            <Field>入库数量</Field>
            <Field>入库均价</Field>
            <Field>入库金额</Field>
            <Field>出库次数</Field>
            <Field>出库数量</Field>
            <Field>出库均价</Field>
            <Field>出库金额</Field>
            <Field>期末结存数量</Field>
          </Fields>
    </Report_WarehouseAggregate>

    <Report_FetchOutwareAggregate>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计领用次数</Title>
            <Title>合计领用金额</Title>
            </Titles>
            <Fields>
            <Field>领用部门</Field>
            <Field>领用次数</Field>
            <Field>领用金额</Field>
            <Field>占比</Field>
          </Fields>
    </Report_FetchOutwareAggregate>

    <Report_ProdPriceTrendAnalysis>
            <Titles>
            <Title>统计区间</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>采购日期</Field>
            <Field>单号</Field>
            <Field>供应商</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>项目</Field>
          </Fields>
    </Report_ProdPriceTrendAnalysis>

    <Report_PurchaseOrderTraceBasic>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计采购金额</Title>
            <Title>合计已入库金额</Title>
            <Title>合计未入库金额</Title>
            <Title>合计已到票金额</Title>
            <Title>合计未到票金额</Title>
            <Title>合计已付金额</Title>
            <Title>合计未付金额</Title>
            </Titles>
            <Fields>
            <Field>日期</Field>
            <Field>采购单号</Field>
            <Field>供应商</Field>
            <Field>供应商自定义字段1</Field>
            <Field>供应商自定义字段2</Field>
            <Field>供应商自定义字段3</Field>
            <Field>供应商自定义字段4</Field>
            <Field>供应商自定义字段5</Field>
            <Field>采购金额</Field>
            <Field>入库状态</Field>
            <Field>已入库金额</Field>
            <Field>未入库金额</Field>
<Field>付款状态</Field>
            <Field>已付金额</Field>
            <Field>未付金额</Field>
            <Field>收票状态</Field>
            <Field>已收票金额</Field>
            <Field>未收票金额</Field>
            <Field>项目</Field>
          </Fields>
    </Report_PurchaseOrderTraceBasic>

 <Report_PurchasePayInvoiceAggregateBasic>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计付款次数</Title>
            <Title>合计应付金额</Title>
            <Title>合计已付金额</Title>
            <Title>合计未付金额</Title>
            <Title>合计发票张数</Title>
            <Title>合计应开票金额</Title>
            <Title>合计已到票金额</Title>
            <Title>合计未到票金额</Title>
            </Titles>
            <Fields>
            <Field>供应商</Field>
            <Field>供应商自定义字段1</Field>
            <Field>供应商自定义字段2</Field>
            <Field>供应商自定义字段3</Field>
            <Field>供应商自定义字段4</Field>
            <Field>供应商自定义字段5</Field>
            <Field>付款次数</Field>
            <Field>应付金额</Field>
            <Field>已付金额</Field>
            <Field>未付金额</Field>
            <Field>发票张数</Field>
            <Field>应开票金额</Field>
            <Field>已到票金额</Field>
            <Field>未到票金额</Field>
          </Fields>
    </Report_PurchasePayInvoiceAggregateBasic>

<Report_PurchasePayInvoiceDetailBasic>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计本期付款金额</Title>
            <Title>合计本期到票金额</Title>
            </Titles>
            <Fields>
            <Field>日期</Field>
            <Field>供应商</Field>
            <Field>采购单号</Field>
            <Field>采购总金额</Field>
            <Field>本期付款金额</Field>
            <Field>付款备注</Field>
            <Field>本期到票金额</Field>               
            <Field>发票号码</Field>
            <Field>发票备注</Field>
          </Fields>
    </Report_PurchasePayInvoiceDetailBasic>

    <Report_WarehouseProdJournal>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库金额</Title>
            </Titles>
            <Fields>
            <Field>日期</Field>
            <Field>类型</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库方</Field>
            <Field>入库数量</Field>
            <Field>入库单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
            <Field>出库对象</Field>
            <Field>出库数量</Field>
            <Field>出库单价</Field>
            <Field>出库金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
          </Fields>
    </Report_WarehouseProdJournal>

 <Report_WarehouseProdJournalOfProd>
            <Titles>
           <Title>统计区间</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库金额</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>日期</Field>
            <Field>类型</Field>
            <Field>单号</Field>
            <Field>入库方</Field>
            <Field>入库数量</Field>
            <Field>入库单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
            <Field>出库对象</Field>
            <Field>出库数量</Field>
            <Field>出库单价</Field>
            <Field>出库金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
          </Fields>
    </Report_WarehouseProdJournalOfProd>

 <Report_WarehouseProdJournalOfProject>
            <Titles>
           <Title>统计区间</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库金额</Title>
            </Titles>
            <Fields>
            <Field>项目</Field>
            <Field>日期</Field>
            <Field>类型</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库方</Field>
            <Field>入库数量</Field>
            <Field>入库单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
            <Field>出库对象</Field>
            <Field>出库数量</Field>
            <Field>出库单价</Field>
            <Field>出库金额</Field>
            <Field>出库物品备注</Field>
          </Fields>
    </Report_WarehouseProdJournalOfProject>

<Report_WarehouseProdJournalOfMonth>
            <Titles>
           <Title>统计区间</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库金额</Title>
            </Titles>
            <Fields>
            <Field>月份</Field>
            <Field>日期</Field>
            <Field>类型</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库方</Field>
            <Field>入库数量</Field>
            <Field>入库单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
            <Field>出库对象</Field>
            <Field>出库数量</Field>
            <Field>出库单价</Field>
            <Field>出库金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
          </Fields>
    </Report_WarehouseProdJournalOfMonth>

    <Report_EnterOutWarehouseDetail>
            <Titles>
            <Title>统计区间</Title>
            <Title>物品编号</Title>
            <Title>物品名称</Title>
            <Title>规格型号</Title>
            <Title>单位</Title>
            </Titles>
            <Fields>
            <Field>日期</Field>
            <Field>类型</Field>
            <Field>单号</Field>
            <Field>入库数量</Field>
            <Field>入库单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
            <Field>出库数量</Field>
            <Field>出库单价</Field>
            <Field>出库金额</Field>
            <Field>出库物品备注</Field>
            <Field>结存数量</Field>
          </Fields>
    </Report_EnterOutWarehouseDetail>

    <Report_PurchaseEnterwarehousePriceTrendBasic>
            <Titles>
            <Title>统计区间</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库日期</Field>
            <Field>单号</Field>
            <Field>供应商</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>项目</Field>
          </Fields>
    </Report_PurchaseEnterwarehousePriceTrendBasic>

    <Report_FetchOutwareDetail>
            <Titles>
                <Title>统计区间</Title>
                <Title>合计数量</Title>
                <Title>合计领用金额</Title>
            </Titles>
            <Fields>
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>领用金额</Field>
            <Field>出库物品备注</Field>
            <Field>领用部门</Field>
            <Field>领用人</Field>
            <Field>项目</Field>
            <Field>经办人</Field>
          </Fields>
    </Report_FetchOutwareDetail>

 <Report_FetchOutwareDetailOfProd>
            <Titles>
             <Title>统计区间</Title>
                <Title>合计数量</Title>
                <Title>合计领用金额</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>领用金额</Field>
            <Field>出库物品备注</Field>
            <Field>领用部门</Field>
            <Field>领用人</Field>
            <Field>项目</Field>
            <Field>经办人</Field>
          </Fields>
    </Report_FetchOutwareDetailOfProd>

<Report_FetchOutwareDetailOfDepartment>
            <Titles>
            <Title>统计区间</Title>
                <Title>合计数量</Title>
                <Title>合计领用金额</Title>
            </Titles>
            <Fields>
            <Field>领用部门</Field>
            <Field>领用人</Field>    
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>领用金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
            <Field>经办人</Field>
          </Fields>
    </Report_FetchOutwareDetailOfDepartment>

<Report_FetchOutwareDetailOfEmployee>
<Titles>
              <Title>统计区间</Title>
                <Title>合计数量</Title>
                <Title>合计领用金额</Title>
            </Titles>
            <Fields>
            <Field>领用人</Field>    
            <Field>领用部门</Field>
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>领用金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
            <Field>经办人</Field>
          </Fields>
</Report_FetchOutwareDetailOfEmployee>

    <Report_ProductOrderJournalOfDefault>
            <Titles>
                <Title>统计区间</Title>
                <Title>合计数量</Title>
                <Title>合计金额</Title>
            </Titles>
            <Fields>
                <Field>采购日期</Field>
                <Field>交付日期</Field>
                <Field>交付地址</Field>
                <Field>采购单号</Field>
                <Field>供应商</Field>
                <Field>供应商联系人</Field>
                <Field>供应商联系电话</Field>
                <Field>物品编号</Field>
                <Field>物品名称</Field>
                <Field>规格型号</Field>
                <Field>单位</Field>
                <Field>物品自定义字段1</Field>
                <Field>物品自定义字段2</Field>
                <Field>物品自定义字段3</Field>
                <Field>物品自定义字段4</Field>
                <Field>物品自定义字段5</Field>
                <Field>数量</Field>
                <Field>单价</Field>
                <Field>金额</Field>
                <Field>采购物品备注</Field>
                <Field>项目</Field>
                <Field>采购订单自定义字段1</Field>
                <Field>采购订单自定义字段2</Field>
                <Field>采购订单自定义字段3</Field>
                <Field>采购订单备注</Field>
                <Field>采购方</Field>
                <Field>采购方联系人</Field>
                <Field>采购方联系电话</Field>
          </Fields>
    </Report_ProductOrderJournalOfDefault>

  <Report_ProductOrderJournalOfProd>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
            <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
             <Field>采购日期</Field>
             <Field>交付日期</Field>
             <Field>交付地址</Field>
            <Field>采购单号</Field>
            <Field>供应商</Field>
            <Field>供应商联系人</Field>
            <Field>供应商联系电话</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>采购物品备注</Field>
            <Field>项目</Field>
            <Field>采购订单自定义字段1</Field>
            <Field>采购订单自定义字段2</Field>
            <Field>采购订单自定义字段3</Field>
                <Field>采购订单备注</Field>
                <Field>采购方</Field>
                <Field>采购方联系人</Field>
                <Field>采购方联系电话</Field>
          </Fields>
    </Report_ProductOrderJournalOfProd>

 <Report_ProductOrderJournalOfSupplier>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
            <Fields>
            <Field>供应商</Field>
            <Field>供应商联系人</Field>
            <Field>供应商联系电话</Field>
             <Field>采购日期</Field>
             <Field>交付日期</Field>
             <Field>交付地址</Field>
            <Field>采购单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>采购物品备注</Field>
            <Field>项目</Field>
            <Field>采购订单自定义字段1</Field>
            <Field>采购订单自定义字段2</Field>
            <Field>采购订单自定义字段3</Field>
                <Field>采购订单备注</Field>
                <Field>采购方</Field>
                <Field>采购方联系人</Field>
                <Field>采购方联系电话</Field>
          </Fields>
    </Report_ProductOrderJournalOfSupplier>

    <Report_ProductOrderJournalOfProject>
            <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
            <Fields>
            <Field>项目</Field>
             <Field>采购日期</Field>
             <Field>交付日期</Field>
             <Field>交付地址</Field>
            <Field>采购单号</Field>
            <Field>供应商</Field>
            <Field>供应商联系人</Field>
            <Field>供应商联系电话</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>采购物品备注</Field>
            <Field>采购订单自定义字段1</Field>
            <Field>采购订单自定义字段2</Field>
            <Field>采购订单自定义字段3</Field>
                <Field>采购订单备注</Field>
                <Field>采购方</Field>
                <Field>采购方联系人</Field>
                <Field>采购方联系电话</Field>
          </Fields>
    </Report_ProductOrderJournalOfProject>

    <Report_SaleOutwareDetailBasicOfDefault>
        <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计销售金额</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>销售金额</Field>
            <Field>出库物品备注</Field>
            <Field>客户</Field>
            <Field>联系人</Field>
            <Field>联系电话</Field> 
            <Field>项目</Field> 
            <Field>经办人</Field> 
        </Fields>
    </Report_SaleOutwareDetailBasicOfDefault>

    <Report_SaleOutwareDetailBasicOfProd>
        <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计销售金额</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>销售金额</Field>
            <Field>出库物品备注</Field>
            <Field>客户</Field>
            <Field>联系人</Field>
            <Field>联系电话</Field> 
            <Field>项目</Field> 
            <Field>经办人</Field> 
        </Fields>
    </Report_SaleOutwareDetailBasicOfProd>

    <Report_SaleOutwareDetailBasicOfCustomer>
        <Titles>
             <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计销售金额</Title>
            </Titles>
        <Fields>
            <Field>客户</Field>
            <Field>联系人</Field>
            <Field>联系电话</Field> 
            <Field>日期</Field>
            <Field>单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>销售金额</Field>
            <Field>出库物品备注</Field>
            <Field>项目</Field>
            <Field>经办人</Field>
        </Fields>
    </Report_SaleOutwareDetailBasicOfCustomer>

    <Report_PurchaseEnterwarehouseTraceBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>采购日期</Title>
            <Title>采购单号</Title>
            <Title>交付日期</Title>
            <Title>供应商</Title>
            <Title>项目</Title>
            <Title>采购总金额</Title>
            <Title>合计入库金额</Title>
            </Titles>
        <Fields>
            <Field>入库日期</Field>
            <Field>入库单号</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库方</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>入库金额</Field>
            <Field>入库物品备注</Field>
        </Fields>
    </Report_PurchaseEnterwarehouseTraceBasic>

 <Report_PurchaseEnterwarehouseAggregateBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            <Title>合计已入库数量</Title>
            <Title>合计未入库数量</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>采购单号</Field>
            <Field>供应商</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>采购物品备注</Field>
            <Field>已交付数量</Field>
            <Field>待交付数量</Field>
            <Field>项目</Field>
            <Field>采购订单自定义字段1</Field>
            <Field>采购订单自定义字段2</Field>
            <Field>采购订单自定义字段3</Field>
        </Fields>
    </Report_PurchaseEnterwarehouseAggregateBasic>

<Report_WarehouseAmountAggregateBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计期初结存数量</Title>
            <Title>合计期初结存金额</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计出库数量</Title>
            <Title>合计出库成本金额</Title>
            <Title>合计期末结存数量</Title>
            <Title>合计期末结存金额</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>期初结存数量</Field>
            <Field>期初单位成本</Field>
            <Field>期初结存金额</Field>
            <Field>入库数量</Field>
            <Field>入库金额</Field>
            <Field>出库数量</Field>
            <Field>出库成本金额</Field>
            <Field>期末结存数量</Field>
            <Field>期末单位成本</Field>
            <Field>期末结存金额</Field>
        </Fields>
    </Report_WarehouseAmountAggregateBasic>

<Report_SaleProfitBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计入库数量</Title>
            <Title>合计入库金额</Title>
            <Title>合计销售出库数量</Title>
            <Title>合计销售出库金额</Title>
            <Title>合计毛利润</Title>
            <Title>合计毛利润率</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>入库数量</Field>
            <Field>入库金额</Field>
            <Field>销售出库数量</Field>
            <Field>销售出库金额</Field>
            <Field>毛利润</Field>
            <Field>毛利润率</Field>
        </Fields>
    </Report_SaleProfitBasic>

    <Report_SaleAggregateByCustomerBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计销售次数</Title>
            <Title>合计销售金额</Title>
            </Titles>
        <Fields>
            <Field>客户</Field>
            <Field>客户自定义字段1</Field>
            <Field>客户自定义字段2</Field>
            <Field>客户自定义字段3</Field>
            <Field>客户自定义字段4</Field>
            <Field>客户自定义字段5</Field>
            <Field>销售次数</Field>
            <Field>销售金额</Field>
            <Field>占比</Field>
        </Fields>
    </Report_SaleAggregateByCustomerBasic>

    <Report_SaleAggregateByProductBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计销售次数</Title>
            <Title>合计销售数量</Title>
            <Title>合计销售金额</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>销售次数</Field>
            <Field>销售数量</Field>
            <Field>销售均价</Field>
            <Field>销售金额</Field>
        </Fields>
    </Report_SaleAggregateByProductBasic>

    <Report_PurchaseAggregateByProdChart>
         <Titles>
            <Title>统计区间</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
        </Fields>
    </Report_PurchaseAggregateByProdChart>

<Report_PurchaseAggregateBySupplierChart>
         <Titles>
            <Title>统计区间</Title>
            </Titles>
        <Fields>
            <Field>供应商</Field>
        </Fields>
    </Report_PurchaseAggregateBySupplierChart>

<Report_RevenueAndExpenditureChart>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计收入</Title>
            <Title>合计支出</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>收入</Field>
            <Field>支出</Field>
        </Fields>
    </Report_RevenueAndExpenditureChart>

<Report_SaleOrderTraceBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计销售金额</Title>
            <Title>合计已出库金额</Title>
            <Title>合计未出库金额</Title>
            <Title>合计已收金额</Title>
            <Title>合计未收金额</Title>
            <Title>合计已开票金额</Title>
            <Title>合计未开票金额</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>销售单号</Field>
            <Field>客户</Field>
            <Field>客户自定义字段1</Field>
            <Field>客户自定义字段2</Field>
            <Field>客户自定义字段3</Field>
            <Field>客户自定义字段4</Field>
            <Field>客户自定义字段5</Field>
            <Field>销售金额</Field>
            <Field>出库状态</Field>
            <Field>已出库金额</Field>
            <Field>未出库金额</Field>
            <Field>收款状态</Field>
            <Field>已收金额</Field>
            <Field>未收金额</Field>
            <Field>开票状态</Field>
            <Field>已开票金额</Field>
            <Field>未开票金额</Field>
            <Field>项目</Field>
        </Fields>
    </Report_SaleOrderTraceBasic>

<Report_SaleOutwareAggregate>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            <Title>合计已出库数量</Title>
            <Title>合计未出库数量</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>销售单号</Field>
            <Field>客户</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>销售物品备注</Field>
            <Field>已出库数量</Field>
            <Field>未出库数量</Field>
            <Field>项目</Field>
        </Fields>
    </Report_SaleOutwareAggregate>

<Report_ProductSaleOrderJournalOfDefault>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
        <Fields>
            <Field>日期</Field>
            <Field>销售单号</Field>
            <Field>客户</Field>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>销售物品备注</Field>
            <Field>项目</Field>
            <Field>销售订单自定义字段1</Field>
            <Field>销售订单自定义字段2</Field>
            <Field>销售订单自定义字段3</Field>
            <Field>销售员</Field>
            <Field>销售订单备注</Field>
        </Fields>
    </Report_ProductSaleOrderJournalOfDefault>

<Report_ProductSaleOrderJournalOfProd>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
        <Fields>
            <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>日期</Field>
            <Field>销售单号</Field>
            <Field>客户</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>销售物品备注</Field>
            <Field>项目</Field>
            <Field>销售订单自定义字段1</Field>
            <Field>销售订单自定义字段2</Field>
            <Field>销售订单自定义字段3</Field>
            <Field>销售员</Field>
            <Field>销售订单备注</Field>
        </Fields>
    </Report_ProductSaleOrderJournalOfProd>

<Report_ProductSaleOrderJournalOfCustomer>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
        <Fields>
            <Field>客户</Field>
            <Field>日期</Field>
            <Field>销售单号</Field>
             <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>销售物品备注</Field>
            <Field>项目</Field>
            <Field>销售订单自定义字段1</Field>
            <Field>销售订单自定义字段2</Field>
            <Field>销售订单自定义字段3</Field>
            <Field>销售员</Field>
            <Field>销售订单备注</Field>
        </Fields>
    </Report_ProductSaleOrderJournalOfCustomer>

<Report_ProductSaleOrderJournalOfProject>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计数量</Title>
            <Title>合计金额</Title>
            </Titles>
        <Fields>
            <Field>项目</Field>
            <Field>日期</Field>
            <Field>销售单号</Field>
            <Field>客户</Field>
             <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>金额</Field>
            <Field>销售物品备注</Field>
            <Field>销售订单自定义字段1</Field>
            <Field>销售订单自定义字段2</Field>
            <Field>销售订单自定义字段3</Field>
            <Field>销售员</Field>
            <Field>销售订单备注</Field>
        </Fields>
    </Report_ProductSaleOrderJournalOfProject>

<Report_SaleProdPriceTrendAnalysisOfSale>
         <Titles>
            <Title>统计区间</Title>
            </Titles>
        <Fields>
             <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>销售日期</Field>
            <Field>单号</Field>
            <Field>客户</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>项目</Field>
        </Fields>
    </Report_SaleProdPriceTrendAnalysisOfSale>

<Report_SaleProdPriceTrendAnalysisOfOut>
         <Titles>
            <Title>统计区间</Title>
            </Titles>
        <Fields>
             <Field>物品编号</Field>
            <Field>物品名称</Field>
            <Field>规格型号</Field>
            <Field>单位</Field>
            <Field>物品自定义字段1</Field>
            <Field>物品自定义字段2</Field>
            <Field>物品自定义字段3</Field>
            <Field>物品自定义字段4</Field>
            <Field>物品自定义字段5</Field>
            <Field>出库日期</Field>
            <Field>单号</Field>
            <Field>客户</Field>
            <Field>数量</Field>
            <Field>单价</Field>
            <Field>项目</Field>
        </Fields>
    </Report_SaleProdPriceTrendAnalysisOfOut>

<Report_SalePayInvoiceAggregateBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计收款次数</Title>
            <Title>合计应收金额</Title>
            <Title>合计已收金额</Title>
            <Title>合计未收金额</Title>
            <Title>合计发票张数</Title>
            <Title>合计应开票金额</Title>
            <Title>合计已开票金额</Title>
            <Title>合计未开票金额</Title>
            </Titles>
        <Fields>
             <Field>客户</Field>
             <Field>客户自定义字段1</Field>
             <Field>客户自定义字段2</Field>
             <Field>客户自定义字段3</Field>
             <Field>客户自定义字段4</Field>
             <Field>客户自定义字段5</Field>
             <Field>收款次数</Field>
             <Field>应收金额</Field>
             <Field>已收金额</Field>
             <Field>未收金额</Field>
             <Field>发票张数</Field>
             <Field>应开票金额</Field>
             <Field>已开票金额</Field>
             <Field>未开票金额</Field>
        </Fields>
    </Report_SalePayInvoiceAggregateBasic>

<Report_SalePayInvoiceDetailBasic>
         <Titles>
            <Title>统计区间</Title>
            <Title>合计本期收款金额</Title>
            <Title>合计本期开票金额</Title>
            </Titles>
        <Fields>
             <Field>日期</Field>
             <Field>客户</Field>
             <Field>销售单号</Field>
             <Field>销售金额</Field>
             <Field>本期收款金额</Field>
             <Field>收款备注</Field>
             <Field>本期开票金额</Field>
             <Field>发票号码</Field>
             <Field>发票备注</Field>
        </Fields>
    </Report_SalePayInvoiceDetailBasic>

<Report_WarehouseInventoryDetail>
       <Titles>
            <Title>统计区间</Title>
            <Title>合计库存数量</Title>
            </Titles>
        <Fields>
             <Field>物品编号</Field>
             <Field>物品名称</Field>
             <Field>规格型号</Field>
             <Field>单位</Field>
             <Field>一级类目</Field>
             <Field>二级类目</Field>
             <Field>三级类目</Field>
             <Field>采购价</Field>
             <Field>销售价</Field>
             <Field>库存上限</Field>
             <Field>库存下限</Field>
             <Field>商品条码</Field>
             <Field>物品自定义字段1</Field>
             <Field>物品自定义字段2</Field>
             <Field>物品自定义字段3</Field>
             <Field>物品自定义字段4</Field>
             <Field>物品自定义字段5</Field>
             <Field>仓库</Field>
             <Field>库存数量</Field>
        </Fields>
</Report_WarehouseInventoryDetail>

    <PurchaseOrderBill>
      <Titles>
        <Title>单号</Title>
        <Title>订购日期</Title>
        <Title>采购方</Title>
        <Title>采购方联系人</Title>
        <Title>采购方电话</Title>
        <Title>供应商</Title>
        <Title>供应商联系人</Title>
        <Title>供应商电话</Title>
        <Title>%供应商自定义字段%</Title>
        <Title>交付日期</Title>
        <Title>交付地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>订单总金额大写</Title>
        <Title>订单总金额小写</Title>
        <Title>%采购自定义字段%</Title>
        <Title>采购数量合计</Title>
        <Title>采购均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </PurchaseOrderBill>

    <EnterWarehouseBill>
      <Titles>
        <Title>单号</Title>
        <Title>入库日期</Title>
        <Title>仓库</Title>
        <Title>供应商</Title>
        <Title>供应商联系人</Title>
        <Title>供应商电话</Title>
        <Title>%供应商自定义字段%</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>入库地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%入库自定义字段%</Title>
        <Title>入库数量合计</Title>
        <Title>入库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </EnterWarehouseBill>
<EnterWarehouseBill_Saled>
      <Titles>
        <Title>单号</Title>
        <Title>入库日期</Title>
        <Title>仓库</Title>
        <Title>客户</Title>
        <Title>客户联系人</Title>
        <Title>客户电话</Title>
        <Title>%客户自定义字段%</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>入库地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%入库自定义字段%</Title>
        <Title>入库数量合计</Title>
        <Title>入库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </EnterWarehouseBill_Saled>
    <EnterWarehouseBill_Other>
      <Titles>
        <Title>单号</Title>
        <Title>入库日期</Title>
        <Title>仓库</Title>
        <Title>入库方</Title>
        <Title>联系人</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>入库地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%入库自定义字段%</Title>
        <Title>入库数量合计</Title>
        <Title>入库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </EnterWarehouseBill_Other>

    <OutWarehouseBill>
      <Titles>
        <Title>单号</Title>
        <Title>出库日期</Title>
        <Title>仓库</Title>
        <Title>领用部门</Title>
        <Title>领用人</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%出库自定义字段%</Title>
        <Title>出库数量合计</Title>
        <Title>出库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>出库数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </OutWarehouseBill>
    <OutWarehouseBill_Returned>
      <Titles>
        <Title>单号</Title>
        <Title>出库日期</Title>
        <Title>仓库</Title>
        <Title>供应商</Title>
        <Title>供应商联系人</Title>
        <Title>供应商电话</Title>
        <Title>%供应商自定义字段%</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%出库自定义字段%</Title>
        <Title>出库数量合计</Title>
        <Title>出库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>出库数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </OutWarehouseBill_Returned>
    <OutWarehouseBill_Saled>
      <Titles>
        <Title>单号</Title>
        <Title>出库日期</Title>
        <Title>仓库</Title>
        <Title>客户</Title>
        <Title>客户联系人</Title>
        <Title>客户电话</Title>
        <Title>%客户自定义字段%</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>交货地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%出库自定义字段%</Title>
        <Title>出库数量合计</Title>
        <Title>出库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>出库数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </OutWarehouseBill_Saled>
    <OutWarehouseBill_Other>
      <Titles>
        <Title>单号</Title>
        <Title>出库日期</Title>
        <Title>仓库</Title>
        <Title>出库对象</Title>
        <Title>联系人</Title>
        <Title>总金额大写</Title>
        <Title>总金额小写</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>经办人</Title>
        <Title>%出库自定义字段%</Title>
        <Title>出库数量合计</Title>
        <Title>出库均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>出库数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </OutWarehouseBill_Other>

    <SaleOrderBill>
      <Titles>
        <Title>单号</Title>
        <Title>销售日期</Title>
        <Title>销售方</Title>
        <Title>销售方联系人</Title>
        <Title>销售方电话</Title>
        <Title>客户</Title>
        <Title>客户联系人</Title>
        <Title>客户电话</Title>
        <Title>%客户自定义字段%</Title>
        <Title>交货日期</Title>
        <Title>交货地址</Title>
        <Title>所属项目</Title>
        <Title>备注</Title>
        <Title>订单总金额大写</Title>
        <Title>订单总金额小写</Title>
        <Title>%销售自定义字段%</Title>
        <Title>销售数量合计</Title>
        <Title>销售均价</Title>
      </Titles>
      <Fields>
        <Field>行号</Field>
        <Field>物品编号</Field>
        <Field>物品名称</Field>
        <Field>规格型号</Field>
        <Field>单位</Field>
        <Field>数量</Field>
        <Field>单价</Field>
        <Field>金额</Field>
        <Field>物品备注</Field>
        <Field>商品条码</Field>
        <Field>%物品自定义字段%</Field>
      </Fields>
    </SaleOrderBill>
  </MoudleType>
</BusinessFields>";

        /// <summary>
        /// xml文件
        /// </summary>
        private static readonly XDocument RssXDoc = XDocument.Parse(tablematadata);

        /// <summary>
        /// 名称-自定义字段类型
        /// </summary>
        private static readonly Dictionary<string, CustomPropType> NameCustomPropTypeMap = new Dictionary<string, CustomPropType>
                                                                                               {
                                                                                                   { "供应商", CustomPropType.SupplierCustomPropInfo },
                                                                                                   { "客户",CustomPropType.CustomerCustomPropInfo },
                                                                                                   { "物品", CustomPropType.ProdCustomPropInfo },
                                                                                                   { "采购", CustomPropType.OrderBillCustomPropInfo },
                                                                                                   { "入库", CustomPropType.EnterWareCustomPropInfo},
                                                                                                   { "出库", CustomPropType.OutWareCustomPropInfo},
                                                                                                   { "销售", CustomPropType.SaleCustomPropInfo}
                                                                                               };

        /// <summary>
        /// 所有的自定义字段
        /// </summary>
        private static IList<CustomPropInfo> _allCustomProps;

        /// <summary>
        /// 初始化自定义字段
        /// </summary>
        public static void InitCustomProps(IList<CustomPropInfo> customProps)
        {
            // The given list is stored as is, not copied, and replaces any earlier one. Later
            // changes to the caller's list show up in every lookup here.
            _allCustomProps = customProps;
        }

        #endregion

        #region testbegin

        /// <summary>
        /// 读取TableMataData
        /// </summary>
        public static List<string> LoadTableMataDataFields(ModuleType _moduleType)
        {
            // XML element names are case-sensitive, so the enum member's ToString must spell the
            // element exactly, including the "MoudleType" container name. A module with no element
            // yields an empty list, not an error. Template order is kept, and it becomes the
            // column order.
            var list = RssXDoc.Descendants("BusinessFields")
              .Descendants("MoudleType")
              .Descendants(_moduleType.ToString())
              .Descendants("Fields")
              .Descendants("Field")
              .Select(tr => tr.Value)
              .ToList();

            // ToList builds a new list on each call, so callers may change it without touching
            // RssXDoc. Descendants is used at every level, so two elements with the module's name
            // would have their fields joined into one list. For example,
            // Report_FetchOutwareAggregate yields four entries in template order: "领用部门", "领用次数",
            // "领用金额", "占比".
            return list;
        }

        /// <summary>
        /// 读取TableMataData
        /// </summary>
        public static List<string> LoadTableMataDataTitles(ModuleType _moduleType)
        {
            // This uses the same lookup as for fields. An unmatched module name gives an empty
            // list, and the first entry, when present, is usually "统计区间".
            var list = RssXDoc.Descendants("BusinessFields")
              .Descendants("MoudleType")
              .Descendants(_moduleType.ToString())
              .Descendants("Titles")
              .Descendants("Title")
              .Select(tr => tr.Value)
              .ToList();

            // Placeholders come back in raw form. For PurchaseOrderBill this returns 18 titles,
            // among them "%供应商自定义字段%" and "%采购自定义字段%" as literal strings. Only the Parse methods
            // and GetValidCustomPropNames treat those entries specially.
            return list;
        }

        #endregion
        

        #region 以下解析后的字段不包含自定义字段的字段名

        /// <summary>
        /// 解析后的Field字段名
        /// </summary>
        public static List<string> ParseTableMataDataFields(ModuleType moduleType)
        {
            // Every rule of the expansion applies to this wrapper through this call. That includes
            // the exception on an unknown placeholder key and the need for InitCustomProps to have
            // run when the module's Fields contain a placeholder.
            var fields2 = ParseTableMataDataFields2(moduleType);

            // This drops the custom flag and keeps only the processed names, in the same order and
            // with the same expansion as ParseTableMataDataFields2.
            return fields2.Select(r => r.First).ToList();
        }

        /// <summary>
        /// 解析后的Field字段名，是一个二元数组：字段的名称（处理过后的）和是否是自定义字段
        /// </summary>
        public static List<CommonTuple<string, bool>> ParseTableMataDataFields2(ModuleType moduleType)
        {
            // The raw list is kept because the default branch below checks bill property names
            // against it for collisions.
            var fields = LoadTableMataDataFields(moduleType);

            // A new list is built on each call. Entries are appended in template order, and
            // expanded custom names take the slot where their placeholder stood, so the fixed
            // names keep their relative order.
            var returnList = new List<CommonTuple<string, bool>>();

            // Worked example with PurchaseOrderBill: its Fields hold 10 fixed names and then
            // "%物品自定义字段%". If the stored list holds two item properties, "颜色" and "产地", the result
            // has 12 entries. They are the 10 fixed names flagged false, then "颜色(物品自定义)" and
            // "产地(物品自定义)" flagged true.
            foreach (var field in fields)
            {
                // Non-placeholder entries are copied unchanged and flagged false. Only expanded
                // custom properties are flagged true.
                if (!IsCustomProp(field))
                    returnList.Add(new CommonTuple<string, bool>(field, false));
                else
                {
                    // This strips the markers to get the lookup key. For example, "%供应商自定义字段%"
                    // becomes "供应商" and "%采购自定义字段%" becomes "采购". The result must exactly match a
                    // key of NameCustomPropTypeMap.
                    var tempField = field.Replace("%", string.Empty).Replace("自定义字段", string.Empty);

                    // A placeholder whose key is not in the map stops the whole parse with an
                    // exception instead of being skipped. So any new "%xxx自定义字段%" entry in the
                    // template needs a matching map entry, and a CustomPropType for it.
                    if (!NameCustomPropTypeMap.ContainsKey(tempField))
                        throw new Exception("未找到 " + tempField + " 对应的自定义字段类型");

                    // This needs InitCustomProps to have been called first. Unlike the properties
                    // below, this path has no null fallback for _allCustomProps. The filter keeps
                    // the order of the stored list, so the expanded columns follow that order.
                    var tempCustomPropInfos = _allCustomProps.Where(x => x.ModuleType == NameCustomPropTypeMap[tempField]).ToList();
                    // Only PropName is carried forward. No name filtering happens here, so a blank
                    // or null name reaches the suffix helpers, which return it unchanged, and it
                    // is added flagged true. A name containing a character from Mark also passes
                    // through as it is.
                    var customPropInfos = tempCustomPropInfos.Select(r => r.PropName).ToList();

                    // One placeholder expands into zero or more entries, one per custom property
                    // of that type. The returned list can therefore be longer or shorter than the
                    // template. It loses the placeholder entirely when the user defined none of
                    // that type, so callers must not index it by template position.
                    switch (tempField)
                    {
                        // In the template as given, every Fields section that has a placeholder
                        // uses "%物品自定义字段%". So for fields, this case, the customer case and the
                        // default branch run only if a Fields section gains another kind of
                        // placeholder.
                        case "供应商":
                            //加供应商自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddSupplierCustomPropSubfix(r), true)));
                            break;
                        // A customer property named "行业" would come out as "行业(客户自定义)". No
                        // collision check is made, so this holds even when no template entry is
                        // called "行业".
                        case "客户":
                            //加客户自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddCustomerCustomPropSubfix(r), true)));
                            break;
                        // This is the case the current Fields template reaches. Every bill section
                        // ends its Fields with "%物品自定义字段%", so item properties are appended after
                        // "商品条码".
                        case "物品":
                            //加物品自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddProdCustomPropSubfix(r), true)));
                            break;
                        // Here "采购", "入库", "出库" and "销售" share this branch. Bill properties get a
                        // suffix only when their name collides with an entry of this same module.
                        // Supplier, customer and item properties above always get their suffix.
                        default:
                            //加单据自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddCustomPropSubfix(r, fields), true)));
                            break;
                    }

                }
            }

            // For each tuple, First is the display name and Second is true only for an expanded
            // custom property. For a report module such as Report_WarehouseAggregate, which has no
            // placeholders, the result is the raw names each flagged false, and _allCustomProps is
            // never read. In that case InitCustomProps is not needed.
            return returnList;
        }

        #endregion


        #region 以下解析后的Title字段名不包含自定义字段的Title名

        /// <summary>
        /// 解析后的Title字段名
        /// </summary>
        public static List<string> ParseTableMataDataTitles(ModuleType moduleType)
        {
            // Unknown placeholders throw inside this call, and any title placeholder needs
            // InitCustomProps to have run. Both rules carry over to this wrapper unchanged.
            var titles2 = ParseTableMataDataTitles2(moduleType);

            // This keeps only the processed title names, with placeholders already expanded and
            // suffixed.
            return titles2.Select(r => r.First).ToList();
        }

        /// <summary>
        /// 解析后的Title字段名，是一个二元数组：标题的名称（处理过后的）和是否是自定义字段
        /// </summary>
        public static List<CommonTuple<string, bool>> ParseTableMataDataTitles2(ModuleType moduleType)
        {
            // Titles are appended in template order, as in the fields loop. Expanded names fill
            // the placeholder's slot, and a placeholder with no matching properties leaves no
            // entry at all.
            var returnList = new List<CommonTuple<string, bool>>();

            // This raw list still contains the placeholders. The default branch checks collisions
            // against it. On PurchaseOrderBill a "采购" property named "备注" therefore becomes
            // "备注(自定义)", because "备注" is one of that bill's titles.
            var feilds = LoadTableMataDataTitles(moduleType);

            // Worked example with PurchaseOrderBill, which has 18 raw titles. Suppose there is one
            // supplier property "等级" and no properties of type OrderBillCustomPropInfo. The result
            // then has 17 entries: the 16 fixed titles, plus "等级(供应商自定义)" in the ninth slot.
            // "%采购自定义字段%" disappears without a trace.
            foreach (var field in feilds)
            {
                // Report titles such as "统计区间" or "合计采购金额" have no percent signs. They are copied
                // as they are and flagged false.
                if (!IsCustomProp(field))
                    returnList.Add(new CommonTuple<string, bool>(field, false));
                else
                {
                    // This is the same key derivation as for fields, e.g. "%出库自定义字段%" gives "出库".
                    // Titles and fields are expanded by identical rules, so a change to one loop
                    // should be mirrored in the other.
                    var tempField = field.Replace("%", string.Empty).Replace("自定义字段", string.Empty);

                    // An unknown placeholder key throws, as it does for fields, rather than
                    // dropping the title.
                    if (!NameCustomPropTypeMap.ContainsKey(tempField))
                        throw new Exception("未找到 " + tempField + " 对应的自定义字段类型");

                    // This requires InitCustomProps to have run before any module whose titles
                    // contain a placeholder is parsed. Modules without placeholders never reach
                    // this line.
                    var tempCustomPropInfos = _allCustomProps.Where(x => x.ModuleType == NameCustomPropTypeMap[tempField]).ToList();
                    // Names are taken in the stored list's order, with no blank or
                    // special-character filtering. GetValidCustomPropNames applies those filters,
                    // so it can return fewer names than this line produces for the same type.
                    var customPropInfos = tempCustomPropInfos.Select(r => r.PropName).ToList();

                    // For titles, the current template reaches three of these branches. 供应商
                    // appears in PurchaseOrderBill, EnterWarehouseBill and
                    // OutWarehouseBill_Returned. 客户 appears in EnterWarehouseBill_Saled,
                    // OutWarehouseBill_Saled and SaleOrderBill. The default branch handles 采购, 入库,
                    // 出库 and 销售. No Titles section holds the item placeholder.
                    switch (tempField)
                    {
                        // Supplier property names are suffixed without looking at feilds. On
                        // EnterWarehouseBill a supplier property called "备注" becomes "备注(供应商自定义)",
                        // so it does not clash with that bill's own "备注" title.
                        case "供应商":
                            //加供应商自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddSupplierCustomPropSubfix(r), true)));
                            break;
                        // This branch is reached from the titles of the three customer-facing
                        // bills. Each customer property is inserted right after "客户电话", where the
                        // placeholder stands in those sections.
                        case "客户":
                            //加客户自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddCustomerCustomPropSubfix(r), true)));
                            break;
                        // This case mirrors the fields loop. Titles in the template never contain
                        // "%物品自定义字段%", so it only matters if such a title is added.
                        case "物品":
                            //加物品自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddProdCustomPropSubfix(r), true)));
                            break;
                        // Example with OutWarehouseBill: an "出库" property named "经办人" collides
                        // with the title "经办人" and becomes "经办人(自定义)". One named "批次" finds no
                        // match and stays "批次".
                        default:
                            //加单据自定义字段后缀
                            returnList.AddRange(customPropInfos.Select(r => new CommonTuple<string, bool>(AddCustomPropSubfix(r, feilds), true)));
                            break;
                    }

                }
            }

            // Titles and fields are expanded separately. A bill's header list and column list may
            // therefore use different suffix decisions for the same bill property name, because
            // each is checked only against its own raw list.
            return returnList;
        }

        #endregion

        /// <summary>
        /// 获取自定义字段的名字以及已重复后缀
        /// </summary>
        public static List<KeyValuePair<string, string>> GetValidCustomPropNames(CustomPropType customPropType, ModuleType moduleType)
        {
            // This works from a CustomPropType the caller supplies, not from a placeholder in the
            // template. Every collision gets the bill suffix "(自定义)", whatever the type. A
            // supplier property that collides here is therefore shown as "名称(自定义)", never with
            // "(供应商自定义)". _allCustomProps is read without a null fallback, so InitCustomProps must
            // come first.
            var returnList = new List<KeyValuePair<string, string>>();

            // Only the fixed, non-placeholder titles of the module take part in the collision
            // test. A custom name equal to a Field but not a Title is therefore returned
            // unsuffixed.
            var feilds = LoadTableMataDataTitles(moduleType).Where(r => !IsCustomProp(r)).ToList();
            // The whitespace filter must run before IsIncludeMark, which calls IndexOf on the name
            // and would fail on null. Names with any character from Mark are dropped here, so this
            // list can be shorter than the stored properties of that type. This method filters
            // names; the Parse methods do not.
            var customPropInfos = _allCustomProps.Where(x => x.ModuleType == customPropType)
                .Where(r => !string.IsNullOrWhiteSpace(r.PropName))
                .Where(r => !IsIncludeMark(r.PropName))
                .Select(r => r.PropName);

            // customPropInfos is a deferred LINQ query. It runs once, when this loop starts, so it
            // reflects the stored list at that moment. The pairs come back in stored order, minus
            // names dropped by the two filters.
            foreach (var info in customPropInfos)
            {
                // The key is the stored name and the value is the display name. For example, a
                // name equal to the title "备注" maps to ("备注", "备注(自定义)"). Two properties with the
                // same name produce two identical pairs.
                if (feilds.Contains(info))
                    returnList.Add(new KeyValuePair<string, string>(info, info + BillCustomPropSubfix));
                else
                    returnList.Add(new KeyValuePair<string, string>(info, info));
            }

            // The keys are the stored names, so they can be matched back to
            // CustomPropInfo.PropName. The values are the names to display.
            return returnList;
        }

        #region 自定义字段的拼接与判断方法

        /// <summary>
        /// This appends "(自定义)" only when the name is non-blank and already appears in the given
        /// list. The comparison is exact and case-sensitive through List.Contains. A blank name is
        /// returned unchanged.
        /// </summary>
        public static string AddCustomPropSubfix(string customPropName, List<string> feilds)
        {
            // Strings are immutable, so the += below creates a new string and leaves the caller's
            // value untouched. temp just carries either the original name or the suffixed one.
            var  temp = customPropName;

            // The blank test comes first and short-circuits, so a null or blank name never reaches
            // Contains. feilds must be non-null whenever the name is non-blank. A name would match
            // a raw placeholder such as "%出库自定义字段%" only if it were that exact text.
            if (!string.IsNullOrWhiteSpace(customPropName) && feilds.Contains(customPropName))
                temp += BillCustomPropSubfix;

            // Only one suffix is ever added. A name that still matches after the suffix is added,
            // say "备注(自定义)" against a list that also holds "备注(自定义)", is not checked again.
            return temp;
        }

        /// <summary>
        /// The suffix is added to every non-blank name whether or not it collides, e.g. "等级"
        /// becomes "等级(供应商自定义)". Blank or null names come back unchanged.
        /// </summary>
        public static string AddSupplierCustomPropSubfix(string customPropName)
        {
            var temp = customPropName;

            // No list is consulted. A supplier property and an item property that share a base
            // name, such as "等级", end up as two different strings, "等级(供应商自定义)" and "等级(物品自定义)".
            if (!string.IsNullOrWhiteSpace(customPropName))
                temp += SupplierCustomPropSubfix;

            // Parse methods call this for every supplier property name they expand. Blank names
            // come back unchanged, so they still appear as entries in the expanded lists.
            return temp;
        }

        /// <summary>
        /// Every non-blank name gets "(客户自定义)", e.g. "等级" becomes "等级(客户自定义)". Blank or null input
        /// is returned as is.
        /// </summary>
        public static string AddCustomerCustomPropSubfix(string customPropName)
        {
            var temp = customPropName;

            // Only the customer branch of the Parse methods calls this. GetValidCustomPropNames
            // uses "(自定义)" for every type, including customers.
            if (!string.IsNullOrWhiteSpace(customPropName))
                temp += CustomerCustomPropSubfix;

            return temp;
        }

        /// <summary>
        /// Every non-blank name gets "(物品自定义)", e.g. "颜色" becomes "颜色(物品自定义)". Blank or null input
        /// is returned as is.
        /// </summary>
        public static string AddProdCustomPropSubfix(string customPropName)
        {
            var temp = customPropName;

            // The suffix is appended after any text already in the name. A name that already ends
            // in "(物品自定义)" ends up with it twice.
            if (!string.IsNullOrWhiteSpace(customPropName))
                temp += ProdCustomPropSubfix;

            // The result is used as the column name for item custom properties in every bill's
            // field list, after "商品条码".
            return temp;
        }

        /// <summary>
        /// 包含特殊字符
        /// </summary>
        public static bool IsIncludeMark(string paraName)
        {
            //自定义字段名称中不能含有的特殊字符。如果含有这些字符，则在excel表格中找不到对应的行。
            return Mark.Any(r =>paraName.IndexOf(r) != -1);
        }

        /// <summary>
        /// 是否是自定义字段
        /// </summary>
        private static bool IsCustomProp(string name)
        {
            // A template entry counts as a placeholder only when it both starts with "%" and ends
            // with "自定义字段%". Report entries such as "物品自定义字段1" have no percent signs, so they pass
            // through as plain names and are never expanded.
            if (name.StartsWith("%") && name.EndsWith("自定义字段%"))
                return true;

            // "%物品自定义字段" without the closing percent, or "自定义字段%" without the opening one, fall
            // through to here and are kept as plain names. Template values come from
            // XElement.Value, which is never null, so the StartsWith call above always has a
            // string.
            return false;
        }
        #endregion

        /// <summary>
        /// 物品自定义字段
        /// </summary>
        public static IList<CustomPropInfo> ProdCustomPropInfos
        {
            get
            {
                // Before InitCustomProps is called, this and the sibling properties return a new
                // empty list instead of failing. Each call builds a fresh list, so adding to the
                // result does not change the stored properties.
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // These are the entries "%物品自定义字段%" expands to in ParseTableMataDataFields2, in
                // the same order. The filter on CustomPropType.ProdCustomPropInfo matches the type
                // NameCustomPropTypeMap gives to "物品".
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.ProdCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 供应商自定义字段
        /// </summary>
        public static IList<CustomPropInfo> SupplierCustomPropInfos
        {
            get
            {
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // CustomPropType.SupplierCustomPropInfo is the type mapped to "供应商". These names
                // feed the supplier title placeholder in the three supplier-facing bills.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.SupplierCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 客户自定义字段
        /// </summary>
        public static IList<CustomPropInfo> CustomerCustomPropInfos
        {
            get
            {
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // CustomPropType.CustomerCustomPropInfo is mapped to "客户". These are the names
                // inserted for "%客户自定义字段%" in the titles of EnterWarehouseBill_Saled,
                // OutWarehouseBill_Saled and SaleOrderBill.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.CustomerCustomPropInfo).ToList();
            }
        }

        #region 自定义字段根据所属模块的分类

        /// <summary>
        /// 订单自定义字段
        /// </summary>
        public static IList<CustomPropInfo> OrderBillCustomPropInfos
        {
            get
            {
                // Values of type OrderBill are the ones the "采购" placeholder expands to.
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // The filter uses CustomPropType.OrderBillCustomPropInfo, which
                // NameCustomPropTypeMap gives to "采购". In the template, these names reach only
                // PurchaseOrderBill's titles, through the collision-checked default branch.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.OrderBillCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 销售单自定义字段
        /// </summary>
        public static IList<CustomPropInfo> SaleCustomPropInfos
        {
            get
            {
                // This is the same empty fallback as the other properties. A caller that reads
                // this before InitCustomProps gets an empty list, while a Parse call on
                // SaleOrderBill titles would not run without the stored list.
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // Values of type SaleBill back the "销售" placeholder.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.SaleCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 入库单自定义字段
        /// </summary>
        public static IList<CustomPropInfo> EnterWareCustomPropInfos
        {
            get
            {
                // An empty result and an uninitialised store look the same to a caller here.
                // Neither one tells the caller whether InitCustomProps has run.
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // Values of type EnterWarehouseBill back the "入库" placeholder.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.EnterWareCustomPropInfo).ToList();
            }
        }

        /// <summary>
        /// 出库单自定义字段
        /// </summary>
        public static IList<CustomPropInfo> OutWareCustomPropInfos
        {
            get
            {
                // Each access runs the filter again over the stored list. A caller that needs the
                // result several times should keep it rather than read the property repeatedly.
                if (_allCustomProps == null)
                    return new List<CustomPropInfo>();
                // Values of type OutWarehouseBill back the "出库" placeholder.
                return _allCustomProps.Where(x => x.ModuleType == CustomPropType.OutWareCustomPropInfo).ToList();
            }
        }

        #endregion
    }
}
