-- Schema of the main store Quabevo.db3 (UrlHelper.DocumentPath + QuabevoData\Quabevo.db3), no password.
-- Tables and columns of the ClassMappers in 006 Quabevo.Data.Entity; columns marked "raw SQL" are read or written only
-- by the SQL of the repositories (086), services (064) and report queries. Identity keys are INTEGER PRIMARY KEY
-- AUTOINCREMENT; assigned keys and the extension tables (one row per BILL_PROD_INFO Id) INTEGER PRIMARY KEY.
-- IsDeleted and IsDemo keep 0 where an insert gives no value, as the queries' "IsDeleted=0" expect.
-- The build makes the template Backup/QuabevoData/Quabevo.db3 from this file (Backup/TemplateDatabases.targets).

CREATE TABLE [BILL_ATTACHMENT_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [InfoType] TEXT,
    [InfoName] TEXT,
    [InfoPath] TEXT,
    [FK_BILL_NO] TEXT
);

CREATE TABLE [BILL_CHECK_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [BillNo] TEXT,
    [CheckDate] DATETIME,
    [ProdNos] TEXT,
    [Remarks] TEXT,
    [OurContacterName] TEXT,
    [CheckStatus] INTEGER,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [CheckNo] TEXT, -- raw SQL
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0 -- raw SQL
);

CREATE TABLE [BILL_CONTRACT] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [CustomNo] TEXT,
    [IsIgnoreRemind] INTEGER,
    [ContractDate] DATETIME,
    [ContractStartDate] DATETIME,
    [ContractEndDate] DATETIME,
    [FK_SUPPLIER_NO] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [PaymentMode] TEXT,
    [PaymentConvention] TEXT,
    [DeliveryMode] TEXT,
    [ProdNos] TEXT,
    [Remarks] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0
);

CREATE TABLE [BILL_ENTERWAREHOUSE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [BillCustomNo] TEXT,
    [EnterDate] DATETIME,
    [EnterType] INTEGER,
    [FK_SUPPLIER_NO] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierTelNo] TEXT,
    [OtherEnterName] TEXT,
    [OtherEnterContacterName] TEXT,
    [EnterProvinceCode] TEXT,
    [EnterProvinceText] TEXT,
    [EnterCityCode] TEXT,
    [EnterCityText] TEXT,
    [EnterAddress] TEXT,
    [ProdNos] TEXT,
    [AggregateAmount] NUMERIC,
    [ProjectName] TEXT,
    [Remarks] TEXT,
    [OurContacterName] TEXT,
    [IsQuickNew] INTEGER,
    [FK_PURCHASE_ORDER_BILL_NO] TEXT,
    [FK_OUTWHAREHOUSE_BILL_NO] TEXT,
    [FK_CHECKWAREHOUSE_BILL_NO] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [FK_RECEIVER_BILL_NO] TEXT, -- raw SQL
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0, -- raw SQL
    [RepairAudit] TEXT -- raw SQL
);

CREATE TABLE [BILL_INQUIRE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [InquireDate] DATETIME,
    [BillNo] TEXT,
    [BillTitle] TEXT,
    [QuoteDeadlineDate] DATETIME,
    [ExpectDeliveryDate] DATETIME,
    [DeliveryMode] TEXT,
    [DeliveryProvinceCode] TEXT,
    [DeliveryProvinceText] TEXT,
    [DeliveryCityCode] TEXT,
    [DeliveryCityText] TEXT,
    [IsInvoiced] INTEGER,
    [InvoiceType] TEXT,
    [TaxRate] INTEGER,
    [PaymentMode] TEXT,
    [PaymentConvention] TEXT,
    [Remarks] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurIsMr] INTEGER,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [SupplierNos] TEXT,
    [ProdNos] TEXT,
    [FK_PURCHASE_REQUISITION_BILL_NO] TEXT,
    [IsPublished] INTEGER,
    [QuabevoLoginName] TEXT,
    [QuabevoUserId] INTEGER,
    [QuabevoMemberId] INTEGER,
    [QuabevoBillId] INTEGER,
    [IsQuabevoDeleted] INTEGER,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0
);

CREATE TABLE [BILL_INQUIRE_SUPPLIER_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [SupplierNo] TEXT,
    [SupplierName] TEXT,
    [ContacterName] TEXT,
    [Remarks] TEXT,
    [IsSendPost] INTEGER,
    [IsSendFax] INTEGER,
    [IsSendEmail] INTEGER,
    [FK_BILL_NO] TEXT
);

CREATE TABLE [BILL_INVOICE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [ReceiveDate] DATETIME,
    [Amount] NUMERIC,
    [InvoiceNo] TEXT,
    [InvoiceType] TEXT,
    [TaxRate] INTEGER,
    [FK_SUPPLIER_NO] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [Remarks] TEXT
);

CREATE TABLE [BILL_INVOICE_INFO_OF_PAYMENTRECORD] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [BillNo] TEXT,
    [UpdatedTime] DATETIME,
    [InvoiceNo] TEXT,
    [MakeOutDate] DATETIME,
    [ReceiveDate] DATETIME,
    [InvoiceType] TEXT,
    [Amount] NUMERIC,
    [TaxRate] INTEGER,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0
);

CREATE TABLE [BILL_OUTWAREHOUSE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [BillCustomNo] TEXT,
    [OutDate] DATETIME,
    [FK_CUSTOMER_NO] TEXT,
    [CustomerName] TEXT,
    [CustomerContacterName] TEXT,
    [CustomerTelNo] TEXT,
    [FK_SUPPLIER_NO] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierTelNo] TEXT,
    [OurContacterName] TEXT,
    [OutProvinceCode] TEXT,
    [OutProvinceText] TEXT,
    [OutCityCode] TEXT,
    [OutCityText] TEXT,
    [OutAddress] TEXT,
    [ProdNos] TEXT,
    [AggregateAmount] NUMERIC,
    [Remarks] TEXT,
    [FK_ENTERWAREHOUSE_BILL_NO] TEXT,
    [IsQuickNew] INTEGER,
    [ProjectName] TEXT,
    [UseDepartment] TEXT,
    [UsePerson] TEXT,
    [OutType] INTEGER,
    [FK_CHECKWAREHOUSE_BILL_NO] TEXT,
    [FK_SALE_ORDER_BILL_NO] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [EnterWarehouseBillNo] TEXT, -- raw SQL
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0, -- raw SQL
    [OutReason] TEXT -- raw SQL
);

CREATE TABLE [BILL_PAYMENTRECORD] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [PaymentDate] DATETIME,
    [PaymentType] TEXT,
    [Amount] NUMERIC,
    [FK_SUPPLIER_NO] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [BankAccount] TEXT,
    [OpeningBank] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurIsMr] INTEGER,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [Remarks] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0
);

CREATE TABLE [BILL_PROD_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ProdNo] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [Quantity] NUMERIC,
    [UnitPrice] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProdCustomNo] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [PROD_TYPE] TEXT,
    [DeductAmount] NUMERIC
);

CREATE TABLE [BILL_PROD_INFO_CHECK] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FK_BILL_NO] TEXT,
    [FK_PROD_NO] TEXT,
    [ProdName] TEXT,
    [ProdCustomNo] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [SystemNum] NUMERIC,
    [ActualNum] NUMERIC,
    [ProfitLossNum] NUMERIC,
    [CheckResult] INTEGER,
    [Remarks] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME
);

CREATE TABLE [BILL_PROD_INFO_OF_CONTRACT] (
    [Id] INTEGER PRIMARY KEY,
    [CategoryFullName] TEXT,
    [IsDiscount] INTEGER,
    [DiscountRate] NUMERIC,
    [ReferencePrice] NUMERIC
);

CREATE TABLE [BILL_PROD_INFO_OF_ENTERWAREHOUSE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FK_PROD_NO] TEXT,
    [ProdCustomNo] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [Quantity] NUMERIC,
    [UnitPrice] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME
);

CREATE TABLE [BILL_PROD_INFO_OF_INQUIRE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [FK_BILL_NO] TEXT,
    [FK_PROD_NO] TEXT,
    [ProdCustomNo] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [UnitPrice] NUMERIC,
    [Quantity] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [QuabevoCategoryId] TEXT,
    [QuabevoProdId] INTEGER
);

CREATE TABLE [BILL_PROD_INFO_OF_OUTWAREHOUSE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FK_PROD_NO] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [Quantity] NUMERIC,
    [UnitPrice] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProdCustomNo] TEXT,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME
);

CREATE TABLE [BILL_PROD_INFO_OF_PURCHASE_ORDER] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FK_PROD_NO] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [Quantity] NUMERIC,
    [UnitPrice] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProdCustomNo] TEXT,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ReceiverQuantity] NUMERIC,
    [DeliveryCompletedQuantity] NUMERIC
);

-- raw SQL (no mapper)
CREATE TABLE [BILL_PROD_INFO_OF_PURCHASE_REQUISITION] (
    [Id] INTEGER PRIMARY KEY,
    [Purpose] TEXT
);

CREATE TABLE [BILL_PROD_INFO_OF_QUOTE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [FK_BILL_NO] TEXT,
    [FK_PROD_NO] TEXT,
    [ProdCustomNo] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [UnitPrice] NUMERIC,
    [Quantity] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [PriceExpiryDate] DATETIME,
    [ShipDate] INTEGER,
    [QuabevoProdId] INTEGER,
    [QuoteRemarks] TEXT -- raw SQL
);

-- raw SQL (no mapper)
CREATE TABLE [BILL_PROD_INFO_OF_RECEIVER] (
    [Id] INTEGER PRIMARY KEY,
    [ActualReceivedQuantity] NUMERIC,
    [DifferentQuantity] NUMERIC
);

-- raw SQL (no mapper)
CREATE TABLE [BILL_PROD_INFO_OF_RETURNED] (
    [Id] INTEGER PRIMARY KEY,
    [ReturnedReason] TEXT
);

CREATE TABLE [BILL_PROD_INFO_OF_SALE_ORDER] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [FK_PROD_NO] TEXT,
    [ProdName] TEXT,
    [DescItem] TEXT,
    [Unit] TEXT,
    [Quantity] NUMERIC,
    [UnitPrice] NUMERIC,
    [Amount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProdCustomNo] TEXT,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ReceiverQuantity] NUMERIC
);

CREATE TABLE [BILL_PURCHASE_INVOICE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [FK_BILL_NO] TEXT,
    [InvoiceDate] DATETIME,
    [Amount] NUMERIC,
    [InvoiceCustomNo] TEXT,
    [SupplierName] TEXT,
    [Remarks] TEXT
);

CREATE TABLE [BILL_PURCHASE_ORDER] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [BillCustomNo] TEXT,
    [BillNoCustomPart] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierTelNo] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelNo] TEXT,
    [AggregateAmount] NUMERIC,
    [DeliveryDeadlineDate] DATETIME,
    [DeliveryAddress] TEXT,
    [Remarks] TEXT,
    [PurchaseOrderDate] DATETIME,
    [DeliveryProvinceCode] TEXT,
    [DeliveryProvinceText] TEXT,
    [DeliveryCityCode] TEXT,
    [DeliveryCityText] TEXT,
    [FK_SUPPLIER_NO] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [ProjectName] TEXT,
    [EmailSendedTo] TEXT,
    [EmailSendedTime] DATETIME,
    [CustomContractNo] TEXT,
    [FK_QUOTE_BILL_NO] TEXT, -- raw SQL
    [FK_PURCHASE_REQUISITION_BILL_NO] TEXT, -- raw SQL
    [IsIgnoreRemind] INTEGER DEFAULT 0,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0 -- raw SQL
);

CREATE TABLE [BILL_PURCHASE_PAYMENT] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [FK_BILL_NO] TEXT,
    [PaymentDate] DATETIME,
    [Amount] NUMERIC,
    [SupplierName] TEXT,
    [Remarks] TEXT
);

CREATE TABLE [BILL_PURCHASE_REQUISITION] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurEmail] TEXT,
    [ExtNumber] TEXT,
    [Remarks] TEXT,
    [AggregateAmount] NUMERIC,
    [DeliveryDeadlineDate] DATETIME,
    [PurchaseRequisitionDate] DATETIME,
    [ProdNos] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0
);

CREATE TABLE [BILL_QUOTE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [QuoteDesc] TEXT,
    [QuoteDate] DATETIME,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [SupplierIsMr] INTEGER,
    [AggregateAmount] NUMERIC,
    [PriceExpiryDate] DATETIME,
    [DeliveryDays] INTEGER,
    [ProdNos] TEXT,
    [FK_INQUIRE_BILL_NO] TEXT,
    [FK_SUPPLIER_NO] TEXT,
    [QuabevoLoginName] TEXT,
    [QuabevoUserId] INTEGER,
    [QuabevoMemberId] INTEGER,
    [QuabevoBillId] INTEGER,
    [IsQuabevoDeleted] INTEGER,
    [HasRead] INTEGER,
    [IsSupplierSaved] INTEGER,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [SupplierUserId] TEXT,
    [SupplierMemberId] TEXT,
    [Remarks] TEXT
);

CREATE TABLE [BILL_RECEIVER] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [Remarks] TEXT,
    [ResponsiblePerson] TEXT,
    [AggregateAmount] NUMERIC,
    [DeliveryMode] TEXT,
    [ReceiverProvinceCode] TEXT,
    [ReceiverProvinceText] TEXT,
    [ReceiverCityCode] TEXT,
    [ReceiverCityText] TEXT,
    [DeliveryAddress] TEXT,
    [IsInvoced] INTEGER,
    [InvoiceType] TEXT,
    [InvoiceNo] TEXT,
    [PaymentMode] TEXT,
    [PaymentConvention] TEXT,
    [ReceiverDate] DATETIME,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurIsMr] INTEGER,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [ProdNos] TEXT,
    [FK_PURCHASE_ORDER_BILL_NO] TEXT,
    [FK_SUPPLIER_NO] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProjectName] TEXT,
    [IsQuickNew] INTEGER,
    [Handled] INTEGER
);

CREATE TABLE [BILL_RECORD_INFO_OF_INVOICE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [CustomBillNo] TEXT,
    [BillNo] TEXT,
    [ProdAbstract] TEXT,
    [CurrentAmount] NUMERIC,
    [PaymentAmount] NUMERIC,
    [DiffrenceAmount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT
);

CREATE TABLE [BILL_RECORD_INFO_OF_PAYMENTRECORD] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [Amount] NUMERIC,
    [CurrentAmount] NUMERIC,
    [PaymentAmount] NUMERIC,
    [Remarks] TEXT,
    [FK_BILL_NO] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [CustomBillNo] TEXT
);

CREATE TABLE [BILL_RETURNED] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [SupplierName] TEXT,
    [SupplierContacterName] TEXT,
    [SupplierMobie] TEXT,
    [SupplierEmail] TEXT,
    [SupplierTelCountryNo] TEXT,
    [SupplierTelNo] TEXT,
    [SupplierFaxCountryNo] TEXT,
    [SupplierFaxNo] TEXT,
    [Remarks] TEXT,
    [AggregateAmount] NUMERIC,
    [ReturnedReason] TEXT,
    [ReturnedMode] TEXT,
    [ReturnedDescription] TEXT,
    [ReturnedDate] DATETIME,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [ProdNos] TEXT,
    [FK_RECEIVER_BILL_NO] TEXT,
    [OurIsMr] INTEGER,
    [FK_SUPPLIER_NO] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [ProjectName] TEXT
);

-- raw SQL (no mapper)
CREATE TABLE [BILL_SALE_INVOICE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [FK_BILL_NO] TEXT,
    [Amount] NUMERIC
);

CREATE TABLE [BILL_Sale_ORDER] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [BillCustomNo] TEXT,
    [CustomerName] TEXT,
    [CustomerContacterName] TEXT,
    [CustomerTelNo] TEXT,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurTelNo] TEXT,
    [AggregateAmount] NUMERIC,
    [DeliveryDeadlineDate] DATETIME,
    [DeliveryAddress] TEXT,
    [Remarks] TEXT,
    [SaleOrderDate] DATETIME,
    [DeliveryProvinceCode] TEXT,
    [DeliveryProvinceText] TEXT,
    [DeliveryCityCode] TEXT,
    [DeliveryCityText] TEXT,
    [FK_CUSTOMER_NO] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [ProjectName] TEXT
);

-- raw SQL (no mapper)
CREATE TABLE [BILL_SALE_PAYMENT] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillNo] TEXT,
    [FK_BILL_NO] TEXT,
    [Amount] NUMERIC
);

CREATE TABLE [BILL_WAREHOUSE_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [FK_PROD_NO] TEXT,
    [UpperQuantity] NUMERIC,
    [LowerQuantity] NUMERIC,
    [NowQuantity] NUMERIC,
    [Remarks] TEXT,
    [IsIgnoreRemind] INTEGER DEFAULT 0,
    [ProdNo] TEXT, -- raw SQL
    [OriginalQuantity] NUMERIC,
    [OriginalUnitPrice] NUMERIC -- raw SQL
);

CREATE TABLE [CUSTOMER_contacter_INFO] (
    [Id] INTEGER PRIMARY KEY,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ContacterName] TEXT,
    [TelNo] TEXT,
    [FK_CUSTOMER_NO] TEXT
);

CREATE TABLE [CUSTOMER_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [CustomerNo] TEXT,
    [CustomerName] TEXT,
    [Remarks] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [PropValue4] TEXT,
    [PropValue5] TEXT
);

CREATE TABLE [INFRA_CODING_RULE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [Module] TEXT,
    [CodingRule] TEXT,
    [RulePrefix] TEXT,
    [NotAutoFlag] INTEGER
);

CREATE TABLE [INFRA_COMMON_PARAM] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [PARAM_TYPE] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [ParamName] TEXT,
    [OrderNo] INTEGER,
    [UpdatedTime] DATETIME
);

CREATE TABLE [INFRA_CUSTOM_PROP_INFO] (
    [ID] INTEGER PRIMARY KEY,
    [Module] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [PropName] TEXT
);

CREATE TABLE [INFRA_CUSTOM_SERIAL_NUM] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [Module] TEXT,
    [Prefix] TEXT,
    [Midfix] TEXT
);

CREATE TABLE [INFRA_DELIVERY_ADDRESS] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ReceiverAddress] TEXT,
    [ReceiverProvinceCode] TEXT,
    [ReceiverProvinceText] TEXT,
    [ReceiverCityCode] TEXT,
    [ReceiverCityText] TEXT,
    [IsMain] INTEGER
);

CREATE TABLE [INFRA_DEPARTMENT] (
    [ID] INTEGER PRIMARY KEY,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [DepartmentName] TEXT
);

CREATE TABLE [INFRA_EMPLOYEE] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [Department] TEXT,
    [EmployeeName] TEXT,
    [TelNo] TEXT
);

CREATE TABLE [INFRA_MIX_PARAM] (
    [ID] INTEGER PRIMARY KEY,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [Module] TEXT,
    [Key] TEXT,
    [Value] TEXT
);

CREATE TABLE [INFRA_OUR_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [OurName] TEXT,
    [OurContacterName] TEXT,
    [OurIsMr] INTEGER,
    [OurTelCountryNo] TEXT,
    [OurTelNo] TEXT,
    [OurMobie] TEXT,
    [OurFaxCountryNo] TEXT,
    [OurFaxNo] TEXT,
    [OurEmail] TEXT,
    [OurProvinceCode] TEXT,
    [OurProvinceText] TEXT,
    [OurCityCode] TEXT,
    [OurCityText] TEXT,
    [OurAddress] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [OurBusinessType] TEXT
);

CREATE TABLE [INFRA_PROJECT] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ProjectNo] TEXT,
    [ProjectName] TEXT
);

CREATE TABLE [LOGIN_INFO] (
    [Id] INTEGER PRIMARY KEY,
    [LoginName] TEXT,
    [InputName] TEXT,
    [ComName] TEXT,
    [Pwd] TEXT,
    [UserId] INTEGER,
    [MemberId] INTEGER,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [HasLock] INTEGER,
    [Token] TEXT
);

CREATE TABLE [PRINT_TEMPLATE] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [Module] TEXT,
    [TemplateName] TEXT,
    [TemplatePath] TEXT,
    [IsDefault] INTEGER
);

CREATE TABLE [PROD_ATTACHMENT_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [InfoName] TEXT,
    [InfoPath] TEXT,
    [InfoType] TEXT,
    [FK_RELATION_ID] INTEGER
);

CREATE TABLE [PROD_CATEGORY_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [CatCode] TEXT,
    [OrderCode] INTEGER,
    [CategoryName] TEXT,
    [Level] INTEGER,
    [ParentCatCode] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0 -- raw SQL
);
-- The category "other" (其他) that products without a category read as; ProdInfoService.GetProdCategorys expects it.
INSERT INTO [PROD_CATEGORY_INFO] ([CatCode], [CategoryName], [Level]) VALUES ('other', '其他', 1);

CREATE TABLE [PROD_INFO] (
    [Id] INTEGER PRIMARY KEY,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ProdNo] TEXT,
    [ProdCustomNo] TEXT,
    [ProdName] TEXT,
    [Unit] TEXT,
    [DescItem] TEXT,
    [ReferencePrice] NUMERIC,
    [ProBarcode] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [PropValue4] TEXT,
    [PropValue5] TEXT,
    [SupplierNos] TEXT,
    [Remarks] TEXT,
    [FK_CAT_CODE] TEXT,
    [OrderPrice] NUMERIC,
    [SalePrice] NUMERIC,
    [Status] INTEGER DEFAULT -1,
    [ABCCategory] TEXT,
    [LatestEnterWarehousePrice] NUMERIC, -- raw SQL
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0 -- raw SQL
);

CREATE TABLE [PROD_PHOTO_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [InfoName] TEXT,
    [InfoPath] TEXT,
    [InfoType] TEXT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [FK_RELATION_ID] INTEGER
);

CREATE TABLE [REPORT_RECORD] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ReportType] TEXT,
    [Cntitle] TEXT,
    [Entitle] TEXT,
    [Summary] TEXT,
    [PictureSource] TEXT,
    [Version] TEXT,
    [SortNum] INTEGER,
    [Size] INTEGER,
    [DownLoadAddress] TEXT,
    [IsDownloaded] INTEGER,
    [IsCommon] INTEGER,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [PublishTime] DATETIME,
    [ServerUpdatedTime] DATETIME,
    [CRCCode] TEXT,
    [CommonCount] INTEGER,
    [ClientVersion] TEXT,
    [DisplayIconType] TEXT,
    [IsStarted] INTEGER,
    [CollectionNames] TEXT,
    [ReportTypeName] TEXT,
    [CollectionNameTypes] TEXT,
    [IsRecommended] INTEGER
);

-- The report parts the program ships (Backup/QuabevoData/Report/<Entitle>/) that query this store; the report centre
-- lists them beside its built-in reports (ReportHelper.InitLocalReports).
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '采购汇总图（按物品）', 'PurchaseAggregateByProdChart', 28, '3', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '采购汇总图（按供应商）', 'PurchaseAggregateBySupplierChart', 27, '3', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '入库价格走势表', 'PurchaseEnterwarehousePriceTrendBasic', 26, '3', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '收支图表', 'RevenueAndExpenditureChart', 25, '3', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商付款流水明细表', 'SupplierPaymentRecordJournalAccount', 24, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品收退货汇总表', 'PurchaseProdAggregate', 23, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商退货率对比表', 'SupplierReturnRateContrastTable', 22, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '项目采购汇总表（按物品）', 'ProjectProdDetail', 21, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品订购流水明细表', 'ProductOrderJournalAccount', 20, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商供货准时率对比表', 'SupplierOTDContrastTable', 19, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品价格走势分析表', 'PurchaseProdPriceTrendAnalysis', 18, '3', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品请购追踪汇总表', 'RequisitionProdAggregate', 17, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '部门请购追踪明细表', 'RequisitionDepartmentDetail', 16, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '付款及发票汇总表', 'PaymentrecordAggregate', 15, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商订购汇总表', 'SupplierPurchaseOrderAggregate', 14, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商供货明细表', 'SupplyProdDetail', 13, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商供货汇总表', 'SupplyProdAggregate', 12, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商退货明细表', 'SupplierReturnedDetail', 11, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品收退货流水明细表', 'PurchaseProdJournalAccount', 10, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '订单追踪明细表', 'SupplierOrderTraceDetail', 9, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品订购明细表', 'ProductPurchaseOrderDetail', 8, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '物品退货明细表', 'ProductReturnedDetail', 7, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('3', '采购报表', '供应商订购流水明细表', 'SupplierOrderJournalAccount', 6, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('5', '出入库报表', '物品出入库明细表', 'WarehouseProdDetail', 5, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('5', '出入库报表', '库存汇总表', 'WarehouseProdAggregate', 4, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('5', '出入库报表', '物品出入库金额分析表', 'ProductWareHouseAmoutDetail', 3, '1', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('5', '出入库报表', '物品出入库流水明细表', 'WarehouseProdJournalAccount', 2, '4', 1, 0, 0, 0, 0, 0);
INSERT INTO [REPORT_RECORD] ([ReportType], [ReportTypeName], [Cntitle], [Entitle], [SortNum], [DisplayIconType], [IsDownloaded], [IsCommon], [IsStarted], [IsRecommended], [Size], [CommonCount]) VALUES ('5', '出入库报表', '供应商出入库汇总表', 'SupplyWarehouseAggregate', 1, '1', 1, 0, 0, 0, 0, 0);

CREATE TABLE [SCHEDULE_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [AppointmentTime] DATETIME,
    [Content] TEXT,
    [IsIgnoreRemind] INTEGER
);

CREATE TABLE [SUPPLIER_ATTACHMENT_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [InfoName] TEXT,
    [InfoPath] TEXT,
    [InfoType] TEXT,
    [FK_RELATION_ID] INTEGER
);

CREATE TABLE [SUPPLIER_CONTRACTER_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [ContacterName] TEXT,
    [TelNo] TEXT,
    [Email] TEXT,
    [FK_SUPPLIER_NO] TEXT
);

CREATE TABLE [SUPPLIER_GROUP_INFO] (
    [Id] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [GroupCode] TEXT,
    [GroupName] TEXT,
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0 -- raw SQL
);
INSERT INTO [SUPPLIER_GROUP_INFO] ([GroupCode], [GroupName]) VALUES ('other', '其他');

CREATE TABLE [SUPPLIER_INFO] (
    [Id] INTEGER PRIMARY KEY,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [UserId] TEXT,
    [MemberId] TEXT,
    [SupplierNo] TEXT,
    [SupplierName] TEXT,
    [SupplyProds] TEXT,
    [Remarks] TEXT,
    [PropValue1] TEXT,
    [PropValue2] TEXT,
    [PropValue3] TEXT,
    [PropValue4] TEXT,
    [PropValue5] TEXT,
    [Status] INTEGER DEFAULT -1,
    [ABCCategory] TEXT,
    [SupplierCustomNo] TEXT, -- raw SQL
    [IsDemo] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0, -- raw SQL
    [GROUP_CODE] TEXT
);

CREATE TABLE [TODOLIST_INFO] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME,
    [BillKey] TEXT,
    [BillType] TEXT,
    [IsIgnoreRemind] INTEGER
);

CREATE TABLE [UnitCostHistory] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [ProdNo] TEXT,
    [UnitCost] NUMERIC,
    [RecordDate] DATETIME,
    [IsDeleted] INTEGER NOT NULL ON CONFLICT REPLACE DEFAULT 0,
    [AddedTime] DATETIME,
    [UpdatedTime] DATETIME
);

-- BILL_WAREHOUSE_INFO.ProdNo (read by raw SQL) follows FK_PROD_NO (written by the mapper).
CREATE TRIGGER [BILL_WAREHOUSE_INFO_ProdNo_Insert] AFTER INSERT ON [BILL_WAREHOUSE_INFO]
BEGIN UPDATE [BILL_WAREHOUSE_INFO] SET [ProdNo] = new.[FK_PROD_NO] WHERE [ID] = new.[ID]; END;

CREATE TRIGGER [BILL_WAREHOUSE_INFO_ProdNo_Update] AFTER UPDATE OF [FK_PROD_NO] ON [BILL_WAREHOUSE_INFO]
BEGIN UPDATE [BILL_WAREHOUSE_INFO] SET [ProdNo] = new.[FK_PROD_NO] WHERE [ID] = new.[ID]; END;
