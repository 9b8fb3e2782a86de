/*
 * Collects a new site's name, password, domains, folder, allowed IPs and PHP choice. It then
 * creates a Windows user, the folder and an IIS site, and starts the site. The root folder for
 * sites and the PHP script-map target are read from the first row of WebSiteConfig when the
 * control loads. Typing a name rebuilds the folder box from that root. The messages from every
 * step are joined and shown in one box, and a failure is also written to the log.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using VHost;

namespace Vps
{
    /// <summary>
    /// 添加网站: a Windows user, a folder and an IIS site of the same name, placed by the settings
    /// of UserControl5 (the sites' folder and the PHP ISAPI file).
    /// </summary>
    public partial class UserControl1 : UserControl
    {
        /// <summary>
        /// Both stay empty if WebSiteConfig has no rows or the query throws.
        /// </summary>
        string webPath = "";
        string phpIniPath = "";

        public UserControl1()
        {
            InitializeComponent();
        }

        private void UserControl1_Load(object sender, EventArgs e)
        {
            try
            {
                System.Data.DataTable dc = new EasyAccess().ExecuteDataTable("Select * from WebSiteConfig");
                if (dc.Rows.Count > 0)
                {
                    webPath = dc.Rows[0]["WebPath"].ToString();
                    phpIniPath = dc.Rows[0]["PHPIniPath"].ToString();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("查询数据错误");
            }
            txtWebPath.Text = webPath;
        }

        /// <summary>Each site gets a folder of its name under the sites' folder.</summary>
        private void txtSiteName_TextChanged(object sender, EventArgs e)
        {
            // Example: root D:\Web and name "blog" give D:\Web\blog. Every keystroke in the name
            // box overwrites the folder box, so a manual edit there survives only if made after
            // the name.
            txtWebPath.Text = Path.Combine(webPath, txtSiteName.Text.Trim());
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = txtSiteName.Text.Trim();
            if (name == "")
            {
                MessageBox.Show("请输入网站名称");
                return;
            }
            // The folder box is taken as shown, so a hand-edited path is used instead of the one
            // built from the name.
            string folder = txtWebPath.Text.Trim();
            Hashtable htWebSite = new Hashtable();
            htWebSite["ServerComment"] = name;
            // "a.com;www.a.com" gives the bindings ":80:a.com" and ":80:www.a.com".
            htWebSite["ServerBindings"] = Array.ConvertAll(txtDomain.Text.Split(';'), d => (object)(":80:" + d.Trim()));
            Hashtable htVirDir = new Hashtable();
            htVirDir["Path"] = folder;
            htVirDir["AnonymousUserName"] = name;
            htVirDir["AnonymousUserPass"] = txtPassword.Text;
            if (chkPhp.Checked)
            {
                // An empty PHPIniPath leaves the entry with nothing between the commas.
                htVirDir["ScriptMaps"] = ".php," + phpIniPath + ",5";
            }
            string strMsg = "";
            try
            {
                // The user is created first. A throw at any later step skips the remaining ones
                // but keeps the messages gathered so far, so a user and folder can exist without a
                // site.
                strMsg = new UserAdmin().AddUser(name, txtPassword.Text, "webUsers", "网站" + name + "的用户", folder);
                new DirectoryAdmin().CreateDir(folder);
                WebAdmin web = new WebAdmin();
                strMsg += "\r\n添加网站成功，编号：" + web.CreateWebSite(htWebSite, htVirDir, txtGrantIP.Text.Trim());
                strMsg += "\r\n" + web.StartWebSite(name);
            }
            catch (Exception err)
            {
                strMsg += "\r\n添加网站错误：" + err.Message;
                LogInfo.WriteErrLogFile("添加网站" + name + "错误：" + err.Message);
            }
            MessageBox.Show(strMsg);
        }
    }
}
