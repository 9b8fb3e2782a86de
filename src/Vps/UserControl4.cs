/*
 * Fills the grid with ReadDbSize's result on load, on refresh and after a drop, and copies a
 * clicked row's dbname cell into the name box that the buttons act on. Each button makes a new
 * MySQLDB through GetMySql, passes the trimmed text boxes to one of its methods and shows the
 * string it returns. Backup and restore share the .sql path that BakFile builds from the
 * configured backup folder.
 */
using System;
using System.IO;
using System.Windows.Forms;
using VHost;

namespace Vps
{
    /// <summary>
    /// 管理MYSQL数据库: lists the databases with their sizes and runs MySQLDB's jobs on the one
    /// named in the box, each showing the message its call returns.
    /// </summary>
    public partial class UserControl4 : UserControl
    {
        public UserControl4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Built anew on every call, so no MySQLDB or connection setting is kept between clicks.
        /// </summary>
        private MySQLDB GetMySql()
        {
            return new MySQLDB(new MySqlConfig().getConn());
        }

        private void LoadFunction()
        {
            try
            {
                // The "dbname" column of this result is what a row click copies into the name box.
                dataGridView1.DataSource = GetMySql().ReadDbSize();
            }
            catch (Exception err)
            {
                MessageBox.Show("查询数据库错误:" + err.Message);
            }
        }

        // 备份文件: <备份路径>/<数据库名>.sql
        private string BakFile()
        {
            // Example: backup folder D:\bak and name " shop " give D:\bak\shop.sql after trimming;
            // an empty name box gives a file named just ".sql".
            return Path.Combine(new MySqlConfig().getDataBakePath(), txtDbName.Text.Trim() + ".sql");
        }

        private void UserControl4_Load(object sender, EventArgs e)
        {
            LoadFunction();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header has RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                txtDbName.Text = dataGridView1.Rows[e.RowIndex].Cells["dbname"].Value.ToString();
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadFunction();
        }

        private void btnDrop_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().DropDb(txtDbName.Text.Trim(), txtUserName.Text.Trim()));
            // MessageBox.Show blocks, so the list reloads only after the message is closed, and
            // then no longer shows a dropped database.
            LoadFunction();
        }

        private void btnModifyPw_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().ModifyPwd(txtDbName.Text.Trim(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnSetRead_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().SetDbRead(txtDbName.Text.Trim(), txtUserName.Text.Trim()));
        }

        private void btnSetWrite_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().SetDbWrite(txtDbName.Text.Trim(), txtUserName.Text.Trim()));
        }

        private void btnOutVisitor_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().PermitOutVisitor(txtDbName.Text.Trim(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().AddDbUser(txtDbName.Text.Trim(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnModifySize_Click(object sender, EventArgs e)
        {
            int dbSize;
            // Only whole numbers pass, with no range check, so 0 or a negative size still reaches
            // ModifyDbSize.
            if (!int.TryParse(txtDbSize.Text.Trim(), out dbSize))
            {
                MessageBox.Show("请输入数据库大小");
                return;
            }
            MessageBox.Show(GetMySql().ModifyDbSize(txtDbName.Text.Trim(), dbSize));
        }

        private void btnBackUp_Click(object sender, EventArgs e)
        {
            // The data folder comes from the stored settings; the user and password are the ones
            // typed in the boxes.
            MessageBox.Show(GetMySql().BackUpDataBase(txtDbName.Text.Trim(), BakFile(), new MySqlConfig().getDataPath(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            MessageBox.Show(GetMySql().RestoreDataBase(txtDbName.Text.Trim(), BakFile(), new MySqlConfig().getDataPath(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }
    }
}
