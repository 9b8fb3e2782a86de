/*
 * Drives the site panels' button handlers as a user would. MessageBoxes.Field fills a control's
 * named fields, and MessageBoxes.Click runs a named handler and returns the messages it showed.
 * Each test resets the directory tree first. Checks then go through WebAdmin, UserAdmin, the file
 * system and the tree helpers in WebAdminTests.
 */
using System.DirectoryServices;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Vps.Tests
{
    public class WebsitePanelTests
    {
        public WebsitePanelTests()
        {
            WebAdminTests.ResetTree();
        }

        [Fact]
        public void AddingASiteMakesItsUserFolderAndSiteFromTheBoxesAndSettings()
        {
            string webPath = Path.Combine(Path.GetTempPath(), "vps-sites");
            string folder = Path.Combine(webPath, "alpha");
            // Removing the folder first means the later Directory.Exists check can only pass if
            // adding the site created it.
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder);
            }
            // Clears the saved config, then saves the web path and PHP ISAPI path through the
            // settings control so the add handler reads fresh values.
            new EasyAccess().ExecuteNonQuery("delete from WebSiteConfig");
            UserControl5 settings = new UserControl5();
            MessageBoxes.Field<TextBox>(settings, "txtWebPath").Text = webPath;
            MessageBoxes.Field<TextBox>(settings, "txtPhpIniFile").Text = "/opt/php/php5isapi.dll";
            MessageBoxes.Click(settings, "btnSave_Click");

            UserControl1 panel = new UserControl1();
            MessageBoxes.Click(panel, "UserControl1_Load");
            // An empty name only prompts, so the tree still holds just the seed site.
            Assert.Equal(new[] { "请输入网站名称" }, MessageBoxes.Click(panel, "btnAdd_Click"));
            Assert.Equal(1, new WebAdmin().GetAllWebName().Rows.Count);

            MessageBoxes.Field<TextBox>(panel, "txtSiteName").Text = "alpha";
            MessageBoxes.Field<TextBox>(panel, "txtPassword").Text = "pw1";
            MessageBoxes.Field<TextBox>(panel, "txtDomain").Text = "alpha.example.com; www.alpha.example.com";
            MessageBoxes.Field<CheckBox>(panel, "chkPhp").Checked = true;
            Assert.Equal(new[] { "添加用户成功\r\n添加网站成功，编号：2\r\n恢复成功" }, MessageBoxes.Click(panel, "btnAdd_Click"));
            // The site path is the web path plus the site name, and the "; "-separated domains are
            // trimmed and joined with ';'.
            Assert.StartsWith("alpha,pw1," + folder + ",DefaultAppPool,alpha.example.com;www.alpha.example.com,0;1;0;0,2,", new WebAdmin().GetWebInfo("alpha"));
            // Checking chkPhp writes the saved ISAPI path as a .php script map.
            Assert.Equal(".php,/opt/php/php5isapi.dll,5", WebAdminTests.Value(WebAdminTests.W3svc + "/2/ROOT", "ScriptMaps"));
            Assert.True(new UserAdmin().IsHasUser("alpha"));
            Assert.True(Directory.Exists(folder));
        }

        [Fact]
        public void ManagingASiteRunsTheButtonsOnTheClickedRow()
        {
            WebAdminTests.NewSite("alpha");
            UserControl2 panel = new UserControl2();
            MessageBoxes.Click(panel, "UserControl2_Load");
            Assert.Equal(new[] { "请先选择网站" }, MessageBoxes.Click(panel, "btnStop_Click"));
            // Before any row is clicked, the buttons only prompt. Row 1 is alpha because row 0 is
            // the seed site.
            typeof(UserControl2).GetMethod("dgvSites_CellClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { panel, new DataGridViewCellEventArgs(0, 1) });
            Assert.StartsWith("网站信息：alpha,pw,", MessageBoxes.Field<Label>(panel, "lblInfo").Text);

            MessageBoxes.Field<TextBox>(panel, "txtIPs").Text = "203.0.113.5; 203.0.113.6";
            Assert.Equal(new[] { "修改成功" }, MessageBoxes.Click(panel, "btnDenyIP_Click"));
            Assert.Equal(new object[] { "203.0.113.5", "203.0.113.6" }, ((IPSecurity)WebAdminTests.Value(WebAdminTests.W3svc + "/2/ROOT", "IPSecurity")).IPDeny);
            MessageBoxes.Field<TextBox>(panel, "txtNewPassword").Text = "pw2";
            Assert.Equal(new[] { "修改密码成功" }, MessageBoxes.Click(panel, "btnPassword_Click"));
            // After a password change, the info label is refreshed from the site.
            Assert.StartsWith("网站信息：alpha,pw2,", MessageBoxes.Field<Label>(panel, "lblInfo").Text);
            Assert.Equal(new[] { "删除网站成功\r\n删除用户成功" }, MessageBoxes.Click(panel, "btnDelete_Click"));
            // Deleting removes both the site and its user, leaving only the seed site's row.
            Assert.Equal(1, MessageBoxes.Field<DataGridView>(panel, "dgvSites").Rows.Count);
        }
    }
}
