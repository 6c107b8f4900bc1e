-- The SQL Server stand-in's test database, as SQLServerForm's defaults expect it: northwind, user sa
-- with an empty password.
DROP DATABASE IF EXISTS northwind;
CREATE DATABASE northwind;
USE northwind;
CREATE TABLE Shippers (ShipperID INT PRIMARY KEY, CompanyName VARCHAR(40));
INSERT INTO Shippers VALUES (1, 'Speedy Express'), (2, 'United Package');
CREATE TABLE `Odd]Name` (ID INT, Note VARCHAR(20));
INSERT INTO `Odd]Name` VALUES (1, 'first'), (2, 'second');
CREATE VIEW ShipperNames AS SELECT CompanyName FROM Shippers;
CREATE OR REPLACE USER sa@localhost IDENTIFIED BY '';
GRANT ALL ON northwind.* TO sa@localhost;
