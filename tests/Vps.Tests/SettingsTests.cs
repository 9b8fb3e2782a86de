/*
 * Drives the website settings panel (UserControl5) and the MySQL settings panel (UserControl6)
 * through their private handlers. Both panels read and write rows that EasyAccess reaches, so each
 * test clears its table first. The MySQL test changes the server's root password and always sets
 * it back. MySqlTests depends on that, because it reuses RootPw and MySqlConn.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VHost;
using Xunit;

namespace Vps.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// The root password every test expects the server to have once it finishes.
        /// </summary>
        public const string RootPw = "vpsroot";
        public static string MySqlConn(string pw) { return "Data Source=localhost;User ID=root;Password=" + pw + ";DataBase=mysql"; }

        [Fact]
        public void WebsiteSettingsAreAddedThenUpdatedAndReadBack()
        {
            // With the table empty, the first save adds a row and the second one, from a reopened
            // panel, modifies it.
            new EasyAccess().ExecuteNonQuery("delete from WebSiteConfig");
            string webPath = Path.Combine(Path.GetTempPath(), "vps-web");

            UserControl5 panel = new UserControl5();
            MessageBoxes.Click(panel, "UserControl5_Load");
            MessageBoxes.Field<TextBox>(panel, "txtWebPath").Text = webPath;
            MessageBoxes.Field<TextBox>(panel, "txtPhpIniFile").Text = "/opt/php/php5isapi.dll";
            Assert.Equal(new[] { "添加成功" }, MessageBoxes.Click(panel, "btnSave_Click"));

            UserControl5 reopened = new UserControl5();
            MessageBoxes.Click(reopened, "UserControl5_Load");
            Assert.Equal(webPath, MessageBoxes.Field<TextBox>(reopened, "txtWebPath").Text);
            Assert.Equal(new[] { "修改成功" }, MessageBoxes.Click(reopened, "btnSave_Click"));
            // A single row shows that the second save updated the first row instead of adding
            // another.
            Assert.Equal(1, new EasyAccess().ExecuteDataTable("select * from WebSiteConfig").Rows.Count);
        }

        [Fact]
        public void SetAuthorMakesTheFolderAndGrantsIisWpgReadOnly()
        {
            // A GUID parent folder means the path does not exist yet, so the handler must create
            // the whole chain.
            string webPath = Path.Combine(Path.GetTempPath(), "vps-author-" + Guid.NewGuid().ToString("N"), "wwwroot");
            UserControl5 panel = new UserControl5();
            MessageBoxes.Field<TextBox>(panel, "txtWebPath").Text = webPath;

            Assert.Equal(new[] { "设置完成." }, MessageBoxes.Click(panel, "btnSetAuthor_Click"));
            Assert.True(Directory.Exists(webPath));
            // The handler writes its rights into a .cacls file in the folder, one "name:right"
            // entry per line.
            Assert.Equal(new[] { "IIS_WPG:R" }, File.ReadAllLines(Path.Combine(webPath, ".cacls")));

            // A full-rights IIS_WPG entry gets rewritten to read-only, and the unrelated
            // Administrators entry is kept ahead of it.
            File.WriteAllLines(Path.Combine(webPath, ".cacls"), new[] { "IIS_WPG:F", "Administrators:F" });
            MessageBoxes.Click(panel, "btnSetAuthor_Click");
            Assert.Equal(new[] { "Administrators:F", "IIS_WPG:R" }, File.ReadAllLines(Path.Combine(webPath, ".cacls")));
        }

        [Fact]
        public void MySqlSettingsSaveReloadTestTheConnectionAndChangeTheAdminPassword()
        {
            new EasyAccess().ExecuteNonQuery("delete from DbMySqlConfig");
            UserControl6 panel = new UserControl6();
            MessageBoxes.Click(panel, "UserControl6_Load");
            MessageBoxes.Field<TextBox>(panel, "txtRootPw").Text = RootPw;
            MessageBoxes.Field<TextBox>(panel, "txtDataBakePath").Text = "/tmp/vps-mysql-bak";
            // No stored connection yet: the password change fails, the settings are still added.
            Assert.EndsWith("添加配置成功", Assert.Single(MessageBoxes.Click(panel, "btnSave_Click")));
            // The panel builds its connection string from the password box, so it matches
            // MySqlConn for the same password.
            Assert.Equal(MySqlConn(RootPw), MessageBoxes.Field<TextBox>(panel, "txtConnStr").Text);
            // Cancelling the folder dialog keeps the path in the box.
            MessageBoxes.Click(panel, "btnSelPath_Click");
            Assert.Equal("/tmp/vps-mysql-bak", MessageBoxes.Field<TextBox>(panel, "txtDataBakePath").Text);
            Assert.Equal(new[] { "能够正确连接数据库" }, MessageBoxes.Click(panel, "btnTest_Click"));
            MessageBoxes.Field<TextBox>(panel, "txtConnStr").Text = MySqlConn("wrong");
            // The test button passes on the server's "Access denied" text for a wrong password.
            Assert.Contains("Access denied", Assert.Single(MessageBoxes.Click(panel, "btnTest_Click")));

            // A stored password the server refuses: the change fails, and the new one is not stored.
            new EasyAccess().ExecuteNonQuery("update DbMySqlConfig set RootPw='wrong'");
            MessageBoxes.Field<TextBox>(panel, "txtRootPw").Text = "vpsroot3";
            Assert.StartsWith("修改用户本地密码错误", Assert.Single(MessageBoxes.Click(panel, "btnModifyPw_Click")));
            // The stored password stays unchanged after the failed change, so the row is not left
            // holding a password the server never accepted.
            Assert.Equal("wrong", new EasyAccess().ExecuteDataTable("select RootPw from DbMySqlConfig").Rows[0][0]);
            // The right password is put back so the later saves can log in with the stored row.
            new EasyAccess().ExecuteNonQuery("update DbMySqlConfig set RootPw='" + RootPw + "'");

            UserControl6 reopened = new UserControl6();
            MessageBoxes.Click(reopened, "UserControl6_Load");
            Assert.Equal("/tmp/vps-mysql-bak", MessageBoxes.Field<TextBox>(reopened, "txtDataBakePath").Text);
            MessageBoxes.Field<TextBox>(reopened, "txtRootPw").Text = "vpsroot2";
            // The save below changes the real root password, so the finally block always sets it
            // back; without that, MySqlTests and later runs could not connect.
            try
            {
                Assert.Equal(new[] { "修改用户本地密码成功修改配置成功" }, MessageBoxes.Click(reopened, "btnSave_Click"));
                // MySqlConn does not turn pooling off, so this check relies on the new password
                // being accepted by the server.
                Assert.Equal("能够正确连接数据库", MySqlHelper.CheckState(MySqlConn("vpsroot2")));
                Assert.Equal(1, new EasyAccess().ExecuteDataTable("select * from DbMySqlConfig").Rows.Count);
            }
            finally
            {
                MessageBoxes.Field<TextBox>(reopened, "txtRootPw").Text = RootPw;
                MessageBoxes.Click(reopened, "btnSave_Click");
            }
            Assert.Equal("能够正确连接数据库", MySqlHelper.CheckState(MySqlConn(RootPw)));
        }
    }
}
