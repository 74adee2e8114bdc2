/*
 * Sets up the view layer's dependency container at startup. RegisterAssemblies calls thirteen
 * private methods in a fixed order, one per feature area, and each of them maps view-model classes
 * to the interfaces that screens later request from ClassFactory. In every generic call the
 * view-model class comes first and the interface second, so resolving an interface yields the
 * class paired with it on that line. Each mapping goes through either RegisterTypeSingleInstance
 * or RegisterTypeInstancePerDependency, and ClassFactory uses that choice to set the lifetime of
 * the instances it hands out. RegistCustomOutPut is the exception: it publishes two
 * spreadsheet-designer services on GrapeCity's EditingContext and does not touch ClassFactory. No
 * state is kept here, so RegisterAssemblies has to run before any screen asks for one of these
 * interfaces.
 */
using Quabevo.Core.Container;
using Quabevo.Module.CustomOutPut.Common;
using Quabevo.View.Authority.ViewModels;
using Quabevo.View.Common.ViewModels;
using Quabevo.View.Customer.ViewModels;
using Quabevo.View.EnterpriseEdition.ViewModels;
using Quabevo.View.Home.ViewModels;
using Quabevo.View.Infrastructure.ViewModels;
using Quabevo.View.Infrastructure.ViewModels.SpecFunc;
using Quabevo.View.InquiryAndQuotation.ViewModels;
using Quabevo.View.Interface;
using Quabevo.View.Interface.Authority;
using Quabevo.View.Interface.Common;
using Quabevo.View.Interface.Customer;
using Quabevo.View.Interface.EnterpriseEdition;
using Quabevo.View.Interface.Home;
using Quabevo.View.Interface.Infrastructure;
using Quabevo.View.Interface.Infrastructure.ControlViewModels;
using Quabevo.View.Interface.Infrastructure.ProjectManage;
using Quabevo.View.Interface.Infrastructure.SpecFunc;
using Quabevo.View.Interface.InquiryAndQuotation;
using Quabevo.View.Interface.Product;
using Quabevo.View.Interface.PurchaseOrderBill;
using Quabevo.View.Interface.SaleOrderBill;
using Quabevo.View.Interface.Supplier;
using Quabevo.View.Interface.SupplierResource;
using Quabevo.View.Interface.WarehouseBill;
using Quabevo.View.Login.ViewModels;
using Quabevo.View.Product.ViewModels;
using Quabevo.View.PurchaseOrder.ViewModels;
using Quabevo.View.PurchaseOrder.ViewModels.ControlViews;
using Quabevo.View.SaleOrderBill.ViewModels;
using Quabevo.View.Supplier.ViewModels;
using Quabevo.View.SupplierResource.ViewModels;
using Quabevo.View.WarehouseBill.ViewModels;
using GrapeCity.Windows.SpreadSheet.Design.Services;
using System.Windows;
using Quabevo.View.Contract.ViewModels;
using Quabevo.View.Home.ViewModels.ScheduleManage;
using Quabevo.View.Infrastructure.ViewModels.DataBackupAndRecover;
using Quabevo.View.InquireBill.ViewModels;
using Quabevo.View.Interface.Contract;
using Quabevo.View.Interface.Infrastructure.DataBackupAndRecover;
using Quabevo.View.Interface.InquireBill;
using Quabevo.View.Interface.Invoice;
using Quabevo.View.Interface.Paymentrecord;
using Quabevo.View.Interface.PurchaseRequisitionBill;
using Quabevo.View.Interface.QuoteBill;
using Quabevo.View.Interface.Receiver;
using Quabevo.View.Interface.ReturnedBill;
using Quabevo.View.Invoice.ViewModels;
using Quabevo.View.Paymentrecord.ViewModels;
using Quabevo.View.PurchaseOrderBill.ViewModels;
using Quabevo.View.PurchaseRequisitionBill.ViewModels;
using Quabevo.View.QuoteBill.ViewModels;
using Quabevo.View.ReceiverBill.ViewModels;
using Quabevo.View.ReturnedBill.ViewModels;

namespace Quabevo.View.Base
{
    /// <summary>
    /// Declares only static members and no fields. Calling RegisterAssemblies therefore needs no
    /// instance, and every effect of the call lands in ClassFactory or EditingContext rather than
    /// in this class.
    /// </summary>
    public class ViewLoader
    {
        /// <summary>
        /// 统一注册所有模块的ViewModel到容器中
        /// </summary>
        public static void RegisterAssemblies()
        {
            //注册商品相关
            RegisterProduct();

            //注册供应商相关
            RegisterSupplier();

            //注册客户相关
            RegisterCustomer();

            //注册采购订单
            RegisterPurchaseOrder();

            //注册销售订单
            RegisterSaleOrder();

            //注册首页相关
            RegisterHome();

            //注册基础设施模块
            RegisterInfrastructure();

            //注册库存单据模块
            RegistWarehouseBill();

            //注册自定义模块
            RegistCustomOutPut();

            //注册询价报价功能
            RegisterInquireQuoteBill();

            //注册供应商资源功能
            RegisterSupplierResource();

            //注册公共模块
            RegisterCommon();

            //注册企业版功能
            RegisterEnterpriseEdition();
        }


        /// <summary>
        /// Unlike the other Register methods, this one makes no ClassFactory mapping. It fills the
        /// service set of the GrapeCity spreadsheet designer's shared EditingContext.Instance,
        /// which is a separate registry from the view-model container.
        /// </summary>
        private static void RegistCustomOutPut()
        {
            // Publishes a new DefaultSpreadSelectionService keyed by the type argument
            // ISpreadSelectionService. The key is the interface named in the call, not the
            // object's own class.
            EditingContext.Instance.Services.Publish<ISpreadSelectionService>(new DefaultSpreadSelectionService());
            // Publishes UndoRedoServices under ISpreadRedoUndoService in the same service set.
            // This is the ninth step of RegisterAssemblies: it runs after the warehouse-bill
            // mappings and before the inquiry and quotation ones.
            EditingContext.Instance.Services.Publish<ISpreadRedoUndoService>(new UndoRedoServices());
        }

        /// <summary>
        /// 注册商品相关
        /// </summary>
        private static void RegisterProduct()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerProductManagerViewModel, IContainerProductManagerViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ContainerProductManagerViewModel, IContainerProductManagerViewModel>();

            //普通商品列表界面
            ClassFactory.RegisterTypeSingleInstance<NormalProductListManagerViewModel, INormalProductListManagerViewModel>();

            //产品单选界面
            ClassFactory.RegisterTypeInstancePerDependency<ProductSingleSelectionListManagerViewModel, IProductSingleSelectionListManagerViewModel>();
            //产品多选界面
            ClassFactory.RegisterTypeInstancePerDependency<ProductMultiSelectionListManagerViewModel, IProductMultiSelectionListManagerViewModel>();
            //供求产品多选界面
            ClassFactory.RegisterTypeInstancePerDependency<SupplyProductMultiSelectionListManagerViewModel, ISupplyProductMultiSelectionListManagerViewModel>();


            // The category detail here, and the product detail screens below it, use the
            // per-dependency call. The container and normal product list above use the
            // single-instance call instead.
            ClassFactory.RegisterTypeInstancePerDependency<ProdCategoryDetailViewModel, IProdCategoryDetailViewModel>();

            // The editable and read-only product details are separate classes behind separate
            // interfaces. A caller gets one or the other only by which interface it resolves.
            ClassFactory.RegisterTypeInstancePerDependency<ProductDetailViewModel, IProductDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadProductDetailViewModel, IReadProductDetailViewModel>();

            // Inside namespace Quabevo.View.Base, the prefix Interface.Product resolves to
            // Quabevo.View.Interface.Product. That is the same namespace a using directive already
            // imports, so the qualified and unqualified forms in this method name the same types.
            ClassFactory.RegisterTypeInstancePerDependency<ProdCategoryOrderViewModel, Interface.Product.IProdCategoryOrderViewModel>();
            // ProdCategorySelectionViewModel is a different class from
            // CProdCategorySelectionViewModel registered further down. Each has its own interface,
            // so resolving one of the two interfaces never yields the other class.
            ClassFactory.RegisterTypeInstancePerDependency<ProdCategorySelectionViewModel, IProdCategorySelectionViewModel>();

            //商品类别多选面板
            ClassFactory.RegisterTypeInstancePerDependency<ProdCategoryCheckBoxSelectionViewModel, IProdCategoryCheckBoxSelectionViewModel>();


            //商品类别试图
            ClassFactory.RegisterTypeSingleInstance<ProdCategorysWindowViewModel, IProdCategorysWindowViewModel>();

            //CRUD商品类别试图
            ClassFactory.RegisterTypeInstancePerDependency<ActiveItemProdCategoryDetailViewModel, IActiveItemProdCategoryDetailViewModel>();

            //选择商品类别视图
            ClassFactory.RegisterTypeInstancePerDependency<CProdCategorySelectionViewModel, ICProdCategorySelectionViewModel>();

            //产品清单管理
            ClassFactory.RegisterTypeSingleInstance<Product.ViewModels.AvailableProdListManagerViewModel, Interface.Product.IAvailableProdListManagerViewModel>();
            // Together with AvailableProdListManagerViewModel just above, these five product list
            // managers all go through the single-instance call. Product.ViewModels and
            // Interface.Product in them resolve relative to Quabevo.View.
            ClassFactory.RegisterTypeSingleInstance<AssociatedProdListManagerViewModel, Interface.Product.IAssociatedProdListManagerViewModel>();
            ClassFactory.RegisterTypeSingleInstance<SharedProdListManagerViewModel, Interface.Product.ISharedProdListManagerViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ProdSearchResultListManagerViewModel, Interface.Product.IProdSearchResultListManagerViewModel>();
            // ProdOfStoreRoomListManagerViewModel closes the single-instance list group. Changing
            // any of these five to the per-dependency call changes how ClassFactory supplies that
            // list to every screen that resolves it.
            ClassFactory.RegisterTypeSingleInstance<ProdOfStoreRoomListManagerViewModel, Interface.Product.IProdOfStoreRoomListManagerViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadProductDetailViewModel, IOnlyReadProductDetailViewModel>();
            // The mini product detail uses the per-dependency call. The recycle list on the next
            // line uses the single-instance call, which follows the same split between detail and
            // list screens as earlier in this method.
            ClassFactory.RegisterTypeInstancePerDependency<ProductDetailMiniViewModel, IProductDetailMiniViewModel>();
            ClassFactory.RegisterTypeSingleInstance<RecycleProductListManagerViewModel, IRecycleProductListManagerViewModel>();
        }


        /// <summary>
        /// 注册供应商相关
        /// </summary>
        private static void RegisterSupplier()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerSupplierManagerViewModel, IContainerSupplierManagerViewModel>();

            //普通供应商列表界面
            ClassFactory.RegisterTypeSingleInstance<NormalSupplierListManagerViewModel, INormalSupplierListManagerViewModel>();

            //联系人面板
            ClassFactory.RegisterTypeInstancePerDependency<ContacterSettingViewModel, IContacterSettingViewModel>();

            //供应商详情
            ClassFactory.RegisterTypeInstancePerDependency<SupplierDetailViewModel, ISupplierDetailViewModel>();
            // The read-only supplier detail is mapped next to the editable SupplierDetailViewModel
            // with the same per-dependency call. They are two classes, reached through two
            // interfaces.
            ClassFactory.RegisterTypeInstancePerDependency<ReadSupplierDetailViewModel, IReadSupplierDetailViewModel>();

            //供应商多选界面
            ClassFactory.RegisterTypeInstancePerDependency<SupplierMultiSelectionListManagerViewModel, ISupplierMultiSelectionListManagerViewModel>();

            //供应商单选界面
            ClassFactory.RegisterTypeInstancePerDependency<SupplierSingleSelectionListManagerViewModel, ISupplierSingleSelectionListManagerViewModel>();
            //供应商联系人选择界面
            ClassFactory.RegisterTypeInstancePerDependency<ContacterSelectionListManagerViewModel, IContacterSelectionListManagerViewModel>();

            //可选供应商清单管理
            ClassFactory.RegisterTypeSingleInstance<AvailableSupplierListManagerViewModel, IAvailableSupplierListManagerViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadSupplierDetailViewModel, IOnlyReadSupplierDetailViewModel>();
            // RecycleSupplierListManagerViewModel is the only single-instance mapping in this
            // trailing group. The other five supplier mappings after the comment use the
            // per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<RecycleSupplierListManagerViewModel, IRecycleSupplierListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<SupplierDetailMiniViewModel, ISupplierDetailMiniViewModel>();
            // SupplierInfoMultiSelectionListManagerViewModel and
            // SupplierInfoSelectionListManagerViewModel are separate from the
            // SupplierMultiSelection and SupplierSingleSelection managers above. Each of the four
            // has its own interface.
            ClassFactory.RegisterTypeInstancePerDependency<SupplierInfoMultiSelectionListManagerViewModel, ISupplierInfoMultiSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<SupplierInfoSelectionListManagerViewModel, ISupplierInfoSelectionListManagerViewModel>();
            // Supplier group detail is the last mapping of RegisterSupplier. RegisterCustomer runs
            // next in RegisterAssemblies.
            ClassFactory.RegisterTypeInstancePerDependency<SupplierGroupDetailViewModel, ISupplierGroupDetailViewModel>();
        }

        /// <summary>
        /// 注册客户相关
        /// </summary>
        private static void RegisterCustomer()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerCustomerManagerViewModel, IContainerCustomerManagerViewModel>();

            //客户列表界面
            ClassFactory.RegisterTypeSingleInstance<CustomerListManagerViewModel, ICustomerListManagerViewModel>();

            //客户详情界面
            ClassFactory.RegisterTypeInstancePerDependency<CustomerDetailViewModel, ICustomerDetailViewModel>();
            // Read-only customer detail pairs with the editable CustomerDetailViewModel above.
            // Both use the per-dependency call and are resolved through different interfaces.
            ClassFactory.RegisterTypeInstancePerDependency<ReadCustomerDetailViewModel, IReadCustomerDetailViewModel>();

            //客户多选界面
            ClassFactory.RegisterTypeInstancePerDependency<CustomerMultiSelectionListManagerViewModel, ICustomerMultiSelectionListManagerViewModel>();

            //客户单选界面
            ClassFactory.RegisterTypeInstancePerDependency<CustomerSingleSelectionListManagerViewModel, ICustomerSingleSelectionListManagerViewModel>();

            //共享客户多选界面
            ClassFactory.RegisterTypeInstancePerDependency<CustomerSharedMultiSelectionListManagerViewModel, ICustomerSharedMultiSelectionListManagerViewModel>();

            //联系记录列表
            ClassFactory.RegisterTypeInstancePerDependency<ContactRecordListManagerViewModel, IContactRecordListManagerViewModel>();

            //联系记录详情
            ClassFactory.RegisterTypeInstancePerDependency<ContactRecordDetailViewModel, IContactRecordDetailViewModel>();

            //客户送货地址界面
            ClassFactory.RegisterTypeInstancePerDependency<CustomerAddressDetailViewModel, ICustomerAddressDetailViewModel>();

        }

        /// <summary>
        /// 注册采购订单
        /// </summary>
        private static void RegisterPurchaseOrder()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerPurchaseOrderBillManagerViewModel, IContainerPurchaseOrderBillManagerViewModel>();

            //采购订单列表界面
            ClassFactory.RegisterTypeSingleInstance<PurchaseOrderBillListManagerViewModel, IPurchaseOrderBillListManagerViewModel>();

            //采购订单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillDetailViewModel, IPurchaseOrderBillDetailViewModel>();
            // Read-only purchase order detail pairs with the editable
            // PurchaseOrderBillDetailViewModel. OnlyReadPurchaseOrderBillDetailViewModel, mapped
            // later in this method, is a third, separate class.
            ClassFactory.RegisterTypeInstancePerDependency<ReadPurchaseOrderBillDetailViewModel, IReadPurchaseOrderBillDetailViewModel>();

            //采购订单单选界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillSelectionListManagerViewModel, IPurchaseOrderBillSelectionListManagerViewModel>();

            //采购订单多选界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillMultiSelectionListManagerViewModel, IPurchaseOrderBillMultiSelectionListManagerViewModel>();

            //采购订单单选(for PurchasePayment)界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillSingleSelectionListManagerViewModel, IPurchaseOrderBillSingleSelectionListManagerViewModel>();

            #region 采购付款单相关（目前用来实现已完成采购单的付款功能）
            #region 采购应付款功能
            //采购应付款单列表界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchasePaymentBillListManagerViewModel, IPurchasePaymentBillListManagerViewModel>();

            //采购应付款单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchasePaymentBillDetailViewModel, IPurchasePaymentBillDetailViewModel>();

            //批量采购付款列表界面（基本功能不编写）
            ClassFactory.RegisterTypeInstancePerDependency<BatchPurchasePayListManagerViewModel, IBatchPurchasePayListManagerViewModel>();
            #endregion

            #region 采购发票功能
            //采购发票单列表界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseInvoiceBillListManagerViewModel, IPurchaseInvoiceBillListManagerViewModel>();

            //采购发票单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseInvoiceBillDetailViewModel, IPurchaseInvoiceBillDetailViewModel>();

            //批量采购发票列表界面（基本功能不编写）
            ClassFactory.RegisterTypeInstancePerDependency<BatchPurchaseInvoiceListManagerViewModel, IBatchPurchaseInvoiceListManagerViewModel>();
            #endregion
            #endregion

            #region 采购单单笔入库
            //采购单单笔入库：使用采购单入库批量列表界面（备注：与批量列表共用一个界面）
            ClassFactory.RegisterTypeInstancePerDependency<BatchEnterWarehouseListManagerViewModel, IBatchEnterWarehouseListManagerViewModel>();
            #endregion
            // 采购订单发送短信功能
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseSendMessageViewModel, IPurchaseSendMessageViewModel>();

            // 采购订单邮箱确认功能
            ClassFactory.RegisterTypeInstancePerDependency<ConfirmEmailViewModel, IConfirmEmailViewModel>();
            //操作日志
            ClassFactory.RegisterTypeInstancePerDependency<OrderLogViewModel, IOrderLogViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeSingleInstance<ContainerContractManagerViewModel, IContainerContractManagerViewModel>();
            // From here to the end of RegisterPurchaseOrder, the mappings cover contracts,
            // invoices, payment records, purchase requisitions, receiver bills and returned bills.
            // None of these has a Register method of its own, so they are set up in the fourth
            // step of RegisterAssemblies.
            ClassFactory.RegisterTypeInstancePerDependency<ContractDetailViewModel, IContractDetailViewModel>();
            // The contract list uses the single-instance call, like
            // ContainerContractManagerViewModel above it. The contract detail variants around it
            // use the per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<ContractListManagerViewModel, IContractListManagerViewModel>();
            // PartRead and Read contract details are distinct classes behind distinct interfaces,
            // registered beside the editable ContractDetailViewModel.
            ClassFactory.RegisterTypeInstancePerDependency<PartReadContractDetailViewModel, IPartReadContractDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadContractDetailViewModel, IReadContractDetailViewModel>();
            // The invoice group maps one detail, one list, two selection managers and one
            // read-only detail. Only InvoiceListManagerViewModel uses the single-instance call.
            ClassFactory.RegisterTypeInstancePerDependency<InvoiceDetailViewModel, IInvoiceDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<InvoiceListManagerViewModel, IInvoiceListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InvoiceMultiSelectionListManagerViewModel, IInvoiceMultiSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InvoiceSelectionListManagerViewModel, IInvoiceSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadInvoiceDetailViewModel, IReadInvoiceDetailViewModel>();
            // Payment records get a container and a list through the single-instance call. They
            // also get three detail variants, OnlyRead, editable and Read, through the
            // per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<ContainerPaymentrecordManagerViewModel, IContainerPaymentrecordManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadPaymentrecordDetailViewModel, IOnlyReadPaymentrecordDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PaymentrecordDetailViewModel, IPaymentrecordDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<PaymentrecordListManagerViewModel, IPaymentrecordListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadPaymentrecordDetailViewModel, IReadPaymentrecordDetailViewModel>();
            // These four purchase order mappings add to those at the top of the method. They are
            // an only-read detail, two invoice selection managers and a selection manager tagged
            // WithPaymentState, each behind its own interface.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadPurchaseOrderBillDetailViewModel, IOnlyReadPurchaseOrderBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillInvoiceMultiSelectionListManagerViewModel, IPurchaseOrderBillInvoiceMultiSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillInvoiceSelectionListManagerViewModel, IPurchaseOrderBillInvoiceSelectionListManagerViewModel>();
            // PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel is a separate class
            // from PurchaseOrderBillSelectionListManagerViewModel registered earlier in this
            // method.
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseOrderBillSelectionListManagerWithPaymentStateViewModel, IPurchaseOrderBillSelectionListManagerWithPaymentStateViewModel>();
            // The purchase requisition group follows the pattern used above: container and list
            // through the single-instance call, and detail, selection and the three read variants
            // through the per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<ContainerPurchaseRequisitionBillManagerViewModel, IContainerPurchaseRequisitionBillManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadPurchaseRequisitionBillDetailViewModel, IOnlyReadPurchaseRequisitionBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PartReadPurchaseRequisitionBillDetailViewModel, IPartReadPurchaseRequisitionBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseRequisitionBillDetailViewModel, IPurchaseRequisitionBillDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<PurchaseRequisitionBillListManagerViewModel, IPurchaseRequisitionBillListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PurchaseRequisitionBillSelectionListManagerViewModel, IPurchaseRequisitionBillSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadPurchaseRequisitionBillDetailViewModel, IReadPurchaseRequisitionBillDetailViewModel>();
            // Receiver bills follow the same container, list, detail and selection pattern, with
            // OnlyRead and Read detail variants beside the editable one.
            ClassFactory.RegisterTypeSingleInstance<ContainerReceiverBillManagerViewModel, IContainerReceiverBillManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadReceiverBillDetailViewModel, IOnlyReadReceiverBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadReceiverBillDetailViewModel, IReadReceiverBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReceiverBillDetailViewModel, IReceiverBillDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<ReceiverBillListManagerViewModel, IReceiverBillListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReceiverBillSelectionListManagerViewModel, IReceiverBillSelectionListManagerViewModel>();
            // Returned bills get three mappings, read detail, editable detail and list, with no
            // container or selection manager registered for them here.
            ClassFactory.RegisterTypeInstancePerDependency<ReadReturnedBillDetailViewModel, IReadReturnedBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReturnedBillDetailViewModel, IReturnedBillDetailViewModel>();
            // ReturnedBillListManagerViewModel is the last mapping of RegisterPurchaseOrder.
            // RegisterSaleOrder runs next.
            ClassFactory.RegisterTypeSingleInstance<ReturnedBillListManagerViewModel, IReturnedBillListManagerViewModel>();
        }

        /// <summary>
        /// 注册销售订单
        /// </summary>
        private static void RegisterSaleOrder()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerSaleOrderBillManagerViewModel, IContainerSaleOrderBillManagerViewModel>();

            //销售订单列表界面
            ClassFactory.RegisterTypeSingleInstance<SaleOrderBillListManagerViewModel, ISaleOrderBillListManagerViewModel>();

            //销售订单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<SaleOrderBillDetailViewModel, ISaleOrderBillDetailViewModel>();
            // Read-only sale order detail pairs with the editable SaleOrderBillDetailViewModel
            // above. Both are mapped with the per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<ReadSaleOrderBillDetailViewModel, IReadSaleOrderBillDetailViewModel>();

            //订单作废原因
            ClassFactory.RegisterTypeInstancePerDependency<CancelReceiveOrderCauseViewModel, ICancelReceiveOrderCauseViewModel>();

            //销售订单单选界面
            ClassFactory.RegisterTypeInstancePerDependency<SaleOrderBillSingleSelectionListManagerViewModel, ISaleOrderBillSingleSelectionListManagerViewModel>();

            //销售订单多选界面
            ClassFactory.RegisterTypeInstancePerDependency<SaleOrderBillMultiSelectionListManagerViewModel, ISaleOrderBillMultiSelectionListManagerViewModel>();

            #region 销售付款单相关（目前用来实现已完成销售单的付款功能）
            #region 销售应收款功能
            //销售应收款单列表界面 复用采购的应付付款列表
            ClassFactory.RegisterTypeInstancePerDependency<SalePaymentBillListManagerViewModel, ISalePaymentBillListManagerViewModel>();

            //销售应收款单详情界面 复用采购的应付付款详情
            ClassFactory.RegisterTypeInstancePerDependency<SalePaymentBillDetailViewModel, ISalePaymentBillDetailViewModel>();

            //批量销售付款列表界面（基本功能不编写）
            ClassFactory.RegisterTypeInstancePerDependency<BatchSalePayListManagerViewModel, Interface.SaleOrderBill.IBatchSalePayListManagerViewModel>();
            #endregion

            #region 销售发票功能
            //销售发票单列表界面 复用采购的发票列表
            ClassFactory.RegisterTypeInstancePerDependency<SaleInvoiceBillListManagerViewModel, ISaleInvoiceBillListManagerViewModel>();

            //销售发票单详情界面   复用采购的发票详情
            ClassFactory.RegisterTypeInstancePerDependency<SaleInvoiceBillDetailViewModel, ISaleInvoiceBillDetailViewModel>();

            //批量销售发票列表界面（基本功能不编写） 复用采购的发票批量列表
            ClassFactory.RegisterTypeInstancePerDependency<BatchSaleInvoiceListManagerViewModel, IBatchSaleInvoiceListManagerViewModel>();
            #endregion
            #endregion

            // 销售订单发送短信功能
            ClassFactory.RegisterTypeInstancePerDependency<SaleSendMessageViewModel, ISaleSendMessageViewModel>();

            #region 销售单单笔出库单
            //销售单单笔出库：使用销售单出库批量列表界面（备注：与批量列表共用一个界面）
            ClassFactory.RegisterTypeInstancePerDependency<BatchOutWarehouseListManagerViewModel, IBatchOutWarehouseListManagerViewModel>();
            #endregion

        }

        /// <summary>
        /// 注册进销存单据
        /// </summary>
        private static void RegistWarehouseBill()
        {
            //容器界面
            ClassFactory.RegisterTypeSingleInstance<ContainerWarehouseBillManagerViewModel, IContainerWarehouseBillManagerViewModel>();

            //入库单列表界面
            ClassFactory.RegisterTypeSingleInstance<EnterWarehouseBillListManagerViewModel, IEnterWarehouseBillListManagerViewModel>();

            //入库单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<EnterWarehouseBillDetailViewModel, IEnterWarehouseBillDetailViewModel>();
            // Read-only enter-warehouse detail. This method gives each of the four warehouse bill
            // kinds a single-instance list and two per-dependency details, one editable and one
            // Read.
            ClassFactory.RegisterTypeInstancePerDependency<ReadEnterWarehouseBillDetailViewModel, IReadEnterWarehouseBillDetailViewModel>();

            //出库单列表界面
            ClassFactory.RegisterTypeSingleInstance<OutWarehouseBillListManagerViewModel, IOutWarehouseBillListManagerViewModel>();

            //出库单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<OutWarehouseBillDetailViewModel, IOutWarehouseBillDetailViewModel>();
            // Read-only out-warehouse detail, the second of the four bill kinds set up with the
            // list, detail and read-detail pattern.
            ClassFactory.RegisterTypeInstancePerDependency<ReadOutWarehouseBillDetailViewModel, IReadOutWarehouseBillDetailViewModel>();

            //盘点单列表界面
            ClassFactory.RegisterTypeSingleInstance<CheckWarehouseBillListManagerViewModel, ICheckWarehouseBillListManagerViewModel>();

            //盘点单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<CheckWarehouseBillDetailViewModel, ICheckWarehouseBillDetailViewModel>();
            // Read-only check (stock count) detail, the third of the four bill kinds.
            ClassFactory.RegisterTypeInstancePerDependency<ReadCheckWarehouseBillDetailViewModel, IReadCheckWarehouseBillDetailViewModel>();

            //调拨单列表界面
            ClassFactory.RegisterTypeSingleInstance<AllocateBillListManagerViewModel, IAllocateBillListManagerViewModel>();

            //调拨单详情界面
            ClassFactory.RegisterTypeInstancePerDependency<AllocateBillDetailViewModel, IAllocateBillDetailViewModel>();
            // Read-only allocate detail, the last of the four bill kinds. OnlyRead variants for
            // three of them follow after the comment.
            ClassFactory.RegisterTypeInstancePerDependency<ReadAllocateBillDetailViewModel, IReadAllocateBillDetailViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadCheckWarehouseBillDetailViewModel, IOnlyReadCheckWarehouseBillDetailViewModel>();
            // OnlyRead variants exist here for check, enter and out warehouse bills. No OnlyRead
            // allocate detail is mapped in this method.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadEnterWarehouseBillDetailViewModel, IOnlyReadEnterWarehouseBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadOutWarehouseBillDetailViewModel, IOnlyReadOutWarehouseBillDetailViewModel>();
            // Warehouse info gets a per-dependency detail and a single-instance list. This is
            // separate from the store room mappings made in RegisterInfrastructure.
            ClassFactory.RegisterTypeInstancePerDependency<WarehouseInfoDetailViewModel, IWarehouseInfoDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<WarehouseInfoListManagerViewModel, IWarehouseInfoListManagerViewModel>();
        }

        /// <summary>
        /// 注册首页相关
        /// </summary>
        private static void RegisterHome()
        {
            // The home container and HomeViewModel both use the single-instance call. RegisterHome
            // also maps the login, register and other account screens, since no separate login
            // method exists in this class.
            ClassFactory.RegisterTypeSingleInstance<ContainerHomeManagerViewModel, IContainerHomeManagerViewModel>();
            ClassFactory.RegisterTypeSingleInstance<HomeViewModel, IHomeViewModel>();
            // LoginViewModel comes from the Login.ViewModels namespace but is registered here, as
            // a single instance, inside the home step of RegisterAssemblies.
            ClassFactory.RegisterTypeSingleInstance<LoginViewModel, ILoginViewModel>();
            // The registration, identity code, evaluation and feedback screens use the
            // per-dependency call, unlike the login screen above.
            ClassFactory.RegisterTypeInstancePerDependency<RegisterViewModel, IRegisterViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<IdentityCodeViewModel, IIdentityCodeViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<EvaluationDetailViewModel, IEvaluationDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<FeedbackDetailViewModel, IFeedbackDetailViewModel>();
            // MessageCenterListManagerViewModel is the only single-instance mapping among the
            // account and feedback screens in this method.
            ClassFactory.RegisterTypeSingleInstance<MessageCenterListManagerViewModel, IMessageCenterListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ShareDetailViewModel, IShareDetailViewModel>();
            // The app-login QR code and invitation code screens close the main home group.
            // Schedule screens follow.
            ClassFactory.RegisterTypeInstancePerDependency<AppLoginQrCodeViewModel, IAppLoginQrCodeViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InvitationCodeViewModel, IInvitationCodeViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<ScheduleDetailViewModel, IScheduleDetailViewModel>();
            // ScheduleListManagerViewModel uses the single-instance call.
            // ScheduleListManagerWinViewModel, mapped next with the per-dependency call, is a
            // different class behind a different interface.
            ClassFactory.RegisterTypeSingleInstance<ScheduleListManagerViewModel, IScheduleListManagerViewModel>();
            // Screens the shell's menus open.
            ClassFactory.RegisterTypeInstancePerDependency<ScheduleListManagerWinViewModel, IScheduleListManagerWinViewModel>();
        }

        /// <summary>
        /// 注册基础设施
        /// </summary>
        private static void RegisterInfrastructure()
        {
            #region 特殊功能
            //下载进度
            ClassFactory.RegisterTypeSingleInstance<DownLoadingProgressViewModel, IDownLoadingProgressViewModel>();
            #endregion

            #region 基础资料

            #region 自定义目录类别管理

            #region 自定义项管理
            // Custom property list and detail both use the per-dependency call. Every mapping in
            // RegisterInfrastructure does the same except DownLoadingProgressViewModel and
            // PurchaseRequisitionDepartmentListManagerViewModel.
            ClassFactory.RegisterTypeInstancePerDependency<CustomPropListManagerViewModel, ICustomPropListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<CustomPropDetailViewModel, ICustomPropDetailViewModel>();
            #endregion


            #region 通用自定义参数管理
            // Common parameter list and detail sit in the same custom catalogue region as the
            // custom property screens and use the same per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<CommonParamListManagerViewModel, ICommonParamListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<CommonParamDetailViewModel, ICommonParamDetailViewModel>();
            #endregion

            #endregion

            #region 部门管理
            // This department container uses the per-dependency call, whereas container view
            // models in the other Register methods use the single-instance call.
            ClassFactory.RegisterTypeInstancePerDependency<ContainerDepartmentListManagerViewModel, IContainerDepartmentListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<DepartmentListManagerViewModel, IDepartmentListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<DepartmentDetailViewModel, IDepartmentDetailViewModel>();
            #endregion

            #region 员工管理
            // Employee list and detail are mapped as a per-dependency pair, with no selection
            // manager registered for employees.
            ClassFactory.RegisterTypeInstancePerDependency<EmployeeListManagerViewModel, IEmployeeListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<EmployeeDetailViewModel, IEmployeeDetailViewModel>();
            #endregion

            #region 项目管理
            // Projects get a list, a selection manager and a detail, all through the
            // per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<ProjectListManagerViewModel, IProjectListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ProjectSelectionListManagerViewModel, IProjectSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ProjectDetailViewModel, IProjectDetailViewModel>();
            #endregion

            #region 送货地址管理
            // Delivery address list and detail come first, and the single-selection panel is
            // mapped after the comment below.
            ClassFactory.RegisterTypeInstancePerDependency<DeliveryAddressListManagerViewModel, IDeliveryAddressListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<DeliveryAddressDetailViewModel, IDeliveryAddressDetailViewModel>();
            //送货地址单选面板
            ClassFactory.RegisterTypeInstancePerDependency<DeliveryAddressSelectionListManagerViewModel, IDeliveryAddressSelectionListManagerViewModel>();
            #endregion
            #endregion

            #region 个人设置
            // Child accounts get a list, a multi-selection manager and a detail.
            // AuthorityDetailViewModel follows in the same personal settings region.
            ClassFactory.RegisterTypeInstancePerDependency<ChildAccountListManagerViewModel, IChildAccountListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ChildAccountMultiSelectionListManagerViewModel, IChildAccountMultiSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ChildAccountDetailViewModel, IChildAccountDetailViewModel>();
            // AuthorityDetailViewModel comes from the Authority.ViewModels namespace but is
            // registered inside RegisterInfrastructure.
            ClassFactory.RegisterTypeInstancePerDependency<AuthorityDetailViewModel, IAuthorityDetailViewModel>();

            //仓库管理
            ClassFactory.RegisterTypeInstancePerDependency<StoreRoomInfoListManagerViewModel, IStoreRoomInfoListManagerViewModel>();
            // Store room detail pairs with the store room list above, and both use the
            // per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<StoreRoomInfoDetailViewModel, IStoreRoomInfoDetailViewModel>();

            //单据打印模版
            ClassFactory.RegisterTypeInstancePerDependency<PrintTemplateVipViewModel, IPrintTemplateVipViewModel>();

            //物品编号规则、报价更新间隔
            ClassFactory.RegisterTypeInstancePerDependency<CustomProdNoConfigViewModel, ICoding_RuleDetailViewModel>();
            // The line above maps CustomProdNoConfigViewModel to ICoding_RuleDetailViewModel. Code
            // that resolves that interface therefore receives a class whose name does not match
            // it, so search by interface when tracing that screen.
            ClassFactory.RegisterTypeInstancePerDependency<RequestQuoteIntervalSettingViewModel, IRequestQuoteIntervalSettingViewModel>();

            //商品套装管理
            ClassFactory.RegisterTypeInstancePerDependency<ProdCombinationInfoListManagerViewModel, IProdCombinationInfoListManagerViewModel>();
            // Product combinations get a list, a single-selection manager and a detail, each
            // through the per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<ProdCombinationInfoSingleSelectionListManagerViewModel, IProdCombinationInfoSingleSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ProdCombinationInfoDetailViewModel, IProdCombinationInfoDetailViewModel>();
            #endregion

            #region 打卡签到率
            // OutOfVisitingFrequencyViewModel is the only mapping in its region.
            ClassFactory.RegisterTypeInstancePerDependency<OutOfVisitingFrequencyViewModel, IOutOfVisitingFrequencyViewModel>();
            #endregion

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<DownLoadCloudDataViewModel, IDownLoadCloudDataViewModel>();
            // The shell's menu opens the cloud backup.
            ClassFactory.RegisterTypeInstancePerDependency<UpLoadLocalDataViewModel, IUpLoadLocalDataViewModel>();
            // UpLoadLocalDataSimpleViewModel is a separate class from UpLoadLocalDataViewModel
            // above, and each is resolved through its own interface.
            ClassFactory.RegisterTypeInstancePerDependency<UpLoadLocalDataSimpleViewModel, IUpLoadLocalDataSimpleViewModel>();
            // The contacter window detail and our-info detail use the per-dependency call. They
            // are mapped in this infrastructure step, not in RegisterSupplier or RegisterCustomer.
            ClassFactory.RegisterTypeInstancePerDependency<ContacterDetaiWinlViewModel, IContacterDetaiWinlViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OurInfoDetailViewModel, IOurInfoDetailViewModel>();
            // The purchase requisition department list uses the single-instance call. The
            // requisition info container on the next line uses the per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<PurchaseRequisitionDepartmentListManagerViewModel, IPurchaseRequisitionDepartmentListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ContainerPurchaseRequisitionInfoListManagerViewModel, IContainerPurchaseRequisitionInfoListManagerViewModel>();
        }

        /// <summary>
        /// 报价询价
        /// </summary>
        private static void RegisterInquireQuoteBill()
        {
            //单据单品类别和商品名称搜索
            ClassFactory.RegisterTypeInstancePerDependency<CoreCategorySelectionControlViewModel, ICoreCategorySelectionControlViewModel>();
            //询价询单选项卡viewmodel
            ClassFactory.RegisterTypeSingleInstance<ContainerInquiryManagerViewModel, IContainerInquiryManagerViewModel>();

            //询价详情选项卡viewmodel
            ClassFactory.RegisterTypeSingleInstance<ContainerInquiryDetailManagerViewModel, IContainerInquiryDetailManagerViewModel>();
            // Inquiry detail, editable and Read, sit under the inquiry detail container mapped
            // just above, which itself uses the single-instance call.
            ClassFactory.RegisterTypeInstancePerDependency<InquiryDetailViewModel, IInquiryDetailViewModel>();
            // ReadInquiryDetailViewModel is distinct from ReadInquireBillDetailViewModel mapped
            // further down. The Inquiry and InquireBill families are separate sets of classes and
            // interfaces.
            ClassFactory.RegisterTypeInstancePerDependency<ReadInquiryDetailViewModel, IReadInquiryDetailViewModel>();

            //询价表清单
            ClassFactory.RegisterTypeSingleInstance<InquiryListManagerViewModel, IInquiryListManagerViewModel>();

            //报价表清单
            ClassFactory.RegisterTypeSingleInstance<QuotationListManagerViewModel, IQuotationListManagerViewModel>();
            //报价单详情
            ClassFactory.RegisterTypeInstancePerDependency<QuotationDetailViewModel, IQuotationDetailViewModel>();

            // Screens that the other screens resolve.
            ClassFactory.RegisterTypeInstancePerDependency<CompareQuotaionViewModel, ICompareQuotaionViewModel>();
            // This starts the InquireBill family: a container and a list through the
            // single-instance call, plus publish, selection, split and three read-variant details
            // through the per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<ContainerInquireBillManagerViewModel, IContainerInquireBillManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InquireBillDetailViewModel, IInquireBillDetailViewModel>();
            ClassFactory.RegisterTypeSingleInstance<InquireBillListManagerViewModel, IInquireBillListManagerViewModel>();
            // InquireBillPublishQuabevoDetailViewModel is resolved through its own interface,
            // separate from InquireBillDetailViewModel.
            ClassFactory.RegisterTypeInstancePerDependency<InquireBillPublishQuabevoDetailViewModel, IInquireBillPublishQuabevoDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InquireBillSelectionListManagerViewModel, IInquireBillSelectionListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<InquireBillSplitDetailViewModel, IInquireBillSplitDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadInquireBillDetailViewModel, IOnlyReadInquireBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PartReadInquireBillDetailViewModel, IPartReadInquireBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadInquireBillDetailViewModel, IReadInquireBillDetailViewModel>();
            // SendSupplierRecordViewModel sits between the InquireBill and QuoteBill groups and
            // uses the per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<SendSupplierRecordViewModel, ISendSupplierRecordViewModel>();
            // The QuoteBill family starts here. It has OnlyRead, PartRead, editable and Read
            // details, with QuoteBillListManagerViewModel as its only single-instance mapping.
            ClassFactory.RegisterTypeInstancePerDependency<OnlyReadQuoteBillDetailViewModel, IOnlyReadQuoteBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<PartReadQuoteBillDetailViewModel, IPartReadQuoteBillDetailViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<QuoteBillDetailViewModel, IQuoteBillDetailViewModel>();
            // QuoteBillListManagerViewModel is separate from QuotationListManagerViewModel
            // registered earlier in this method. Each is reached through its own interface.
            ClassFactory.RegisterTypeSingleInstance<QuoteBillListManagerViewModel, IQuoteBillListManagerViewModel>();
            ClassFactory.RegisterTypeInstancePerDependency<ReadQuoteBillDetailViewModel, IReadQuoteBillDetailViewModel>();
        }

        /// <summary>
        /// 注册供应商资源功能
        /// </summary>
        private static void RegisterSupplierResource()
        {
            // The supplier resource container uses the single-instance call, like most container
            // view models in the other Register methods.
            ClassFactory.RegisterTypeSingleInstance<ContainerSupplierResourceManagerViewModel, IContainerSupplierResourceManagerViewModel>();

            //订阅的供应商相关
            ClassFactory.RegisterTypeSingleInstance<WebInteractionViewModel, IWebInteractionView>();//供应商资源
            // Subscribed supplier detail uses the single-instance call. The recommended supplier
            // detail below uses the per-dependency call.
            ClassFactory.RegisterTypeSingleInstance<SubscribeSupplierDetailViewModel, ISubscribeSupplierDetailViewModel>();//订阅详情

            //推荐的供应商相关
            ClassFactory.RegisterTypeInstancePerDependency<RecommendSupplierViewModel, IRecommendSupplierViewModel>();//推荐详情
            // The address selection control is mapped here, in the supplier resource step, and is
            // resolved through IAddressSelectionControlViewModel.
            ClassFactory.RegisterTypeInstancePerDependency<AddressSelectionControlViewModel, IAddressSelectionControlViewModel>();//地址选择控件
            // WebInteractionViewModel is mapped twice in this method: to IWebInteractionView with
            // the single-instance call, and here to IWebInteractionViewRecom with the
            // per-dependency call. Changing that class affects both interfaces, and which call
            // applies depends on the interface a caller resolves.
            ClassFactory.RegisterTypeInstancePerDependency<WebInteractionViewModel, IWebInteractionViewRecom>();//推荐的供应商资源
        }

        /// <summary>
        /// 公共模块
        /// </summary>
        private static void RegisterCommon()
        {
            // CommonWebViewModel is the only mapping made by RegisterCommon, and it uses the
            // per-dependency call.
            ClassFactory.RegisterTypeInstancePerDependency<CommonWebViewModel, ICommonWebViewModel>();
        }

        /// <summary>
        /// 企业版功能
        /// </summary>
        private static void RegisterEnterpriseEdition()
        {
            // The enterprise edition container uses the single-instance call. It is part of the
            // last step of RegisterAssemblies.
            ClassFactory.RegisterTypeSingleInstance<ContainerEnterpriseEditionManagerViewModel, IContainerEnterpriseEditionManagerViewModel>();//企业版功能容器
            // EnterpriseEditionWebViewModel uses the per-dependency call. It is the final mapping
            // made when RegisterAssemblies runs.
            ClassFactory.RegisterTypeInstancePerDependency<EnterpriseEditionWebViewModel, IEnterpriseEditionWebViewModel>();//企业版功能
        }
    }
}
