using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Xunit;

namespace Vps.Tests
{
    /// <summary>
    /// MsSQLDB's jobs against the SQL Server stand-in, which must already be running on
    /// 127.0.0.1:1433 with sa password vpssa. Each test makes its own databases and logins, and
    /// drops them at its end.
    /// </summary>
    public class MsSqlTests : IDisposable
    {
        const string Sa = "Data Source=127.0.0.1,1433;Initial Catalog=master;User ID=sa;Password=vpssa";
        const string Ok = "能够正确连接数据库";
        /// <summary>
        /// Static, so the folder is created once, when the type is first used, and every test's
        /// files land in it under their own random names.
        /// </summary>
        static readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vps-sql-" + Guid.NewGuid().ToString("N"))).FullName;
        readonly MsSQLDB db = new MsSQLDB(Sa);
        /// <summary>
        /// A name is recorded before its database or login is created, so cleanup still covers it
        /// when the create call or a later assertion fails.
        /// </summary>
        readonly List<string> made = new List<string>(), logins = new List<string>();

        public void Dispose()
        {
            // Newest first: a restored database holds the user of the one it was backed up from.
            made.Reverse();
            // Each database was made with the login name plus "u", so DropDb gets that pair back.
            foreach (string name in made) db.DropDb(name, name + "u");
            // Errors are ignored because a recorded login may never have been created, for example
            // when its transaction was rolled back.
            foreach (string login in logins)
                try { MsSQLDB.ExecuteTransQuery(Sa, new[] { "exec sp_droplogin N'" + login + "'" }); }
                catch (SqlException) { }
        }

        // Without pooling each check is a fresh login.
        static string Conn(string database, string user, string pwd)
        {
            return "Data Source=127.0.0.1,1433;Initial Catalog=" + database + ";User ID=" + user + ";Password=" + pwd + ";Pooling=false";
        }

        /// <summary>
        /// "t" plus the first 12 hex digits of a GUID gives a 13-character name that starts with a
        /// letter, for example "t" followed by twelve lowercase hex digits.
        /// </summary>
        static string NewName() { return "t" + Guid.NewGuid().ToString("N").Substring(0, 12); }

        /// <summary>Creates a database whose login is its name plus "u", with password pw1.</summary>
        string NewDb(string suffix = "")
        {
            string name = NewName() + suffix;
            // Added to made before CreateDb runs, so Dispose drops the database even if this
            // assertion fails.
            made.Add(name);
            Assert.Equal("创建" + name + "成功", db.CreateDb(name, name + "u", "pw1", Dir, 50, 20));
            return name;
        }

        [Fact]
        public void CheckStateTellsARightPasswordFromAWrongOne()
        {
            Assert.Equal(Ok, MsSQLDB.CheckState(Sa));
            Assert.Contains("Login failed", MsSQLDB.CheckState(Sa.Replace("vpssa", "wrong")));
        }

        [Fact]
        public void CreateDbMakesTheFilesAndALoginThatLogsInButNotTwice()
        {
            string name = NewDb();
            Assert.True(File.Exists(Path.Combine(Dir, name + ".mdf")));
            Assert.True(File.Exists(Path.Combine(Dir, name + "_log.ldf")));
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn(name, name + "u", "pw1")));
            // A second create under a taken database name returns an error-prefixed message
            // instead of throwing.
            Assert.StartsWith("创建" + name + "错误", db.CreateDb(name, name + "v", "pw1", Dir, 50, 20));
            // A login that is taken: the database is made, the user's failure is told.
            string other = NewName();
            made.Add(other);
            Assert.StartsWith("创建" + other + "成功添加用户错误", db.CreateDb(other, name + "u", "pw1", Dir, 50, 20));
        }

        [Fact]
        public void GetDBSizeReportsANewDatabaseIn3072KB()
        {
            // The size comes back as text in kilobytes, for example "3072" for a database that was
            // just created.
            Assert.Equal("3072", db.GetDBSize(NewDb()));
        }

        [Fact]
        public void ModifyDbSizeSetsTheDataFileMaxSizeInMegabytes()
        {
            string name = NewDb();
            Assert.Equal("修改数据库大小" + name + "成功", db.ModifyDbSize(name, 100));
            // sysfiles gives maxsize in 8 KB pages, so 100 MB becomes 100 * 1024 / 8 = 12800
            // pages.
            Assert.Equal(100 * 1024 / 8, db.GetTableBySql("select maxsize from [" + name + "].dbo.sysfiles").Rows[0][0]);
        }

        [Fact]
        public void ModifyPwdLetsTheNewPasswordLogIn()
        {
            string name = NewDb();
            Assert.Equal("修改密码成功", db.ModifyPwd(name, name + "u", "pw2"));
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn(name, name + "u", "pw2")));
            // The old password must stop working, which shows the change replaced it and did not
            // add a second credential.
            Assert.Contains("Login failed", MsSQLDB.CheckState(Conn(name, name + "u", "pw1")));
        }

        [Fact]
        public void DBOfflineClosesTheDatabaseAndDBOnlineOpensIt()
        {
            string name = NewDb();
            Assert.Equal("数据库脱机成功", db.DBOffline(name));
            // While the database is offline, GetDBSize returns a message that contains "offline"
            // instead of a number.
            Assert.Contains("offline", db.GetDBSize(name));
            Assert.Equal("数据库联机成功", db.DBOnline(name));
            Assert.Equal("3072", db.GetDBSize(name));
        }

        [Fact]
        public void BackUpThenRestoreOverAnotherDatabase()
        {
            // The source's name is longer than 20 characters, the device takes it whole.
            string source = NewDb("_longer_name"), target = NewDb(), bak = Dir + "\\" + source + ".bak";
            Assert.Equal("成功", db.BackUpDataBase(source, bak));
            Assert.True(File.Exists(Path.Combine(Dir, source + ".bak")));

            // The result joins three success texts: one for the restore, one for reassigning
            // rights and one for the new owner.
            Assert.Equal("恢复成功重新分配权限成功重新设置数据库OWner成功", db.RestoreDataBase(target, bak, Dir, target + "u"));
            DataTable files = db.GetTableBySql("select name, filename from [" + target + "].dbo.sysfiles");
            // The logical file name keeps the source database's name, while the physical file is
            // moved to the target's name inside Dir.
            Assert.Equal(source, files.Rows[0][0]);
            Assert.Equal(Dir + "\\" + target + ".mdf", files.Rows[0][1]);
            // The backup's own user came back with it.
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn(target, source + "u", "pw1")));
        }

        [Fact]
        public void RestoreDataBaseFromAMissingFileThrows()
        {
            // A backup file that does not exist makes the restore throw instead of returning an
            // error text.
            Assert.Throws<SqlException>(() => db.RestoreDataBase(NewName(), Dir + "\\missing.bak", Dir, "nobody"));
        }

        [Fact]
        public void DropLogEmptiesTheLogFile()
        {
            string name = NewDb(), log = Path.Combine(Dir, name + "_log.ldf");
            // The log must be non-empty first; otherwise the zero-length check after DropLog would
            // prove nothing.
            Assert.NotEqual(0, new FileInfo(log).Length);
            Assert.Equal("清空日志成功", db.DropLog(name));
            Assert.Equal(0, new FileInfo(log).Length);
        }

        [Fact]
        public void AddUserLetsALoginInAndDropUserTakesItAway()
        {
            string name = NewDb(), user = name + "x";
            Assert.Equal("添加用户成功", db.AddUser(name, user, "pw3"));
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn(name, user, "pw3")));
            Assert.Equal("删除成功", db.DropUser(name, user));
            Assert.Contains("Login failed", MsSQLDB.CheckState(Conn(name, user, "pw3")));
        }

        [Fact]
        public void DropDbRemovesTheDatabaseAndItsFiles()
        {
            string name = NewDb();
            Assert.Equal("删除成功", db.DropDb(name, name + "u"));
            Assert.False(File.Exists(Path.Combine(Dir, name + ".mdf")));
            Assert.False(File.Exists(Path.Combine(Dir, name + "_log.ldf")));
            // DataTable.Select filters the sysdatabases rows in memory; no match means the
            // database is gone.
            Assert.Empty(db.GetTableBySql("select name from master.dbo.sysdatabases").Select("name = '" + name + "'"));
        }

        [Fact]
        public void ExecuteTransQueryKeepsAllStatementsOrNoneAfterAFailingOne()
        {
            string a = NewName(), b = NewName();
            logins.AddRange(new[] { a, b });
            string addA = "exec sp_addlogin N'" + a + "', 'pw'", addB = "exec sp_addlogin N'" + b + "', 'pw'";
            // The second addA fails because that login already exists, and the whole batch rolls
            // back. The first addA is therefore undone too, so login a cannot sign in.
            Assert.Throws<SqlException>(() => MsSQLDB.ExecuteTransQuery(Sa, new[] { addA, addA }));
            Assert.Contains("Login failed", MsSQLDB.CheckState(Conn("master", a, "pw")));

            // Two statements that both succeed are committed together and return true.
            Assert.True(MsSQLDB.ExecuteTransQuery(Sa, new[] { addA, addB }));
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn("master", a, "pw")));
            Assert.Equal(Ok, MsSQLDB.CheckState(Conn("master", b, "pw")));
        }
    }
}
