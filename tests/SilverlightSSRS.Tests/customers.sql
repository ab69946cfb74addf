-- Rows of the stand-in catalogue's /Sales/Customers report (SELECT CustomerId, Name FROM Customers).
CREATE TABLE IF NOT EXISTS Customers (CustomerId int PRIMARY KEY, Name varchar(50));
INSERT INTO Customers VALUES (1, 'North Cycles'), (2, 'South Sports') ON CONFLICT DO NOTHING;
