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
    PayDatetime timestamp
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

-- Dish types (IsServing: service items rather than dishes) an employee may give away.
create table if not exists dbo.FoodTypes (
    Id uuid primary key,
    FoodTypeNo varchar(20) not null,
    FoodTypeName varchar(50) not null
);
alter table dbo.FoodTypes add column if not exists IsServing boolean not null default false;

create table dbo.GiftFoodType4Employees (
    Id uuid primary key,
    EmployeeId uuid not null,
    EmployeeNo varchar(20) not null,
    FoodTypeId uuid not null,
    FoodTypeName varchar(50) not null
);

create table if not exists dbo.FoodDiscounts (
    Id uuid primary key,
    FoodDiscountNo varchar(20) not null,
    FoodDiscountName varchar(50) not null
);
alter table dbo.FoodDiscounts add column if not exists IsDiscountUnconstrained boolean not null default false;

-- Club cards as the CRM centre keeps them; Status '2' issued, '4' stopped.
create table if not exists dbo.ClubCards (
    Id uuid primary key
);
alter table dbo.ClubCards add column if not exists No varchar(30) not null default '';
alter table dbo.ClubCards add column if not exists Status varchar(2) not null default '1';
alter table dbo.ClubCards add column if not exists ValidDate timestamp not null default localtimestamp;
alter table dbo.ClubCards add column if not exists Balance numeric(18, 2) not null default 0;

create view dbo.V_ClubCards as
select Id, No, Status, ValidDate, Balance from dbo.ClubCards;

-- Payment methods: the pinyin code and the switch-off flag.
alter table dbo.PaymentMethods add column if not exists Spell varchar(20) not null default '';
alter table dbo.PaymentMethods add column if not exists IsInActive boolean not null default false;

-- Dining tables and their table cards (Meal_DiningTableCards.Id is the table's Id); the view lists
-- every table with its card ('' for none).
create table if not exists dbo.DiningTables (
    Id uuid primary key,
    No varchar(20) not null,
    DiningTableName varchar(50) not null,
    DiningAreaId uuid
);

create table dbo.Meal_DiningTableCards (
    Id uuid primary key,
    CardNo varchar(50) not null,
    CardPWD varchar(50) not null default ''
);

create view dbo.View_DiningTableCards as
select t.Id, t.No, t.DiningTableName, a.DiningAreaName, coalesce(c.CardNo, '') as CardNo, coalesce(c.CardPWD, '') as CardPWD
from dbo.DiningTables t
left join dbo.DiningAreas a on a.Id = t.DiningAreaId
left join dbo.Meal_DiningTableCards c on c.Id = t.Id;

-- Handheld terminals (the number without its ":port") and the waiter logged in on each.
create table dbo.Meal_TerminalEmployee (
    TerminalNo varchar(50) primary key,
    EmployeeId uuid
);
