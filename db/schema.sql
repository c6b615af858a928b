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
