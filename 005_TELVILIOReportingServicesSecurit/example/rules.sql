-- Data of the example's business rule (subscriptions.xml, "business rule"): mail only when an invoice is overdue.
CREATE TABLE IF NOT EXISTS Invoices (InvoiceId int PRIMARY KEY, Customer varchar(50), Overdue int NOT NULL);
INSERT INTO Invoices VALUES (1, 'North Cycles', 0), (2, 'South Sports', 0) ON CONFLICT DO NOTHING;
-- Customers, read by the report /Sales/Customers of the report-server stand-in's catalogue (a rule report of two columns).
CREATE TABLE IF NOT EXISTS Customers (CustomerId int PRIMARY KEY, Name varchar(50));
INSERT INTO Customers VALUES (1, 'North Cycles'), (2, 'South Sports') ON CONFLICT DO NOTHING;
