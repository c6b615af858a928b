-- The rows the program needs to start. Operator 001's password is 123 (HotelPassword.EncryptPasswordDES).
insert into dbo.Employees (EmployeeNo, EmployeeName, Password) values ('001', '系统管理员', 'n0DXYnX5IWs=');
