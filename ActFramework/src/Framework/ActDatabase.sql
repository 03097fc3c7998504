-- Schema of a database on the server (run by ActFramework.Convert into a new database, batches split at GO):
-- users with their accounting-link setting, contacts with the map from the old database's ids, accounting links.
CREATE TABLE TBL_USER (USERID uniqueidentifier NOT NULL PRIMARY KEY, USERNAME nvarchar(50) NOT NULL, PASSWORD nvarchar(50) NULL)
GO
CREATE TABLE TBL_AL_USERCONFIG (USERID uniqueidentifier NOT NULL PRIMARY KEY, USEACCOUNTINGLINK bit NOT NULL)
GO
CREATE TABLE TBL_CONTACT (CONTACTID uniqueidentifier NOT NULL PRIMARY KEY, FULLNAME nvarchar(128) NULL)
GO
CREATE TABLE TBL_CONTACT_EXTERNALMAP (CONTACTID uniqueidentifier NOT NULL, EXTERNALID nvarchar(64) NOT NULL, SOURCEID uniqueidentifier NOT NULL)
GO
CREATE TABLE TBL_AL_DRIVERCONFIG (LinkDriverCLSID uniqueidentifier NOT NULL PRIMARY KEY, AppName nvarchar(128) NULL, ConnectString nvarchar(1024) NULL, IsCurrentDriver bit NOT NULL)
GO
CREATE TABLE TBL_AL_LINK (LinkID uniqueidentifier NOT NULL PRIMARY KEY, LinkDriverCLSID uniqueidentifier NOT NULL, BackOfficeTypeNum int NOT NULL, BackOfficeId nvarchar(255) NULL,
	ContactId uniqueidentifier NOT NULL, IsPrimaryLink bit NOT NULL, BackOfficeHash nvarchar(255) NULL, FrontOfficeHash nvarchar(255) NULL)
GO
