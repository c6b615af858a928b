-- The rows the program needs to start. Operator 001's password is 123 (HotelPassword.EncryptPasswordDES).
insert into dbo.Employees (EmployeeNo, EmployeeName, Password) values ('001', '系统管理员', 'n0DXYnX5IWs=');
-- One business period covering the whole day.
insert into dbo.BussinessHours (Id, BusinessHourNo, BusinessHourName, BeginTime, EndTime, IsFirstHours, IsInActive) values (1, '01', '全天', '06:00:00', '06:00:00', true, false);
-- The checkout and bill-number options that the basic settings page (TabPageMealSettings) shows and saves.
insert into dbo.Meal_EnvironmentSettings (ParamCode, ParamValue) values
    ('OddmentSetting', 'Remain'), ('IsEnableCheckoutHavingUnsubmittedFoods', 'False'), ('PrintBillWhenCheckout', 'False'),
    ('AskPrintBillWhenCheck', 'False'), ('IsHoldCheckoutSettings', 'False'), ('IsClearupTableAfterCheckout', 'False'),
    ('IsMultipleFoodPrice', 'False'), ('IsNeedWaiter', 'False'), ('IsConsignmentNotInsertSCM', 'False'),
    ('IsUseOpenTableDeposit', 'False'), ('PartPayPrint', 'False'), ('IsContainBarSerialNumber', 'False'),
    ('SerialNoReturnCount', '2'), ('SerialNoReturnType', 'Date'), ('DateFormat', 'YearMonthDay'), ('BillSerialNoConut', '4');
