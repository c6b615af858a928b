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
    No varchar(30),
    BusinessHourId int,
    OperatorId uuid,
    VolumeOfConsumption numeric(18, 2) not null default 0,
    DiscountCategory smallint not null default 0,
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

-- A table's session (one arranged table) on a bill, with its guests.
create table dbo.Meal_ArrangedTables (
    Id uuid primary key,
    BillId uuid not null references dbo.Meal_Bills (Id),
    DiningTableId uuid,
    NumberOfAdults int not null default 0,
    ArrangeDatetime timestamp not null default localtimestamp
);

-- The dishes of an order slip (Meal_CaptainsOrders); Dues4Food is the line's amount.
create table dbo.Meal_OrderFoods (
    Id uuid primary key,
    CaptainsOrderId uuid not null references dbo.Meal_CaptainsOrders (Id),
    FoodId uuid,
    Quantity numeric(18, 2) not null default 0,
    Price numeric(18, 2) not null default 0,
    Dues4Food numeric(18, 2) not null default 0,
    IsConsignment boolean not null default false
);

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
