-- Stand-in for the accounting software's SQL Server database (SQLite): the tables that Model
-- and the view moadian read, with a few invoices.
CREATE TABLE company (clientid TEXT, moadianapi TEXT, nameco TEXT, codemeli TEXT, privatekey TEXT);
INSERT INTO company VALUES ('A1B2C3', 'http://localhost:8090', 'شرکت نمونه', '10101234567', '');
CREATE TABLE [user] (usercode TEXT, password TEXT);
INSERT INTO [user] VALUES ('admin', '1234');
CREATE TABLE customer (customercode INT, customername TEXT, customertype INT, codemeli TEXT);
INSERT INTO customer VALUES (1, 'علی رضایی', 1, '0012345678'), (2, 'فروش نقدی', 1, '');
CREATE TABLE goods (goodscode INT, goodsname TEXT, sstid TEXT, vra NUMERIC);
INSERT INTO goods VALUES (1, 'Tea 500g', '2710000138624', 9), (2, 'Rice 10kg', '2720000114542', 0);
CREATE TABLE hfactor (factorcode INT, salescode INT, bsalescode INT, fdate INT, ftime TEXT,
  customercode INT, factortype TEXT, MoadianUID TEXT);
INSERT INTO hfactor VALUES (1, 101, 0, 14020315, '10:30:00', 1, 'فروش', NULL),
  (2, 102, 0, 14020320, '16:05:10', 2, 'فروش', NULL),
  (3, 0, 7, 14020402, '09:00:00', 1, 'برگشت از فروش', NULL);
CREATE TABLE dfactor (factorcode INT, goodscode INT, amount NUMERIC, fee NUMERIC, discount NUMERIC);
INSERT INTO dfactor VALUES (1, 1, 2, 500000, 100000), (1, 2, 1, 1200000, 0), (2, 1, 3, 500000, 0),
  (3, 2, 1, 1200000, 0);
