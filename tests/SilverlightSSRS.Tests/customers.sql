-- Rows of the stand-in catalogue's /Sales/Customers report (SELECT CustomerId, Name FROM Customers), and the
-- membership user whom LogonUser signs in (application "/", the password kept clear).
CREATE TABLE IF NOT EXISTS Customers (CustomerId int PRIMARY KEY, Name varchar(50));
INSERT INTO Customers VALUES (1, 'North Cycles'), (2, 'South Sports') ON CONFLICT DO NOTHING;
SELECT return_value FROM aspnet_membership_createuser('/', 'admin', 'admin#pass1', '', 'admin@example.test', NULL, NULL, true, now()::timestamp);
