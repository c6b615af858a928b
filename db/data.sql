-- The rows the program needs to start. Operator 001's password is 123 (HotelPassword.EncryptPasswordDES).
insert into dbo.Employees (EmployeeNo, EmployeeName, Password) values ('001', '系统管理员', 'n0DXYnX5IWs=');
-- One business period covering the whole day.
insert into dbo.BussinessHours (Id, BusinessHourNo, BusinessHourName, BeginTime, EndTime, IsFirstHours, IsInActive) values (1, '01', '全天', '06:00:00', '06:00:00', true, false);
