using System;
using System.Data;
using System.Windows.Forms;

namespace Vps
{
    /// <summary>
    /// MSSQL数据库参数配置: the SQL Server admin account, server, data folder and backup folder, kept
    /// in the single DbMsSqlConfig row that MsSqlConfig reads.
    /// </summary>
    public partial class UserControl7 : UserControl
    {
        /// <summary>Set on load when a settings row exists; decides between UPDATE and INSERT on save.</summary>
        bool hasConfig = false;

        public UserControl7()
        {
            InitializeComponent();
        }

        private void UserControl7_Load(object sender, EventArgs e)
        {
            LoadFunction();
        }

        private void LoadFunction()
        {
            try
            {
                DataTable dt = new EasyAccess().ExecuteDataTable("Select * from DbMsSqlConfig");
                if (dt.Rows.Count > 0)
                {
                    hasConfig = true;
                    DataRow dr = dt.Rows[0];
                    txtRootUser.Text = dr["RootUser"].ToString();
                    txtRootPw.Text = dr["RootPw"].ToString();
                    txtMsSqlDb.Text = dr["RootDbName"].ToString();
                    txtMsSqlServer.Text = dr["DBServer"].ToString();
                    txtDataPath.Text = dr["DBDataPath"].ToString();
                    txtDataBakePath.Text = dr["DBDataBakePath"].ToString();
                    // Rebuilt from the stored fields, as the other panels will connect.
                    txtConnStr.Text = new MsSqlConfig().getConn();
                }
            }
            catch (Exception)
            {
                MessageBox.Show("查询数据错误");
            }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The connection string as typed, so edits can be tried before saving.
            MessageBox.Show(MsSQLDB.CheckState(txtConnStr.Text));
        }

        /// <summary>
        /// The admin password is changed on the stored connection first, then the settings are
        /// saved; both messages are shown together.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string strMsg = ModifyPw();
            strMsg = strMsg + saveData();
            MessageBox.Show(strMsg);
        }

        private string ModifyPw()
        {
            try
            {
                MsSQLDB mssql = new MsSQLDB(new MsSqlConfig().getConn());
                return mssql.ModifyPwd(txtMsSqlDb.Text.Trim(), txtRootUser.Text.Trim(), txtRootPw.Text.Trim());
            }
            catch (Exception err)
            {
                return err.Message;
            }
        }

        private string saveData()
        {
            string strMsg;
            object[] values = { txtRootUser.Text, txtRootPw.Text, txtMsSqlDb.Text, txtMsSqlServer.Text, txtDataPath.Text, txtDataBakePath.Text };
            EasyAccess access = new EasyAccess();
            try
            {
                if (hasConfig)
                {
                    access.ExecuteNonQuery("update DbMsSqlConfig set RootUser=@p0,RootPw=@p1,RootDbName=@p2,DBServer=@p3,DBDataPath=@p4,DBDataBakePath=@p5", values);
                    strMsg = "修改配置成功";
                }
                else
                {
                    access.ExecuteNonQuery("insert into DbMsSqlConfig (RootUser,RootPw,RootDbName,DBServer,DBDataPath,DBDataBakePath) values (@p0,@p1,@p2,@p3,@p4,@p5)", values);
                    strMsg = "添加配置成功";
                }
            }
            catch (Exception)
            {
                return "记录access数据错误";
            }
            LoadFunction();
            return strMsg;
        }

        private void btnSelDataPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                txtDataPath.Text = folderBrowserDialog1.SelectedPath;
        }

        private void btnSelPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                txtDataBakePath.Text = folderBrowserDialog1.SelectedPath;
        }
    }
}
