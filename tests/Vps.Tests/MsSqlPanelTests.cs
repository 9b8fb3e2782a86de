/*
 * Drives the SQL Server settings panel (UserControl7) and the add-database panel (UserControl8)
 * through their private handlers, using MessageBoxes to capture each box's text. Both panels read
 * their settings from the DbMsSqlConfig row that EasyAccess reaches. Each test clears or rewrites
 * that row before it builds a panel, so a leftover row from another test cannot change which path
 * the handlers take.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Vps.Tests
{
    /// <summary>The SQL Server panels' own logic, against the stand-in on 127.0.0.1:1433 (sa / vpssa).</summary>
    public class MsSqlPanelTests
    {
        /// <summary>
        /// The string ends at "Password=", so appending a password gives the exact text the panel
        /// is expected to build from its boxes.
        /// </summary>
        const string Sa = "Data Source=127.0.0.1,1433;Initial Catalog=master;User ID=sa;Password=";

        static TextBox Box(Control panel, string name) { return MessageBoxes.Field<TextBox>(panel, name); }

        [Fact]
        public void MsSqlSettingsSaveReloadTestTheConnectionAndChangeTheAdminPassword()
        {
            // With no row, the first save has to take the adding path, and the assertion below
            // checks for that message ending.
            new EasyAccess().ExecuteNonQuery("delete from DbMsSqlConfig");
            UserControl7 panel = new UserControl7();
            MessageBoxes.Click(panel, "UserControl7_Load");
            Box(panel, "txtRootPw").Text = "vpssa";
            Box(panel, "txtMsSqlServer").Text = "127.0.0.1,1433";
            Box(panel, "txtDataPath").Text = "/tmp/vps-mssql-data";
            // No stored connection yet: the password change fails, the settings are still added.
            Assert.EndsWith("添加配置成功", Assert.Single(MessageBoxes.Click(panel, "btnSave_Click")));
            Assert.Equal(Sa + "vpssa", Box(panel, "txtConnStr").Text);
            // The test button shows the checked connection's result as one message box. With a
            // wrong password, that message carries the server's own "Login failed" text.
            Assert.Equal(new[] { "能够正确连接数据库" }, MessageBoxes.Click(panel, "btnTest_Click"));
            Box(panel, "txtConnStr").Text = Sa + "wrong";
            Assert.Contains("Login failed", Assert.Single(MessageBoxes.Click(panel, "btnTest_Click")));

            // A second panel that loads the same row shows whether the first save really reached
            // the database.
            UserControl7 reopened = new UserControl7();
            MessageBoxes.Click(reopened, "UserControl7_Load");
            Assert.Equal("/tmp/vps-mssql-data", Box(reopened, "txtDataPath").Text);
            Box(reopened, "txtRootPw").Text = "vpssa2";
            // This save changes the server's sa login password, so the finally block always sets
            // it back; without that, every later test that logs in as sa would fail.
            try
            {
                Assert.Equal(new[] { "修改密码成功修改配置成功" }, MessageBoxes.Click(reopened, "btnSave_Click"));
                // Pooling=false forces a new login, so the check reaches the server instead of
                // reusing a pooled connection opened under the old password.
                Assert.Equal("能够正确连接数据库", MsSQLDB.CheckState(Sa + "vpssa2;Pooling=false"));
                // A single row shows that the second save updated the stored settings instead of
                // adding another row.
                Assert.Equal(1, new EasyAccess().ExecuteDataTable("select * from DbMsSqlConfig").Rows.Count);
            }
            finally
            {
                Box(reopened, "txtRootPw").Text = "vpssa";
                MessageBoxes.Click(reopened, "btnSave_Click");
            }
            Assert.Equal("能够正确连接数据库", MsSQLDB.CheckState(Sa + "vpssa;Pooling=false"));
        }

        [Fact]
        public void AddMsSqlDatabaseRefusesAnEmptyNameAndPutsTheFilesInTheStoredDataFolder()
        {
            // A folder named by a new GUID starts empty, so the file checks below see only what
            // this test made.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "vps-mssql-" + Guid.NewGuid().ToString("N"))).FullName;
            EasyAccess access = new EasyAccess();
            access.ExecuteNonQuery("delete from DbMsSqlConfig");
            // Both stored paths point at the new folder; the panel takes the data-file location
            // from this row, not from its own boxes.
            access.ExecuteNonQuery("insert into DbMsSqlConfig (RootUser,RootPw,RootDbName,DBServer,DBDataPath,DBDataBakePath) values ('sa','vpssa','master','127.0.0.1,1433',@p0,@p0)", dir);

            UserControl8 panel = new UserControl8();
            // An empty name gives one message and nothing else: no database files appear in the
            // folder.
            Assert.Equal(new[] { "请输入数据库名" }, MessageBoxes.Click(panel, "btnAdd_Click"));
            Assert.Empty(Directory.GetFiles(dir));

            string name = "p" + Guid.NewGuid().ToString("N").Substring(0, 12);
            Box(panel, "txtDbName").Text = name;
            Box(panel, "txtUserName").Text = name + "u";
            Box(panel, "txtPassword").Text = "pw";
            try
            {
                Assert.Equal(new[] { "创建" + name + "成功" }, MessageBoxes.Click(panel, "btnAdd_Click"));
                Assert.True(File.Exists(Path.Combine(dir, name + ".mdf")));
            }
            finally
            {
                // The database and its login are dropped even when an assertion fails, so reruns
                // with fresh names leave no leftovers on the server.
                new MsSQLDB(Sa + "vpssa").DropDb(name, name + "u");
            }
        }
    }
}
