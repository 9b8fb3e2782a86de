using System;
using System.Windows.Forms;

namespace Vps
{
    /// <summary>
    /// 添加MSSQL数据库: creates the database, its files in the stored data folder and its login.
    /// </summary>
    public partial class UserControl8 : UserControl
    {
        public UserControl8()
        {
            InitializeComponent();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string dbName = txtDbName.Text.Trim();
            int dbSize, logSize;
            if (dbName == "")
            {
                MessageBox.Show("请输入数据库名");
                return;
            }
            if (!int.TryParse(txtDbSize.Text.Trim(), out dbSize) || !int.TryParse(txtLogSize.Text.Trim(), out logSize))
            {
                MessageBox.Show("请输入数据库大小");
                return;
            }
            try
            {
                MsSqlConfig config = new MsSqlConfig();
                MsSQLDB mssql = new MsSQLDB(config.getConn());
                MessageBox.Show(mssql.CreateDb(dbName, txtUserName.Text.Trim(), txtPassword.Text.Trim(), config.getDataPath(), dbSize, logSize));
            }
            catch (Exception err)
            {
                // CreateDb opens its connection before its own try, so a server that cannot be
                // reached ends here.
                MessageBox.Show("连接数据库错误:" + err.Message);
            }
        }
    }
}
