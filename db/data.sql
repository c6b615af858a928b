-- The rows the program needs to start. Operator 001's password is 123 (HotelPassword.EncryptPasswordDES).
insert into dbo.Employees (EmployeeNo, EmployeeName, Password) values ('001', '系统管理员', 'n0DXYnX5IWs=');
-- One business period covering the whole day.
insert into dbo.BussinessHours (Id, BusinessHourNo, BusinessHourName, BeginTime, EndTime, IsFirstHours, IsInActive) values (1, '01', '全天', '06:00:00', '06:00:00', true, false);
-- The hotel's own details.
insert into dbo.HotelBaseInfo (HotelNo, HotelName) values ('001', '本店');
-- The outside web services' addresses: the local stand-in server (stubs/StandInServer).
insert into dbo.Meal_EnvironmentSettings (ParamCode, ParamValue) values
    ('WeixinCloudUrl', 'http://127.0.0.1:18765/'),
    ('WshAddress', 'http://127.0.0.1:18765/wsh/api_url'),
    ('ErpLordeDorAddress', 'http://127.0.0.1:18765/erp/upload'),
    ('WeixinResponseReserved', 'index.php/api/order/reservation'),
    ('CheckhhyPayStatus', 'api-app/v1/pay/status'),
    ('WhyOpenCard', 'api-app/v1/card/open');
-- The hotel PMS interface's version (Eissoft.EisVersion), 1 unless set otherwise.
insert into dbo.IBelleZaSettings (SettingKey, SettingValue) values ('EisVersion', '1');

-- The checkout and bill-number options that the basic settings page (TabPageMealSettings) shows and saves.
insert into dbo.Meal_EnvironmentSettings (ParamCode, ParamValue) values
    ('OddmentSetting', 'Remain'), ('IsEnableCheckoutHavingUnsubmittedFoods', 'False'), ('PrintBillWhenCheckout', 'False'),
    ('AskPrintBillWhenCheck', 'False'), ('IsHoldCheckoutSettings', 'False'), ('IsClearupTableAfterCheckout', 'False'),
    ('IsMultipleFoodPrice', 'False'), ('IsNeedWaiter', 'False'), ('IsConsignmentNotInsertSCM', 'False'),
    ('IsUseOpenTableDeposit', 'False'), ('PartPayPrint', 'False'), ('IsContainBarSerialNumber', 'False'),
    ('SerialNoReturnCount', '2'), ('SerialNoReturnType', 'Date'), ('DateFormat', 'YearMonthDay'), ('BillSerialNoConut', '4');

-- The payment methods the checkout knows by their Id (NewCheckOut: 1 cash, 2 treat, 3 voucher,
-- 4 charged to an account, 5 member card).
insert into dbo.PaymentMethods (Id, PaymentMethodNo, PaymentMethodName) values
    (1, '91', '现金'), (2, '92', '招待'), (3, '93', '代金券'), (4, '94', '挂账'), (5, '95', '会员卡');
select setval(pg_get_serial_sequence('dbo.paymentmethods', 'id'), 5);
-- The wallet-payment gateway (MobilePayments, AliPayClass): the local stand-in server.
insert into dbo.Meal_EnvironmentSettings (ParamCode, ParamValue) values ('ZHFBServerAddress', 'http://127.0.0.1:18765/zhfb/');
-- The cashier counter of a station not registered by its own address: the loopback address,
-- which each station's lookup tries last (MealEnvironment.atCashierCounter).
insert into dbo.CashierCounters (Id, CashierCounterNo, CashierCounterName, IPAddress) values (gen_random_uuid(), '01', '收银台', '127.0.0.1');
