CREATE TABLE [dbo].[CustomerSalesInformation]
(
    [ID] INTEGER IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Name] NVARCHAR(50) NOT NULL,
    [Sales] MONEY NOT NULL
)
