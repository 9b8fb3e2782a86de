/*
 * Lists the IIS sites from WebAdmin in a read-only grid. The name of the clicked site is kept in
 * siteName, and every action button acts on it. LoadSites rebinds the grid, reselects the row
 * matching siteName and shows that site's info and connection limit. Each action goes through Run,
 * which refuses to act with no selection, turns an exception into the shown message and reloads
 * the grid afterwards. Deleting a site clears siteName, so the next action asks for a new
 * selection.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Vps
{
    /// <summary>
    /// 管理网站: the IIS sites in a grid; a row click selects one, and each button runs one WebAdmin
    /// (or UserAdmin) job on it, shows what the job returns and refreshes the grid.
    /// </summary>
    public partial class UserControl2 : UserControl
    {
        WebAdmin web = new WebAdmin();
        /// <summary>
        /// An empty value means no site is selected. Run checks this before any action, and
        /// LoadSites checks it before fetching site details.
        /// </summary>
        string siteName = "";

        public UserControl2()
        {
            InitializeComponent();
        }

        private void UserControl2_Load(object sender, EventArgs e)
        {
            LoadSites();
        }

        private void LoadSites()
        {
            try
            {
                dgvSites.DataSource = web.GetAllWebName();
                foreach (DataGridViewRow row in dgvSites.Rows)
                {
                    // Selection is restored by name rather than by row index, because rebinding
                    // rebuilds the rows. This needs a 网站名称 column in the table GetAllWebName
                    // returns.
                    row.Selected = row.Cells["网站名称"].Value.ToString() == siteName;
                }
                lblInfo.Text = siteName == "" ? "" : "网站信息：" + web.GetWebInfo(siteName) + "    最大连接数：" + web.GetSiteConnects(siteName);
            }
            catch (Exception err)
            {
                MessageBox.Show("读取网站错误：" + err.Message);
            }
        }

        private void dgvSites_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A header click has RowIndex -1 and selects nothing.
            if (e.RowIndex < 0)
            {
                return;
            }
            siteName = dgvSites.Rows[e.RowIndex].Cells["网站名称"].Value.ToString();
            // The limit box is filled only on a row click, so a value typed there stays until
            // another row is chosen.
            txtConnects.Text = web.GetSiteConnects(siteName).ToString();
            LoadSites();
        }

        /// <summary>Runs a job on the selected site, shows its message and refreshes the grid.</summary>
        private void Run(Func<string> job)
        {
            if (siteName == "")
            {
                MessageBox.Show("请先选择网站");
                return;
            }
            string strMsg;
            try
            {
                // An exception from the job becomes the message instead of escaping, and the grid
                // is still reloaded below.
                strMsg = job();
            }
            catch (Exception err)
            {
                strMsg = "操作错误：" + err.Message;
            }
            MessageBox.Show(strMsg);
            LoadSites();
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadSites();
        }

        private void btnStart_Click(object sender, EventArgs e)
        {
            Run(() => web.StartWebSite(siteName));
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            Run(() => web.StopWebSite(siteName));
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            Run(() => web.tempStopWebSite(siteName, txtUrl.Text.Trim()));
        }

        private void btnResume_Click(object sender, EventArgs e)
        {
            Run(() => web.tempStopWebSiteResetlimit(siteName, txtUrl.Text.Trim()));
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            Run(delegate
            {
                string strMsg = web.RemoveWebSite(siteName) ? "删除网站成功" : "未找到网站";
                strMsg += "\r\n" + new UserAdmin().RemoveUser(siteName);
                // siteName is cleared inside the job, before Run reloads, so the reload asks
                // nothing about the removed site. If RemoveWebSite or RemoveUser throws, siteName
                // stays set.
                siteName = "";
                return strMsg;
            });
        }

        private void btnPassword_Click(object sender, EventArgs e)
        {
            Run(delegate
            {
                // The Windows user's password is changed first, then the site's anonymous-user
                // password is set to the same text.
                new UserAdmin().UpdateUserPassword(siteName, txtNewPassword.Text);
                Hashtable htVirDir = new Hashtable();
                htVirDir["AnonymousUserPass"] = txtNewPassword.Text;
                web.ModifyWebSite(new Hashtable(), htVirDir, siteName);
                return "修改密码成功";
            });
        }

        private void btnConnects_Click(object sender, EventArgs e)
        {
            Run(delegate
            {
                // Convert.ToInt32 throws on non-numeric text, and Run shows that as an error. The
                // limit is read back afterwards so the message shows the stored value.
                web.ModifySiteConnects(Convert.ToInt32(txtConnects.Text.Trim()), siteName, "set");
                return "最大连接数：" + web.GetSiteConnects(siteName);
            });
        }

        /// <summary>"1.2.3.4;5.6.7.8" denies those addresses; an empty box lifts the deny list.</summary>
        private void btnDenyIP_Click(object sender, EventArgs e)
        {
            string ips = txtIPs.Text.Trim();
            Run(() => web.DenyIP(siteName, ips == "" ? null : Array.ConvertAll(ips.Split(';'), ip => (object)ip.Trim())));
        }
    }
}
