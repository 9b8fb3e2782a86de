-- Settings database of the panels; EasyAccess makes the database file from this on first use.
CREATE TABLE WebSiteConfig (ID INTEGER PRIMARY KEY AUTOINCREMENT, WebPath TEXT, PHPIniPath TEXT);
CREATE TABLE DbMySqlConfig (ID INTEGER PRIMARY KEY AUTOINCREMENT, RootUser TEXT, RootPw TEXT, RootDbName TEXT, DBServer TEXT, DBDataPath TEXT, DBDataBakePath TEXT);
CREATE TABLE DbMsSqlConfig (ID INTEGER PRIMARY KEY AUTOINCREMENT, RootUser TEXT, RootPw TEXT, RootDbName TEXT, DBServer TEXT, DBDataPath TEXT, DBDataBakePath TEXT);
