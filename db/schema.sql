-- MealBusiness database (PostgreSQL). Tables live in schema dbo with unquoted identifiers.
create schema if not exists dbo;

create table dbo.Employees (
    Id uuid primary key default gen_random_uuid(),
    EmployeeNo varchar(20) not null unique,
    EmployeeName varchar(50),
    Password varchar(100) not null
);

create table dbo.Meal_HocOperateLogs (
    Id uuid primary key default gen_random_uuid(),
    OperateType varchar(50),
    OperateTypeName varchar(100),
    OperateMessage text,
    OperateTime timestamp not null default localtimestamp,
    IsUpdate boolean not null default false,
    IsHappenErr boolean not null default false
);

create table dbo.Meal_EnvironmentSettings (
    ParamCode varchar(100) primary key,
    ParamValue text,
    Description varchar(200)
);

create table dbo.PaymentMethods (
    Id serial primary key,
    PaymentMethodNo varchar(20) not null,
    PaymentMethodName varchar(50) not null
);

create table dbo.Meal_Bills (
    Id uuid primary key default gen_random_uuid(),
    BusinessDate date not null,
    IsCheckedOut boolean not null default false,
    PayDatetime timestamp,
    BusinessHourId int,
    ClubCardNo varchar(50),
    ClubCardTypeId uuid,
    CustomerId uuid,
    CompanyId uuid,
    DiscountCategory smallint not null default 0,
    No varchar(30),
    OperatorId uuid,
    VolumeOfConsumption numeric(18, 2) not null default 0,
    DiscountValue numeric(18, 2) not null default 0,
    GratisValue numeric(18, 2) not null default 0,
    DerateValue numeric(18, 2) not null default 0,
    Oddment numeric(18, 2) not null default 0,
    PayAmount numeric(18, 2) not null default 0
);

create table dbo.Meal_PaymentList (
    Id uuid primary key default gen_random_uuid(),
    BillId uuid not null references dbo.Meal_Bills (Id),
    PaymentMethodId int not null references dbo.PaymentMethods (Id),
    PayAmount numeric(18, 2) not null
);

-- The mall and hotel interface settings (IDBBelleza): one value per key.
create table dbo.IBelleZaSettings (
    SettingKey varchar(100) primary key,
    SettingValue text
);

create table dbo.IBelleZaPaymentMethods (
    Id uuid primary key,
    PaymentMethodId int not null references dbo.PaymentMethods (Id),
    Is4China boolean not null,
    Is4Fremdness boolean not null
);

create table dbo.IBelleZaExportLogs (
    Id uuid primary key,
    ExportedDate timestamp not null,
    ExportedSerialNo varchar(10) not null
);

-- Smart-tray plates (RFID tag id) and the dish each carries.
create table dbo.Meal_CorrelationFoodAndPlate (
    PlateUId varchar(32) primary key,
    FoodId uuid not null
);

create table dbo.Meal_ElectronicScalePlate (
    Id uuid primary key,
    PlateName varchar(50) not null,
    Weight numeric(18, 4) not null
);

create table dbo.DiningAreas (
    Id uuid primary key,
    DiningAreaNo varchar(20) not null,
    DiningAreaName varchar(50) not null,
    ManageRegionId uuid
);

create view dbo.V_DiningAreas as
select Id, DiningAreaNo, DiningAreaName, ManageRegionId from dbo.DiningAreas;

-- A cashier counter is the station at IPAddress; it serves the dining areas assigned to it.
create table dbo.CashierCounters (
    Id uuid primary key,
    CashierCounterNo varchar(20) not null,
    CashierCounterName varchar(50) not null,
    IPAddress varchar(50),
    ManageRegionId uuid
);

create table dbo.CashierCounterDiningAreas (
    CashierCounterId uuid not null references dbo.CashierCounters (Id) on delete cascade,
    DiningAreaId uuid not null references dbo.DiningAreas (Id) on delete cascade,
    primary key (CashierCounterId, DiningAreaId)
);

-- Business periods; times of day as 'HH:mm:ss' text.
create table dbo.BussinessHours (
    Id int primary key,
    BusinessHourNo varchar(20) not null,
    BusinessHourName varchar(50) not null,
    BeginTime varchar(8) not null,
    EndTime varchar(8) not null,
    IsFirstHours boolean not null default false,
    IsInActive boolean not null default false,
    ManageRegionId uuid
);

create table dbo.ReservedTimeWithBusinessHours (
    BusinessHourId int primary key references dbo.BussinessHours (Id) on delete cascade,
    ReservedTime varchar(8)
);

create view dbo.V_ReservedTimeWithBusinessHours as
select h.Id, h.BusinessHourNo, h.BusinessHourName, h.BeginTime, h.EndTime, r.ReservedTime
from dbo.BussinessHours h left join dbo.ReservedTimeWithBusinessHours r on r.BusinessHourId = h.Id;

-- Order-slip types.
create table dbo.CaptainsOrders (
    Id uuid primary key,
    CaptainsOrderNo varchar(20) not null,
    CaptainsOrderName varchar(50) not null,
    IsGratis boolean not null default false,
    IsReturnSales boolean not null default false
);

-- The order slips of a table session.
create table dbo.Meal_CaptainsOrders (
    Id uuid primary key,
    ArrangedTableId uuid not null,
    CaptainsOrderId uuid not null,
    No varchar(20),
    SequenceNo varchar(20),
    OrdererId uuid,
    OperatorId uuid,
    OrderDatetime timestamp not null,
    PDANo varchar(20)
);

-- Cashier shifts: current until handed over (IsWorkShift).
create table dbo.Meal_WorkShift (
    Id uuid primary key,
    EmployeeId uuid not null,
    ComputerIp varchar(50) not null,
    HotelBuessDate date not null,
    BusinessHourNo varchar(20),
    WorkBeginTime timestamp not null,
    WorkEndTime timestamp,
    BYMoney numeric(18, 2) not null default 0,
    IsWorkShift boolean not null default false,
    CurrentWorkShiftComments varchar(500),
    LeaveWords varchar(500)
);

create table dbo.Meal_WorkShiftDetails (
    Id uuid primary key,
    WorkShiftId uuid not null references dbo.Meal_WorkShift (Id) on delete cascade,
    ItemName varchar(50) not null,
    Amount numeric(18, 2) not null
);

create view dbo.Meal_V_WorkShift as
select w.Id, w.EmployeeId, e.EmployeeNo, e.EmployeeName, w.ComputerIp, w.HotelBuessDate, w.BusinessHourNo,
       (select h.BusinessHourName from dbo.BussinessHours h where h.BusinessHourNo = w.BusinessHourNo limit 1) as BusinessHourName,
       w.WorkBeginTime, w.WorkEndTime, w.BYMoney, w.IsWorkShift, w.CurrentWorkShiftComments, w.LeaveWords
from dbo.Meal_WorkShift w join dbo.Employees e on e.Id = w.EmployeeId;

-- A table being worked on by one operator at one computer.
create table dbo.DiningLock (
    TableNo varchar(20) primary key,
    OpearatorNo varchar(20) not null,
    Computer varchar(100) not null,
    LockTime timestamp not null
);

create table dbo.Meal_TakeAwayPlatTypes (
    Id int primary key,
    PlatTypeNo varchar(20) not null,
    PlatTypeName varchar(50) not null
);
-- The room-charge interface's message queue: the program writes a question to SPIRITMSG_SEND
-- (STATUS 0); the interface program answers it in SPIRITMSG_RESULT (SENDID) and sets STATUS 1.
create table dbo.SPIRITMSG_SEND (
    ID serial primary key,
    MSG text not null,
    SENDTIME timestamp not null,
    STATUS int not null default 0
);

create table dbo.SPIRITMSG_RESULT (
    ID serial primary key,
    SENDID int not null references dbo.SPIRITMSG_SEND (ID),
    XML text
);

-- Bar stock: bars, stock receipts and their lines, and the months carried over with each
-- commodity's stock at the month's end.
create table dbo.Meal_Bars (
    Id uuid primary key,
    BarNo varchar(20) not null unique,
    BarName varchar(50) not null
);

create table dbo.Meal_StockIns (
    Id uuid primary key,
    StockInNo varchar(30) not null,
    BarNo varchar(20) not null references dbo.Meal_Bars (BarNo),
    ReceiptDateTime timestamp not null,
    OperatorId uuid,
    Remark varchar(200)
);

create table dbo.Meal_StockDetails (
    Id uuid primary key,
    StockInId uuid not null references dbo.Meal_StockIns (Id) on delete cascade,
    CommodityNo varchar(30) not null,
    CommodityName varchar(50) not null,
    Quantity numeric(18, 2) not null,
    Price numeric(18, 2) not null
);

create table dbo.Meal_BarStockMonths (
    BarNo varchar(20) not null references dbo.Meal_Bars (BarNo),
    StockMonth char(6) not null,
    OperatorId uuid,
    CarryOverTime timestamp not null default localtimestamp,
    Comment varchar(200),
    primary key (BarNo, StockMonth)
);

create table dbo.Meal_BarStocks (
    BarNo varchar(20) not null,
    StockMonth char(6) not null,
    CommodityNo varchar(30) not null,
    CommodityName varchar(50) not null,
    OpeningQuantity numeric(18, 2) not null,
    InQuantity numeric(18, 2) not null,
    ClosingQuantity numeric(18, 2) not null,
    primary key (BarNo, StockMonth, CommodityNo),
    foreign key (BarNo, StockMonth) references dbo.Meal_BarStockMonths (BarNo, StockMonth)
);

create view dbo.V_StockIns as
select s.Id, s.StockInNo, s.BarNo, s.ReceiptDateTime, s.OperatorId, s.Remark, b.BarName, e.EmployeeName,
       (select sum(d.Quantity * d.Price) from dbo.Meal_StockDetails d where d.StockInId = s.Id) as Amount
from dbo.Meal_StockIns s
join dbo.Meal_Bars b on b.BarNo = s.BarNo
left join dbo.Employees e on e.Id = s.OperatorId;

create view dbo.V_StockDetails as
select d.Id, d.StockInId, d.CommodityNo, d.CommodityName, d.Quantity, d.Price, d.Quantity * d.Price as Amount
from dbo.Meal_StockDetails d;

-- Deposited guest goods (寄存): a bill per deposit, a line per kind of goods with what remains.
create table dbo.Meal_RegisterBill (
    Id uuid primary key,
    No varchar(30) not null unique,
    CustomerNo varchar(30),
    CustomerName varchar(50) not null,
    ClubCardNo varchar(30),
    Tel varchar(30),
    BoxNo varchar(20),
    RegisterDate timestamp not null,
    ExpiryDate timestamp,
    EmployeeId uuid,
    Remark varchar(200),
    IsReturn boolean not null default false,
    GetBackDateTime timestamp
);

create table dbo.Meal_RegisterBillDetails (
    Id uuid primary key,
    BillId uuid not null references dbo.Meal_RegisterBill (Id) on delete cascade,
    GoodsNo varchar(30) not null,
    GoodsName varchar(50) not null,
    Amount numeric(18, 2) not null,
    RemainAmount numeric(18, 2) not null
);

-- One row per line of goods of every bill (given SQL in MealBusinessLocalRL reads it too).
create view dbo.Meal_V_RegisterBill as
select b.Id, b.No, b.CustomerNo, b.CustomerName, b.ClubCardNo, b.Tel, b.BoxNo, b.RegisterDate, b.ExpiryDate,
       e.EmployeeName, b.Remark, b.IsReturn, b.GetBackDateTime,
       d.Id as DetailId, d.GoodsNo, d.GoodsName, d.Amount, d.RemainAmount
from dbo.Meal_RegisterBill b
join dbo.Meal_RegisterBillDetails d on d.BillId = b.Id
left join dbo.Employees e on e.Id = b.EmployeeId;

-- Dish types; a cashier counter sees the types assigned to it (all when none is).
create table dbo.FoodTypes (
    Id uuid primary key,
    FoodTypeNo varchar(20) not null,
    FoodTypeName varchar(50) not null,
    EnableAddToSuit boolean not null default true
);

create table dbo.CashierCounterFoodTypes (
    CashierCounterId uuid not null references dbo.CashierCounters (Id) on delete cascade,
    FoodTypeId uuid not null references dbo.FoodTypes (Id) on delete cascade,
    primary key (CashierCounterId, FoodTypeId)
);

-- Dishes. The five prices are the price types; TiaoMa is the barcode.
create table dbo.Foods (
    Id uuid primary key,
    FoodNo varchar(20) not null,
    FoodTypeId uuid not null references dbo.FoodTypes (Id),
    FoodName varchar(100) not null,
    FoodNameEng varchar(100),
    FoodNameOther varchar(100),
    Specification varchar(20) not null default '',
    Spell varchar(20) not null default '',
    Price numeric(18, 2) not null default 0,
    Price2 numeric(18, 2) not null default 0,
    Price3 numeric(18, 2) not null default 0,
    Price4 numeric(18, 2) not null default 0,
    Price5 numeric(18, 2) not null default 0,
    Commission numeric(18, 2) not null default 0,
    ProcessTime int not null default 0,
    Description varchar(500),
    IsCurrentPriceDishes boolean not null default false,
    IsDisableDiscount boolean not null default false,
    IsBasis boolean not null default true,
    IsConsignment boolean not null default false,
    IsInActive boolean not null default false,
    HasDefaultQuantity boolean not null default true,
    IsNeedSubmit boolean not null default true,
    OnTouchScreen boolean not null default true,
    TiaoMa varchar(50),
    SelfFood varchar(50),
    FoodSmallPhoto bytea
);

create table dbo.FoodPhotos (
    FoodId uuid primary key references dbo.Foods (Id) on delete cascade,
    SmallPhoto bytea,
    LargePhoto bytea
);

create table dbo.FoodsExpandAttribute (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    ModifyQuantity4Submit boolean not null default false,
    CostPrice numeric(18, 2) not null default 0
);

-- Dishes set valid or not valid in a dining area (菜品区域); a dish not set is orderable.
create table dbo.FoodRegions (
    RegionId uuid not null,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    IsValid boolean not null default true,
    primary key (RegionId, FoodId)
);

create table dbo.FoodMultiSpecification (
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    SptNo int not null,
    Specification varchar(20) not null,
    Price numeric(18, 2) not null,
    primary key (FoodId, SptNo)
);

create view dbo.V_Foods as
select f.Id, f.FoodNo, f.FoodName, f.FoodTypeId, t.FoodTypeNo, t.FoodTypeName, f.Specification, f.Spell, f.Price,
       f.IsCurrentPriceDishes, f.IsDisableDiscount, f.IsConsignment, f.IsNeedSubmit, f.HasDefaultQuantity, f.OnTouchScreen, f.IsInActive
from dbo.Foods f join dbo.FoodTypes t on t.Id = f.FoodTypeId;

create view dbo.V_Foods4Order as
select f.Id, f.FoodNo, f.FoodName, f.FoodTypeId, t.FoodTypeNo, t.FoodTypeName, f.Specification, f.Spell,
       f.Price, f.Price2, f.Price3, f.Price4, f.Price5, f.IsCurrentPriceDishes, f.IsDisableDiscount, f.IsBasis,
       f.IsConsignment, f.HasDefaultQuantity, f.IsNeedSubmit, coalesce(x.ModifyQuantity4Submit, false) as ModifyQuantity4Submit
from dbo.Foods f join dbo.FoodTypes t on t.Id = f.FoodTypeId left join dbo.FoodsExpandAttribute x on x.FoodId = f.Id
where not f.IsInActive;

-- Cooking methods (做法), their extra charge, and the methods offered for each dish.
create table dbo.ProductionMethods (
    Id int primary key,
    ProductionMethodNo varchar(20) not null,
    ProductionMethodName varchar(50) not null,
    IncreaseTypes int not null default 0,
    ProcessCharge numeric(18, 2) not null default 0,
    Percentage numeric(18, 2) not null default 0,
    QuantityIncrease int not null default 0
);

create table dbo.ProductionMethods4Food (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    ProductionMethodId int not null references dbo.ProductionMethods (Id) on delete cascade
);

create view dbo.ProductionMethodView as
select p.Id, p.FoodId, f.FoodNo, f.FoodName, p.ProductionMethodId, m.ProductionMethodNo, m.ProductionMethodName, m.ProcessCharge
from dbo.ProductionMethods4Food p join dbo.Foods f on f.Id = p.FoodId join dbo.ProductionMethods m on m.Id = p.ProductionMethodId;

-- Kitchen slips: the order of the dish types on a slip.
create table dbo.Production_KitChenBillSort (
    Id uuid primary key,
    FoodTypeId uuid not null,
    SortNo int not null
);

create table dbo.Printers (
    Id uuid primary key,
    PrinterName varchar(100) not null unique,
    IsInActive boolean not null default false
);

-- Food types for statistics.
create table dbo.FoodType4Stats (
    Id uuid primary key,
    FoodType4StatNo varchar(20) not null,
    FoodType4StatName varchar(50) not null
);

-- The dishes that may stand in for a dish of a set meal.
create table dbo.AlternativeFoods (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    AlternativeFoodId uuid not null references dbo.Foods (Id) on delete cascade
);

create view dbo.AlternativeFoodsView as
select a.Id, a.FoodId, f.FoodNo, f.FoodName, a.AlternativeFoodId, g.FoodNo as AlternativeFoodNo, g.FoodName as AlternativeFoodName
from dbo.AlternativeFoods a join dbo.Foods f on f.Id = a.FoodId join dbo.Foods g on g.Id = a.AlternativeFoodId;

-- Discount schemes (优惠方式) and their rate per dish type; a scheme may belong to an employee
-- (the approver's own discount) or to a club card type (ClubCardTypes.FoodDiscountId).
create table dbo.FoodDiscounts (
    Id uuid primary key,
    FoodDiscountNo varchar(20) not null,
    FoodDiscountName varchar(50) not null,
    DiscountType int not null default 0,
    BeginDate date,
    EndDate date,
    IsInActive boolean not null default false,
    EmployeeId uuid,
    IsDiscountUnconstrained boolean not null default false,
    IsLimitDiscount boolean not null default false
);

create table dbo.FoodDiscountSetting (
    Id uuid primary key,
    FoodDiscountId uuid not null references dbo.FoodDiscounts (Id) on delete cascade,
    FoodTypeId uuid not null,
    Discount int not null default 100
);

create view dbo.V_DiscountSetting as
select s.Id, s.FoodDiscountId, s.FoodTypeId, t.FoodTypeNo, t.FoodTypeName, s.Discount
from dbo.FoodDiscountSetting s join dbo.FoodTypes t on t.Id = s.FoodTypeId;

-- Club cards: only the columns the discount look-up reads.
create table dbo.ClubCardTypes (
    Id uuid primary key,
    ClubCardTypeNo varchar(20) not null default '',
    ClubCardTypeName varchar(50) not null default '',
    Discount numeric(5, 2) not null default 1,
    FoodDiscountId varchar(50),
    MealClubPriceType int not null default 0,
    IsSaving boolean not null default true,
    IsScore boolean not null default true
);

create table dbo.ClubCards (
    Id uuid primary key,
    ClubCardNo varchar(50),
    ClubCardTypeId uuid references dbo.ClubCardTypes (Id),
    OwnerId uuid,
    Balance numeric(18, 2) not null default 0,
    Score numeric(18, 2) not null default 0,
    Status varchar(2) not null default '1',
    ValidDate timestamp not null default localtimestamp
);

-- Group-buy coupons; ItemType is EnumMealGroupon (0 cash coupon, 1 set-meal coupon).
create table dbo.Meal_GroupBuyCoupons (
    Id uuid primary key,
    No varchar(20) not null,
    GroupBuyingName varchar(100) not null,
    PlatFormsName varchar(50) not null,
    ItemType int not null,
    CouponValue numeric(18, 2) not null default 0,
    BalanceAmount numeric(18, 2) not null default 0,
    IsSelfSign boolean not null default false
);

-- Dishes ordered at once when a table is opened (per guest when IsCapitation).
create table dbo.Meal_OpenTableRequiredFoods (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    Quantity numeric(18, 2) not null default 1,
    IsCapitation boolean not null default false
);

create table dbo.Tastes (
    Id int primary key,
    TasteNo varchar(20) not null,
    TasteName varchar(50) not null
);

create table dbo.AvoidCertainFoods (
    Id int primary key,
    AvoidCertainFoodNo varchar(20) not null,
    AvoidCertainFoodName varchar(50) not null
);

-- Reasons for waiving part of a bill.
create table dbo.Derations (
    Id int primary key,
    DerationNo varchar(20) not null,
    DerationName varchar(50) not null,
    IsInActive boolean not null default false
);

-- The reasons a dish is returned.
create table dbo.ReturnSales (
    Id int primary key,
    ReturnSalesNo varchar(20) not null,
    Description varchar(100) not null default '',
    IsInActive boolean not null default false
);

-- Set meals and their dishes.
create table dbo.Suits (
    Id uuid primary key,
    SuitNo varchar(20) not null,
    SuitName varchar(100) not null,
    NumberOfGuests int not null default 1,
    Price numeric(18, 2) not null default 0,
    IsInActive boolean not null default false
);

create table dbo.SuitDetails (
    Id uuid primary key,
    SuitId uuid not null references dbo.Suits (Id) on delete cascade,
    FoodId uuid not null references dbo.Foods (Id),
    Price numeric(18, 2) not null default 0,
    Quantity numeric(18, 2) not null default 1,
    Specification varchar(20) not null default '',
    SpecificationNo int not null default 0,
    IsChangeBySuitQuantity boolean not null default true,
    SortOrder int not null default 0
);

create view dbo.V_SuitDetails as
select d.Id, d.SuitId, d.FoodId, f.FoodNo, f.FoodName, d.Price, d.Quantity, d.Specification, d.SpecificationNo,
       d.IsChangeBySuitQuantity, d.SortOrder
from dbo.SuitDetails d join dbo.Foods f on f.Id = d.FoodId;

-- A set meal's price against the dishes it holds (their price times quantity).
create view dbo.SuitProfitRatio as
select s.Id, s.SuitNo, s.SuitName, s.Price, coalesce(sum(d.Price * d.Quantity), 0) as FoodsAmount,
       case when coalesce(sum(d.Price * d.Quantity), 0) = 0 then 0 else round(s.Price / sum(d.Price * d.Quantity), 4) end as ProfitRatio
from dbo.Suits s left join dbo.SuitDetails d on d.SuitId = s.Id
group by s.Id, s.SuitNo, s.SuitName, s.Price;

-- The set meals ordered on a slip.
create table dbo.Meal_CaptainsOrders4Suits (
    Id uuid primary key,
    CaptainsOrderId uuid not null,
    SuitId uuid,
    SuitName varchar(100) not null,
    Quantity int not null default 1,
    Price4Suit numeric(18, 2) not null default 0
);

-- Sold-out limits (沽清): how many of a dish may be sold in a period of a business date.
-- SaleQuantity is what has been sold against the limit.
create table dbo.EstimateFoods (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    BusinessHourId int not null references dbo.BussinessHours (Id),
    BusinessDate date not null,
    EstimateQuantity numeric(18, 2) not null,
    SaleQuantity numeric(18, 2) not null default 0,
    Comment varchar(200)
);

create view dbo.V_EstimateFoods as
select e.Id, e.FoodId, f.FoodNo, f.FoodName, f.Spell, f.Specification, f.Price, f.FoodTypeId, t.FoodTypeNo, t.FoodTypeName,
       e.BusinessDate, e.BusinessHourId, h.BusinessHourNo, h.BusinessHourName,
       e.EstimateQuantity, e.SaleQuantity, e.EstimateQuantity - e.SaleQuantity as RemainQuantity, coalesce(e.Comment, '') as Comment
from dbo.EstimateFoods e join dbo.Foods f on f.Id = e.FoodId join dbo.FoodTypes t on t.Id = f.FoodTypeId
join dbo.BussinessHours h on h.Id = e.BusinessHourId;

-- The chef who cooks a dish.
create table dbo.Chef4Foods (
    Id uuid primary key,
    ChefId uuid not null references dbo.Employees (Id) on delete cascade,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade
);

create view dbo.V_Chef4Foods as
select c.Id, c.ChefId, e.EmployeeNo, e.EmployeeName, c.FoodId, f.FoodNo, f.FoodName
from dbo.Chef4Foods c join dbo.Employees e on e.Id = c.ChefId join dbo.Foods f on f.Id = c.FoodId;

-- Promotion discount schemes and their rate per dish type.
create table dbo.Meal_Promotion4Discounts (
    Id uuid primary key,
    PromotionNo varchar(20) not null,
    PromotionName varchar(100) not null,
    BeginDate date not null,
    EndDate date not null,
    IsInActive boolean not null default false
);

create table dbo.Meal_PromotionDetails4Discounts (
    Id uuid primary key,
    Promotion4DiscountsId uuid not null references dbo.Meal_Promotion4Discounts (Id) on delete cascade,
    FoodTypeId uuid not null,
    Discount int not null default 100
);

create view dbo.Meal_V_Promotion4Discounts as
select d.Id, d.Promotion4DiscountsId, p.PromotionNo, p.PromotionName, p.BeginDate, p.EndDate,
       d.FoodTypeId, t.FoodTypeNo, t.FoodTypeName, d.Discount
from dbo.Meal_PromotionDetails4Discounts d join dbo.Meal_Promotion4Discounts p on p.Id = d.Promotion4DiscountsId
join dbo.FoodTypes t on t.Id = d.FoodTypeId;

-- Stock: materials and their classes (a dish sold as merchandise is a material).
create table dbo.MaterialClasses (
    Id uuid primary key,
    No varchar(20) not null,
    MaterialClassName varchar(50) not null,
    Spell varchar(50) not null default '',
    MaterialClassType int not null default 0,
    Comment varchar(200)
);

create table dbo.Materials (
    Id uuid primary key,
    MaterialClassId uuid not null references dbo.MaterialClasses (Id),
    No varchar(20) not null,
    MaterialName varchar(100) not null,
    Spell varchar(50) not null default '',
    Specification varchar(50) not null default '',
    Unit varchar(20) not null default '',
    LeastQty numeric(18, 4) not null default 0,
    MostQty numeric(18, 4) not null default 0,
    PriceTyp varchar(10) not null default '0',
    IsProductionDate boolean not null default false,
    IsCount boolean not null default false,
    CountUnit varchar(20) not null default '',
    IsAssistantUnit boolean not null default false,
    AssistantUnit varchar(20) not null default '',
    AssistantCompute numeric(18, 4) not null default 0,
    IsKitchenUnit boolean not null default false,
    KitchenUnit varchar(20) not null default '',
    KitchenCompute numeric(18, 4) not null default 0,
    IsInActive boolean not null default false,
    IsFood boolean not null default false,
    Comment varchar(200)
);

-- Cost cards (成本卡): the materials a dish uses; BusinessType 0 dining, 1 meetings, 2 merchandise.
create table dbo.FoodsCostCarts (
    Id uuid primary key,
    FoodId uuid not null references dbo.Foods (Id) on delete cascade,
    appoint numeric(18, 2) not null default 0,
    QualityStandards varchar(500) not null default '',
    Step varchar(500) not null default '',
    BusinessType int
);

create table dbo.FoodsCostCartsDetails (
    FoodsCostCartsId uuid not null references dbo.FoodsCostCarts (Id) on delete cascade,
    MaterialId uuid not null references dbo.Materials (Id),
    MaterialName varchar(100) not null,
    Quantity numeric(18, 4) not null,
    CardUnit varchar(20) not null default '',
    StockUnit varchar(20) not null default '',
    isAutoOutStock boolean not null default false,
    primary key (FoodsCostCartsId, MaterialId)
);

create view dbo.V_FoodsCostCarts as
select c.Id, c.FoodId, f.FoodNo, f.FoodName, f.Specification, c.appoint, c.QualityStandards, c.Step, c.BusinessType
from dbo.FoodsCostCarts c join dbo.Foods f on f.Id = c.FoodId;

create view dbo.V_FoodsCostCartsDetails as
select d.FoodsCostCartsId, d.MaterialId, m.No as MaterialNo, d.MaterialName, d.Quantity, d.CardUnit, d.StockUnit, d.isAutoOutStock
from dbo.FoodsCostCartsDetails d join dbo.Materials m on m.Id = d.MaterialId;

-- Processing of a material (washing, cutting ...) and its standard yield and by-products.
create table dbo.MaterialProcessings (
    Id uuid primary key,
    ProcessingName varchar(50) not null
);

create table dbo.MaterialProcessingStandards (
    Id uuid primary key,
    MaterialId uuid not null references dbo.Materials (Id) on delete cascade,
    MaterialProcessingId uuid not null references dbo.MaterialProcessings (Id),
    NetRate numeric(18, 4) not null default 1
);

create table dbo.MaterialProcessingDetails (
    Id uuid primary key,
    MaterialProcessingStandardsId uuid not null references dbo.MaterialProcessingStandards (Id) on delete cascade,
    MaterialId uuid not null references dbo.Materials (Id),
    Quantity numeric(18, 4) not null
);

create view dbo.V_MaterialProcessingStandards as
select s.Id, s.MaterialId, m.No as MaterialNo, m.MaterialName, s.MaterialProcessingId, p.ProcessingName, s.NetRate
from dbo.MaterialProcessingStandards s join dbo.Materials m on m.Id = s.MaterialId
join dbo.MaterialProcessings p on p.Id = s.MaterialProcessingId;

create view dbo.V_MaterialProcessingDetails as
select d.Id, d.MaterialProcessingStandardsId, d.MaterialId, m.No as MaterialNo, m.MaterialName, d.Quantity
from dbo.MaterialProcessingDetails d join dbo.Materials m on m.Id = d.MaterialId;

-- Settled bills moved out of Meal_Bills.
create table dbo.Meal_History_Bills (
    Id uuid primary key,
    BusinessDate date not null,
    IsCheckedOut boolean not null default true,
    PayDatetime timestamp
);

create view dbo.V_FoodsIsHasCast as
select f.Id, f.FoodNo, f.FoodName, f.Specification, exists (select 1 from dbo.FoodsCostCarts c where c.FoodId = f.Id) as IsHasCast
from dbo.Foods f;

-- Dishes and set meals in one list.
create view dbo.Meal_VFoodOrSuit as
select Id, FoodNo as No, FoodName as Name, Specification, Price, false as IsSuit from dbo.Foods where not IsInActive
union all
select Id, SuitNo, SuitName, '', Price, true from dbo.Suits where not IsInActive;

-- Member cards (the member service and the chat-app member cloud). The card read for a bill has
-- the bill's Id; the payments made with cards are recorded per table session by the cloud.
create table dbo.Meal_WshCards (
    Id uuid primary key,
    CardNo varchar(50) not null,
    CustomerName varchar(50) not null default '',
    CardPossWord varchar(50),
    CustomerGrade varchar(50),
    point int,
    CustomerStore varchar(50),
    NeedPassWord varchar(10),
    CardNum varchar(50),
    CustomerMobile varchar(20),
    IsPay boolean not null default false,
    WshBillNo varchar(50),
    AddPoint int,
    IsDingYun boolean not null default false,
    InterfaceType int not null default 0,
    totalBalance numeric(18, 2) not null default 0,
    score numeric(18, 2) not null default 0,
    deltaAmount numeric(18, 2) not null default 0,
    consumeAmount numeric(18, 2) not null default 0,
    deltaTimes int not null default 0,
    consumeTimes int not null default 0,
    lastDeltaDate varchar(30),
    lastConsumeDate varchar(30),
    validDate varchar(30),
    openChannel varchar(50),
    cardstatus varchar(20),
    statusRemark varchar(100),
    UseAmount numeric(18, 2) not null default 0,
    PayMoney numeric(18, 2) not null default 0,
    ArrangedTableId uuid,
    WhyPayNo varchar(50)
);

create table dbo.Meal_WshCoupons (
    Id uuid primary key,
    BillId uuid not null,
    CouponId varchar(50) not null,
    CouponName varchar(100) not null default '',
    CouponTypeId varchar(50) not null default '',
    CouponTypeName varchar(50) not null default '',
    CouponAvailable varchar(50) not null default '',
    CouponMoney numeric(18, 2) not null default 0,
    LimitedMoney numeric(18, 2) not null default 0,
    EndDatetime varchar(30) not null default '',
    IsUse boolean not null default false
);

create table dbo.Meal_WhyUseCoupons (
    Id uuid primary key,
    BillId uuid not null,
    CouponId varchar(50) not null,
    CouponName varchar(100) not null default '',
    CouponTypeId varchar(50) not null default '',
    CouponTypeName varchar(50) not null default '',
    CouponAvailable varchar(50) not null default '',
    CouponMoney numeric(18, 2) not null default 0,
    LimitedMoney numeric(18, 2) not null default 0,
    EndDatetime varchar(30) not null default '',
    IsUse boolean not null default false,
    UseDatetime timestamp,
    ArrangedTableId uuid
);

create table dbo.Meal_WhyCardPayMents (
    Id uuid primary key,
    BillId uuid,
    CardNo varchar(50) not null,
    CustomerName varchar(50) not null default '',
    CardPossWord varchar(50),
    CustomerGrade varchar(50),
    point int,
    CustomerStore varchar(50),
    NeedPassWord varchar(10),
    CardNum varchar(50),
    CustomerMobile varchar(20),
    IsPay boolean not null default false,
    WshBillNo varchar(50),
    AddPoint int,
    IsDingYun boolean not null default false,
    InterfaceType int not null default 0,
    totalBalance numeric(18, 2) not null default 0,
    score numeric(18, 2) not null default 0,
    deltaAmount numeric(18, 2) not null default 0,
    consumeAmount numeric(18, 2) not null default 0,
    deltaTimes int not null default 0,
    consumeTimes int not null default 0,
    lastDeltaDate varchar(30),
    lastConsumeDate varchar(30),
    validDate varchar(30),
    openChannel varchar(50),
    cardstatus varchar(20),
    statusRemark varchar(100),
    UseAmount numeric(18, 2) not null default 0,
    PayMoney numeric(18, 2) not null default 0,
    ArrangedTableId uuid,
    WhyPayNo varchar(50),
    PayDateTime timestamp not null default localtimestamp
);

-- Bills queued for upload to the member cloud.
create table dbo.Meal_WhyUpdateMsg (
    Id serial primary key,
    BillId uuid not null,
    UserInfo varchar(200),
    AddDateTime timestamp not null,
    IsUpdate boolean not null default false,
    IsReverse boolean not null default false,
    IsHappenErr boolean not null default false,
    UpdateDateTime timestamp
);

-- Run claims of the background jobs shared by the stations: the time the runner last reported.
create table dbo.Meal_WXThreadRunTime (
    Id int primary key,
    RunTime timestamp not null
);

-- Operators' action powers by code (e.g. WhyOpenCard).
create table dbo.Meal_EmployeeActionPowers (
    EmployeeNo varchar(20) not null,
    ActionCode varchar(50) not null,
    primary key (EmployeeNo, ActionCode)
);

create table dbo.HotelBaseInfo (
    HotelNo varchar(20) primary key,
    HotelName varchar(100) not null default '',
    Tencho varchar(50) not null default '',
    TenchoTel varchar(50) not null default '',
    Address varchar(200) not null default '',
    Tel varchar(50) not null default '',
    Fax varchar(50) not null default '',
    EMail varchar(100) not null default '',
    BranchNo varchar(20) not null default ''
);

-- The hotel's buildings (the report templates' placeholder query reads them).
create table dbo.Hotel_Buildings (
    Id uuid primary key,
    BuildingName varchar(50) not null
);

-- Changes to pass on to the shared (统货) goods and the self-run restaurants.
create table dbo.Meal_BalanceUpdateLogs (
    Id serial primary key,
    ChangeId uuid not null,
    ChangeType int not null,
    IsDelete boolean not null default false,
    LogDateTime timestamp not null default localtimestamp,
    IsUpdate boolean not null default false
);

create table dbo.Meal_UnifiedManageInfo (
    Id uuid primary key,
    UnifiedType int not null,
    UnifiedName varchar(100) not null default '',
    SelfSupportId int not null
);

create table dbo.Meal_FoodUpdateLogs (
    Id uuid primary key,
    FoodId uuid not null,
    UpdateDateTime timestamp not null,
    IsUpdate boolean not null default false
);

-- Changes waiting to go to the head office's database (UploadCRMForYDL), and the day totals for it.
create table dbo.CompaniesLog (
    Id serial primary key,
    CompaniesId uuid not null,
    No varchar(20) not null default '',
    CompanyName varchar(100) not null default '',
    Spell varchar(100) not null default '',
    Tel varchar(50) not null default '',
    Fax varchar(50) not null default '',
    Address varchar(200) not null default '',
    Comment varchar(200) not null default '',
    IsUploaded boolean not null default false
);

create table dbo.CustomersLog (
    Id serial primary key,
    CustomersId uuid not null,
    No varchar(20) not null default '',
    CustomerName varchar(50) not null default '',
    Spell varchar(50) not null default '',
    CustomerTypeId uuid,
    CustomerRankId uuid,
    CompanyId uuid,
    Sex varchar(4) not null default '',
    Mobile varchar(20) not null default '',
    PHS varchar(20) not null default '',
    Telephone varchar(20) not null default '',
    OtherTel varchar(20) not null default '',
    Favourites varchar(200),
    Taboo varchar(200) not null default '',
    IDNo varchar(30) not null default '',
    Comment varchar(200) not null default '',
    IsUploaded boolean not null default false
);

create table dbo.ClubCardsLog (
    Id serial primary key,
    ClubCardsId uuid not null,
    ClubCardTypeId uuid not null,
    No varchar(30) not null default '',
    OwnerId uuid,
    Password varchar(50) not null default '',
    IsScore boolean not null default false,
    IsSaving boolean not null default false,
    ValidDate timestamp not null,
    Status int not null default 0,
    Balance numeric(18, 2) not null default 0,
    OpenAmount numeric(18, 2) not null default 0,
    OpenPayAmount numeric(18, 2) not null default 0,
    ReleaseDatetime timestamp not null,
    ReleaseAddress varchar(100) not null default '',
    ReleaseReason varchar(100) not null default '',
    Score numeric(18, 2) not null default 0,
    IsUploaded boolean not null default false
);

create table dbo.CRM_ClubCardSavingLogs (
    Id uuid primary key,
    No varchar(30) not null default '',
    ClubCardNo varchar(30) not null default '',
    CustomerId uuid,
    OccurDateTime timestamp not null,
    SavingAdjustmentId int,
    AdjustmentValue numeric(18, 2) not null default 0,
    Balance numeric(18, 2) not null default 0,
    PayAmount numeric(18, 2),
    SaveValue numeric(18, 2),
    DiscountReasonId int,
    BusinessType int,
    ConsumeNo varchar(30),
    OperatorId uuid not null,
    Comment varchar(200),
    IsReversed boolean not null default false,
    ReverseReason varchar(200),
    PaymentMethodId int,
    BusinessDate date,
    BusinessHourId int,
    AchievementId uuid,
    IsUploaded boolean not null default false
);

create table dbo.SundryCollection (
    Id serial primary key,
    HotelNo varchar(20) not null default '',
    BusinessDate date not null,
    BusinessHourName varchar(50) not null default '',
    SundryName varchar(50) not null default '',
    Amount numeric(18, 2) not null default 0,
    UpLoad boolean not null default false
);

create table dbo.FoodSaleCollection (
    Id serial primary key,
    HotelNo varchar(20) not null default '',
    BusinessDate date not null,
    BusinessHourName varchar(50) not null default '',
    FoodtpyeName varchar(50) not null default '',
    FoodName varchar(100) not null default '',
    Quantity numeric(18, 2) not null default 0,
    Amount numeric(18, 2) not null default 0,
    RealAmount numeric(18, 2) not null default 0,
    UpLoad boolean not null default false
);

create table dbo.PaymentCollection (
    Id serial primary key,
    HotelNo varchar(20) not null default '',
    BusinessDate date not null,
    BusinessHourName varchar(50) not null default '',
    PaymentName varchar(50) not null default '',
    Amount numeric(18, 2) not null default 0,
    UpLoad boolean not null default false
);

create table dbo.CustomerConsumeCollection (
    Id serial primary key,
    BillId uuid not null,
    HotelNO varchar(20) not null default '',
    CompanyId uuid,
    CustomerId uuid,
    CardNo varchar(30),
    Businessdate date not null,
    PayTime timestamp not null,
    Amount numeric(18, 2) not null default 0,
    UpLoad boolean not null default false
);

-- Dishes, dish types and club-card types, as far as the cloud upload reads them (the dishes and
-- CRM issues own these tables).
-- Changed rows to send to the cloud: logged by triggers on the dishes and club-card types.
create table dbo.DataChangedLogs (
    Id serial primary key,
    BusinessName varchar(50) not null,
    BusinessId uuid not null,
    IsDeleted boolean not null default false,
    LogDateTime timestamp not null default localtimestamp
);

create table dbo.ImageChangedLogs (
    Id serial primary key,
    BusinessName varchar(50) not null,
    BusinessId uuid not null,
    LogDateTime timestamp not null default localtimestamp
);

create function dbo.ufnLogDataChange() returns trigger language plpgsql as $$
begin
    if tg_op = 'DELETE' then
        insert into dbo.DataChangedLogs (BusinessName, BusinessId, IsDeleted) values (tg_argv[0], old.Id, true);
        return old;
    end if;
    insert into dbo.DataChangedLogs (BusinessName, BusinessId) values (tg_argv[0], new.Id);
    return new;
end $$;

create function dbo.ufnLogImageChange() returns trigger language plpgsql as $$
begin
    if new.FoodSmallPhoto is not null and (tg_op = 'INSERT' or new.FoodSmallPhoto is distinct from old.FoodSmallPhoto) then
        insert into dbo.ImageChangedLogs (BusinessName, BusinessId) values ('Foods', new.Id);
    end if;
    return new;
end $$;

create trigger Foods_ChangedLogs after insert or update or delete on dbo.Foods
for each row execute function dbo.ufnLogDataChange('Foods');

create trigger Foods_ImageChangedLogs after insert or update on dbo.Foods
for each row execute function dbo.ufnLogImageChange();

create trigger ClubCardTypes_ChangedLogs after insert or update or delete on dbo.ClubCardTypes
for each row execute function dbo.ufnLogDataChange('ClubCardTypes');

create view dbo.V_Foods_ChangedLogs as
select l.Id, l.IsDeleted, f.FoodName, f.FoodNo as No, f.Price, t.FoodTypeName, f.ProcessTime, f.Specification, f.Description
from dbo.DataChangedLogs l left join dbo.Foods f on f.Id = l.BusinessId left join dbo.FoodTypes t on t.Id = f.FoodTypeId
where l.BusinessName = 'Foods';

create view dbo.V_ClubCardTypes_ChangedLogs as
select l.Id, l.IsDeleted, c.ClubCardTypeNo, c.ClubCardTypeName, c.Discount
from dbo.DataChangedLogs l left join dbo.ClubCardTypes c on c.Id = l.BusinessId
where l.BusinessName = 'ClubCardTypes';

create view dbo.V_Foods_ImageChangedLogs as
select l.Id, f.FoodNo as No, f.FoodSmallPhoto
from dbo.ImageChangedLogs l join dbo.Foods f on f.Id = l.BusinessId
where l.BusinessName = 'Foods';

-- A table session (arranged table) of a bill, and its ordered dishes.
create table dbo.Meal_ArrangedTables (
    Id uuid primary key,
    BillId uuid references dbo.Meal_Bills (Id),
    DiningTableId uuid,
    ArrangeDatetime timestamp not null default localtimestamp,
    NumberOfAdults int not null default 0,
    AssociatedOrderId uuid,
    Status smallint,
    BusinessDate date,
    BusinessHourId int,
    OperatorId uuid
);

create table dbo.Meal_OrderFoods (
    Id uuid primary key,
    ArrangedTableId uuid references dbo.Meal_ArrangedTables (Id),
    MealCaptainsOrderId uuid,
    FoodId uuid,
    FoodTypeId uuid,
    Price numeric(18, 2) not null default 0,
    Quantity numeric(18, 2) not null default 0,
    Dues4Food numeric(18, 2) not null default 0,
    OrderFoodCategory smallint not null default 1,
    IsBasis boolean not null default true,
    IsDisableDiscount boolean not null default false,
    IsSuitDetail boolean not null default false,
    IsSubmitted boolean not null default false,
    CaptainsOrderId uuid,
    IsConsignment boolean not null default false
);

-- Dishes of a bill taken for a member card's points.
create table dbo.Meal_ScoreExchangeFood (
    Id uuid primary key,
    BillId uuid not null,
    ClubCardId uuid not null,
    OrderFoodId uuid not null,
    Score numeric(18, 2) not null
);

-- What each ordered dish printed on (kept with the bill).
create table dbo.Meal_FoodsPrintInfo (
    Id uuid primary key default gen_random_uuid(),
    OrderFoodId uuid not null
);

create table dbo.Meal_FoodDiscountSetting (
    Id uuid primary key,
    BillId uuid not null,
    FoodTypeId uuid not null,
    Discount int not null
);
-- Time-charge rules (billed by period, by day segment or by clock package) and the programs that pick a rule by date.
create table dbo.TimeConsumeRule (
    Id uuid primary key,
    No varchar(100) not null,
    TimeConsumeRuleName varchar(100) not null,
    Spell varchar(100),
    ChargedByPeriod int not null,
    TimeLen int not null,
    MinComputeTime int not null,
    ChargingMethod int not null,
    DelayedTimeOfBeginning int not null,
    Price numeric(18, 2) not null,
    Price2 numeric(18, 2) not null,
    Price3 numeric(18, 2) not null,
    Price4 numeric(18, 2) not null,
    Price5 numeric(18, 2) not null,
    IsMaxConsum boolean not null,
    MaxConsum numeric(18, 2) not null
);

create table dbo.TimeConsumeByTime (
    Id uuid primary key,
    TimeConsumeRuleId uuid not null references dbo.TimeConsumeRule (Id) on delete cascade,
    BeginTime timestamp not null,
    EndTime timestamp not null,
    StandardPrice numeric(18, 2) not null,
    StandardPrice2 numeric(18, 2) not null,
    StandardPrice3 numeric(18, 2) not null,
    StandardPrice4 numeric(18, 2) not null,
    StandardPrice5 numeric(18, 2) not null,
    IsCanBuyout boolean not null,
    BuyOutTimes int not null,
    BuyOutPrice numeric(18, 2) not null,
    BuyOutPrice2 numeric(18, 2) not null,
    BuyOutPrice3 numeric(18, 2) not null,
    BuyOutPrice4 numeric(18, 2) not null,
    BuyOutPrice5 numeric(18, 2) not null
);

create table dbo.TimeConsumeByClock (
    Id uuid primary key,
    TimeConsumeRuleId uuid not null references dbo.TimeConsumeRule (Id) on delete cascade,
    ClockQuantity int not null,
    Amount numeric(18, 2) not null,
    Amount2 numeric(18, 2) not null,
    Amount3 numeric(18, 2) not null,
    Amount4 numeric(18, 2) not null,
    Amount5 numeric(18, 2) not null,
    TimeoutPrice numeric(18, 2) not null,
    TimeoutPrice2 numeric(18, 2) not null,
    TimeoutPrice3 numeric(18, 2) not null,
    TimeoutPrice4 numeric(18, 2) not null,
    TimeoutPrice5 numeric(18, 2) not null
);

create table dbo.TimeConsumeProgram (
    Id uuid primary key,
    No varchar(100) not null,
    TimeConsumeProgramName varchar(100) not null,
    Spell varchar(100),
    BeginDate timestamp not null,
    EndDate timestamp not null
);

create table dbo.OrdinaryDateProgram (
    Id uuid primary key,
    TimeConsumeProgramId uuid not null references dbo.TimeConsumeProgram (Id) on delete cascade,
    WeekNo int not null,
    TimeConsumeRuleId uuid not null
);

create table dbo.SpecialDateProgram (
    Id uuid primary key,
    TimeConsumeProgramId uuid not null references dbo.TimeConsumeProgram (Id) on delete cascade,
    BeginDate timestamp not null,
    EndDate timestamp not null,
    TimeConsumeRuleId uuid not null
);
-- Table charges: the charge items, those set for each table, the timed spans of each table session and the charges worked out.
-- No "fj" room fee, "fw" service charge, "zd" minimum spend, "ct" set meals.
create table dbo.ChargeItems (
    Id uuid primary key,
    No varchar(20) not null,
    ChargeItemsName varchar(100) not null
);

-- ChargeFashion: 1 fixed fee (Chargeprice), 2 InclusivePercent of the food, 3 by time (TimeConsumProgramId),
-- 4 minimum spend of the table (Chargeprice), 5 minimum spend of each guest (Chargeprice).
create table dbo.DiningTablesChargeItems (
    Id uuid primary key,
    DiningTableId uuid not null,
    ChargeItemsId uuid not null references dbo.ChargeItems (Id),
    ChargeFashion int not null,
    Chargeprice numeric(18, 2) not null,
    InclusivePercent int not null,
    IsContainGratis boolean not null,
    TimeConsumProgramId uuid
);

create table dbo.ArrangedTableState (
    Id uuid primary key,
    ArrangedTableId uuid not null,
    DiningTableId uuid not null,
    ArrangeDatetime timestamp not null,
    OpenTableTime timestamp not null,
    IsLastState boolean not null,
    IsStopTime boolean not null,
    StopDatetime timestamp,
    IsMerge boolean not null,
    IsBuyOut boolean not null,
    BuyOutRoomCharge int not null,
    IsBoughtDeal boolean not null
);

create table dbo.ArrangedTableCharges (
    Id uuid primary key,
    ArragedTablesId uuid not null,
    ChargeItemsId uuid not null,
    Dues4Cosume numeric(18, 2) not null,
    Discount int not null,
    Charge4Consume numeric(18, 2) not null,
    ConsumeDis numeric(18, 2) not null
);

create table dbo.BillTimeCharges (
    Id uuid primary key,
    BillId uuid not null,
    ChargeItemsId uuid not null,
    Dues4Cosume numeric(18, 2) not null,
    Discount int not null,
    Charge4Consume numeric(18, 2) not null,
    ConsumeDis numeric(18, 2) not null
);

create view dbo.V_BillTimeCharges as
select b.Id, b.BillId, b.ChargeItemsId, c.No as ChargeItemsNo, c.ChargeItemsName, b.Dues4Cosume, b.Discount, b.Charge4Consume, b.ConsumeDis
from dbo.BillTimeCharges b join dbo.ChargeItems c on c.Id = b.ChargeItemsId;

create view dbo.V_ArrangedTableCharges as
select t.Id, t.ArragedTablesId, a.BillId, a.DiningTableId, t.ChargeItemsId, c.No as ChargeItemsNo, c.ChargeItemsName, t.Dues4Cosume, t.Discount, t.Charge4Consume, t.ConsumeDis
from dbo.ArrangedTableCharges t join dbo.Meal_ArrangedTables a on a.Id = t.ArragedTablesId join dbo.ChargeItems c on c.Id = t.ChargeItemsId;

create table dbo.ChargeDiscountSetting (
    Id uuid primary key,
    BillId uuid not null,
    ChargeItemsId uuid not null,
    Discount int not null
);

create table dbo.Meal_ServiceCharges (
    Id uuid primary key,
    BillId uuid not null,
    SericeChargeType int not null,
    ServicePercent int not null,
    ServiceAmount numeric(18, 2) not null,
    AppoverId uuid not null,
    OperatorDatetime timestamp not null
);
-- The kitchen's log of hurried and served dishes.
create table dbo.KitchenFoodsLogs (
    Id uuid primary key,
    DiningTableNo varchar(100) not null,
    OrderFoodId uuid not null,
    FoodId uuid not null,
    Quantity numeric(18, 2) not null,
    BusinessHourId int not null,
    BusinessDate timestamp not null,
    Comment varchar(100),
    OperateDateTime timestamp not null,
    Operator uuid not null,
    FoodLogsCategory smallint not null
);
-- Kitchen printing: print tasks and their dishes, printer routing, bill and notice print jobs.
-- A print task; a reprint of a task is a new row of the same TaskId.
create table dbo.PrintTask (
    TaskId uuid not null,
    BeginTime timestamp not null,
    DiningTableId uuid not null,
    DiningTableNo varchar(100) not null,
    DiningTableName varchar(100) not null,
    OrderFormId uuid not null,
    OrderFormType varchar(100) not null,
    FoodNames varchar(100) not null,
    OldDiningTableId uuid,
    OldDiningTableNo varchar(100),
    OldDiningTableName varchar(100),
    FoodtypeId uuid not null,
    ReceivedJobPrinter varchar(100) not null,
    ExecuteJobPrinter varchar(100) not null,
    PrintCause varchar(100) not null,
    OrderFormFileName varchar(100) not null,
    SubmitDatetime timestamp,
    IsSuitNamePrintTitle boolean,
    SuitCaptainId uuid,
    PlatTypeId int not null default 0,
    AddTitleString varchar(100),
    IsSended boolean not null default false,
    SendedTime timestamp,
    IsComplete boolean not null default false,
    CompleteTime timestamp,
    IsHappenErr boolean not null default false,
    ErrText varchar(100),
    primary key (TaskId, BeginTime)
);

create table dbo.PrintFoodsList (
    PrintTaskId uuid not null,
    OrderFoodId uuid not null,
    FoodTypeId uuid not null,
    FoodTypeName varchar(100) not null,
    FoodId uuid not null,
    FoodNo varchar(100) not null,
    FoodName varchar(100) not null,
    Specification varchar(100) not null,
    Price numeric(18, 2) not null,
    Quantity numeric(18, 2) not null,
    OrderFoodCategory smallint not null,
    IsServing boolean not null,
    ArrangedTableId uuid not null,
    CaptainsOrderId uuid not null,
    MealCaptainsOrderId uuid not null,
    CaptainsOrderName varchar(100) not null,
    DiningTableId uuid not null,
    DiningTableNo varchar(100) not null,
    DiningTableName varchar(100) not null,
    IsReturnSale boolean not null,
    IsHurried boolean not null,
    Tastes4Food varchar(100),
    AvoidCertains4Food varchar(100),
    ProductMethods4Food varchar(100),
    Comment4Food varchar(100),
    NumberOfPerson int not null,
    AvoidCertains4Table varchar(100),
    Comment4Table varchar(100),
    Tastes4Table varchar(100),
    OrdererId uuid not null,
    OrdererName varchar(100) not null,
    OrdererNo varchar(100) not null,
    SerialNo varchar(100),
    primary key (PrintTaskId, OrderFoodId)
);

-- The print log: each printed dish with its task.
create view dbo.FoodsPrintList as
select t.TaskId, f.OrderFoodId, f.FoodId, f.FoodNo, f.FoodName, f.FoodTypeName, f.Price, f.Quantity, f.OrderFoodCategory, f.IsServing, f.IsReturnSale, f.IsHurried,
       f.ArrangedTableId, t.DiningTableId, t.DiningTableNo, t.DiningTableName, f.NumberOfPerson, f.Tastes4Table, f.AvoidCertains4Table, f.Comment4Table, f.Comment4Food,
       f.ProductMethods4Food, f.OrdererName, f.OrdererNo, f.SerialNo, t.ReceivedJobPrinter, t.ExecuteJobPrinter, t.PrintCause, t.BeginTime,
       t.TaskId::text as JobIdentity, t.IsSended as IsTransferred, t.IsComplete as IsCompleted
from dbo.PrintTask t join dbo.PrintFoodsList f on f.PrintTaskId = t.TaskId;

create table dbo.FoodPrinterAssign (
    Id uuid primary key,
    FoodId uuid,
    FoodTypeId uuid,
    DiningTableId uuid not null,
    BarSwipeFoodPrinter varchar(100),
    KitchenSwipeFoodPrinter varchar(100),
    KitchenFoodProductionPrinter varchar(100),
    BackupPrinter varchar(100),
    OtherPrinter varchar(100),
    IsPrinterGroupBarSwipeFoodPrinter boolean not null default false,
    IsPrinterGroupKitchenSwipeFoodPrinter boolean not null default false,
    IsPrinterGroupKitchenFoodProductionPrinter boolean not null default false,
    IsPrinterGroupBackupPrinter boolean not null default false,
    IsPrinterGroupOtherPrinter boolean not null default false,
    BarSwipeFoodPrinterBillStyle varchar(100),
    KitchenSwipeFoodPrinterBillStyle varchar(100),
    KitchenFoodProductionPrinterBillStyle varchar(100),
    BackupPrinterBillStyle varchar(100),
    OtherPrinterBillStyle varchar(100)
);

create table dbo.SubstitutePrinters (
    Id uuid primary key,
    PrinterName varchar(100) not null,
    SubstitutePrinterName varchar(100) not null
);

create table dbo.FoodPrintOrderForm (
    OrderForm int primary key,
    OrderFormName varchar(100) not null,
    OrderFormFileName varchar(100)
);

create table dbo.Production_FoodPrintOrderFormSettings (
    Id uuid primary key,
    OrderFormType varchar(100) not null,
    OrderFormName varchar(100) not null,
    OrderFormFileName varchar(100)
);

create table dbo.ConsumBillPrinterAssign (
    DiningTableId uuid primary key,
    ConsumBillPrinter varchar(100) not null,
    ConsumBillStyle varchar(100) not null
);

create table dbo.AdviceNotePrinterAssign (
    Id uuid primary key,
    DiningTableId uuid not null,
    FoodTypeId uuid not null,
    AdviceNotePrinter varchar(100) not null,
    IsPrintChangeTable boolean not null default false,
    IsPrintHurryUp boolean not null default false,
    IsPrintServering boolean not null default false,
    IsSuitReturnSale boolean not null default false
);

create table dbo.PrinterTimeSetting (
    Id uuid primary key,
    PrinterName varchar(100) not null,
    BeginTime varchar(100) not null,
    EndTime varchar(100) not null,
    IsBusy boolean not null default false
);

-- Kitchen notices (a serialised FoodPrintNotice) for the print server.
create table dbo.Production_Messages (
    Id uuid primary key,
    FpMessage varchar(100) not null,
    CreateTime timestamp not null,
    IsResolved boolean not null default false
);

create table dbo.PrinterLog (
    Id uuid primary key,
    PrinterName varchar(100) not null,
    LogTime timestamp not null,
    LogText varchar(100)
);

create table dbo.Production_PrinterGroups (
    Id uuid primary key,
    PrinterGroupNo varchar(100) not null,
    PrinterGroupName varchar(100) not null
);

create table dbo.Production_PrinterGroupDetails (
    Id uuid primary key,
    PrinterGroupId uuid not null references dbo.Production_PrinterGroups (Id) on delete cascade,
    PrinterName varchar(100) not null
);

create table dbo.Production_BusinessHour_Printers (
    Id uuid primary key,
    BusinessHourId int not null,
    PrinterName varchar(100) not null,
    ReplacePrinterName varchar(100) not null
);

create table dbo.PdaPrintConsumBill (
    Id uuid primary key,
    BillsId uuid not null,
    SendTime timestamp not null,
    ConsumeBillStyle varchar(100) not null,
    CookPrint boolean not null default false,
    ReceivedJobPrinter varchar(100) not null,
    ExecuteJobPrinter varchar(100) not null,
    OperatorId uuid not null,
    PdaCode varchar(100),
    JobIdentity varchar(100),
    JobStatus varchar(100),
    IsTransferred boolean not null default false,
    IsCompleted boolean not null default false
);

create table dbo.AdviceNotePrintList (
    Id uuid primary key,
    DiningTableId uuid not null,
    BillId uuid not null,
    AdviceNoteText varchar(100) not null,
    AdviceNoteStyle int not null,
    OperatorId uuid not null,
    EmployeeName varchar(100) not null,
    SendTime timestamp not null,
    ReceivedJobPrinter varchar(100) not null,
    ExecuteJobPrinter varchar(100) not null,
    JobIdentity varchar(100),
    JobStatus varchar(100),
    IsTransferred boolean not null default false,
    IsCompleted boolean not null default false
);
-- Gift promotions, the gifts given on bills and the member cards used on a bill.
create table dbo.OP_Gifts (
    OP_GiftsOID uuid primary key,
    GiftsName varchar(100) not null,
    GiftsType int not null,
    ValidityDateType int not null,
    ValidityDate4DayNumber int not null,
    ValidityDate4Begin timestamp not null,
    ValidityDate4End timestamp not null,
    UseLimitMoney numeric(18, 2) not null,
    UseDayType int not null,
    UseWeekDay varchar(100),
    UseMonthDay varchar(100),
    IsUseTime boolean not null,
    TimeBegin1 varchar(100) not null,
    TimeEnd1 varchar(100) not null,
    TimeBegin2 varchar(100) not null,
    TimeEnd2 varchar(100) not null,
    TimeBegin3 varchar(100) not null,
    TimeEnd3 varchar(100) not null,
    TimeBegin4 varchar(100) not null,
    TimeEnd4 varchar(100) not null
);

create table dbo.OP_Gifts4Coupon (
    OP_Gifts4CouponOID uuid primary key,
    OP_GiftsOID uuid not null,
    Money4Coupon numeric(18, 2) not null
);

create table dbo.OP_Gifts4Discounts (
    OP_Gifts4DiscountsOID uuid primary key,
    OP_GiftsOID uuid not null,
    FoodDiscountsId uuid not null
);

create table dbo.OP_Gifts4Food (
    OP_Gifts4FoodOID uuid primary key,
    OP_GiftsOID uuid not null
);

create table dbo.OP_Gifts4FoodDetails (
    OP_Gifts4FoodDetailsOID uuid primary key,
    OP_Gifts4FoodOID uuid not null,
    FoodId uuid not null
);

create table dbo.OP_Gifts4Present (
    OP_Gifts4PresentOID uuid primary key,
    OP_GiftsOID uuid not null
);

create table dbo.OP_Gifts4PresentDetails (
    OP_Gifts4PresentDetailsOID uuid primary key,
    OP_Gifts4PresentOID uuid not null,
    FoodId uuid not null
);

create table dbo.OP_Gifts4Score (
    OP_Gifts4ScoreOID uuid primary key,
    OP_GiftsOID uuid not null,
    Score int not null
);

create table dbo.Meal_Promotion (
    OP_PromotionOID uuid primary key,
    PromotionType int not null,
    CustomerType int not null,
    ChargeType int not null,
    VolidDayNum int not null,
    PromotionName varchar(100) not null,
    BeginDate timestamp not null,
    EndDate timestamp not null,
    IsActive boolean not null default true
);

create table dbo.OP_Promotion4Contacts (
    OP_Promotion4ContactsOID uuid primary key,
    OP_PromotionOID uuid not null,
    ContactId uuid not null
);

create table dbo.OP_Promotion4Charge (
    OP_Promotion4ChargeOID uuid primary key,
    OP_PromotionOID uuid not null,
    ChargeAmount numeric(18, 2) not null
);

create table dbo.OP_ProCharge4FoodType (
    OP_ProCharge4FoodTypeOID uuid primary key,
    OP_Promotion4ChargeOID uuid not null,
    FoodTypeId uuid not null
);

create table dbo.OP_ProCharge4Gifts (
    OP_ProCharge4GiftsOID uuid primary key,
    OP_Promotion4ChargeOID uuid not null,
    OP_GiftsOID uuid not null,
    Count int not null,
    Limituse int not null
);

create table dbo.OP_Promotion4Food (
    OP_Promotion4FoodOID uuid primary key,
    OP_PromotionOID uuid not null,
    FoodId uuid not null,
    Quantity numeric(18, 2) not null
);

create table dbo.OP_ProFood4Gifts (
    OP_ProFood4GiftsOID uuid primary key,
    OP_Promotion4FoodOID uuid not null,
    OP_GiftsOID uuid not null,
    Count int not null,
    Limituse int not null
);

create table dbo.OP_Promotion4Time (
    OP_Promotion4TimeOID uuid primary key,
    OP_PromotionOID uuid not null,
    LimitCount int not null
);

create table dbo.OP_ProTime4Gifts (
    OP_ProTime4GiftsOID uuid primary key,
    OP_Promotion4TimeOID uuid not null,
    OP_GiftsOID uuid not null,
    Count int not null,
    Limituse int not null
);

-- GiftsStatus 1 given, 2 used (on UseBillId).
create table dbo.Meal_GiftsList (
    ID uuid primary key,
    OP_PromotionOID uuid not null,
    VolidDayNum int not null,
    ChargeId uuid,
    ClubcardId uuid,
    CustomerId uuid,
    GiftId uuid not null,
    GiftsType int not null,
    LimitUse int not null,
    SendBillId uuid,
    SendTime timestamp,
    SendOperatorId uuid,
    ValidityDate4Begin timestamp not null,
    ValidityDate4End timestamp not null,
    GiftsStatus int not null,
    UseBillId uuid,
    UseDatetime timestamp,
    IsUpdate boolean not null default false,
    IsDowned boolean not null default false,
    IsShowed boolean
);

create table dbo.UseClubCards (
    Id uuid primary key,
    BillId uuid not null,
    ClubCardId uuid not null,
    ClubCardNo varchar(100) not null,
    ClubCardType uuid not null,
    OwnerId uuid,
    Balance numeric(18, 2) not null,
    Score numeric(18, 2) not null,
    UseBalance numeric(18, 2) not null,
    UseScore numeric(18, 2) not null,
    IsCanUsePay boolean,
    IsFirstCard boolean not null,
    IsSaving boolean not null,
    IsScore boolean not null
);

create view dbo.V_ClubCards as
select c.Id as ClubCardId, c.ClubCardNo, c.ClubCardTypeId, c.OwnerId, c.Balance, c.Score, t.IsSaving, t.IsScore, c.Status, c.ValidDate
from dbo.ClubCards c join dbo.ClubCardTypes t on t.Id = c.ClubCardTypeId;

create table dbo.ClubCardScoreLogs (
    Id uuid primary key,
    ClubCardNo varchar(50) not null,
    BillNo varchar(50),
    Score numeric(18, 2) not null,
    Reason varchar(100),
    LogTime timestamp not null
);

create table dbo.Customers (
    Id uuid primary key,
    CustomerName varchar(100) not null,
    CompanyId uuid,
    IsInActive boolean not null default false,
    No varchar(20),
    Mobile varchar(30),
    Telephone varchar(30),
    Comment varchar(500)
);

create table dbo.Companies (
    Id uuid primary key,
    CompanyName varchar(100) not null,
    CompanyNo varchar(20),
    Spell varchar(20),
    Tel varchar(30),
    Fax varchar(30),
    Address varchar(200),
    HasContract boolean not null default false,
    Comment varchar(500)
);


-- Dining tables of an area; LevelType 0 hall table, 1 private room (EnumDiningTableLevelType).
create table dbo.DiningTables (
    Id uuid primary key,
    DiningTableNo varchar(20),
    DiningTableName varchar(50) not null,
    DiningAreaId uuid references dbo.DiningAreas (Id),
    LevelType smallint not null default 0
);

-- A table's arrangement in a business period: Status as EnumDiningTableStatus (4 reserved, 2 dining, ...);

create table dbo.TempCustomers (
    Id uuid primary key,
    No varchar(20) not null,
    CustomerName varchar(50) not null,
    Spell varchar(20),
    Sex varchar(10),
    PHS varchar(30),
    Mobile varchar(30),
    Telephone varchar(30),
    OtherTel varchar(30),
    HasContract boolean not null default false,
    EnableTick boolean not null default false,
    IDNo varchar(30),
    IsInActive boolean not null default false,
    SalesManageId uuid,
    Comment varchar(500),
    CompanyId uuid references dbo.Companies (Id)
);

-- Customers and temporary customers by phone, for a reservation or a queue ticket.
create view dbo.V_ReservedCustomers as
select Id, No, CustomerName, Mobile, Telephone from dbo.Customers
union all
select Id, No, CustomerName, Mobile, Telephone from dbo.TempCustomers;

-- Reservations (Status as EnumReservedStatus); each reserved table is a Meal_ArrangedTables row.
create table dbo.ReservedOrders (
    Id uuid primary key,
    CustomerId uuid not null,
    CustomerName varchar(50),
    CustomerSex varchar(10),
    Telephone varchar(30),
    CompanyId uuid,
    CompanyName varchar(100),
    SalesPersonId uuid,
    Status smallint not null,
    BusinessDate date not null,
    BusinessHourId int not null,
    ArriveDatetime timestamp not null,
    ResvervedDatetime timestamp not null,
    NumberOfAdults int not null default 0,
    Deposit numeric(18, 2),
    DepositPaymentMethodId int references dbo.PaymentMethods (Id),
    Comment varchar(500),
    OperatorId uuid
);

create view dbo.V_ReservedOrders as
select o.Id, o.CustomerId, o.CustomerName, o.CustomerSex, o.Telephone, o.CompanyId, o.CompanyName,
       o.SalesPersonId, s.EmployeeName as SalesPersonName, o.Status, o.BusinessDate, o.BusinessHourId,
       h.BusinessHourName, o.ArriveDatetime, o.ResvervedDatetime, o.NumberOfAdults, o.Deposit, o.Comment,
       o.OperatorId, p.EmployeeName as OperatorName
from dbo.ReservedOrders o
left join dbo.Employees s on s.Id = o.SalesPersonId
left join dbo.Employees p on p.Id = o.OperatorId
left join dbo.BussinessHours h on h.Id = o.BusinessHourId;

create view dbo.V_ReservedDiningTables as
select a.Id as ArrangedId, o.Id as OrderId, a.DiningTableId, t.DiningTableNo, t.DiningTableName, t.DiningAreaId,
       t.LevelType, a.Status as TableStatus,
       case a.Status when 1 then '空闲' when 2 then '就餐' when 4 then '预订' when 8 then '结账' else '锁台' end as TableStatusDescription,
       o.Status, a.BusinessDate, a.BusinessHourId, o.NumberOfAdults,
       trim(coalesce(o.CustomerName, '') || ' ' || coalesce(o.CompanyName, '')) as CustomerAndCompany,
       o.Telephone, o.ArriveDatetime, o.ResvervedDatetime, o.Comment, o.SalesPersonName, o.OperatorName, o.Deposit
from dbo.Meal_ArrangedTables a
join dbo.V_ReservedOrders o on o.Id = a.AssociatedOrderId
join dbo.DiningTables t on t.Id = a.DiningTableId;

-- Dishes ordered with a reservation (DiningTableId null: for the whole order) and its notes.
create table dbo.Reserved_OrderFoods (
    Id uuid primary key,
    ReservedOrderId uuid not null references dbo.ReservedOrders (Id) on delete cascade,
    DiningTableId uuid,
    FoodId uuid not null,
    Quantity numeric(18, 2) not null,
    Price numeric(18, 2) not null
);

create table dbo.ReserverOrderFoodComment (
    Id uuid primary key,
    ReservedOrderId uuid not null references dbo.ReservedOrders (Id) on delete cascade,
    Comment varchar(500) not null
);

-- Bookings taken on third-party platforms, kept for their business date.
create table dbo.Meal_ThirdPartyReservationOrder (
    Id uuid primary key,
    ThirdPartyOrderNo varchar(50) not null,
    ReservedOrderId uuid,
    ArrangedTableId uuid,
    BusinessDate date not null,
    BusinessHourId int not null
);

-- Incoming phone calls.
create table dbo.Meal_TelephoneCall (
    Id uuid primary key,
    Telephone varchar(30) not null,
    CallTime timestamp not null,
    IsReply boolean not null default false,
    CustomerId uuid
);

-- Booking requests from the chat app (MySQLreservedId: the cloud's id); RequestStatus 1 requested,
-- 2 booked, 4 cancel requested.
create table dbo.Meal_WXReservationFoods (
    Id uuid primary key,
    MySQLreservedId int not null,
    CustomerId uuid not null,
    ReservedOrderId uuid,
    RequestStatus smallint not null,
    RequestTime timestamp not null,
    ArriveDatetime timestamp,
    NumberOfAdults int not null default 0,
    Comment varchar(500)
);

-- The wait list: ticket types by party size, tickets (WaitStatus 1 waiting, 2 seated, 4 cancelled
-- in the app, 16 cancelled), the tables of each type and tables held for a called party.
create table dbo.Wait_WaitTableType (
    Id uuid primary key,
    No varchar(20) not null,
    Name varchar(50) not null,
    prefix varchar(10) not null default '',
    MinPeopleNumber int not null,
    MaxPeopleNumber int not null,
    IsStop boolean not null default false
);

create table dbo.Wait_WaitDetails (
    id uuid primary key,
    BuessinessDate date not null,
    BusinessHourNo varchar(20),
    WaitTableTypeID uuid not null,
    WaitNumber varchar(20) not null,
    RandN varchar(10),
    PeopleNumber int not null,
    Mobile varchar(30),
    CustomerId uuid,
    WaitSource int not null,
    WaitStatus int not null,
    CallTimes int not null default 0,
    FristCallTime timestamp,
    IsNeedCallSound boolean not null default false,
    IsNeedCallPrint boolean not null default false,
    IsNeedOpenTablePrint boolean not null default false,
    ISSendMessage boolean not null default false,
    IsCreateMessage boolean not null default false,
    OccurTime timestamp not null
);

create view dbo.Wait_V_WaitView as
select d.id, d.BuessinessDate, d.WaitTableTypeID, t.No as WaitTypeNo, d.WaitNumber, d.WaitStatus, d.OccurTime
from dbo.Wait_WaitDetails d join dbo.Wait_WaitTableType t on t.Id = d.WaitTableTypeID;

create table dbo.Wait_WaitTableTypeIncludeTable (
    Id uuid primary key,
    WaitTableTypeId uuid not null references dbo.Wait_WaitTableType (Id) on delete cascade,
    DiningTableId uuid not null references dbo.DiningTables (Id) on delete cascade
);

create view dbo.Wait_V_TableTypeIncludeTable as
select i.Id, i.WaitTableTypeId, i.DiningTableId, t.DiningTableNo, t.DiningTableName
from dbo.Wait_WaitTableTypeIncludeTable i join dbo.DiningTables t on t.Id = i.DiningTableId;

create table dbo.Wait_WaitTableTypeSetting (
    Id uuid primary key,
    WaitTableTypeId uuid not null references dbo.Wait_WaitTableType (Id) on delete cascade,
    DiningTableId uuid not null references dbo.DiningTables (Id) on delete cascade
);

create table dbo.Wait_WaitOccupyTable (
    Id uuid primary key,
    WaitDetailId uuid not null,
    DiningTableId uuid not null,
    OccupyTime timestamp not null
);

-- Hours in which the chat app takes queue tickets.
create table dbo.Wait_WXTakeWaitBussinessHour (
    Id uuid primary key,
    BeginTime varchar(8) not null,
    EndTime varchar(8) not null
);

create view dbo.Meal_V_AllCustomerConsume as
select Id as BillId, CustomerId, BusinessDate from dbo.Meal_Bills where CustomerId is not null;


-- The report functions (DS4LocalReport): the bills settled with a business date from $1 to $2
-- whose business period number, operator number and bill number are LIKE $3, $4, $5 ('%' for all).
create function dbo.ufnReportCenter_Bills(timestamp, timestamp, varchar, varchar, varchar)
returns setof dbo.Meal_Bills language sql stable as $$
    select b.* from dbo.Meal_Bills b
    left join dbo.BussinessHours h on h.Id = b.BusinessHourId
    left join dbo.Employees e on e.Id = b.OperatorId
    where b.IsCheckedOut and b.BusinessDate between $1 and $2
      and coalesce(h.BusinessHourNo, '') like $3 and coalesce(e.EmployeeNo, '') like $4 and coalesce(b.No, '') like $5
$$;

-- The day's sundry totals by name; 会员折扣 is the discount of member-card bills (category 1).
create function dbo.ufnReportCenter_SundryCollections(timestamp, timestamp, varchar, varchar, varchar)
returns table (SundryName varchar, Volumes numeric) language sql stable as $$
    with b as (select * from dbo.ufnReportCenter_Bills($1, $2, $3, $4, $5)),
    t as (select coalesce(sum(VolumeOfConsumption), 0) as charge,
                 (select coalesce(sum(a.NumberOfAdults), 0) from dbo.Meal_ArrangedTables a where a.BillId in (select Id from b)) as guests,
                 coalesce(sum(DerateValue), 0) as derate,
                 coalesce(sum(case when DiscountCategory = 1 then DiscountValue else 0 end), 0) as club,
                 coalesce(sum(case when DiscountCategory <> 1 then DiscountValue else 0 end), 0) as approved,
                 coalesce(sum(GratisValue), 0) as gratis,
                 coalesce(sum(Oddment), 0) as oddment
          from b)
    select x.name::varchar, x.volume from t, lateral (values ('消费总额', t.charge), ('就餐人数', t.guests), ('减免', t.derate),
        ('会员折扣', t.club), ('批准折扣', t.approved), ('赠送', t.gratis), ('抹零', t.oddment),
        ('人均消费', case when t.guests = 0 then 0 else round(t.charge / t.guests, 2) end)) as x(name, volume)
$$;

-- The payments by method, then their 合计 (null when there is none).
create function dbo.ufnReportCenter_PaymentCollections(timestamp, timestamp, varchar, varchar, varchar)
returns table (PaymentMethodName varchar, PayAmount numeric) language sql stable as $$
    select PaymentMethodName, PayAmount from (
        select m.PaymentMethodNo, m.PaymentMethodName, sum(p.PayAmount) as PayAmount
        from dbo.ufnReportCenter_Bills($1, $2, $3, $4, $5) b
        join dbo.Meal_PaymentList p on p.BillId = b.Id
        join dbo.PaymentMethods m on m.Id = p.PaymentMethodId
        group by m.PaymentMethodNo, m.PaymentMethodName
        order by m.PaymentMethodNo) x
    union all
    select '合计', sum(p.PayAmount)
    from dbo.ufnReportCenter_Bills($1, $2, $3, $4, $5) b join dbo.Meal_PaymentList p on p.BillId = b.Id
$$;

-- The deposited guests' goods (consignment dishes) sold, by dish.
create function dbo.ufnReportCenter_ConsignmentFoodSaleCollections(timestamp, timestamp, varchar, varchar, varchar)
returns table (FoodId uuid, FoodDues numeric) language sql stable as $$
    select f.FoodId, sum(f.Dues4Food)
    from dbo.ufnReportCenter_Bills($1, $2, $3, $4, $5) b
    join dbo.Meal_ArrangedTables a on a.BillId = b.Id
    join dbo.Meal_CaptainsOrders c on c.ArrangedTableId = a.Id
    join dbo.Meal_OrderFoods f on f.CaptainsOrderId = c.Id
    where f.IsConsignment
    group by f.FoodId
$$;

-- Statistic 't' ($3): a row per period of the business date written as $4 ('YMD' a day, 'YM' a
-- month, 'Y' a year): the tables served and the amount of the dishes returned (return slips);
-- $5, $6 the business period and operator numbers.
create function dbo.ufnBusinessReport(timestamp, timestamp, varchar, varchar, varchar, varchar)
returns table (Period varchar, CountOfTables int, ReturnSaleFoodsCharge numeric) language sql stable as $$
    select to_char(b.BusinessDate, case $4 when 'Y' then 'YYYY' when 'YM' then 'YYYY-MM' else 'YYYY-MM-DD' end)::varchar,
           count(a.Id)::int,
           coalesce(sum((select sum(abs(f.Dues4Food)) from dbo.Meal_CaptainsOrders c
                         join dbo.CaptainsOrders o on o.Id = c.CaptainsOrderId
                         join dbo.Meal_OrderFoods f on f.CaptainsOrderId = c.Id
                         where c.ArrangedTableId = a.Id and o.IsReturnSales)), 0)
    from dbo.ufnReportCenter_Bills($1, $2, $5, $6, '%') b
    join dbo.Meal_ArrangedTables a on a.BillId = b.Id
    where $3 = 't'
    group by 1
    order by 1
$$;

-- SQL Server joins text with +, as the report templates' given SQL does ('使用' + couponsname).
create operator dbo.+ (leftarg = text, rightarg = text, function = pg_catalog.textcat);

-- Report templates kept in the database (GRReportDesign): a slip's template by its name and
-- system, as the template store saved it (serialized), in place of the file of that name.
create table dbo.BillsRL (
    Id uuid primary key default gen_random_uuid(),
    BillName varchar(100) not null,
    SystemName varchar(20) not null,
    BillData bytea,
    unique (BillName, SystemName)
);


-- Staff: inactive employees, departments (BusinessType is the module, an EnumDepartmentBusinessType
-- name), their types and the fingerprint templates that frmCardLogin identifies.
alter table dbo.Employees add column if not exists IsInActive boolean not null default false;

create table if not exists dbo.DepartmentTypes (
    Id uuid primary key,
    DepartmentTypeName varchar(50) not null
);

create table if not exists dbo.Departments (
    Id uuid primary key,
    DepartmentNo varchar(20) not null,
    DepartmentName varchar(50) not null,
    Spell varchar(20) not null default '',
    DepartmentTypeId uuid,
    BusinessType varchar(50) not null default '',
    IsKitchen boolean not null default false,
    IsBar boolean not null default false
);

create view dbo.V_Departments4Report as
select d.Id, d.DepartmentNo, d.DepartmentName, d.DepartmentTypeId, t.DepartmentTypeName, d.BusinessType as ModuleCode
from dbo.Departments d left join dbo.DepartmentTypes t on t.Id = d.DepartmentTypeId;

create table dbo.FingerPrint (
    FigerPrintId serial primary key,
    EmployeeId uuid not null references dbo.Employees (Id) on delete cascade,
    FingerPrintTempOne text not null,
    FingerPrintTempTwo text not null,
    FingerPrintTempThree text not null
);

-- Permissions: the actions (a tree per OperateModule, ControlName the code's key) and those each
-- employee holds, with the employee's own limit or switch in Comment.
create table dbo.Actions (
    Id uuid primary key,
    ActionName varchar(50) not null,
    ControlName varchar(50) not null,
    OperateModule varchar(50) not null,
    PriorLevelId uuid references dbo.Actions (Id)
);

create table dbo.EmployeeActions (
    EmployeeNo varchar(20) not null,
    ActionId uuid not null references dbo.Actions (Id) on delete cascade,
    Comment varchar(100),
    primary key (EmployeeNo, ActionId)
);
alter table dbo.FoodTypes add column if not exists IsServing boolean not null default false;

create table dbo.GiftFoodType4Employees (
    Id uuid primary key,
    EmployeeId uuid not null,
    EmployeeNo varchar(20) not null,
    FoodTypeId uuid not null,
    FoodTypeName varchar(50) not null
);

-- Payment methods: the pinyin code and the switch-off flag.
alter table dbo.PaymentMethods add column if not exists Spell varchar(20) not null default '';
alter table dbo.PaymentMethods add column if not exists IsInActive boolean not null default false;

create table dbo.Meal_DiningTableCards (
    Id uuid primary key,
    CardNo varchar(50) not null,
    CardPWD varchar(50) not null default ''
);

create view dbo.View_DiningTableCards as
select t.Id, t.DiningTableNo as No, t.DiningTableName, a.DiningAreaName, coalesce(c.CardNo, '') as CardNo, coalesce(c.CardPWD, '') as CardPWD
from dbo.DiningTables t
left join dbo.DiningAreas a on a.Id = t.DiningAreaId
left join dbo.Meal_DiningTableCards c on c.Id = t.Id;

-- Handheld terminals (the number without its ":port") and the waiter logged in on each.
create table dbo.Meal_TerminalEmployee (
    TerminalNo varchar(50) primary key,
    EmployeeId uuid
);

-- The accounting package's export (GJP): the income, stock and club-card items (DataItemType an
-- EnumGJPDataType name) and the customers, material classes, departments and suppliers (Type an
-- EnumGJPDetailTypecs name) mapped to the package's accounts; Direction 'd' debit, 'l' credit.
create table dbo.GJPInterfaceSet (
    Id uuid primary key,
    DataItem varchar(100) not null,
    DataItemType varchar(20) not null,
    GJPUserCode varchar(50) not null,
    GJPName varchar(100) not null,
    Direction varchar(1) not null
);

create table dbo.GJPInterfaceSetDetail (
    Id uuid primary key,
    PreUserCode varchar(50) not null default '',
    Type varchar(20) not null,
    No varchar(30) not null,
    Name varchar(100) not null,
    GJPUserCode varchar(50) not null,
    GJPName varchar(100) not null default '',
    Direction varchar(1) not null
);

-- A dish type's department (its kitchen); the customers who may sign bills.
alter table dbo.FoodTypes add column if not exists DepartmentId uuid;
alter table dbo.Customers add column if not exists EnableTick boolean not null default false;

-- The stock module's suppliers and bills: BillType an EnumStockBillType value, Status '000'
-- entered or '001' audited; a bill's cost is the sum of its lines.
create table if not exists dbo.Suppliers (
    Id uuid primary key,
    SupplierNo varchar(20) not null,
    SupplierName varchar(100) not null
);

create table dbo.StockBills (
    Id uuid primary key,
    BillNo varchar(30) not null,
    BillType int not null,
    BillDate timestamp not null,
    AuditDate timestamp,
    Status varchar(3) not null default '000',
    StockId uuid,
    DeptStockId uuid,
    SupplierId uuid,
    OperatorId uuid not null,
    Handler uuid
);

create table dbo.StockBillDetails (
    Id uuid primary key,
    StockBillId uuid not null references dbo.StockBills (Id) on delete cascade,
    MaterialId uuid not null,
    Quantity numeric(18, 3) not null default 0,
    Amount numeric(18, 2) not null default 0
);

create view dbo.V_StockBills as
select b.*, coalesce((select sum(d.Amount) from dbo.StockBillDetails d where d.StockBillId = b.Id), 0) as SumCost
from dbo.StockBills b;

-- The day-end close (MealEnvironment.DayMove): the business dates closed, and the history tables
-- that the settled bills of a closed date go to with their table sessions, slips, dishes and
-- payments (each history table gets the columns of its current table when a close starts).
create table dbo.Meal_DayMoves (
    BusinessDate date primary key,
    MoveTime timestamp not null
);
create table if not exists dbo.Meal_History_ArrangedTables (
    like dbo.Meal_ArrangedTables including all
);
create table if not exists dbo.Meal_History_CaptainsOrders (
    like dbo.Meal_CaptainsOrders including all
);
create table if not exists dbo.Meal_History_OrderFoods (
    like dbo.Meal_OrderFoods including all
);
create table if not exists dbo.Meal_History_PaymentList (
    like dbo.Meal_PaymentList including all
);

-- The businesses' income types: a business is a department type, its income types the dish types
-- of its departments.
create view dbo.V_AllBusinessChageTypes as
select t.DepartmentTypeName as DepartmentName, f.FoodTypeName as ChargeTypeName
from dbo.FoodTypes f
join dbo.Departments d on d.Id = f.DepartmentId
join dbo.DepartmentTypes t on t.Id = d.DepartmentTypeId;

-- The day's business report: the dishes of the bills settled with business date $1 (current or
-- closed) by business and income type, then their payments by method under '结算方式'.
create function dbo.ufnDailyBusinessReport(timestamp)
returns table (DepartmentTypeName varchar, ChargeTypeName varchar, sumAmountToday numeric) language sql stable as $$
    with b as (select Id from dbo.Meal_Bills where IsCheckedOut and BusinessDate = $1::date
               union all select Id from dbo.Meal_History_Bills where IsCheckedOut and BusinessDate = $1::date),
    a as (select Id from dbo.Meal_ArrangedTables where BillId in (select Id from b)
          union all select Id from dbo.Meal_History_ArrangedTables where BillId in (select Id from b)),
    f as (select FoodTypeId, Dues4Food from dbo.Meal_OrderFoods where ArrangedTableId in (select Id from a)
          union all select FoodTypeId, Dues4Food from dbo.Meal_History_OrderFoods where ArrangedTableId in (select Id from a)),
    p as (select PaymentMethodId, PayAmount from dbo.Meal_PaymentList where BillId in (select Id from b)
          union all select PaymentMethodId, PayAmount from dbo.Meal_History_PaymentList where BillId in (select Id from b))
    select t.DepartmentTypeName::varchar, ft.FoodTypeName::varchar, sum(f.Dues4Food)
    from f join dbo.FoodTypes ft on ft.Id = f.FoodTypeId
    join dbo.Departments d on d.Id = ft.DepartmentId
    join dbo.DepartmentTypes t on t.Id = d.DepartmentTypeId
    group by 1, 2
    union all
    select '结算方式', m.PaymentMethodName::varchar, sum(p.PayAmount)
    from p join dbo.PaymentMethods m on m.Id = p.PaymentMethodId
    group by 2
$$;

-- The settled bills' sign-bill payments (method 签单) with the bill's customer, else its company.
create view dbo.V_ConsumeByOnTick as
select b.Id as BillId, b.BusinessDate, coalesce(h.BusinessHourNo, '') as BusinessHourNo, coalesce(e.EmployeeNo, '') as OperatorNo,
       coalesce(b.No, '') as BillNo, coalesce(c.CustomerName, o.CompanyName, '') as CustomerName, sum(p.PayAmount) as OnTickAmount
from dbo.Meal_Bills b
join dbo.Meal_PaymentList p on p.BillId = b.Id
join dbo.PaymentMethods m on m.Id = p.PaymentMethodId and m.PaymentMethodName = '签单'
left join dbo.BussinessHours h on h.Id = b.BusinessHourId
left join dbo.Employees e on e.Id = b.OperatorId
left join dbo.Customers c on c.Id = b.CustomerId
left join dbo.Companies o on o.Id = b.CompanyId
where b.IsCheckedOut
group by b.Id, h.BusinessHourNo, e.EmployeeNo, c.CustomerName, o.CompanyName;


-- ============================================================================================
-- Checkout (NewCheckOut): the columns the bill, its table sessions, slips and dishes carry at
-- checkout, the payment split and the payments made, and what a settlement writes.
-- ============================================================================================
alter table dbo.Meal_Bills add column if not exists ConsumeValue numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ConsumeDiscountValue numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ConsumeClubDis numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists FoodClubDis numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists PricePromotionDis numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ProductionAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists SuitDisAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ScoreCompensateAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ScoreExchangeFoodAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists DiscountApproverId uuid;
alter table dbo.Meal_Bills add column if not exists DerateApproverId uuid;
alter table dbo.Meal_Bills add column if not exists DerationId int;
alter table dbo.Meal_Bills add column if not exists DiscountPromotionId uuid;
alter table dbo.Meal_Bills add column if not exists SalesManageId uuid;
alter table dbo.Meal_Bills add column if not exists MealCustomerName varchar(100);
alter table dbo.Meal_Bills add column if not exists MealCompanyName varchar(100);
alter table dbo.Meal_Bills add column if not exists IsOwnDrinks boolean not null default false;
alter table dbo.Meal_Bills add column if not exists IsPartPay boolean not null default false;
alter table dbo.Meal_Bills add column if not exists CashierCounterNo varchar(20);

alter table dbo.Meal_ArrangedTables add column if not exists No varchar(30);
alter table dbo.Meal_ArrangedTables add column if not exists Comment varchar(500) not null default '';
alter table dbo.Meal_ArrangedTables add column if not exists WaiterId uuid;
-- The session of the table a combined table's bill is kept with (its own Id when alone).
alter table dbo.Meal_ArrangedTables add column if not exists PrimaryArrangedTableId uuid;

alter table dbo.Meal_OrderFoods add column if not exists Charge4Food numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists Discount int not null default 100;
alter table dbo.Meal_OrderFoods add column if not exists ClubPriceDis numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists SuitPriceDis numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists PricePromotionDis numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists PricePromotionId uuid;
alter table dbo.Meal_OrderFoods add column if not exists ProductionAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists Commission numeric(18, 2) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists ConsumptionRatio numeric(18, 4) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists CountUnitQuantity numeric(18, 3) not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists ApplicablePriceSpec int not null default 1;
alter table dbo.Meal_OrderFoods add column if not exists SortFlag int not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists SequenceNo int not null default 0;
alter table dbo.Meal_OrderFoods add column if not exists Specification varchar(20) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists SpecificationNo varchar(10) not null default '0';
alter table dbo.Meal_OrderFoods add column if not exists Comment varchar(200) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists ReactOnId uuid not null default '00000000-0000-0000-0000-000000000000';
alter table dbo.Meal_OrderFoods add column if not exists OrdererId uuid;
alter table dbo.Meal_OrderFoods add column if not exists OperatorId uuid;
alter table dbo.Meal_OrderFoods add column if not exists OrderDatetime timestamp not null default localtimestamp;
alter table dbo.Meal_OrderFoods add column if not exists SubmitDatetime timestamp;
alter table dbo.Meal_OrderFoods add column if not exists IsDeleted boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsDisplay boolean not null default true;
alter table dbo.Meal_OrderFoods add column if not exists IsGifts boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsGroupBuyFood boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsHurried boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsPrinted boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsProduction boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsPromotion boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsReturnSale boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsScoreExchange boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsServed boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsServing boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsSetOfValueProduction boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists IsSingleDiscount boolean not null default false;
alter table dbo.Meal_OrderFoods add column if not exists SingleDiscountApproverId uuid;
alter table dbo.Meal_OrderFoods add column if not exists IsSuit boolean not null default false;

-- The dishes of the set meal ordered on a slip (Meal_CaptainsOrders.Id), in the set's order.
create function dbo.Meal_ufnSuitByCaptainsOrderId(uuid)
returns table (FoodName varchar, CaptainsOrderId uuid, SequenceNo int, FoodTypeName varchar, FoodNo varchar) language sql stable as $$
    select d.FoodName, o.CaptainsOrderId, o.SequenceNo, t.FoodTypeName, d.FoodNo
    from dbo.Meal_OrderFoods o
    join dbo.Foods d on d.Id = o.FoodId
    join dbo.FoodTypes t on t.Id = d.FoodTypeId
    where o.CaptainsOrderId = $1 and o.IsSuitDetail and not o.IsDeleted
$$;

alter table dbo.Meal_CaptainsOrders4Suits add column if not exists NumberOfGuests int not null default 0;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists Discount int not null default 100;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists ClubPriceDis numeric(18, 2) not null default 0;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists SuitPriceDis numeric(18, 2) not null default 0;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists PricePromotionDis numeric(18, 2) not null default 0;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists PricePromotionId uuid;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists IsPromotion boolean not null default false;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists IsScoreExchange boolean not null default false;
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists IsGroupBuySuit boolean not null default false;

-- A bill's payments: the split held for checkout (not IsPayed) and the payments made (IsPayed:
-- part payments, room charges and, at settlement, the split itself).
alter table dbo.Meal_PaymentList add column if not exists ArrangedTableId uuid;
alter table dbo.Meal_PaymentList add column if not exists CardNo varchar(50);
alter table dbo.Meal_PaymentList add column if not exists PaymentSN varchar(100);
alter table dbo.Meal_PaymentList add column if not exists IsPayed boolean not null default false;
alter table dbo.Meal_PaymentList add column if not exists PayDateTime timestamp;
alter table dbo.Meal_PaymentList add column if not exists OperatorId uuid;
-- The card type of a stored-value card payment taken on a handheld.
alter table dbo.Meal_PaymentList add column if not exists CardType uuid;

-- The bills a cashier settled in a shift: paid from $1 to $2 by the cashier numbered $6 (the
-- shift $3's cashier when $6 is empty), in the dining area numbered $4 and the business period
-- numbered $5 (each empty for all).
create function dbo.Meal_ufnWorkShiftBills(timestamp, timestamp, uuid, varchar, varchar, varchar)
returns setof dbo.Meal_Bills language sql stable as $$
    select b.* from dbo.Meal_Bills b
    left join dbo.BussinessHours h on h.Id = b.BusinessHourId
    left join dbo.Employees e on e.Id = b.OperatorId
    where b.IsCheckedOut and b.PayDatetime between $1 and $2
      and (case when coalesce($6, '') = '' then b.OperatorId = (select w.EmployeeId from dbo.Meal_WorkShift w where w.Id = $3)
                else e.EmployeeNo = $6 end)
      and (coalesce($5, '') = '' or h.BusinessHourNo = $5)
      and (coalesce($4, '') = '' or exists (select 1 from dbo.Meal_ArrangedTables a
           join dbo.DiningTables t on t.Id = a.DiningTableId join dbo.DiningAreas r on r.Id = t.DiningAreaId
           where a.BillId = b.Id and r.DiningAreaNo = $4))
$$;

-- The shift's takings by payment method (handover slip).
create function dbo.Meal_ufnWorkShiftReport(timestamp, timestamp, uuid, varchar, varchar, varchar)
returns table (PaymentMethodNo varchar, PaymentMethodName varchar, PayAmount numeric) language sql stable as $$
    select m.PaymentMethodNo, m.PaymentMethodName, sum(p.PayAmount)
    from dbo.Meal_ufnWorkShiftBills($1, $2, $3, $4, $5, $6) b
    join dbo.Meal_PaymentList p on p.BillId = b.Id and p.IsPayed
    join dbo.PaymentMethods m on m.Id = p.PaymentMethodId
    group by m.PaymentMethodNo, m.PaymentMethodName
    order by m.PaymentMethodNo
$$;

-- The shift's bills and what they charged (handover slip).
create function dbo.Meal_ufnWorkShiftReportCharge(timestamp, timestamp, uuid, varchar, varchar, varchar)
returns table (ItemName varchar, Amount numeric) language sql stable as $$
    with t as (select count(*) as bills, coalesce(sum(VolumeOfConsumption), 0) as charge, coalesce(sum(DiscountValue), 0) as discount,
                      coalesce(sum(GratisValue), 0) as gratis, coalesce(sum(DerateValue), 0) as derate, coalesce(sum(Oddment), 0) as oddment
               from dbo.Meal_ufnWorkShiftBills($1, $2, $3, $4, $5, $6))
    select x.name::varchar, x.amount from t, lateral (values ('账单数', t.bills::numeric), ('消费总额', t.charge), ('折扣', t.discount),
        ('赠送', t.gratis), ('减免', t.derate), ('抹零', t.oddment)) as x(name, amount)
$$;

-- The payments of the bills settled with a business date from $1 to $2, a line each: in the
-- business period numbered $3, paid by the method numbered $4, for a company whose name holds
-- $6, at the table numbered $11 (each empty for all). The group-buy filters ($5, $7-$10) and
-- $12 have no data here and are not applied.
create function dbo.Meal_BillPayQuery(timestamp, timestamp, varchar, varchar, varchar, varchar, varchar, varchar, varchar, varchar, varchar, int)
returns table (BillNo varchar, BusinessDate date, DiningTableNos varchar, BusinessHourName varchar, PaymentMethodName varchar,
               PayAmount numeric, PayDateTime timestamp, CompanyName varchar, OperatorName varchar) language sql stable as $$
    select b.No, b.BusinessDate,
           (select string_agg(t.DiningTableNo, ',' order by t.DiningTableNo) from dbo.Meal_ArrangedTables a
            join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = b.Id)::varchar,
           h.BusinessHourName, m.PaymentMethodName, p.PayAmount, p.PayDateTime, b.MealCompanyName, e.EmployeeName
    from dbo.Meal_Bills b
    join dbo.Meal_PaymentList p on p.BillId = b.Id and p.IsPayed
    join dbo.PaymentMethods m on m.Id = p.PaymentMethodId
    left join dbo.BussinessHours h on h.Id = b.BusinessHourId
    left join dbo.Employees e on e.Id = b.OperatorId
    where b.IsCheckedOut and b.BusinessDate between $1 and $2
      and (coalesce($3, '') = '' or h.BusinessHourNo = $3)
      and (coalesce($4, '') = '' or m.PaymentMethodNo = $4)
      and (coalesce($6, '') = '' or b.MealCompanyName like '%' || $6 || '%')
      and (coalesce($11, '') = '' or exists (select 1 from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId
           where a.BillId = b.Id and t.DiningTableNo = $11))
    order by b.No, m.PaymentMethodName
$$;

-- The printed kitchen line of each dish submitted at checkout.
alter table dbo.Meal_FoodsPrintInfo alter column Id set default gen_random_uuid();
alter table dbo.Meal_FoodsPrintInfo add column if not exists ArrangedTableId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists DiningTableId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists DiningTableNo varchar(20);
alter table dbo.Meal_FoodsPrintInfo add column if not exists DiningTableName varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists NumberOfPerson int not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists MealCaptainsOrderId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists CaptainsOrderId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists CaptainsOrderName varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodNo varchar(20);
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodName varchar(100);
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodTypeId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodTypeNo varchar(20);
alter table dbo.Meal_FoodsPrintInfo add column if not exists FoodTypeName varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Specification varchar(20);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Price numeric(18, 2) not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists Quantity numeric(18, 3) not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists OrderFoodCategory smallint not null default 1;
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsHurried boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsServing boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsServed boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsReturnSale boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists OrdererId uuid;
alter table dbo.Meal_FoodsPrintInfo add column if not exists OrdererNo varchar(20);
alter table dbo.Meal_FoodsPrintInfo add column if not exists OrdererName varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists ProductMethods4Food varchar(500);
alter table dbo.Meal_FoodsPrintInfo add column if not exists AvoidCertains4Food varchar(500);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Tastes4Food varchar(500);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Comment4Food varchar(1000);
alter table dbo.Meal_FoodsPrintInfo add column if not exists AvoidCertains4Table varchar(500);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Tastes4Table varchar(500);
alter table dbo.Meal_FoodsPrintInfo add column if not exists Comment4Table varchar(100);
alter table dbo.Meal_FoodsPrintInfo add column if not exists JobIdentity varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists JobStatus varchar(50);
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsTransferred boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists IsCompleted boolean not null default false;
alter table dbo.Meal_FoodsPrintInfo add column if not exists OrderFormId int not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists PrintedPageNumber int not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists PageNumber int not null default 0;
alter table dbo.Meal_FoodsPrintInfo add column if not exists ReceivedTime timestamp;
alter table dbo.Meal_FoodsPrintInfo add column if not exists transfertime timestamp;
alter table dbo.Meal_FoodsPrintInfo add column if not exists CompletedTime timestamp;
alter table dbo.Meal_FoodsPrintInfo add column if not exists ReceivedJobPrinter varchar(100);
alter table dbo.Meal_FoodsPrintInfo add column if not exists ExecuteJobPrinter varchar(100);
alter table dbo.Meal_FoodsPrintInfo add column if not exists SerialNo varchar(20);

-- A kitchen notice is a serialised FoodPrintNotice: longer than a short text.
alter table dbo.Production_Messages alter column FpMessage type text;

alter table dbo.Suits add column if not exists MaxFoodsTotal numeric(18, 2) not null default 0;
alter table dbo.ClubCards add column if not exists SalesManageId uuid;
alter table dbo.ClubCards add column if not exists Password varchar(50) not null default '';
alter table dbo.ClubCardTypes add column if not exists ScoreRuleId uuid;

-- Member cards with their owner's and his company's names.
create or replace view dbo.V_ClubCards as
select c.Id as ClubCardId, c.ClubCardNo, c.ClubCardTypeId, c.OwnerId, c.Balance, c.Score, t.IsSaving, t.IsScore, c.Status, c.ValidDate,
       u.CustomerName, m.CompanyName, c.SalesManageId, u.CompanyId, c.Password, t.ClubCardTypeName
from dbo.ClubCards c join dbo.ClubCardTypes t on t.Id = c.ClubCardTypeId
left join dbo.Customers u on u.Id = c.OwnerId
left join dbo.Companies m on m.Id = u.CompanyId;

-- Score rules of card types: by payment method (a rate for each method) or by what was consumed
-- (a rate for each dish type or charge item, of the amount due or of the amount charged).
create table dbo.ScoreRules (
    Id uuid primary key,
    ScoreRuleName varchar(50),
    IsByPaymentMethod boolean not null default false,
    IsUseDiscountValue boolean not null default false
);

create table dbo.ScoreRuleSettings (
    Id uuid primary key,
    ScoreRuleId uuid not null references dbo.ScoreRules (Id) on delete cascade,
    PaymentMethodId int,
    ConsumeTypeId uuid,
    ScoreRate numeric(18, 4) not null default 0
);

-- Dish special prices of a time promotion (its dates are those of the promotion).
create table dbo.Meal_PromotionFoods (
    Id uuid primary key,
    Promotion4DiscountsId uuid references dbo.Meal_Promotion4Discounts (Id) on delete cascade,
    FoodId uuid,
    Price numeric(18, 2)
);

-- The parent dish types the bill sums by (PrinterDisPlayParentFoodType).
create table dbo.OP_ParentFoodType (
    Id uuid primary key,
    PraentName varchar(50) not null,
    SortNo int not null default 0
);

create table dbo.OP_ParentFoodType4FoodType (
    ParentFoodTypeId uuid not null references dbo.OP_ParentFoodType (Id) on delete cascade,
    FoodTypeId uuid not null,
    primary key (ParentFoodTypeId, FoodTypeId)
);

-- The table session's tastes and avoidances, its serial number, and the bill's serial number
-- of the deposit-card log.
create table dbo.Meal_Tastes (
    Id uuid primary key default gen_random_uuid(),
    ArrangedTableId uuid,
    TasteId int
);

create table dbo.Meal_AvoidCertains (
    Id uuid primary key default gen_random_uuid(),
    ArrangedTableId uuid,
    AvoidCertainId int
);

create table dbo.Meal_SerialNo (
    Id uuid primary key default gen_random_uuid(),
    ArrangedTableId uuid,
    SerialNo varchar(20)
);

create table dbo.Meal_BillRemarks (
    BIllId uuid primary key,
    BillRemark varchar(500)
);

-- Member prices asked for on a bill without a member card (the dish, its specification and price).
create table dbo.Meal_WhyClubPrice (
    Id uuid primary key,
    BillId uuid not null,
    FoodId uuid not null,
    SpecificationNo varchar(10) not null default '0',
    IsSuit boolean not null default false,
    Price numeric(18, 2) not null default 0
);

-- Cooking methods ordered with a dish, and what they add.
create table dbo.Meal_OrderFoodProductionMethods (
    Id integer generated by default as identity primary key,
    OrderFoodId uuid,
    OrderId uuid,
    ProductionMethodName varchar(50),
    Spell varchar(20),
    IncreaseTypes int not null default 0,
    ProcessCharge numeric(18, 2) not null default 0,
    Percentage numeric(18, 2) not null default 0,
    ProductionQuantity numeric(18, 3) not null default 1,
    ProductionAmount numeric(18, 2) not null default 0,
    OrderDatetime timestamp not null default localtimestamp,
    IsReturnSale boolean not null default false,
    IsBack boolean not null default false
);

-- Group-buy coupons used on a table session or on a set meal.
create table dbo.Meal_UseGroupBuyCoupons (
    Id uuid primary key,
    ArrangedTableId uuid,
    CaptainsOrders4SuitId uuid,
    GroupBuyId uuid,
    No varchar(20) not null default '',
    GroupBuyingName varchar(100) not null default '',
    PlatFormsName varchar(50),
    ItemType int not null default 0,
    CouponValue numeric(18, 2) not null default 0,
    BalanceAmount numeric(18, 2) not null default 0,
    CouponQuantity numeric(18, 2) not null default 1,
    CouponCode varchar(100),
    IsSelfSign boolean not null default false,
    IsCheckedout boolean not null default false,
    IsReturnSale boolean not null default false,
    OperatorId uuid,
    OperateDatetime timestamp
);

-- Points taken as cash on a bill.
create table dbo.Meal_ScoreCompensate (
    Id uuid primary key,
    BillId uuid not null,
    ClubCardId uuid not null,
    Scores int not null,
    CompensateAmount numeric(18, 2) not null,
    OperatorId uuid not null,
    OperateTime timestamp not null
);

-- Deposits (open-table deposits) taken into the bill.
create table dbo.Meal_BillUseDeposit (
    Id uuid primary key,
    BillId uuid not null,
    DepositId uuid,
    UseAmount numeric(18, 2) not null default 0
);

-- Mobile-wallet payments (Alipay, WeChat, scan codes) of a table session: Status 0 created,
-- 100 paid, negative failed.
create table dbo.Meal_AliPayLogs (
    Id serial primary key,
    ArrangedTableId uuid,
    BillId uuid,
    BillNo varchar(64) not null default '',
    MealBillNo varchar(30),
    SerialNo varchar(20),
    PaymentMethodId int not null default 0,
    PayType varchar(20),
    PayAmount numeric(18, 2) not null default 0,
    BuyerPayAmount numeric(18, 2) not null default 0,
    ReceiptAmount numeric(18, 2) not null default 0,
    PointAmount numeric(18, 2) not null default 0,
    SellerDiscount numeric(18, 2) not null default 0,
    PlatformDiscount numeric(18, 2) not null default 0,
    PayText text,
    TelCreateNo varchar(64),
    Status int not null default 0,
    IsUpdate boolean not null default false,
    OperatorId uuid,
    OperateDatetime timestamp not null default localtimestamp,
    AliPayDateTime timestamp,
    DiningTableId uuid,
    DiningTableNo varchar(20),
    DiningTableName varchar(50),
    ArrangedDateTime timestamp,
    VolumeOfConsumption numeric(18, 2) not null default 0,
    WaiterId uuid
);

-- Payments taken on the Lakala terminal at a handheld checkout (written by PDABaseOperation.CheckOut).
create table dbo.Meal_LKLSavingLogs (
    Id uuid primary key,
    BillId uuid not null,
    PaymentMethodName varchar(50) not null,
    PayAmount numeric(18, 2) not null default 0,
    DiscountValue numeric(18, 2) not null default 0,
    PaymentAccount varchar(50),
    PaymentOrder varchar(50),
    OperatorId uuid not null,
    OccurDateTime timestamp not null
);

-- The scan-pay platform's payment methods (by their name) and the table sessions it serves.
create table dbo.Meal_MKPaymentList (
    Id uuid primary key,
    PayMentNo varchar(20) not null,
    PaymentMethodName varchar(50) not null
);

create table dbo.Meal_MKArrangedTables (
    Id uuid primary key,
    ArrangedTableId uuid not null
);

-- What a bill (or part of it) charged to a hotel room or group account: the posting the hotel's
-- front office takes in.
create table dbo.Meal_HotelCharges (
    Id uuid primary key,
    BillId uuid not null,
    RoomNo varchar(20),
    RegistrationGuestId uuid,
    MasterFolioId uuid,
    ChargeReceiptNo varchar(50),
    ChargeId int,
    Amount numeric(18, 2) not null,
    Description varchar(200),
    IsGroup boolean not null default false,
    GuestName varchar(100),
    OperatorId uuid,
    ChargeDatetime timestamp not null
);

create function dbo.ufnGetHotelChargePayments(varchar)
returns table (RoomNo varchar, GuestName varchar, IsGroup boolean) language sql stable as $$
    select RoomNo, GuestName, IsGroup from dbo.Meal_HotelCharges where BillId::text = $1 order by ChargeDatetime
$$;
create table if not exists dbo.Meal_History_CaptainsOrders4Suits (like dbo.Meal_CaptainsOrders4Suits);
create table if not exists dbo.Meal_History_SerialNo (like dbo.Meal_SerialNo);
create table if not exists dbo.Meal_History_OrderFoodProductionMethods (like dbo.Meal_OrderFoodProductionMethods);
create table if not exists dbo.Meal_History_AliPayLogs (like dbo.Meal_AliPayLogs);
do $$
declare c record;
begin
    for c in select column_name, format_type(a.atttypid, a.atttypmod) as type
             from information_schema.columns i join pg_attribute a on a.attrelid = 'dbo.meal_bills'::regclass and a.attname = i.column_name
             where i.table_schema = 'dbo' and i.table_name = 'meal_bills' loop
        execute format('alter table dbo.Meal_History_Bills add column if not exists %I %s', c.column_name, c.type);
    end loop;
end $$;

-- The operation log (OperateLog): who did what, in which module.
create table dbo.OperateLogs (
    Id uuid primary key default gen_random_uuid(),
    OperateDatetime timestamp not null default localtimestamp,
    OperateModule varchar(50) not null default '',
    Operator varchar(20) not null default '',
    ClientComputer varchar(100) not null default '',
    ClientIP varchar(50) not null default '',
    Tag varchar(50) not null default '',
    Thread varchar(50) not null default '',
    OperateLevel varchar(10) not null default '',
    Description text not null default ''
);

-- A settled bill reopened (MealBusiness.ReverseABill): why, and by whom.
create table dbo.Meal_ReverseBills (
    Id uuid primary key,
    BillId uuid not null,
    ReverseReason varchar(200),
    OperatorId uuid,
    ReverseDatetime timestamp not null
);

-- The ordering platforms' order numbers that came to a table session.
create table dbo.Meal_MobileOrederIdList (
    Id uuid primary key default gen_random_uuid(),
    ArrangedTableId uuid,
    OrderId varchar(64)
);

-- A platform order's dishes, extras (activities; the delivery fee) and payments, as its
-- takeaway and mobile-order bills read them.
create table dbo.Meal_MKBillDish (
    Id uuid primary key,
    MKTakeAwayOrderId uuid not null,
    Comment varchar(100) not null default '',
    Specification varchar(50) not null default '',
    Remark varchar(200) not null default '',
    Amount numeric(18, 2) not null default 1,
    Price numeric(18, 2) not null default 0,
    Custprice numeric(18, 2) not null default 0,
    IsSuit boolean not null default false
);

create table dbo.Meal_PlatTakeAwayextras (
    Id uuid primary key default gen_random_uuid(),
    MKTakeAwayOrderId uuid not null,
    Name varchar(50) not null,
    Quantity int not null default 1,
    Price numeric(18, 2) not null default 0
);

create table dbo.Meal_MobileOrederPayList (
    uuid varchar(64) primary key,
    MKTakeAwayOrderId uuid not null,
    paytype varchar(20) not null,
    paidcost numeric(18, 2) not null default 0,
    orgdiscount numeric(18, 2) not null default 0,
    buyerpay numeric(18, 2) not null default 0,
    platformdiscount numeric(18, 2) not null default 0,
    usedscore numeric(18, 2) not null default 0,
    couponsname varchar(100) not null default ''
);


alter table dbo.ProductionMethods add column if not exists Spell varchar(20) not null default '';
alter table dbo.Tastes add column if not exists Spell varchar(20) not null default '';
alter table dbo.AvoidCertainFoods add column if not exists Spell varchar(20) not null default '';
-- Staff: Comment and IdentityCard carry the gift limits in memory (NewMealBusiness.IniMealBusiness);
-- EmployeesExpand holds the staff card numbers.
alter table dbo.Employees add column if not exists Comment varchar(200);
alter table dbo.Employees add column if not exists IdentityCard varchar(50);
create table if not exists dbo.EmployeesExpand (Id uuid primary key);
alter table dbo.EmployeesExpand add column if not exists EmployeeCardNo varchar(50);
-- Points a dish, a size or a set meal costs when taken for a member card's points.
alter table dbo.Foods add column if not exists Scores int not null default 0;
alter table dbo.FoodMultiSpecification add column if not exists Scores int not null default 0;
alter table dbo.Suits add column if not exists SuitNameEng varchar(100);
alter table dbo.Suits add column if not exists SuitNameOther varchar(100);
alter table dbo.Suits add column if not exists Spell varchar(20) not null default '';
alter table dbo.Suits add column if not exists Price4OneGuest numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Price2 numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Price3 numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Price4 numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Price5 numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Description varchar(500);
alter table dbo.Suits add column if not exists IsDisableDiscount boolean not null default false;
alter table dbo.Suits add column if not exists IsNeedSubmit boolean not null default true;
alter table dbo.Suits add column if not exists OnTouchScreen boolean not null default true;
alter table dbo.Suits add column if not exists IsFixed boolean not null default false;
alter table dbo.Suits add column if not exists FoodsTotal numeric(18, 2) not null default 0;
alter table dbo.Suits add column if not exists Scores int not null default 0;
alter table dbo.Meal_TakeAwayPlatTypes add column if not exists TakeAwayPaltName varchar(50) not null default '';

-- The bill: SaleType 10 and DiscountCategory 16 mark a takeaway platform's bill.
alter table dbo.Meal_Bills add column if not exists SaleType int not null default 0;
alter table dbo.Meal_Bills add column if not exists TakeAwayPlatTypeId int;
alter table dbo.Meal_Bills add column if not exists Charge4Room numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ChargeLimit numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists ServiceCharge numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists OvertimePremium numeric(18, 2) not null default 0;
alter table dbo.Meal_Bills add column if not exists IsInvoiced boolean not null default false;
alter table dbo.Meal_Bills add column if not exists IsCloseOut boolean not null default false;
alter table dbo.Meal_Bills add column if not exists PrintedTimes int not null default 0;
alter table dbo.Meal_Bills add column if not exists InvoiceAmount numeric(18, 2) not null default 0;
alter table dbo.Meal_ArrangedTables add column if not exists NumberOfChildren int not null default 0;
create or replace function dbo.ufnArrangedTablePrimary() returns trigger language plpgsql as $$
begin
    new.PrimaryArrangedTableId := coalesce(new.PrimaryArrangedTableId, new.Id);
    return new;
end $$;
create trigger ArrangedTablePrimary before insert on dbo.Meal_ArrangedTables
    for each row execute function dbo.ufnArrangedTablePrimary();
alter table dbo.Meal_OrderFoods add column if not exists FoodTypeName varchar(50) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists FoodNo varchar(20) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists FoodName varchar(100) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists Spell varchar(20) not null default '';
alter table dbo.Meal_OrderFoods add column if not exists ReturnReasonId int;
alter table dbo.Meal_OrderFoods add column if not exists ApproverId uuid;
alter table dbo.Meal_OrderFoods add column if not exists GiftsId uuid;
alter table dbo.Meal_OrderFoods add column if not exists IsSendKitChen boolean not null default true;

-- A set meal ordered on a slip: its price type, discount and savings.
alter table dbo.Meal_CaptainsOrders4Suits add column if not exists PriceType smallint not null default 0;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists BillId uuid;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists ProductionMethodId int not null default 0;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists ProductionNo varchar(20) not null default '';
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists QuantityIncrease int not null default 0;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists DisplayNo int not null default 0;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists ItemType int not null default 0;

-- Points exchanges: who exchanged, when, and the card's number.
alter table dbo.Meal_ScoreExchangeFood add column if not exists OperatorId uuid;
alter table dbo.Meal_ScoreExchangeFood add column if not exists OperatTime timestamp;
alter table dbo.Meal_ScoreExchangeFood add column if not exists ClubCardNo varchar(50) not null default '';
alter table dbo.Meal_ScoreExchangeFood add column if not exists StrComment varchar(200) not null default '';
alter table dbo.Meal_AliPayLogs add column if not exists IsPhonePay boolean not null default false;
alter table dbo.Meal_WhyCardPayMents add column if not exists OperatorId uuid;
alter table dbo.Meal_WhyUseCoupons add column if not exists WhyPayNo varchar(50);

-- The kitchen's list of submitted dishes (KitchenFoods): SaveBill adds the dishes it submits and
-- counts their returns (ReturnQuantity).
create table if not exists dbo.KitchenFoods (
    Id uuid primary key
);
alter table dbo.KitchenFoods add column if not exists OrderFoodId uuid;
alter table dbo.KitchenFoods add column if not exists FoodId uuid;
alter table dbo.KitchenFoods add column if not exists ArrangeTableId uuid;
alter table dbo.KitchenFoods add column if not exists ArrangeDatetime timestamp;
alter table dbo.KitchenFoods add column if not exists DiningTableId uuid;
alter table dbo.KitchenFoods add column if not exists DiningTableNo varchar(20) not null default '';
alter table dbo.KitchenFoods add column if not exists DiningTableName varchar(50) not null default '';
alter table dbo.KitchenFoods add column if not exists OrderQuantity numeric(18, 2) not null default 0;
alter table dbo.KitchenFoods add column if not exists ReturnQuantity numeric(18, 2) not null default 0;
alter table dbo.KitchenFoods add column if not exists KitQuantity numeric(18, 2) not null default 0;
alter table dbo.KitchenFoods add column if not exists IsComplete boolean not null default false;
alter table dbo.KitchenFoods add column if not exists IsHurried boolean not null default false;
alter table dbo.KitchenFoods add column if not exists BusinessDate date;
alter table dbo.KitchenFoods add column if not exists BusinessHourId int;

-- The limits an employee holds (EmployeeActions by the action's ControlName).
create view dbo.Empowerment_Actions as
select e.EmployeeNo, e.ActionId, a.ControlName, a.ActionName, e.Comment
from dbo.EmployeeActions e join dbo.Actions a on a.Id = e.ActionId;

-- A member card with its customer and company (for a chat-app order's bill).
create view dbo.ClubCardInfo as
select c.Id as ClubCardId, c.ClubCardNo, c.ClubCardTypeId, cu.Id as CustomerId, cu.CustomerName, co.Id as CompanyId, co.CompanyName
from dbo.ClubCards c
left join dbo.Customers cu on cu.Id = c.OwnerId
left join dbo.Companies co on co.Id = cu.CompanyId;

-- A cost card's cost: the dish's cost price (FoodsExpandAttribute).
create or replace view dbo.V_FoodsCostCarts as
select c.Id, c.FoodId, f.FoodNo, f.FoodName, f.Specification, c.appoint, c.QualityStandards, c.Step, c.BusinessType,
       coalesce((select x.CostPrice from dbo.FoodsExpandAttribute x where x.FoodId = c.FoodId limit 1), 0) as FoodsCostCart
from dbo.FoodsCostCarts c join dbo.Foods f on f.Id = c.FoodId;


-- The table session (Dining, MealBusiness): bills, table sessions, order slips, dishes and
-- what hangs on them. Columns are added with "if not exists" so that other parts may add the
-- same ones.
alter table dbo.Meal_Bills add column if not exists Charge4Room numeric(18, 2) not null default 0,
    add column if not exists ChargeLimit numeric(18, 2) not null default 0,
    add column if not exists ConsumeValue numeric(18, 2) not null default 0,
    add column if not exists ConsumeDiscountValue numeric(18, 2) not null default 0,
    add column if not exists ConsumeClubDis numeric(18, 2) not null default 0,
    add column if not exists FoodClubDis numeric(18, 2) not null default 0,
    add column if not exists PricePromotionDis numeric(18, 2) not null default 0,
    add column if not exists ScoreExchangeFoodAmount numeric(18, 2) not null default 0,
    add column if not exists ScoreCompensateAmount numeric(18, 2) not null default 0,
    add column if not exists DerateApproverId uuid,
    add column if not exists DerationId int,
    add column if not exists DiscountApproverId uuid,
    add column if not exists DiscountPromotionId uuid,
    add column if not exists InvoiceNo varchar(50),
    add column if not exists InvoiceAmount numeric(18, 2) not null default 0,
    add column if not exists IsInvoiced boolean not null default false,
    add column if not exists IsOwnDrinks boolean not null default false,
    add column if not exists IsPartPay boolean not null default false,
    add column if not exists SalesManageId uuid,
    add column if not exists BalanceSerialNo varchar(30),
    add column if not exists PrintTimes int not null default 0,
    add column if not exists PayBillPrintCount int not null default 0,
    add column if not exists IsCarryover boolean not null default false,
    add column if not exists Score numeric(18, 2);
alter table dbo.Meal_History_Bills add column if not exists BalanceSerialNo varchar(30);

-- A settled bill's checkout serial (J, the business date and its count), as NewCheckOut reads it.
create view dbo.Meal_BalanceSerialNo as select Id, Id as BillId, BalanceSerialNo as SerialNo from dbo.Meal_Bills where BalanceSerialNo is not null;
create view dbo.Meal_History_BalanceSerialNo as select Id, Id as BillId, BalanceSerialNo as SerialNo from dbo.Meal_History_Bills where BalanceSerialNo is not null;

-- The payment lines of a bill; IsPartPay marks what was paid before the checkout (part payments
-- and imported deposits), the rest are the checkout's lines (held ones before it).
alter table dbo.Meal_PaymentList add column if not exists ArrangedTableId uuid,
    add column if not exists CardNo varchar(50),
    add column if not exists IsPartPay boolean not null default false,
    add column if not exists PayDatetime timestamp,
    add column if not exists OperatorId uuid;

-- A table session: PrimaryArrangedTableId is the session it is merged into (its own Id when
-- it is not merged).
alter table dbo.Meal_ArrangedTables add column if not exists PrimaryArrangedTableId uuid,
    add column if not exists NumberOfChildren int not null default 0,
    add column if not exists WaiterId uuid,
    add column if not exists ServingFoodsSetting smallint,
    add column if not exists Comment varchar(500);

create or replace function dbo.ufnArrangedTablesPrimary() returns trigger language plpgsql as $$
begin
    new.PrimaryArrangedTableId := coalesce(new.PrimaryArrangedTableId, new.Id);
    return new;
end $$;

create trigger Meal_ArrangedTables_Primary before insert on dbo.Meal_ArrangedTables
    for each row execute function dbo.ufnArrangedTablesPrimary();

-- An ordered dish as it was ordered (name, number and size kept); a return is a row of negative
-- quantity whose ReactOnId is the dish returned.
alter table dbo.Meal_OrderFoods add column if not exists ApplicablePriceSpec smallint not null default 1,
    add column if not exists SpecificationNo varchar(10) not null default '0',
    add column if not exists Specification varchar(20) not null default '',
    add column if not exists FoodNo varchar(20) not null default '',
    add column if not exists FoodName varchar(100) not null default '',
    add column if not exists FoodTypeNo varchar(20) not null default '',
    add column if not exists FoodTypeName varchar(50),
    add column if not exists Charge4Food numeric(18, 2) not null default 0,
    add column if not exists ClubPriceDis numeric(18, 2) not null default 0,
    add column if not exists PricePromotionDis numeric(18, 2) not null default 0,
    add column if not exists PricePromotionId uuid,
    add column if not exists Commission numeric(18, 2) not null default 0,
    add column if not exists CountUnitQuantity numeric(18, 2) not null default 0,
    add column if not exists Discount int not null default 100,
    add column if not exists Comment varchar(200),
    add column if not exists IsPrinted boolean not null default false,
    add column if not exists IsPromotion boolean not null default false,
    add column if not exists IsReturnSale boolean not null default false,
    add column if not exists IsScoreExchange boolean not null default false,
    add column if not exists IsServed boolean not null default false,
    add column if not exists IsServing boolean not null default false,
    add column if not exists IsSuit boolean not null default false,
    add column if not exists OperatorId uuid,
    add column if not exists OrdererId uuid,
    add column if not exists ApproverId uuid,
    add column if not exists OrderDatetime timestamp not null default localtimestamp,
    add column if not exists ReactOnId uuid,
    add column if not exists ReturnReasonId int,
    add column if not exists SequenceNo int not null default 0;

alter table dbo.Meal_CaptainsOrders4Suits add column if not exists ClubPriceDis numeric(18, 2) not null default 0,
    add column if not exists Discount int,
    add column if not exists IsPromotion boolean not null default false,
    add column if not exists IsScoreExchange boolean not null default false,
    add column if not exists NumberOfGuests int not null default 1,
    add column if not exists PricePromotionDis numeric(18, 2) not null default 0,
    add column if not exists PricePromotionId uuid,
    add column if not exists PriceType smallint not null default 0;
alter table dbo.Meal_Tastes add column if not exists ArrangedTableId uuid,
    add column if not exists OrderFoodId uuid,
    add column if not exists TasteId int;
alter table dbo.Meal_AvoidCertains add column if not exists ArrangedTableId uuid,
    add column if not exists OrderFoodId uuid,
    add column if not exists AvoidCertainId int;
alter table dbo.Meal_OrderFoodProductionMethods add column if not exists OrderFoodId uuid,
    add column if not exists ProductionMethodId int;
alter table dbo.Customers add column if not exists SalesManageId uuid;
alter table dbo.ScoreRules add column if not exists ScoreRuleName varchar(50) not null default '',
    add column if not exists IsByPaymentMethod boolean not null default false,
    add column if not exists IsUseDiscountValue boolean not null default false;

create table if not exists dbo.ScoreRuleSetting (Id uuid primary key);
alter table dbo.ScoreRuleSetting add column if not exists ScoreRuleId uuid,
    add column if not exists ConsumeTypeId uuid,
    add column if not exists PaymentMethodId int,
    add column if not exists ScoreRate numeric(18, 4) not null default 0;

-- Linked tables (联台): each group has a row linking the primary table to itself.
create table if not exists dbo.CombinedTables (Id uuid primary key);
alter table dbo.CombinedTables add column if not exists PrimaryDiningTableId uuid,
    add column if not exists CombinedDiningTableId uuid,
    add column if not exists CombinedDatetime timestamp,
    add column if not exists BusinessDate date,
    add column if not exists BusinessHourId int,
    add column if not exists Status smallint not null default 2;

-- Deposits (押金/订金) taken for a reservation or a table session; BillId once imported into a
-- bill.
create table if not exists dbo.MealDeposit (Id uuid primary key);
alter table dbo.MealDeposit add column if not exists ReservedOrderId uuid,
    add column if not exists ArrangedTableId uuid,
    add column if not exists BillId uuid,
    add column if not exists DepositAmount numeric(18, 2) not null default 0,
    add column if not exists PaymentMethodId int,
    add column if not exists OperatorId uuid,
    add column if not exists DepositDatetime timestamp not null default localtimestamp,
    add column if not exists Comment varchar(200);

-- The deposits taken for reservations, with the reservation's customer and arrival; the
-- operator ids as text (the deposit query filters them with LIKE).
create view dbo.Meal_V_MealReserveDeposit as
select d.Id, d.ReservedOrderId, c.No as CustomerNo, o.CustomerName, o.CompanyName, coalesce(o.Telephone, '') as Telphone,
       o.ArriveDatetime as ReserveArrivateDateTime, coalesce(o.OperatorId::text, '') as ReserveOperatorId, r.EmployeeName as ReserveOperatorName,
       d.DepositDatetime as OccurdateTime, d.DepositAmount, m.PaymentMethodName, coalesce(d.OperatorId::text, '') as CashierOperatorId,
       e.EmployeeName as CashierOperatorName, d.Comment
from dbo.MealDeposit d
join dbo.ReservedOrders o on o.Id = d.ReservedOrderId
left join dbo.V_ReservedCustomers c on c.Id = o.CustomerId
left join dbo.PaymentMethods m on m.Id = d.PaymentMethodId
left join dbo.Employees e on e.Id = d.OperatorId
left join dbo.Employees r on r.Id = o.OperatorId;

-- Points turned into cash on a bill.
create table if not exists dbo.ScoreCompensate (Id uuid primary key);
alter table dbo.ScoreCompensate add column if not exists BillId uuid,
    add column if not exists ClubCardNo varchar(50),
    add column if not exists Score numeric(18, 2) not null default 0,
    add column if not exists Amount numeric(18, 2) not null default 0,
    add column if not exists OperatorId uuid,
    add column if not exists OperateDatetime timestamp not null default localtimestamp;

-- Dishes (and set meals) taken for a member card's points, and what a dish costs in points.
alter table dbo.Foods add column if not exists ExchangeScores int not null default 0;
alter table dbo.Suits add column if not exists ExchangeScores int not null default 0;
alter table dbo.Meal_PromotionFoods add column if not exists PromotionId uuid,
    add column if not exists FoodId uuid,
    add column if not exists Price numeric(18, 2) not null default 0,
    add column if not exists Price2 numeric(18, 2) not null default 0,
    add column if not exists Price3 numeric(18, 2) not null default 0,
    add column if not exists Price4 numeric(18, 2) not null default 0,
    add column if not exists Price5 numeric(18, 2) not null default 0,
    add column if not exists BeginDatetime timestamp,
    add column if not exists EndDatetime timestamp,
    add column if not exists IsInActive boolean not null default false;

create or replace function dbo.Meal_ufnGetPromotionFoods(timestamp)
returns table (FoodId uuid, PromotionId uuid, Price numeric, Price2 numeric, Price3 numeric, Price4 numeric, Price5 numeric)
language sql stable as $$
    select p.FoodId, p.PromotionId, p.Price, p.Price2, p.Price3, p.Price4, p.Price5 from dbo.Meal_PromotionFoods p
    where not p.IsInActive and $1 >= p.BeginDatetime and $1 < p.EndDatetime
$$;

-- Reversals of settled bills.
create table if not exists dbo.Meal_ReversedBills (Id uuid primary key);
alter table dbo.Meal_ReversedBills add column if not exists BillId uuid,
    add column if not exists BillNo varchar(30),
    add column if not exists PayAmount numeric(18, 2) not null default 0,
    add column if not exists PayDatetime timestamp,
    add column if not exists ReverseReason varchar(200),
    add column if not exists OperatorId uuid,
    add column if not exists ReverseDatetime timestamp not null default localtimestamp;
-- What the reversed checkout's receipt showed (V_Bills at the reversal), and the payment lines it
-- took back, kept under the reversal's Id.
alter table dbo.Meal_ReversedBills add column if not exists DiningTableNo varchar(200),
    add column if not exists DiningTableName varchar(400),
    add column if not exists NumberOfPersons int,
    add column if not exists ArrangeDatetime timestamp,
    add column if not exists VolumeOfConsumption numeric(18, 2) not null default 0,
    add column if not exists DiscountValue numeric(18, 2) not null default 0,
    add column if not exists GratisValue numeric(18, 2) not null default 0,
    add column if not exists DerateValue numeric(18, 2) not null default 0,
    add column if not exists Oddment numeric(18, 2) not null default 0,
    add column if not exists ConsumeValue numeric(18, 2) not null default 0,
    add column if not exists FoodClubDis numeric(18, 2) not null default 0,
    add column if not exists PricePromotionDis numeric(18, 2) not null default 0,
    add column if not exists ConsumeClubDis numeric(18, 2) not null default 0,
    add column if not exists ConsumeDiscountValue numeric(18, 2) not null default 0,
    add column if not exists ScoreExchangeFoodAmount numeric(18, 2) not null default 0,
    add column if not exists ScoreCompensateAmount numeric(18, 2) not null default 0;
create table if not exists dbo.Meal_ReversedPaymentList (
    Id uuid primary key,
    ReversedBillId uuid not null,
    PaymentMethodId int not null,
    PayAmount numeric(18, 2) not null,
    CardNo varchar(50),
    IsPartPay boolean not null default false,
    PayDatetime timestamp
);

-- What a bill charged to a hotel room (挂房账) posted to the room's folio.
create table if not exists dbo.Meal_RoomCharges (Id uuid primary key);
alter table dbo.Meal_RoomCharges add column if not exists BillId uuid,
    add column if not exists RoomNo varchar(20),
    add column if not exists RegistrationGuestId uuid,
    add column if not exists MasterFolioId uuid,
    add column if not exists ChargeReceiptNo varchar(30),
    add column if not exists ChargeId int,
    add column if not exists Amount numeric(18, 2) not null default 0,
    add column if not exists Description varchar(200),
    add column if not exists Reference varchar(200),
    add column if not exists IsGroup boolean not null default false,
    add column if not exists IsPartPay boolean not null default false,
    add column if not exists OperatorId uuid,
    add column if not exists ChargeDatetime timestamp not null default localtimestamp;

-- The bills between two business dates, settled or not (isCheckOut), of the period, table and
-- operator numbers LIKE $3, $5, $6.
create or replace function dbo.GetBills(timestamp, timestamp, varchar, boolean, varchar, varchar)
returns table (Id uuid, No varchar, BusinessDate date, BusinessHourNo varchar, BusinessHourName varchar, DiningTableNos text, IsCheckedOut boolean,
    VolumeOfConsumption numeric, DiscountValue numeric, GratisValue numeric, DerateValue numeric, Oddment numeric, PayAmount numeric, PayDatetime timestamp,
    OperatorNo varchar, OperatorName varchar)
language sql stable as $$
    select b.Id, b.No, b.BusinessDate, h.BusinessHourNo, h.BusinessHourName,
           (select string_agg(t.DiningTableNo, ',' order by t.DiningTableNo) from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = b.Id),
           b.IsCheckedOut, b.VolumeOfConsumption, b.DiscountValue, b.GratisValue, b.DerateValue, b.Oddment, b.PayAmount, b.PayDatetime, e.EmployeeNo, e.EmployeeName
    from dbo.Meal_Bills b left join dbo.BussinessHours h on h.Id = b.BusinessHourId left join dbo.Employees e on e.Id = b.OperatorId
    where b.BusinessDate between $1 and $2 and b.IsCheckedOut = $4 and coalesce(h.BusinessHourNo, '') like $3 and coalesce(e.EmployeeNo, '') like $6
      and exists (select 1 from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = b.Id and t.DiningTableNo like $5)
    order by b.No
$$;

-- The derates of the settled bills between two business dates by approver ($3, an Id as text,
-- LIKE), period number ($4) and bill number ($5).
create or replace function dbo.ufnDerateReport(timestamp, timestamp, varchar, varchar, varchar)
returns table (BillId uuid, No varchar, BusinessDate date, DerateValue numeric, ApproverId uuid, ApproverName varchar, DerationName varchar)
language sql stable as $$
    select b.Id, b.No, b.BusinessDate, b.DerateValue, b.DerateApproverId, e.EmployeeName, d.DerationName
    from dbo.Meal_Bills b left join dbo.Employees e on e.Id = b.DerateApproverId left join dbo.Derations d on d.Id = b.DerationId
    left join dbo.BussinessHours h on h.Id = b.BusinessHourId
    where b.IsCheckedOut and b.DerateValue <> 0 and b.BusinessDate between $1 and $2 and cast(b.DerateApproverId as text) like $3
      and coalesce(h.BusinessHourNo, '') like $4 and coalesce(b.No, '') like $5
$$;

-- The discounts of the settled bills by approver ($3), period ($4), bill ($5) and operator ($6).
create or replace function dbo.ufnDiscountReport(timestamp, timestamp, varchar, varchar, varchar, varchar)
returns table (BillId uuid, No varchar, BusinessDate date, DiscountValue numeric, ApproverId uuid, ApproverName varchar)
language sql stable as $$
    select b.Id, b.No, b.BusinessDate, b.DiscountValue, b.DiscountApproverId, e.EmployeeName
    from dbo.Meal_Bills b left join dbo.Employees e on e.Id = b.DiscountApproverId left join dbo.BussinessHours h on h.Id = b.BusinessHourId
    left join dbo.Employees o on o.Id = b.OperatorId
    where b.IsCheckedOut and b.DiscountValue <> 0 and b.BusinessDate between $1 and $2 and cast(b.DiscountApproverId as text) like $3
      and coalesce(h.BusinessHourNo, '') like $4 and coalesce(b.No, '') like $5 and coalesce(o.EmployeeNo, '') like $6
$$;

-- The dishes given free on the bills, with who approved them.
create or replace view dbo.V_GratisOrderFoods as
select o.Id, b.Id as BillId, b.No, b.BusinessDate, h.BusinessHourNo, o.FoodNo, o.FoodName, o.Quantity, o.Dues4Food,
       ap.EmployeeNo as ApproverNo, ap.EmployeeName as ApproverName, op.EmployeeNo as OperatorNo
from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId join dbo.Meal_Bills b on b.Id = a.BillId
left join dbo.BussinessHours h on h.Id = b.BusinessHourId left join dbo.Employees ap on ap.Id = o.ApproverId left join dbo.Employees op on op.Id = b.OperatorId
where o.OrderFoodCategory = 2;

-- Dining tables: switched off (IsInActive), seats, room charge; their order on the floor plan.
alter table dbo.DiningTables add column if not exists IsInActive boolean not null default false,
    add column if not exists NumberOfSeats int not null default 0,
    add column if not exists Charge4Room numeric(18, 2) not null default 0,
    add column if not exists Comment varchar(200);

create table if not exists dbo.Meal_DiningTableSort (Id uuid primary key);
alter table dbo.Meal_DiningTableSort add column if not exists DiningTableId uuid,
    add column if not exists SortNo int not null default 0;

create or replace view dbo.V_DiningTables as
select t.Id, t.DiningTableNo, t.DiningTableName, t.DiningAreaId, ar.DiningAreaNo, ar.DiningAreaName, t.LevelType, t.IsInActive, t.NumberOfSeats,
       t.Charge4Room, t.Comment, coalesce(so.SortNo, 0) as SortNo, ar.ManageRegionId
from dbo.DiningTables t left join dbo.DiningAreas ar on ar.Id = t.DiningAreaId left join dbo.Meal_DiningTableSort so on so.DiningTableId = t.Id;

create or replace view dbo.Meal_V_DiningTableSort as
select coalesce(so.Id, t.Id) as Id, t.Id as DiningTableId, t.DiningTableNo, t.DiningTableName, t.DiningAreaId, ar.DiningAreaName, coalesce(so.SortNo, 0) as SortNo
from dbo.DiningTables t left join dbo.DiningAreas ar on ar.Id = t.DiningAreaId left join dbo.Meal_DiningTableSort so on so.DiningTableId = t.Id
where not t.IsInActive;

-- The tables in use with their status in a business date and period (V_DiningTables of the
-- table session): the status of the table's open or settled session, else reserved when a
-- reservation holds it in the period, else free (EnumDiningTableStatus).
create or replace function dbo.ufnV_DiningTables(date, int)
returns table (Id uuid, DiningTableNo varchar, DiningTableName varchar, DiningAreaId uuid, DiningAreaName varchar, LevelType smallint, TableStatus smallint,
    NumberOfSeats int, Charge4Room numeric, ArrangedTableId uuid, BillId uuid, NumberOfAdults int, ArrangeDatetime timestamp, SortNo int)
language sql stable as $$
    select t.Id, t.DiningTableNo, t.DiningTableName, t.DiningAreaId, ar.DiningAreaName, t.LevelType,
           cast(coalesce(s.Status, case when exists (select 1 from dbo.Meal_ArrangedTables r where r.DiningTableId = t.Id and r.Status = 4
               and r.BusinessDate = $1 and r.BusinessHourId = $2) then 4 else 1 end) as smallint),
           t.NumberOfSeats, t.Charge4Room, s.Id, s.BillId, coalesce(s.NumberOfAdults, 0), s.ArrangeDatetime, coalesce(so.SortNo, 0)
    from dbo.DiningTables t left join dbo.DiningAreas ar on ar.Id = t.DiningAreaId
    left join lateral (select a.Id, a.Status, a.BillId, a.NumberOfAdults, a.ArrangeDatetime from dbo.Meal_ArrangedTables a
                       where a.DiningTableId = t.Id and a.Status in (2, 8) order by a.Status, a.ArrangeDatetime desc limit 1) s on true
    left join dbo.Meal_DiningTableSort so on so.DiningTableId = t.Id
    where not t.IsInActive
$$;
alter table dbo.KitchenFoods add column if not exists OrderFoodId uuid,
    add column if not exists ArrangeTableId uuid,
    add column if not exists DiningTableId uuid,
    add column if not exists DiningTableNo varchar(20),
    add column if not exists DiningTableName varchar(50) not null default '',
    add column if not exists DiningAreaId uuid,
    add column if not exists FoodId uuid,
    add column if not exists FoodNo varchar(20) not null default '',
    add column if not exists FoodName varchar(100) not null default '',
    add column if not exists FoodTypeId uuid,
    add column if not exists FoodTypeName varchar(50) not null default '',
    add column if not exists Specification varchar(20) not null default '',
    add column if not exists KitchenSiteId uuid,
    add column if not exists OrderQuantity numeric(18, 2) not null default 0,
    add column if not exists ReturnQuantity numeric(18, 2) not null default 0,
    add column if not exists KitQuantity numeric(18, 2) not null default 0,
    add column if not exists IsComplete boolean not null default false,
    add column if not exists CompleteDateTime timestamp,
    add column if not exists Chef uuid,
    add column if not exists KitchenWaiter uuid,
    add column if not exists IsHurried boolean not null default false,
    add column if not exists IsServing boolean not null default false,
    add column if not exists BusinessDate date,
    add column if not exists BusinessHourId int,
    add column if not exists ArrangeDatetime timestamp,
    add column if not exists SubmitDatetime timestamp not null default localtimestamp,
    add column if not exists Comment4Food varchar(500),
    add column if not exists ChangeTableComment varchar(50),
    add column if not exists NumberOfPerson int not null default 0,
    add column if not exists OrderName varchar(50) not null default '';

-- The kitchen's rows with the dish's making time; over time when not done within it.
create or replace view dbo.V_KitchenFoods as
select k.*, coalesce(f.ProcessTime, 0) as ProcessTime,
       (not k.IsComplete and coalesce(f.ProcessTime, 0) > 0 and k.SubmitDatetime + make_interval(mins => f.ProcessTime) < localtimestamp) as IsOverTime
from dbo.KitchenFoods k left join dbo.Foods f on f.Id = k.FoodId;

-- Each table session's dishes in each kitchen: how many, how many not done.
create or replace view dbo.V_KitchenDiningTables as
select k.ArrangeTableId, k.DiningTableId, k.DiningTableNo, k.DiningTableName, k.DiningAreaId, k.KitchenSiteId, k.BusinessDate,
       cast(count(*) as int) as KitchenFoodsCount, cast(count(*) filter (where not k.IsComplete) as int) as NotCompleteFoodsCount
from dbo.KitchenFoods k where k.OrderQuantity > k.ReturnQuantity
group by k.ArrangeTableId, k.DiningTableId, k.DiningTableNo, k.DiningTableName, k.DiningAreaId, k.KitchenSiteId, k.BusinessDate;

-- Dishes marked done (served) at a table, one row a dish, by the handheld or the kitchen.
create table dbo.Meal_KitchenCompleteFoods (
    OrderFoodId uuid primary key,
    ArrangedTableId uuid not null,
    CompleteTime timestamp not null,
    IsComplete boolean not null default false,
    Operator uuid
);

-- What a dish printed with (its slip's serial number, category, size and price).
alter table dbo.Meal_FoodsPrintInfo add column if not exists SerialNo varchar(30),
    add column if not exists OrderFoodCategory smallint,
    add column if not exists Specification varchar(20) not null default '',
    add column if not exists Price numeric(18, 2) not null default 0;

-- A printed dish's size, and whether it was a start-serving print (启菜).
alter table dbo.PrintFoodsList add column if not exists IsServed boolean not null default false,
    add column if not exists Specification varchar(20) not null default '';

-- The remarks and serial number a dish was printed without read as empty text, as the kitchen
-- slip (PrintFoodSet) reads them.
create or replace view dbo.FoodsPrintList as
select t.TaskId, f.OrderFoodId, f.FoodId, f.FoodNo, f.FoodName, f.FoodTypeName, f.Price, f.Quantity, f.OrderFoodCategory, f.IsServing, f.IsReturnSale, f.IsHurried,
       f.ArrangedTableId, t.DiningTableId, t.DiningTableNo, t.DiningTableName, f.NumberOfPerson, coalesce(f.Tastes4Table, '')::varchar(100) as Tastes4Table,
       coalesce(f.AvoidCertains4Table, '')::varchar(100) as AvoidCertains4Table, coalesce(f.Comment4Table, '')::varchar(100) as Comment4Table,
       coalesce(f.Comment4Food, '')::varchar(100) as Comment4Food, coalesce(f.ProductMethods4Food, '')::varchar(100) as ProductMethods4Food, f.OrdererName, f.OrdererNo,
       coalesce(f.SerialNo, '')::varchar(100) as SerialNo, t.ReceivedJobPrinter, t.ExecuteJobPrinter, t.PrintCause, t.BeginTime,
       t.TaskId::text as JobIdentity, t.IsSended as IsTransferred, t.IsComplete as IsCompleted, f.IsServed, f.Specification
from dbo.PrintTask t join dbo.PrintFoodsList f on f.PrintTaskId = t.TaskId;

-- Bills and what hangs on them, as the reports and slips read them (MealReportsDataSet), with the
-- table of their primary table session.
create or replace view dbo.V_Bills as
select b.Id, b.No, b.BusinessDate, b.BusinessHourId, h.BusinessHourName, b.IsCheckedOut, b.PayDatetime,
       (select a.DiningTableId from dbo.Meal_ArrangedTables a where a.BillId = b.Id and a.Id = coalesce(a.PrimaryArrangedTableId, a.Id) order by a.ArrangeDatetime limit 1) as DiningTableId,
       (select string_agg(t.DiningTableNo, ',' order by a.ArrangeDatetime) from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = b.Id) as DiningTableNo,
       (select string_agg(t.DiningTableName, ',' order by a.ArrangeDatetime) from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId where a.BillId = b.Id) as DiningTableName,
       cast((select coalesce(sum(a.NumberOfAdults + a.NumberOfChildren), 0) from dbo.Meal_ArrangedTables a where a.BillId = b.Id) as int) as NumberOfPersons,
       b.BalanceSerialNo, coalesce((select min(a.ArrangeDatetime) from dbo.Meal_ArrangedTables a where a.BillId = b.Id), b.PayDatetime, localtimestamp) as ArrangeDatetime,
       e.EmployeeName as OperatorName, b.CustomerId, c.CustomerName, b.CompanyId, m.CompanyName, b.ClubCardNo,
       b.VolumeOfConsumption, b.DiscountValue, b.GratisValue, b.DerateValue, b.Oddment, b.PayAmount, b.SaleType, b.No as BillNo,
       b.ConsumeValue, b.FoodClubDis, b.PricePromotionDis, b.ConsumeClubDis, b.ConsumeDiscountValue, b.ScoreExchangeFoodAmount, b.ScoreCompensateAmount
from dbo.Meal_Bills b left join dbo.BussinessHours h on h.Id = b.BusinessHourId left join dbo.Employees e on e.Id = b.OperatorId
left join dbo.Customers c on c.Id = b.CustomerId left join dbo.Companies m on m.Id = b.CompanyId;

create or replace view dbo.V_OrderFoods as
select o.Id, a.BillId, o.CaptainsOrderId, o.FoodId, o.FoodNo, o.FoodName, o.Specification, o.Price, o.Quantity, o.Dues4Food, o.Charge4Food, o.Discount,
       o.OrderFoodCategory, o.IsReturnSale, o.SequenceNo, o.OrderDatetime,
       coalesce((select sum(r.Quantity) from dbo.Meal_OrderFoods r where r.ReactOnId = o.Id and r.IsReturnSale), 0) as ReturnedQuantity,
       coalesce(t.FoodTypeName, '') as FoodTypeName, o.IsDisableDiscount, o.ClubPriceDis, o.PricePromotionDis, o.IsPromotion, o.IsScoreExchange
from dbo.Meal_OrderFoods o join dbo.Meal_ArrangedTables a on a.Id = o.ArrangedTableId
     left join dbo.FoodTypes t on t.Id = o.FoodTypeId;

create or replace view dbo.V_ReversedBills as
select r.Id, r.BillId, r.BillNo, r.PayAmount, r.PayDatetime, r.ReverseReason, e.EmployeeName as OperatorName, r.ReverseDatetime,
       r.OperatorId as ReverseOperatorId, r.DiningTableNo, r.DiningTableName, r.NumberOfPersons, coalesce(r.ArrangeDatetime, r.ReverseDatetime) as ArrangeDatetime,
       r.VolumeOfConsumption, r.DiscountValue, r.GratisValue, r.DerateValue, r.Oddment, r.ConsumeValue, r.FoodClubDis, r.PricePromotionDis, r.ConsumeClubDis,
       r.ConsumeDiscountValue, r.ScoreExchangeFoodAmount, r.ScoreCompensateAmount
from dbo.Meal_ReversedBills r left join dbo.Employees e on e.Id = r.OperatorId;

create or replace view dbo.V_PaymentList as
select p.Id, p.BillId, p.PaymentMethodId, m.PaymentMethodName, p.PayAmount, p.CardNo, p.IsPartPay, p.PayDatetime
from dbo.Meal_PaymentList p left join dbo.PaymentMethods m on m.Id = p.PaymentMethodId
union all
select p.Id, p.ReversedBillId, p.PaymentMethodId, m.PaymentMethodName, p.PayAmount, p.CardNo, p.IsPartPay, p.PayDatetime
from dbo.Meal_ReversedPaymentList p left join dbo.PaymentMethods m on m.Id = p.PaymentMethodId;

create or replace view dbo.V_ArrangedTables as
select a.Id, a.BillId, a.DiningTableId, t.DiningTableNo, t.DiningTableName, a.NumberOfAdults, a.ArrangeDatetime, a.Status
from dbo.Meal_ArrangedTables a join dbo.DiningTables t on t.Id = a.DiningTableId;

create or replace view dbo.V_CaptainsOrders as
select c.Id, c.ArrangedTableId, c.CaptainsOrderId, k.CaptainsOrderName, c.No, e.EmployeeName as OrdererName, c.OrderDatetime,
       c.OperatorId, coalesce(k.IsGratis, false) as IsGratis, coalesce(k.IsReturnSales, false) as IsReturnSales
from dbo.Meal_CaptainsOrders c left join dbo.CaptainsOrders k on k.Id = c.CaptainsOrderId left join dbo.Employees e on e.Id = c.OrdererId;

-- The card balance changes (CRM_ClubCardSavingLogs) by the bill they came from (ConsumeNo).
create view dbo.V_ClubCardSavingLogs as
select Id, ClubCardNo, OccurDateTime, AdjustmentValue, ConsumeNo from dbo.CRM_ClubCardSavingLogs;

-- A takeaway bill cancelled (ReturnSale.CancelATakeAwayBill): why, by whom, and the cancel notices
-- for the hotel system and the takeaway platform.
create table dbo.Meal_TakeAwayReasonReturns (
    Id serial primary key,
    BillId uuid not null,
    BillNo varchar(30),
    Reason varchar(200),
    ChangedByHsOther varchar(100),
    ChangedByWmOther text,
    OperatorId uuid,
    ReturnDatetime timestamp not null default localtimestamp
);

-- The set-meal orders the kitchen takes in (MakeSuit): each set meal ordered, with its table and
-- the table's session (Status as EnumDiningTableStatus: 2 dining, 4 reserved).
create view dbo.SuitOrder as
select s.Id, d.DiningAreaId as AreaId, coalesce(a.Status, 0)::int as Status, c.OrderDatetime, a.ArrangeDatetime, a.BusinessDate, a.BusinessHourId,
       d.DiningTableNo, d.DiningTableName, d.LevelType, s.SuitName, s.Price4Suit, s.NumberOfGuests, s.Quantity::numeric as Quantity, a.Comment,
       exists (select 1 from dbo.Meal_OrderFoods f where f.CaptainsOrderId = c.Id and f.IsSuitDetail and f.IsSubmitted) as IsSubmit
from dbo.Meal_CaptainsOrders4Suits s join dbo.Meal_CaptainsOrders c on c.Id = s.CaptainsOrderId
     join dbo.Meal_ArrangedTables a on a.Id = c.ArrangedTableId left join dbo.DiningTables d on d.Id = a.DiningTableId;
