CREATE TABLE [dbo].[userinfo] ([Id] INT IDENTITY PRIMARY KEY, [username] NVARCHAR (50) NULL, [password] NVARCHAR (50) NULL);
CREATE TABLE [dbo].[admininfo] ([Id] INT IDENTITY PRIMARY KEY, [username] NVARCHAR (50) NULL, [password] NVARCHAR (50) NULL);
CREATE TABLE [dbo].[prodinfo] ([Id] INT IDENTITY PRIMARY KEY, [prodname] NVARCHAR (50) NULL, [prodprice] INT NOT NULL,
    [imgpath] NVARCHAR (200) NULL, [date] NVARCHAR (50) NULL, [prod_description] NVARCHAR (4000) NULL, [end_date] NVARCHAR (50) NULL);
CREATE TABLE [dbo].[request] ([Id] INT IDENTITY PRIMARY KEY, [uid] INT NOT NULL, [prodname] NVARCHAR (50) NULL, [prodprice] INT NOT NULL,
    [imgpath] NVARCHAR (200) NULL, [date] NVARCHAR (50) NULL, [prod_description] NVARCHAR (4000) NULL, [end_date] NVARCHAR (50) NULL);
CREATE TABLE [dbo].[user_prod] ([Id] INT IDENTITY PRIMARY KEY, [uid] INT NOT NULL, [pid] INT NOT NULL);
INSERT INTO [dbo].[admininfo] ([username], [password]) VALUES ('admin', 'admin');
