-- The MySQL side of the program's start (MariaDB 10.11): what buildClientDatabase and the
-- sign-in app's version check (LoadAppProceduresAndDataStructuresFromCloudNew) read.
-- Load with: mysql < Core/Database/schema.sql   (safe to load again)

CREATE DATABASE IF NOT EXISTS centraldbset;

-- The client releases: buildClientDatabase (BaseCore.ClientDatabaseAndForm.cs) reads the row of its VersionName
-- (BaseCore.VersionName); clientDB_VersionNumber is the schema version of the client's SQLite cache.
CREATE TABLE IF NOT EXISTS centraldbset.versions (
  idversions INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  VersionName VARCHAR(45) NOT NULL,
  versionActive INT NOT NULL DEFAULT 0,
  clientDB_VersionNumber INT NOT NULL DEFAULT 0,
  UNIQUE KEY VersionName (VersionName)
);

-- The published apps' procedure lines, one set per AppID and AppVersion; the row with
-- ProcedureID 0 and ProcedureLine 0 is the app's header (addToPublishAppFromProcedureLine2, BaseCore.EventsPublishingAndLogging.cs).
CREATE TABLE IF NOT EXISTS centraldbset.publishedapps (
  idpublishedapps INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL DEFAULT 0,
  AppID INT NOT NULL,
  AppVersion INT NOT NULL,
  ProcedureID INT NOT NULL DEFAULT 0,
  ProcedureLine INT NOT NULL DEFAULT 0,
  CommandID INT NOT NULL DEFAULT 0,
  ObjectNameResolved VARCHAR(500),
  Double1 DOUBLE NOT NULL DEFAULT 0, Double2 DOUBLE NOT NULL DEFAULT 0, Double3 DOUBLE NOT NULL DEFAULT 0,
  Double4 DOUBLE NOT NULL DEFAULT 0, Double5 DOUBLE NOT NULL DEFAULT 0,
  Integer1 INT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0,
  Integer4 INT NOT NULL DEFAULT 0, Integer5 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500), String2 VARCHAR(500), String3 VARCHAR(500), String4 VARCHAR(500), String5 VARCHAR(500),
  Enabled INT NOT NULL DEFAULT 1, Visible INT NOT NULL DEFAULT 1,
  OnOpen INT NOT NULL DEFAULT 0, OnClose INT NOT NULL DEFAULT 0, OnClick INT NOT NULL DEFAULT 0,
  OnDoubleClick INT NOT NULL DEFAULT 0, OnGesture INT NOT NULL DEFAULT 0, OnDrag INT NOT NULL DEFAULT 0,
  OnDragDrop INT NOT NULL DEFAULT 0, OnEnter INT NOT NULL DEFAULT 0, OnExit INT NOT NULL DEFAULT 0,
  OnKeyDown INT NOT NULL DEFAULT 0, OnKeyUp INT NOT NULL DEFAULT 0, OnMouseDown INT NOT NULL DEFAULT 0,
  OnMouseEnter INT NOT NULL DEFAULT 0, OnMouseLeave INT NOT NULL DEFAULT 0, OnMouseMove INT NOT NULL DEFAULT 0,
  OnMouseUp INT NOT NULL DEFAULT 0, OnMouseWheel INT NOT NULL DEFAULT 0, OnTap INT NOT NULL DEFAULT 0,
  OnTouch INT NOT NULL DEFAULT 0,
  Parent VARCHAR(500),
  Active INT NOT NULL DEFAULT 1,
  OnResize INT NOT NULL DEFAULT 0,
  KEY AppVersion (AppID, AppVersion)
);
-- The line fields that ProcedurelinesClass and the client table PublishAppProcedures hold (the backend's
-- GetProceduresAsync serves them); the defaults keep the publish insert of BaseCore.EventsPublishingAndLogging.cs working.
ALTER TABLE centraldbset.publishedapps
  ADD COLUMN IF NOT EXISTS CalledProcedureID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ObjectID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ParentID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS ExceptionProcedureID INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Integer6 INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Integer7 INT NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Double6 DOUBLE NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS Double7 DOUBLE NOT NULL DEFAULT 0,
  ADD COLUMN IF NOT EXISTS String6 VARCHAR(500),
  ADD COLUMN IF NOT EXISTS String7 VARCHAR(500);

-- The groups' chat messages: the backend's SearchMessages gives a group's messages sent after a time
-- (GetChatHistyMessageAsync, BaseCore.ChatMessages.cs), in the fields of SearchMessageResponse.
CREATE TABLE IF NOT EXISTS centraldbset.chatmessages (
  idchatmessages INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  groupGuid CHAR(36) NOT NULL,
  messageGuid CHAR(36) NOT NULL,
  senderUserId INT NOT NULL DEFAULT 0,
  senderName VARCHAR(200),
  message TEXT,
  deviceId VARCHAR(200),
  deviceType VARCHAR(45),
  sentTimeUtc DATETIME NOT NULL,
  timeZone VARCHAR(100),
  KEY GroupTime (groupGuid, sentTimeUtc)
);

-- The newest published version of an app: the highest AppVersion of its active header rows,
-- 0 when it has none (LoadAppProceduresAndDataStructuresFromCloudNew, BaseCore.LoadAppFromCloud.cs, ExecuteScalar).
DROP PROCEDURE IF EXISTS centraldbset.clientBottomPublishedApps3;
DELIMITER //
CREATE PROCEDURE centraldbset.clientBottomPublishedApps3(IN AppIDIn INT)
BEGIN
  SELECT IFNULL(MAX(AppVersion), 0) FROM centraldbset.publishedapps
  WHERE AppID = AppIDIn AND ProcedureID = 0 AND ProcedureLine = 0 AND Active = 1;
END //
DELIMITER ;

-- ===========================================================================================
-- The server side of the jobs (sign-up and sign-out, the desktop, coding and publishing, paired
-- tables, files, social search, devices, variables, accounts and payments): the tables and
-- stored procedures that the code names, each with the columns its SQL reads and writes.
-- ===========================================================================================

CREATE DATABASE IF NOT EXISTS valuesdb;
CREATE DATABASE IF NOT EXISTS history;
CREATE DATABASE IF NOT EXISTS payments;
CREATE DATABASE IF NOT EXISTS accounting;
CREATE DATABASE IF NOT EXISTS dbo;

-- ---- Sign-up, accounts and the apps a user uses --------------------------------------------

-- The accounts that history.createUserID makes (the code names no table for them).
CREATE TABLE IF NOT EXISTS history.users (
  UserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserName VARCHAR(255) NOT NULL,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY UserName (UserName)
);
-- The sign-in (functions_Integer 13) reads the password hash and ChangeRequired; the password line (14) sets them.
ALTER TABLE history.users
  ADD COLUMN IF NOT EXISTS Password VARCHAR(255) NULL,
  ADD COLUMN IF NOT EXISTS ChangeRequired INT NOT NULL DEFAULT 0;

-- The sessions that a sign-in starts (WebApis.CreateUserSessionIdAsync): the user and the device.
CREATE TABLE IF NOT EXISTS history.usersessionids (
  SessionID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  MACAddress VARCHAR(64) NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserID (UserID)
);

-- Sign-up (AddUser.CreateNewUserID, functions_Integer 10): the new account's id in OutUserID;
-- 0 when the name is taken.
DROP PROCEDURE IF EXISTS history.createUserID;
DELIMITER //
CREATE PROCEDURE history.createUserID(IN UserNameIn VARCHAR(255), IN ClientTimeIN DATETIME, OUT OutUserID INT)
BEGIN
  INSERT IGNORE INTO history.users(UserName, ClientTime) VALUES (UserNameIn, ClientTimeIN);
  SET OutUserID = IF(ROW_COUNT() = 1, LAST_INSERT_ID(), 0);
END //
DELIMITER ;

-- The account name of a user (the chat's senders, BaseCore.ChatMessages.cs, ExecuteScalar).
DROP PROCEDURE IF EXISTS history.AccountInfo;
DELIMITER //
CREATE PROCEDURE history.AccountInfo(IN UserIDIn INT)
BEGIN
  SELECT UserName FROM history.users WHERE UserID = UserIDIn;
END //
DELIMITER ;

-- A user of an app (history.createAppUserID); Status is what valuesdb.GetFollowingStatus reports.
CREATE TABLE IF NOT EXISTS history.appusers (
  AppUserID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AppID INT NOT NULL,
  UserID INT NOT NULL,
  AppName VARCHAR(255) NULL,
  Status INT NOT NULL DEFAULT 1,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  UNIQUE KEY AppUser (AppID, UserID)
);

-- The user's id in an app (functions_Integer 7, the launch of BaseCore.OpenSubapp3010.cs): the existing one, or a new one.
DROP PROCEDURE IF EXISTS history.createAppUserID;
DELIMITER //
CREATE PROCEDURE history.createAppUserID(IN InputAppID INT, IN InputUserID INT, IN ClientTimeIN DATETIME, IN AppNameIn VARCHAR(255), OUT OutAppUserID INT)
BEGIN
  INSERT IGNORE INTO history.appusers(AppID, UserID, AppName, ClientTime) VALUES (InputAppID, InputUserID, AppNameIn, ClientTimeIN);
  SELECT AppUserID INTO OutAppUserID FROM history.appusers WHERE AppID = InputAppID AND UserID = InputUserID;
END //
DELIMITER ;

-- The user's status in the app of that name (functions_Boolean 12: 1, 13: 2); 0 when the user has none.
DROP PROCEDURE IF EXISTS valuesdb.GetFollowingStatus;
DELIMITER //
CREATE PROCEDURE valuesdb.GetFollowingStatus(IN inUserID INT, IN InAppName VARCHAR(255), OUT statusOut INT)
BEGIN
  SET statusOut = IFNULL((SELECT Status FROM history.appusers WHERE UserID = inUserID
    AND AppName = REPLACE(LOWER(TRIM(InAppName)), ' ', '') ORDER BY AppUserID DESC LIMIT 1), 0);
END //
DELIMITER ;

-- ---- Sign-out ----------------------------------------------------------------------------

-- The finished sessions (userLogOutSessionRecord, BaseCore.cs).
CREATE TABLE IF NOT EXISTS history.usersessions (
  idUserSessions INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  MACAddress VARCHAR(64) NULL,
  UTCSessionStart DATETIME NULL, ClientSessionStart DATETIME NULL,
  UTCSessionEnd DATETIME NULL, ClientSessionEnd DATETIME NULL,
  UTCSessionDuration TIME NULL, ClientSessionDuration TIME NULL,
  KEY UserID (UserID)
);

DROP PROCEDURE IF EXISTS history.new_UserSessionsEnd;
DELIMITER //
CREATE PROCEDURE history.new_UserSessionsEnd(IN InputMacAddressIn VARCHAR(64), IN InputUserID INT,
  IN UTCSessionStartIn DATETIME, IN ClientSessionStartIn DATETIME, IN UTCSessionEndIn DATETIME, IN ClientSessionEndIn DATETIME,
  IN UTCSessionDurationIn TIME, IN ClientSessionDurationIn TIME)
BEGIN
  INSERT INTO history.usersessions(UserID, MACAddress, UTCSessionStart, ClientSessionStart, UTCSessionEnd, ClientSessionEnd,
    UTCSessionDuration, ClientSessionDuration)
  VALUES (InputUserID, InputMacAddressIn, UTCSessionStartIn, ClientSessionStartIn, UTCSessionEndIn, ClientSessionEndIn,
    UTCSessionDurationIn, ClientSessionDurationIn);
END //
DELIMITER ;

-- The sign-outs of AppLogOut and AppClose (CALL dbo.dE1_I_User_Logout / dE1_I_User_LogoutSession):
-- Session 0 is the user's sign-out, 1 the end of the session.
CREATE TABLE IF NOT EXISTS dbo.userlogouts (
  idUserLogouts INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  Session INT NOT NULL DEFAULT 0,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserID (UserID)
);

DROP PROCEDURE IF EXISTS dbo.dE1_I_User_Logout;
DELIMITER //
CREATE PROCEDURE dbo.dE1_I_User_Logout(IN UserIDIn INT)
BEGIN
  INSERT INTO dbo.userlogouts(UserID, Session) VALUES (UserIDIn, 0);
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS dbo.dE1_I_User_LogoutSession;
DELIMITER //
CREATE PROCEDURE dbo.dE1_I_User_LogoutSession(IN UserIDIn INT)
BEGIN
  INSERT INTO dbo.userlogouts(UserID, Session) VALUES (UserIDIn, 1);
END //
DELIMITER ;

-- ---- The desktop and the user's files and folders ------------------------------------------

-- A user's desktop: icons (Action 1, 2 removes: Integer1 the icon's UserSpecificID, Integer2 its
-- group, Integer3 its position), files (Action 31: String1 the encrypted name, String2 the type,
-- String3..5 video frames, Integer1 the size, Integer2 the folder, BlobStorageRefKey, FilesKey) and
-- folders (Action 32: Integer1 the folder's id, Integer2 its parent). The history holds every change,
-- valuesdb.userdesktop what stands now (fillDesktopIcon, fillLocalFileSystemDataTable, BaseCore.DesktopIconsAndFolderView.cs).
CREATE TABLE IF NOT EXISTS history.userdesktophistory (
  idUserDesktopHistory INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  UserSpecificID INT NOT NULL DEFAULT 0,
  Action INT NOT NULL DEFAULT 0,
  IconGroup INT NOT NULL DEFAULT 1, Position INT NOT NULL DEFAULT 0,
  DomainID INT NOT NULL DEFAULT 0, ContentType INT NOT NULL DEFAULT 0,
  Integer1 BIGINT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL, String5 VARCHAR(500) NULL,
  FilesKey INT NOT NULL DEFAULT 0,
  BlobStorageRefKey VARCHAR(255) NULL,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserSpecific (UserID, UserSpecificID)
);

CREATE TABLE IF NOT EXISTS valuesdb.userdesktop (
  UserID INT NOT NULL,
  UserSpecificID INT NOT NULL,
  idUserDesktopHistory INT NOT NULL DEFAULT 0,
  Action INT NOT NULL DEFAULT 0,
  IconGroup INT NOT NULL DEFAULT 1, Position INT NOT NULL DEFAULT 0,
  DomainID INT NOT NULL DEFAULT 0, ContentType INT NOT NULL DEFAULT 0,
  Integer1 BIGINT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL, String5 VARCHAR(500) NULL,
  FilesKey INT NOT NULL DEFAULT 0,
  BlobStorageRefKey VARCHAR(255) NULL,
  IsDeleted INT NOT NULL DEFAULT 0,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  PRIMARY KEY (UserID, UserSpecificID)
);

-- A user's file (insertUserFilesnew, BaseCore.BlobStorageFiles.cs): a desktop file row (Action 31) in the folder
-- FileFolderIDIn, in the history and in what stands now.
DROP PROCEDURE IF EXISTS history.new_PersonalFile;
DELIMITER //
CREATE PROCEDURE history.new_PersonalFile(IN UserIDIn INT, IN NewFileNameIn VARCHAR(500), IN ClientTimeIN DATETIME,
  IN FileLocationIn VARCHAR(255), IN FrameLocation1In VARCHAR(500), IN FrameLocation2In VARCHAR(500), IN FrameLocation3In VARCHAR(500),
  IN FileTypeIn VARCHAR(45), IN FileSizeIn BIGINT, IN FileFolderIDIn INT)
BEGIN
  DECLARE nextID, newID INT;
  SELECT IFNULL(MAX(UserSpecificID), 0) + 1 INTO nextID FROM history.userdesktophistory WHERE UserID = UserIDIn;
  INSERT INTO history.userdesktophistory(UserID, UserSpecificID, Action, Integer1, Integer2, String1, String2, String3, String4, String5,
    BlobStorageRefKey, ClientTime)
  VALUES (UserIDIn, nextID, 31, FileSizeIn, FileFolderIDIn, NewFileNameIn, FileTypeIn, FrameLocation1In, FrameLocation2In, FrameLocation3In,
    FileLocationIn, ClientTimeIN);
  SET newID = LAST_INSERT_ID();
  UPDATE history.userdesktophistory SET FilesKey = newID WHERE idUserDesktopHistory = newID;
  INSERT INTO valuesdb.userdesktop(UserID, UserSpecificID, idUserDesktopHistory, Action, Integer1, Integer2, String1, String2, String3,
    String4, String5, FilesKey, BlobStorageRefKey, ClientTime)
  SELECT UserID, UserSpecificID, idUserDesktopHistory, Action, Integer1, Integer2, String1, String2, String3, String4, String5, FilesKey,
    BlobStorageRefKey, ClientTime FROM history.userdesktophistory WHERE idUserDesktopHistory = newID;
END //
DELIMITER ;

-- A user's folder (a dropped folder, BaseCore.FileDragDrop.cs): a desktop folder row (Action 32) in the folder
-- FolderParentIDIn; its id (Integer1) comes back in NewFolderIDOut.
DROP PROCEDURE IF EXISTS history.new_FolderName;
DELIMITER //
CREATE PROCEDURE history.new_FolderName(IN UserIDIn INT, IN NewFolderNameIn VARCHAR(500), IN ClientTimeIN DATETIME,
  IN FolderParentIDIn INT, OUT NewFolderIDOut INT)
BEGIN
  DECLARE nextID INT;
  SELECT IFNULL(MAX(UserSpecificID), 0) + 1 INTO nextID FROM history.userdesktophistory WHERE UserID = UserIDIn;
  INSERT INTO history.userdesktophistory(UserID, UserSpecificID, Action, Integer2, String1, ClientTime)
  VALUES (UserIDIn, nextID, 32, FolderParentIDIn, NewFolderNameIn, ClientTimeIN);
  SET NewFolderIDOut = LAST_INSERT_ID();
  UPDATE history.userdesktophistory SET Integer1 = NewFolderIDOut WHERE idUserDesktopHistory = NewFolderIDOut;
  INSERT INTO valuesdb.userdesktop(UserID, UserSpecificID, idUserDesktopHistory, Action, Integer1, Integer2, String1, ClientTime)
  VALUES (UserIDIn, nextID, NewFolderIDOut, 32, NewFolderIDOut, FolderParentIDIn, NewFolderNameIn, ClientTimeIN);
END //
DELIMITER ;

-- The files shared in a domain (history.new_sharedFiles); a bitmap or a modify line reads
-- BlobStorageRefKey by idSharedFiles (BaseCore.DrawBitmap9113.cs, ModifyControls.ImageContainer.cs).
CREATE TABLE IF NOT EXISTS history.sharedfiles (
  idSharedFiles INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DomainID INT NOT NULL DEFAULT 0,
  UserID INT NOT NULL,
  FileName VARCHAR(500) NULL,
  BlobStorageRefKey VARCHAR(255) NULL,
  FileType VARCHAR(45) NULL,
  FileSize INT NOT NULL DEFAULT 0,
  FolderID INT NOT NULL DEFAULT 0,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

DROP PROCEDURE IF EXISTS history.new_sharedFiles;
DELIMITER //
CREATE PROCEDURE history.new_sharedFiles(IN DominIDIn INT, IN UserIDIn INT, IN NewFileNameIn VARCHAR(500), IN ClientTimeIN DATETIME,
  IN FileLocationIn VARCHAR(255), IN FileTypeIn VARCHAR(45), IN FileSizeIn INT, IN FileFolderIDIn INT)
BEGIN
  INSERT INTO history.sharedfiles(DomainID, UserID, FileName, ClientTime, BlobStorageRefKey, FileType, FileSize, FolderID)
  VALUES (DominIDIn, UserIDIn, NewFileNameIn, ClientTimeIN, FileLocationIn, FileTypeIn, FileSizeIn, FileFolderIDIn);
END //
DELIMITER ;

-- The files a user added (the background image of BaseCore.ClientDatabaseAndForm.cs reads the row of its file name).
CREATE TABLE IF NOT EXISTS centraldbset.filesystemhistory (
  idFileSystemHistory INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  FileName VARCHAR(255) NOT NULL,
  FileType VARCHAR(45) NULL,
  Action VARCHAR(45) NOT NULL,
  fileDescriptionID INT NOT NULL DEFAULT 0,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY FileName (UserID, FileName)
);

-- A device's backgrounds (BaseCore.DrawBitmap9113.cs): Action 1 a user's choice, 3 the device's own.
CREATE TABLE IF NOT EXISTS history.macaddressownershiphistory (
  idMACAddressOwnershipHistory INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  Action INT NOT NULL,
  UserID INT NOT NULL DEFAULT 0,
  MACAddress VARCHAR(64) NOT NULL,
  BackgroundLocation INT NOT NULL DEFAULT 0,
  UTCTime DATETIME NULL,
  ClientTime DATETIME NULL,
  KEY MACAddress (MACAddress, Action)
);

-- ---- Coding and publishing ---------------------------------------------------------------

-- The coding apps' lines as they stand now (valuesdb.codinglines: ID is the line's id, AppSpecificID
-- the history record that last set it; the row with ProcedureID 0 and ProcedureLine 0 is the app's
-- header, String1 its name) and every change to them (history.codinglineshistory: AppSpecificID is
-- the record's id, ID the line's, Action what was done, ReferenceRow the AppSpecificID it refers to).
CREATE TABLE IF NOT EXISTS valuesdb.codinglines (
  ID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  AppSpecificID INT NOT NULL DEFAULT 0,
  UserID INT NOT NULL, AppID INT NOT NULL,
  ProcedureID INT NOT NULL DEFAULT 0, ProcedureLine INT NOT NULL DEFAULT 0, CommandID INT NOT NULL DEFAULT 0,
  ObjectNameResolved VARCHAR(500) NULL,
  Double1 DOUBLE NOT NULL DEFAULT 0, Double2 DOUBLE NOT NULL DEFAULT 0, Double3 DOUBLE NOT NULL DEFAULT 0, Double4 DOUBLE NOT NULL DEFAULT 0,
  Double5 DOUBLE NOT NULL DEFAULT 0, Double6 DOUBLE NOT NULL DEFAULT 0, Double7 DOUBLE NOT NULL DEFAULT 0,
  Integer1 INT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0, Integer4 INT NOT NULL DEFAULT 0,
  Integer5 INT NOT NULL DEFAULT 0, Integer6 INT NOT NULL DEFAULT 0, Integer7 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL,
  String5 VARCHAR(500) NULL, String6 VARCHAR(500) NULL, String7 VARCHAR(500) NULL,
  Parent VARCHAR(500) NULL, ParentID INT NOT NULL DEFAULT 0,
  Active INT NOT NULL DEFAULT 1, IsActive INT NOT NULL DEFAULT 1, Commented INT NOT NULL DEFAULT 0,
  Contributor INT NOT NULL DEFAULT 0, ObjectID INT NOT NULL DEFAULT 0,
  CalledProcedureID INT NOT NULL DEFAULT 0, ExceptionProcedureID INT NOT NULL DEFAULT 0,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserApp (UserID, AppID)
);

CREATE TABLE IF NOT EXISTS history.codinglineshistory (
  AppSpecificID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ID INT NOT NULL DEFAULT 0,
  Action INT NOT NULL DEFAULT 0, ReferenceRow INT NOT NULL DEFAULT 0,
  UserID INT NOT NULL, AppID INT NOT NULL,
  ProcedureID INT NOT NULL DEFAULT 0, ProcedureLine INT NOT NULL DEFAULT 0, CommandID INT NOT NULL DEFAULT 0,
  ObjectNameResolved VARCHAR(500) NULL,
  Double1 DOUBLE NOT NULL DEFAULT 0, Double2 DOUBLE NOT NULL DEFAULT 0, Double3 DOUBLE NOT NULL DEFAULT 0, Double4 DOUBLE NOT NULL DEFAULT 0,
  Double5 DOUBLE NOT NULL DEFAULT 0, Double6 DOUBLE NOT NULL DEFAULT 0, Double7 DOUBLE NOT NULL DEFAULT 0,
  Integer1 INT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0, Integer4 INT NOT NULL DEFAULT 0,
  Integer5 INT NOT NULL DEFAULT 0, Integer6 INT NOT NULL DEFAULT 0, Integer7 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL,
  String5 VARCHAR(500) NULL, String6 VARCHAR(500) NULL, String7 VARCHAR(500) NULL,
  Parent VARCHAR(500) NULL, ParentID INT NOT NULL DEFAULT 0,
  Active INT NOT NULL DEFAULT 1, IsActive INT NOT NULL DEFAULT 1, Commented INT NOT NULL DEFAULT 0,
  Contributor INT NOT NULL DEFAULT 0, ObjectID INT NOT NULL DEFAULT 0,
  CalledProcedureID INT NOT NULL DEFAULT 0, ExceptionProcedureID INT NOT NULL DEFAULT 0,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserApp (UserID, AppID)
);

-- Every active line of the user's coding app (BaseCore.LoadCodingData.cs, BaseCore.ProcedureLineSync.cs).
DROP PROCEDURE IF EXISTS centraldbset.addProcedureLineForAppCommandID1000;
DELIMITER //
CREATE PROCEDURE centraldbset.addProcedureLineForAppCommandID1000(IN UserIDIn INT, IN AppIDIn INT)
BEGIN
  SELECT * FROM valuesdb.codinglines WHERE UserID = UserIDIn AND AppID = AppIDIn AND IsActive = 1
  ORDER BY ProcedureID, ProcedureLine;
END //
DELIMITER ;

DROP PROCEDURE IF EXISTS centraldbset.addProcedureLineForSubAppS;
DELIMITER //
CREATE PROCEDURE centraldbset.addProcedureLineForSubAppS(IN UserIDIn INT, IN AppIDIn INT)
BEGIN
  SELECT * FROM valuesdb.codinglines WHERE UserID = UserIDIn AND AppID = AppIDIn AND IsActive = 1
  ORDER BY ProcedureID, ProcedureLine;
END //
DELIMITER ;

-- The newest change record of the app, in one column named max(AppSpecificID) (BaseCore.ProcedureLineSync.cs, BaseCore.ProcedureLineHistory.cs).
DROP PROCEDURE IF EXISTS centraldbset.addProcedureLineForAppCommandID1000MaxAppSpecificID;
DELIMITER //
CREATE PROCEDURE centraldbset.addProcedureLineForAppCommandID1000MaxAppSpecificID(IN UserIDIn INT, IN AppIDIn INT)
BEGIN
  SELECT max(AppSpecificID) FROM history.codinglineshistory WHERE UserID = UserIDIn AND AppID = AppIDIn;
END //
DELIMITER ;

-- The app's change records after the newest one the client holds, in order.
DROP PROCEDURE IF EXISTS history.new_getLastestAppLines;
DELIMITER //
CREATE PROCEDURE history.new_getLastestAppLines(IN UserIDIn INT, IN AppIDIn INT, IN maxLocalAppSpecificID INT)
BEGIN
  SELECT * FROM history.codinglineshistory WHERE UserID = UserIDIn AND AppID = AppIDIn AND AppSpecificID > maxLocalAppSpecificID
  ORDER BY AppSpecificID;
END //
DELIMITER ;

-- The lines of a coding app as they are published (addToPublishAppFromProcedureLine2, BaseCore.EventsPublishingAndLogging.cs,
-- copies them into centraldbset.publishedapps).
CREATE TABLE IF NOT EXISTS centraldbset.appprocedurelines (
  idappprocedurelines INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL, AppID INT NOT NULL,
  ProcedureID INT NOT NULL DEFAULT 0, ProcedureLine INT NOT NULL DEFAULT 0, CommandID INT NOT NULL DEFAULT 0,
  ObjectNameResolved VARCHAR(500) NULL,
  Double1 DOUBLE NOT NULL DEFAULT 0, Double2 DOUBLE NOT NULL DEFAULT 0, Double3 DOUBLE NOT NULL DEFAULT 0,
  Double4 DOUBLE NOT NULL DEFAULT 0, Double5 DOUBLE NOT NULL DEFAULT 0,
  Integer1 INT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0, Integer3 INT NOT NULL DEFAULT 0,
  Integer4 INT NOT NULL DEFAULT 0, Integer5 INT NOT NULL DEFAULT 0,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL, String5 VARCHAR(500) NULL,
  Enabled INT NOT NULL DEFAULT 1, Visible INT NOT NULL DEFAULT 1,
  OnOpen INT NOT NULL DEFAULT 0, OnClose INT NOT NULL DEFAULT 0, OnClick INT NOT NULL DEFAULT 0,
  OnDoubleClick INT NOT NULL DEFAULT 0, OnGesture INT NOT NULL DEFAULT 0, OnDrag INT NOT NULL DEFAULT 0,
  OnDragDrop INT NOT NULL DEFAULT 0, OnEnter INT NOT NULL DEFAULT 0, OnExit INT NOT NULL DEFAULT 0,
  OnKeyDown INT NOT NULL DEFAULT 0, OnKeyUp INT NOT NULL DEFAULT 0, OnMouseDown INT NOT NULL DEFAULT 0,
  OnMouseEnter INT NOT NULL DEFAULT 0, OnMouseLeave INT NOT NULL DEFAULT 0, OnMouseMove INT NOT NULL DEFAULT 0,
  OnMouseUp INT NOT NULL DEFAULT 0, OnMouseWheel INT NOT NULL DEFAULT 0, OnTap INT NOT NULL DEFAULT 0,
  OnTouch INT NOT NULL DEFAULT 0, OnResize INT NOT NULL DEFAULT 0,
  Parent VARCHAR(500) NULL,
  Active INT NOT NULL DEFAULT 1,
  KEY UserApp (UserID, AppID)
);

-- The published names: an alias points at its domain's app number and current version.
CREATE TABLE IF NOT EXISTS centraldbset.appaliases (
  idappaliases INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  aliasname VARCHAR(255) NOT NULL,
  aliasnameresolved VARCHAR(255) NOT NULL,
  appnumber INT NOT NULL DEFAULT 0,
  currentversion INT NOT NULL DEFAULT 0,
  activereference INT NOT NULL DEFAULT 1,
  KEY aliasnameresolved (aliasnameresolved)
);

-- The domains (apps' names) and their ids: publishing looks up DomainNameResolved, the search's
-- app name reads DomainName (BaseCtlr.SocialMedialSearch.cs).
CREATE TABLE IF NOT EXISTS centraldbset.domainleases (
  DomainID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DomainName VARCHAR(255) NOT NULL,
  DomainNameResolved VARCHAR(255) NOT NULL,
  UNIQUE KEY DomainNameResolved (DomainNameResolved)
);

-- ---- Paired tables -------------------------------------------------------------------------

-- The tables of a domain (BaseCore.PairedTableSync.cs): name, text type and key of table DomainTableID.
CREATE TABLE IF NOT EXISTS valuesdb.pairedtablenames (
  DomainResolved VARCHAR(255) NOT NULL,
  DomainTableID INT NOT NULL,
  DomainTableName VARCHAR(255) NOT NULL,
  TextType INT NOT NULL DEFAULT 0,
  EncryptionKey VARCHAR(255) NULL,
  PRIMARY KEY (DomainResolved, DomainTableID)
);

-- The rows of those tables as they stand (valuesdb.paired) and every change (history.paired, with
-- ActionID), both ordered by TableSpecificID (FillMtable, BaseCore.FillMtable.cs).
CREATE TABLE IF NOT EXISTS valuesdb.paired (
  DomainResolved VARCHAR(255) NOT NULL, DomainTableID INT NOT NULL, TableSpecificID INT NOT NULL,
  AppUserID INT NOT NULL DEFAULT 0, EntryFromSubapp INT NOT NULL DEFAULT 0,
  ServerUTC DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Boolean1 TINYINT NULL, Boolean2 TINYINT NULL, Boolean3 TINYINT NULL, Boolean4 TINYINT NULL,
  DateTime1 DATETIME NULL, DateTime2 DATETIME NULL, DateTime3 DATETIME NULL, DateTime4 DATETIME NULL,
  Double1 DOUBLE NULL, Double2 DOUBLE NULL, Double3 DOUBLE NULL, Double4 DOUBLE NULL,
  File1 VARCHAR(255) NULL, File2 VARCHAR(255) NULL, File3 VARCHAR(255) NULL, File4 VARCHAR(255) NULL,
  Integer1 INT NULL, Integer2 INT NULL, Integer3 INT NULL, Integer4 INT NULL,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL, String5 VARCHAR(500) NULL,
  String6 VARCHAR(500) NULL, String7 VARCHAR(500) NULL, String8 VARCHAR(500) NULL, String9 VARCHAR(500) NULL, String10 VARCHAR(500) NULL,
  EString1 TEXT NULL, EString2 TEXT NULL, EString3 TEXT NULL, EString4 TEXT NULL, EString5 TEXT NULL,
  EString6 TEXT NULL, EString7 TEXT NULL, EString8 TEXT NULL, EString9 TEXT NULL, EString10 TEXT NULL,
  PRIMARY KEY (DomainResolved, DomainTableID, TableSpecificID)
);

CREATE TABLE IF NOT EXISTS history.paired (
  TableSpecificID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  DomainResolved VARCHAR(255) NOT NULL, DomainTableID INT NOT NULL,
  ActionID INT NOT NULL DEFAULT 0,
  AppUserID INT NOT NULL DEFAULT 0, EntryFromSubapp INT NOT NULL DEFAULT 0,
  ServerUTC DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  Boolean1 TINYINT NULL, Boolean2 TINYINT NULL, Boolean3 TINYINT NULL, Boolean4 TINYINT NULL,
  DateTime1 DATETIME NULL, DateTime2 DATETIME NULL, DateTime3 DATETIME NULL, DateTime4 DATETIME NULL,
  Double1 DOUBLE NULL, Double2 DOUBLE NULL, Double3 DOUBLE NULL, Double4 DOUBLE NULL,
  File1 VARCHAR(255) NULL, File2 VARCHAR(255) NULL, File3 VARCHAR(255) NULL, File4 VARCHAR(255) NULL,
  Integer1 INT NULL, Integer2 INT NULL, Integer3 INT NULL, Integer4 INT NULL,
  String1 VARCHAR(500) NULL, String2 VARCHAR(500) NULL, String3 VARCHAR(500) NULL, String4 VARCHAR(500) NULL, String5 VARCHAR(500) NULL,
  String6 VARCHAR(500) NULL, String7 VARCHAR(500) NULL, String8 VARCHAR(500) NULL, String9 VARCHAR(500) NULL, String10 VARCHAR(500) NULL,
  EString1 TEXT NULL, EString2 TEXT NULL, EString3 TEXT NULL, EString4 TEXT NULL, EString5 TEXT NULL,
  EString6 TEXT NULL, EString7 TEXT NULL, EString8 TEXT NULL, EString9 TEXT NULL, EString10 TEXT NULL,
  KEY DomainTable (DomainResolved, DomainTableID)
);

-- ---- The apps' variables ---------------------------------------------------------------------

-- A user's variables of an app, read after UpdateID (updateVariableTable, BaseCore.IncomingUpdates.cs), and their
-- history (InsertVariableData, BaseCore.ExecuteQueryProcedure.cs: the value goes into the column its data type names).
CREATE TABLE IF NOT EXISTS valuesdb.appvariables (
  UpdateID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL, AppID INT NOT NULL,
  VariableName VARCHAR(255) NOT NULL, VariableType INT NOT NULL DEFAULT 0,
  BooleanValue TINYINT NULL, DateValue DATE NULL, DateTimeValue DATETIME NULL, FloatValue DOUBLE NULL,
  IntegerValue INT NULL, TextValue TEXT NULL, TimeValue TIME NULL,
  KEY UserApp (UserID, AppID)
);

CREATE TABLE IF NOT EXISTS history.appvariables (
  idAppVariables INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL, AppID INT NOT NULL,
  VariableName VARCHAR(255) NOT NULL, VariableType INT NOT NULL DEFAULT 0,
  BooleanValue TINYINT NULL, DateValue DATE NULL, DateTimeValue DATETIME NULL, FloatValue DOUBLE NULL,
  IntegerValue INT NULL, TextValue TEXT NULL, TimeValue TIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP
);

-- ---- Social search ---------------------------------------------------------------------------

-- Every search step (BaseCore.Methods.cs): ActionID 1 a name, 2 a platform's find (PlatformID; 1
-- the web address, 21 the icon) in String1..3, Integer1/2.
CREATE TABLE IF NOT EXISTS history.socialsearch (
  idSocialSearch INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ActionID INT NOT NULL DEFAULT 0,
  PlatformID INT NOT NULL DEFAULT 0,
  EntityName VARCHAR(255) NULL,
  EntityNameResolved VARCHAR(255) NOT NULL,
  String1 TEXT NULL, String2 TEXT NULL, String3 TEXT NULL,
  Integer1 INT NOT NULL DEFAULT 0, Integer2 INT NOT NULL DEFAULT 0,
  IsUser INT NOT NULL DEFAULT 0,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY EntityNameResolved (EntityNameResolved, PlatformID)
);

-- The searches' history that the search panel and new searches read (BaseCore.SearchTable.cs,
-- BaseCtlr.SocialMedialSearch.cs): the steps written into history.socialsearch.
CREATE OR REPLACE VIEW centraldbset.socialsearchhistory AS SELECT * FROM history.socialsearch;

-- ---- Payments and accounting -----------------------------------------------------------------

-- An approved card payment (ChargeCreditCard.Run): ConfirmationIN is the gateway's transaction id.
-- Only the card's last four digits are kept; the security code is not stored.
CREATE TABLE IF NOT EXISTS payments.cardpayments (
  idCardPayments INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  UserID INT NOT NULL,
  Amount DECIMAL(12,2) NOT NULL,
  CardLastFour VARCHAR(4) NOT NULL,
  ExpirationDate VARCHAR(10) NOT NULL,
  Confirmation VARCHAR(64) NOT NULL,
  ClientTime DATETIME NULL,
  UTCTime DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
  KEY UserID (UserID)
);

DROP PROCEDURE IF EXISTS payments.new_cardPayment;
DELIMITER //
CREATE PROCEDURE payments.new_cardPayment(IN UserIDIn INT, IN AmountIn DECIMAL(12,2), IN CardNumberIn VARCHAR(32),
  IN ExpirationDateIn VARCHAR(10), IN CVVIn VARCHAR(8), IN ClientTimeIN DATETIME, IN ConfirmationIN VARCHAR(64))
BEGIN
  INSERT INTO payments.cardpayments(UserID, Amount, CardLastFour, ExpirationDate, ClientTime, Confirmation)
  VALUES (UserIDIn, AmountIn, RIGHT(CardNumberIn, 4), ExpirationDateIn, ClientTimeIN, ConfirmationIN);
END //
DELIMITER ;

-- A company's contacts (SharedLogics.GetcontactId): the company's contact id in ContactIDOut, 0 when it has none.
CREATE TABLE IF NOT EXISTS accounting.contacts (
  ContactID INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  CompanyID INT NOT NULL,
  KEY CompanyID (CompanyID)
);

DROP PROCEDURE IF EXISTS accounting.GetContactID;
DELIMITER //
CREATE PROCEDURE accounting.GetContactID(IN CompanyIDIn INT, OUT ContactIDOut INT)
BEGIN
  SET ContactIDOut = IFNULL((SELECT MIN(ContactID) FROM accounting.contacts WHERE CompanyID = CompanyIDIn), 0);
END //
DELIMITER ;
-- Error reports and their history.
-- errorreporting: one row per failed procedure line (ReportError.reportError, columns from its comment), written
-- through ConnectionStrings:MySqlServer, whose Database=history names this database.
CREATE DATABASE IF NOT EXISTS history;
CREATE TABLE IF NOT EXISTS history.errorreporting (
  errorUID BIGINT NOT NULL AUTO_INCREMENT,
  errorNumber BIGINT DEFAULT NULL,
  message TEXT,
  date DATE DEFAULT NULL,
  time TIME DEFAULT NULL,
  UserID INT DEFAULT NULL,
  os VARCHAR(100) DEFAULT NULL,
  IPAddress VARCHAR(100) DEFAULT NULL,
  DatabaseName VARCHAR(100) DEFAULT NULL,
  ServerName VARCHAR(100) DEFAULT NULL,
  PRIMARY KEY (errorUID)
);
-- The error log of the same failure, naming the app, procedure and line (BaseCore.ErrorLogging, BaseCore.EventsPublishingAndLogging.cs).
CREATE TABLE IF NOT EXISTS history.loggingtablehistory (
  idloggingtablehistory BIGINT NOT NULL AUTO_INCREMENT,
  UserID INT DEFAULT NULL,
  exception_linenumber INT DEFAULT NULL,
  exception_classes VARCHAR(255) DEFAULT NULL,
  message TEXT,
  stack_traces TEXT,
  application_up_time DOUBLE DEFAULT NULL,
  ClientTime DATETIME DEFAULT NULL,
  errorProcedureLine_Info VARCHAR(255) DEFAULT NULL,
  PRIMARY KEY (idloggingtablehistory)
);
-- Released resources; the newest ResourceType 10 row is the Windows installer (UpdateGeneralTableSettings,
-- BaseCore-sharedLogicsIntegration.cs).
CREATE TABLE IF NOT EXISTS history.resourcehistory (
  idResourceHistory INT NOT NULL AUTO_INCREMENT,
  ResourceType INT NOT NULL DEFAULT 0,
  Integer1 INT NOT NULL DEFAULT 0,
  String1 TEXT,
  PRIMARY KEY (idResourceHistory)
);
