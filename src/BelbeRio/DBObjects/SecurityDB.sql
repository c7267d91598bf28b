-- The signature database (GlobalObjects.GetSecurityDBPath()). Two readers use it:
--  * cDataLoader.FilldataFromDB reads the table that an eSecScanType [Title] names, one
--    signature per row, from the first column (TEXT, never NULL);
--  * cInstallUpdate reads the table that an eDatabaseUpdateTables member names: per malware Id,
--    Data holds a binary-serialized list (List<string>; List<long> in Md5Hash;
--    Dictionary<string, List<string>> in Browsers), and writes it to the <Title> cache file.
-- SQLite table names ignore case, so clsid/CLSID, services/Services and Productids/ProductIds are
-- one table each for both readers: every row has a Signature, and the row that carries a
-- malware's list has its Id and Data too (cInstallUpdate skips rows without them).

CREATE TABLE DatabaseDetail (Version INTEGER);

CREATE TABLE files (Signature TEXT NOT NULL);
CREATE TABLE folders (Signature TEXT NOT NULL);
CREATE TABLE softwares (Signature TEXT NOT NULL);
CREATE TABLE regkeyvalues (Signature TEXT NOT NULL);
CREATE TABLE tasks (Signature TEXT NOT NULL);
CREATE TABLE chrmext (Signature TEXT NOT NULL);
CREATE TABLE chrmfiles (Signature TEXT NOT NULL);
CREATE TABLE ffxext (Signature TEXT NOT NULL);
CREATE TABLE ffxfiles (Signature TEXT NOT NULL);
CREATE TABLE ieurls (Signature TEXT NOT NULL);

CREATE TABLE CLSID (Signature TEXT NOT NULL, Id INTEGER UNIQUE, Data BLOB);
CREATE TABLE Services (Signature TEXT NOT NULL, Id INTEGER UNIQUE, Data BLOB);
CREATE TABLE ProductIds (Signature TEXT NOT NULL, Id INTEGER UNIQUE, Data BLOB);

-- The text columns are stored through GlobalObjects.EncryptDecryptString.
CREATE TABLE MalwareDetails (Id INTEGER PRIMARY KEY, MalwareCategory TEXT, MalwareCategoryDescription TEXT, MalwareName TEXT, ThreatLevel INTEGER);

CREATE TABLE Md5Hash (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE Registry (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE RegistrySetting (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE Browsers (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE Plugins (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE ChromeFiles (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE ChromeExtentions (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FirefoxFiles (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FirefoxExtentions (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE URLS (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE IEExtension (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE StartupTask (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FolderNames (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FoldersPath (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FileNames (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FilesPath (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE IESearch (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE ChromeSearch (Id INTEGER PRIMARY KEY, Data BLOB);
CREATE TABLE FirefoxSearch (Id INTEGER PRIMARY KEY, Data BLOB);
-- The hosts files that the hosts-file check reads, relative to the search folders; their
-- known-bad checksums are listed in Md5Hash.
CREATE TABLE HostFiles (Id INTEGER PRIMARY KEY, Data BLOB);
