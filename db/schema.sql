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
create table if not exists dbo.FoodTypes (
    Id uuid primary key,
    FoodTypeNo varchar(20) not null,
    FoodTypeName varchar(50) not null
);

create table if not exists dbo.Foods (
    Id uuid primary key,
    No varchar(20) not null,
    FoodName varchar(100) not null,
    FoodTypeId uuid,
    Price numeric(18, 2) not null default 0,
    ProcessTime int,
    Specification varchar(20),
    Description varchar(500),
    FoodSmallPhoto bytea
);

create table if not exists dbo.ClubCardTypes (
    Id uuid primary key,
    ClubCardTypeNo varchar(20) not null,
    ClubCardTypeName varchar(50) not null,
    Discount numeric(5, 2) not null default 1
);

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
select l.Id, l.IsDeleted, f.FoodName, f.No, f.Price, t.FoodTypeName, f.ProcessTime, f.Specification, f.Description
from dbo.DataChangedLogs l left join dbo.Foods f on f.Id = l.BusinessId left join dbo.FoodTypes t on t.Id = f.FoodTypeId
where l.BusinessName = 'Foods';

create view dbo.V_ClubCardTypes_ChangedLogs as
select l.Id, l.IsDeleted, c.ClubCardTypeNo, c.ClubCardTypeName, c.Discount
from dbo.DataChangedLogs l left join dbo.ClubCardTypes c on c.Id = l.BusinessId
where l.BusinessName = 'ClubCardTypes';

create view dbo.V_Foods_ImageChangedLogs as
select l.Id, f.No, f.FoodSmallPhoto
from dbo.ImageChangedLogs l join dbo.Foods f on f.Id = l.BusinessId
where l.BusinessName = 'Foods';
