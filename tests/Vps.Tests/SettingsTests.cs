using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Vps.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void WebsiteSettingsAreAddedThenUpdatedAndReadBack()
        {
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
            Assert.Equal(1, new EasyAccess().ExecuteDataTable("select * from WebSiteConfig").Rows.Count);
        }
    }
}
