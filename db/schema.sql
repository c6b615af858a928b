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
    OperateTime timestamp not null default localtimestamp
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
    DiscountCategory smallint not null default 0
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
    Id uuid primary key,
    PlatTypeNo varchar(20) not null,
    PlatTypeName varchar(50) not null
);

-- Dishes (only what the table charges and printer routing read; the dishes issue owns the rest).
create table dbo.Foods (
    Id uuid primary key,
    FoodTypeId uuid not null,
    Price numeric(18, 2) not null,
    Price2 numeric(18, 2) not null,
    Price3 numeric(18, 2) not null,
    Price4 numeric(18, 2) not null,
    Price5 numeric(18, 2) not null
);
-- A table session (arranged table) of a bill, and its ordered dishes.
create table dbo.Meal_ArrangedTables (
    Id uuid primary key,
    BillId uuid not null references dbo.Meal_Bills (Id),
    DiningTableId uuid not null,
    ArrangeDatetime timestamp not null,
    NumberOfAdults int not null default 0
);

create table dbo.Meal_OrderFoods (
    Id uuid primary key,
    ArrangedTableId uuid not null references dbo.Meal_ArrangedTables (Id),
    MealCaptainsOrderId uuid,
    FoodId uuid not null,
    FoodTypeId uuid not null,
    Price numeric(18, 2) not null,
    Quantity numeric(18, 2) not null,
    Dues4Food numeric(18, 2) not null,
    OrderFoodCategory smallint not null default 1,
    IsBasis boolean not null default true,
    IsDisableDiscount boolean not null default false,
    IsSuitDetail boolean not null default false,
    IsSubmitted boolean not null default false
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
    Id uuid primary key,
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
-- Members: card types (MealClubPriceType: the CommonEnumerator.PriceType their cards price by), cards, customers.
create table dbo.ClubCardTypes (
    Id uuid primary key,
    ClubCardTypeName varchar(100) not null,
    MealClubPriceType int not null default 0,
    IsSaving boolean not null default true,
    IsScore boolean not null default true
);

create table dbo.ClubCards (
    Id uuid primary key,
    ClubCardNo varchar(50) not null unique,
    ClubCardTypeId uuid not null references dbo.ClubCardTypes (Id),
    OwnerId uuid,
    Balance numeric(18, 2) not null default 0,
    Score numeric(18, 2) not null default 0
);

create view dbo.V_ClubCards as
select c.Id as ClubCardId, c.ClubCardNo, c.ClubCardTypeId, c.OwnerId, c.Balance, c.Score, t.IsSaving, t.IsScore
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
    IsInActive boolean not null default false
);

create table dbo.Companies (
    Id uuid primary key,
    CompanyName varchar(100) not null
);
-- The hotel's base information (one row).
create table dbo.HotelBaseInfo (
    BranchNo varchar(20)
);
