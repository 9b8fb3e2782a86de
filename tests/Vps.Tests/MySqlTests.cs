/*
 * Tests MySQLDB and the MySQL panels (UserControl3 adds a database, UserControl4 manages one)
 * against a MariaDB server, logged in as root. For each test, the constructor creates the backup
 * folder and replaces the DbMySqlConfig row that the panels read. Each test uses one random name
 * for both its database and its main user. Dispose drops that database and every account built
 * from the name, so tests do not share leftovers.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using VHost;
using Xunit;

namespace Vps.Tests
{
    /// <summary>The MySQL jobs against MariaDB, through MySQLDB as the panels join it.</summary>
    public class MySqlTests : IDisposable
    {
        /// <summary>
        /// Uses the root password that SettingsTests restores after each change, so both classes
        /// connect with the same credentials.
        /// </summary>
        static readonly string Root = SettingsTests.MySqlConn(SettingsTests.RootPw);
        /// <summary>
        /// "t" plus 10 hex digits makes an 11-character name that is used as the database name and
        /// as the user name.
        /// </summary>
        readonly string db = "t" + Guid.NewGuid().ToString("N").Substring(0, 10);
        readonly string bakPath = Path.Combine(Path.GetTempPath(), "vps-mysql-bak");
        readonly MySQLDB mysql = new MySQLDB(Root);

        public MySqlTests()
        {
            Directory.CreateDirectory(bakPath);
            EasyAccess access = new EasyAccess();
            access.ExecuteNonQuery("delete from DbMySqlConfig");
            // The panels take the root login and the backup folder from this row, so the backup
            // written later is found in bakPath.
            access.ExecuteNonQuery("insert into DbMySqlConfig (RootUser,RootPw,RootDbName,DBServer,DBDataPath,DBDataBakePath) values ('root','" + SettingsTests.RootPw + "','mysql','localhost','/usr/bin/','" + bakPath + "')");
        }

        public void Dispose()
        {
            // "if exists" lets cleanup run even when a test never created the database or failed
            // before doing so.
            Run("drop database if exists `" + db + "`");
            // This covers the local user, the remote '%' account made by the add panel, and the
            // extra "x" user one test adds.
            Run("drop user if exists '" + db + "'@localhost, '" + db + "'@'%', '" + db + "x'@localhost");
        }

        static DataTable Query(string conn, string sql)
        {
            // Both helpers add this connector option to every connection string they use.
            return MySqlHelper.ExecuteDataSet(conn + ";Allow User Variables=True", CommandType.Text, sql).Tables[0];
        }

        static void Run(string sql, string conn = null)
        {
            MySqlHelper.ExecuteNonQuery((conn ?? Root) + ";Allow User Variables=True", CommandType.Text, sql);
        }

        string UserConn(string user, string pwd)
        {
            return "Data Source=localhost;User ID=" + user + ";Password=" + pwd + ";DataBase=" + db;
        }

        string Grants(string user)
        {
            // All grant rows are joined with ";" so one Contains or DoesNotContain check searches
            // every grant at once.
            return string.Join(";", Query(Root, "show grants for '" + user + "'@localhost").Rows.Cast<DataRow>().Select(r => r[0].ToString()));
        }

        static XElement XmlEntry(string name)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySqlDb.xml");
            // SingleOrDefault returns null when the entry is missing, which the drop test relies
            // on, and throws if the name appears twice.
            return XDocument.Load(file).Root.Elements("Database").SingleOrDefault(e => (string)e.Attribute("Name") == name);
        }

        UserControl3 AddPanel(string name, string size, bool remote)
        {
            UserControl3 panel = new UserControl3();
            MessageBoxes.Field<TextBox>(panel, "txtDbName").Text = name;
            // The user name matches the database name so that Dispose's user drops also remove the
            // accounts this panel creates.
            MessageBoxes.Field<TextBox>(panel, "txtUserName").Text = db;
            MessageBoxes.Field<TextBox>(panel, "txtPassword").Text = "pw1";
            MessageBoxes.Field<TextBox>(panel, "txtDbSize").Text = size;
            MessageBoxes.Field<CheckBox>(panel, "chkOutVisitor").Checked = remote;
            return panel;
        }

        [Fact]
        public void AddPanelCreatesTheDatabaseItsUserSizeAndRemoteAccount()
        {
            // The panel shows one box whose lines are joined with "\r\n": creation, size and
            // remote access.
            string message = Assert.Single(MessageBoxes.Click(AddPanel(db, "20", true), "btnAdd_Click"));

            Assert.Equal("创建数据库成功\r\n数据库大小:20M\r\n设置用户远程访问成功", message);
            // Logging in as the new user and asking for database() proves that the user exists,
            // that the password works and that the user can use the new database.
            Assert.Equal(db, Query(UserConn(db, "pw1"), "select database()").Rows[0][0]);
            Assert.Equal("20", (string)XmlEntry(db).Attribute("MaxSize"));
            // A row with Host '%' is the remote account that the checked box asks for.
            Assert.Equal(1, Query(Root, "select * from mysql.user where User='" + db + "' and Host='%'").Rows.Count);
        }

        [Fact]
        public void AddPanelRefusesAnEmptyNameAndAnExistingDatabaseIsKept()
        {
            // A name made only of a space is refused just like an empty one.
            Assert.Equal(new[] { "请输入数据库名" }, MessageBoxes.Click(AddPanel(" ", "", false), "btnAdd_Click"));

            mysql.CreatDb(db, db, "pw1");
            Run("create table keep (id int)", UserConn(db, "pw1"));
            // Creating the same database again reports an error, and the check below shows that
            // the existing table survives.
            Assert.StartsWith("创建数据库错误", mysql.CreatDb(db, db + "x", "pw2"));
            Assert.Equal(1, Query(Root, "select * from information_schema.tables where table_schema='" + db + "' and table_name='keep'").Rows.Count);
        }

        [Fact]
        public void UsersPasswordsAndGrantsChange()
        {
            mysql.CreatDb(db, db, "pw1");
            Assert.Equal("创建数据库用户成功", mysql.AddDbUser(db, db + "x", "pw2"));
            Assert.Equal("能够正确连接数据库", MySqlHelper.CheckState(UserConn(db + "x", "pw2")));

            Assert.Equal("修改用户本地密码成功", mysql.ModifyPwd(db, db, "pw3"));
            Assert.Equal("能够正确连接数据库", MySqlHelper.CheckState(UserConn(db, "pw3")));

            // SetDbRead removes ALL PRIVILEGES, and SetDbWrite grants them on the database again.
            Assert.Equal("移出权限成功", mysql.SetDbRead(db, db));
            Assert.DoesNotContain("ALL PRIVILEGES", Grants(db));
            Assert.Equal("添加权限成功", mysql.SetDbWrite(db, db));
            Assert.Contains("GRANT ALL PRIVILEGES ON `" + db + "`.*", Grants(db));

            mysql.SetDbRead(db, db);
            // After a read-only change, ModifyDbSize restores full privileges and writes the new
            // size to the XML entry.
            Assert.Equal("修改数据库大小" + db + "成功", mysql.ModifyDbSize(db, 50));
            Assert.Contains("GRANT ALL PRIVILEGES ON `" + db + "`.*", Grants(db));
            Assert.Equal("50", (string)XmlEntry(db).Attribute("MaxSize"));
        }

        [Fact]
        public void ManagePanelListsSizesBacksUpRestoresAndDrops()
        {
            mysql.CreatDb(db, db, "pw1");
            Run("create table t1 (id int); insert into t1 values (1),(2)", UserConn(db, "pw1"));
            mysql.RegisterDbInXml(db, db, 10);
            UserControl4 panel = new UserControl4();
            MessageBoxes.Click(panel, "UserControl4_Load");
            // The grid's DataSource is the size table the load built; each row pairs a database
            // name with its size.
            DataTable sizes = (DataTable)MessageBoxes.Field<DataGridView>(panel, "dataGridView1").DataSource;
            Assert.Contains(sizes.Rows.Cast<DataRow>(), r => r["dbname"].ToString() == db && Convert.ToInt64(r["dbsize"]) > 0);

            MessageBoxes.Field<TextBox>(panel, "txtDbName").Text = db;
            MessageBoxes.Field<TextBox>(panel, "txtUserName").Text = db;
            MessageBoxes.Field<TextBox>(panel, "txtPassword").Text = "pw1";
            // The backup writes <db>.sql into the stored backup folder, and that file is read back
            // next.
            Assert.Equal(new[] { "备份数据库信息" }, MessageBoxes.Click(panel, "btnBackUp_Click"));
            Assert.Contains("CREATE TABLE `t1`", File.ReadAllText(Path.Combine(bakPath, db + ".sql")));
            Run("drop table t1", UserConn(db, "pw1"));
            // The restore replays the dump, so t1 comes back with its two rows after being
            // dropped.
            Assert.Equal(new[] { "还原数据库成功" }, MessageBoxes.Click(panel, "btnRestore_Click"));
            Assert.Equal(2L, Convert.ToInt64(Query(UserConn(db, "pw1"), "select count(*) from t1").Rows[0][0]));
            MessageBoxes.Field<TextBox>(panel, "txtPassword").Text = "wrong";
            // With a wrong password in the box, the restore reports an error instead of
            // succeeding.
            Assert.StartsWith("还原数据库错误", Assert.Single(MessageBoxes.Click(panel, "btnRestore_Click")));

            Assert.Equal(new[] { "删除数据库成功" }, MessageBoxes.Click(panel, "btnDrop_Click"));
            Assert.Equal(0, Query(Root, "show databases like '" + db + "'").Rows.Count);
            Assert.Equal(0, Query(Root, "select * from mysql.user where User='" + db + "' and Host='localhost'").Rows.Count);
            Assert.Null(XmlEntry(db));
            // Dropping an already dropped database returns an error-prefixed text instead of
            // throwing.
            Assert.StartsWith("删除数据库错误", mysql.DropDb(db, db));
        }
    }
}
