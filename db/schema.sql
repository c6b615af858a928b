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
    CustomerId uuid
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

-- Dining tables of an area; LevelType 0 hall table, 1 private room (EnumDiningTableLevelType).
create table dbo.DiningTables (
    Id uuid primary key,
    DiningTableNo varchar(20) not null,
    DiningTableName varchar(50) not null,
    DiningAreaId uuid not null references dbo.DiningAreas (Id),
    LevelType smallint not null default 0
);

-- A table's arrangement in a business period: Status as EnumDiningTableStatus (4 reserved, 2 dining, ...);
-- AssociatedOrderId is the reservation it was arranged for.
create table dbo.Meal_ArrangedTables (
    Id uuid primary key,
    DiningTableId uuid not null references dbo.DiningTables (Id),
    AssociatedOrderId uuid,
    BillId uuid,
    Status smallint not null,
    BusinessDate date not null,
    BusinessHourId int not null,
    ArrangeDatetime timestamp not null,
    NumberOfAdults int not null default 0,
    OperatorId uuid
);

create table dbo.Meal_OrderFoods (
    Id uuid primary key,
    CaptainsOrderId uuid not null,
    FoodId uuid not null,
    Quantity numeric(18, 2) not null,
    Price numeric(18, 2) not null
);

-- CRM: companies, customers, and the temporary customers that reservations create.
create table dbo.Companies (
    Id uuid primary key,
    CompanyNo varchar(20) not null,
    CompanyName varchar(100) not null,
    Spell varchar(20),
    Tel varchar(30),
    Fax varchar(30),
    Address varchar(200),
    HasContract boolean not null default false,
    Comment varchar(500)
);

create table dbo.Customers (
    Id uuid primary key,
    No varchar(20) not null,
    CustomerName varchar(50) not null,
    Mobile varchar(30),
    Telephone varchar(30),
    Comment varchar(500)
);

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
