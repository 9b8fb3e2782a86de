/*
 * Lists the server's database names from master.dbo.sysdatabases and copies a clicked name into
 * the box that every job reads. Each button hands a lambda to Run, which builds an MsSQLDB from
 * MsSqlConfig and turns any exception into a message box. The lambda reads the text boxes only
 * when Run calls it. Drop and restore reload the list afterwards, and backup and restore share the
 * .bak path that BakFile builds.
 */
using System;
using System.Windows.Forms;

namespace Vps
{
    /// <summary>
    /// 管理MSSQL数据库: lists the server's databases and runs MsSQLDB's jobs on the one named in the
    /// box, each showing the message its call returns.
    /// </summary>
    public partial class UserControl9 : UserControl
    {
        public UserControl9()
        {
            InitializeComponent();
        }

        /// <summary>Runs a job on the stored connection and shows its message.</summary>
        private void Run(Func<MsSQLDB, string> job)
        {
            try
            {
                // A new MsSqlConfig and MsSQLDB are made for each job, so nothing is kept between
                // clicks.
                MessageBox.Show(job(new MsSQLDB(new MsSqlConfig().getConn())));
            }
            catch (Exception err)
            {
                // Some jobs open the connection, or read the backup, outside their own try.
                MessageBox.Show("错误:" + err.Message);
            }
        }

        private void LoadFunction()
        {
            try
            {
                // Only the name column is selected, which is why the row click reads cell 0.
                dataGridView1.DataSource = new MsSQLDB(new MsSqlConfig().getConn()).GetTableBySql("select name from master.dbo.sysdatabases");
            }
            catch (Exception err)
            {
                MessageBox.Show("查询数据库错误:" + err.Message);
            }
        }

        private string DbName()
        {
            return txtDbName.Text.Trim();
        }

        // 备份文件: <备份路径>\<数据库名>.bak, a path on the database server.
        private string BakFile()
        {
            // Joined with a plain backslash rather than Path.Combine: folder E:\bak and name shop
            // give E:\bak\shop.bak, while a folder ending in \ gives a doubled separator.
            return new MsSqlConfig().getDataBakePath() + "\\" + DbName() + ".bak";
        }

        private void UserControl9_Load(object sender, EventArgs e)
        {
            LoadFunction();
        }

        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A click on the column header has RowIndex -1 and is ignored.
            if (e.RowIndex >= 0)
            {
                txtDbName.Text = dataGridView1.Rows[e.RowIndex].Cells[0].Value.ToString();
            }
        }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            LoadFunction();
        }

        private void btnDrop_Click(object sender, EventArgs e)
        {
            Run(db => db.DropDb(DbName(), txtUserName.Text.Trim()));
            // Run has already caught any error, so the list is reloaded whether or not the drop
            // succeeded.
            LoadFunction();
        }

        private void btnModifyPw_Click(object sender, EventArgs e)
        {
            Run(db => db.ModifyPwd(DbName(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnModifySize_Click(object sender, EventArgs e)
        {
            int dbSize;
            // Only whole numbers pass; there is no range check on the size.
            if (!int.TryParse(txtDbSize.Text.Trim(), out dbSize))
            {
                MessageBox.Show("请输入数据库大小");
                return;
            }
            Run(db => db.ModifyDbSize(DbName(), dbSize));
        }

        private void btnOffline_Click(object sender, EventArgs e)
        {
            Run(db => db.DBOffline(DbName()));
        }

        private void btnOnline_Click(object sender, EventArgs e)
        {
            Run(db => db.DBOnline(DbName()));
        }

        private void btnGetSize_Click(object sender, EventArgs e)
        {
            Run(db => db.GetDBSize(DbName()));
        }

        private void btnBackUp_Click(object sender, EventArgs e)
        {
            Run(db => db.BackUpDataBase(DbName(), BakFile()));
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            // Besides the backup path, restore is given the configured data folder and the typed
            // user name; the list reloads afterwards because a restore can add a database.
            Run(db => db.RestoreDataBase(DbName(), BakFile(), new MsSqlConfig().getDataPath(), txtUserName.Text.Trim()));
            LoadFunction();
        }

        private void btnDropLog_Click(object sender, EventArgs e)
        {
            Run(db => db.DropLog(DbName()));
        }

        private void btnAddUser_Click(object sender, EventArgs e)
        {
            Run(db => db.AddUser(DbName(), txtUserName.Text.Trim(), txtPassword.Text.Trim()));
        }

        private void btnDropUser_Click(object sender, EventArgs e)
        {
            Run(db => db.DropUser(DbName(), txtUserName.Text.Trim()));
        }
    }
}
