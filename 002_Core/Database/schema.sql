-- The MySQL side of the program's start (MariaDB 10.11): what buildClientDatabase and the
-- sign-in app's version check (LoadAppProceduresAndDataStructuresFromCloudNew) read.
-- Load with: mysql < 002_Core/Database/schema.sql   (safe to load again)

CREATE DATABASE IF NOT EXISTS centraldbset;

-- The client releases: buildClientDatabase (BaseCore.8.cs) reads the row of its VersionName
-- (BaseCore.VersionName); clientDB_VersionNumber is the schema version of the client's SQLite cache.
CREATE TABLE IF NOT EXISTS centraldbset.versions (
  idversions INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
  VersionName VARCHAR(45) NOT NULL,
  versionActive INT NOT NULL DEFAULT 0,
  clientDB_VersionNumber INT NOT NULL DEFAULT 0,
  UNIQUE KEY VersionName (VersionName)
);

-- The published apps' procedure lines, one set per AppID and AppVersion; the row with
-- ProcedureID 0 and ProcedureLine 0 is the app's header (addToPublishAppFromProcedureLine2, BaseCore.10.cs).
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
-- GetProceduresAsync serves them); the defaults keep the publish insert of BaseCore.10.cs working.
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
-- (GetChatHistyMessageAsync, BaseCore.6.cs), in the fields of SearchMessageResponse.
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
-- 0 when it has none (LoadAppProceduresAndDataStructuresFromCloudNew, BaseCore.40.cs, ExecuteScalar).
DROP PROCEDURE IF EXISTS centraldbset.clientBottomPublishedApps3;
DELIMITER //
CREATE PROCEDURE centraldbset.clientBottomPublishedApps3(IN AppIDIn INT)
BEGIN
  SELECT IFNULL(MAX(AppVersion), 0) FROM centraldbset.publishedapps
  WHERE AppID = AppIDIn AND ProcedureID = 0 AND ProcedureLine = 0 AND Active = 1;
END //
DELIMITER ;
