/*
 * Edits the default website path and PHP file setting stored in the WebSiteConfig table through
 * EasyAccess. The Load event reads the first row into the two text boxes and sets hasConfig. Save
 * then updates or inserts depending on that flag. The permission button creates the web folder and
 * resets its IIS_WPG rights through DirectoryAdmin.
 */
using System;
using System.Windows.Forms;
using VHost;

namespace Vps
{
    public partial class UserControl5 : UserControl
    { 
        public UserControl5()
        {
            InitializeComponent();
        }

        private void UserControl5_Load(object sender, EventArgs e)
        {
            LoadFunction();
        }
        /// <summary>
        /// Set only in LoadFunction when a row exists; Save chooses between update and insert by
        /// it.
        /// </summary>
        bool hasConfig=false;
        private void LoadFunction()
        {
            try
            {
                System.Data.DataTable dc;

                string strSql = "Select * from WebSiteConfig";
                EasyAccess access = new EasyAccess();
                dc = access.ExecuteDataTable(strSql);
                if (dc.Rows.Count > 0)
                {
                    hasConfig = true;
                    foreach (System.Data.DataRow dr in dc.Rows)
                    {
                        this.txtWebPath.Text = ToString(dr["WebPath"]);
                        this.txtPhpIniFile.Text = ToString(dr["PHPIniPath"]);
                        // Only the first row is read.
                        break;

                    }
                }
            }
            catch (Exception)
            {
                // On failure the text boxes keep their designer defaults.
                MessageBox.Show("查询数据错误");
            }
        }
        private void btnSave_Click(object sender, EventArgs e)
        {
            string strMsg = "";
            string sql = "";
            // Apostrophes are doubled so each value stays inside its single-quoted SQL literal:
            // it's becomes it''s.
            string sWebPath = txtWebPath.Text.Replace("'", "''");
            string sPhpIniFile = txtPhpIniFile.Text.Replace("'", "''");
            EasyAccess access = new EasyAccess();
            try
            {
                if (hasConfig)
                {
                     // With no WHERE clause, this writes both values into every row of the table.
                     sql="update    WebSiteConfig  set WebPath='" + sWebPath + "',PHPIniPath='" + sPhpIniFile + "'";
                    access.ExecuteNonQuery(sql);
                    strMsg = "修改成功";
                }
                else
                {
                     sql="insert into WebSiteConfig (WebPath,PHPIniPath)  values ('" + sWebPath + "','" + sPhpIniFile + "')  "; 
                    access.ExecuteNonQuery(sql);
                    strMsg = "添加成功";
                }
            }
            catch (Exception)
            {
                MessageBox.Show("记录access数据错误");
                return;

            }
            MessageBox.Show(strMsg);

            
        }
        /// <summary>
        /// Null becomes an empty string; DBNull.Value is not null, and its ToString also gives an
        /// empty string.
        /// </summary>
        private string ToString(object o)
        {
            if (o == null)
            {
                return "";
            }
            return o.ToString();
        }


        /// <summary>
        /// 导入网站数据按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSelDataPath_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                this.txtWebPath.Text = folderBrowserDialog1.SelectedPath;
        }

        private void btnIniSel_Click(object sender, EventArgs e)
        {
            OpenFileDialog od = new OpenFileDialog();
            od.InitialDirectory = "C:\\PHP";
            od.Filter = "txt files (*.sql)|*.bak|All files (*.*)|*.*";
            // FilterIndex is 1-based, so 2 selects the All files entry.
            od.FilterIndex = 2;
            od.RestoreDirectory = true;

            if (od.ShowDialog() == DialogResult.OK)
            {
                txtPhpIniFile.Text = od.FileName;
            }
        }

        private void btnSetAuthor_Click(object sender, EventArgs e)
        {
            string strMsg = "";
            DirectoryAdmin dirAdmin = new DirectoryAdmin();
            //创建文件夹
            try
            {
                // A failure here is shown and logged, and the permission steps below still run.
                dirAdmin.CreateDir(txtWebPath.Text);
            }
            catch (Exception err)
            {
                MessageBox.Show("创建文件夹:" + txtWebPath.Text + "错误");
                LogInfo.SendLogInfo(err.Message);
            }
            try
            {
                // The IIS_WPG entry is removed before the read-only grant is added.
                strMsg = dirAdmin.DelPathUser(txtWebPath.Text, "IIS_WPG");
                LogInfo.WriteErrLogFile("清出" + txtWebPath.Text + "的IIS_WPG只读权限:" + strMsg);
                // The read-only grant goes to the path in the box.
                strMsg = dirAdmin.AddDirReadOnly(txtWebPath.Text, "IIS_WPG");
                LogInfo.WriteErrLogFile("设置" + txtWebPath.Text + "的IIS_WPG读写权限:" + strMsg);
            }
            catch (Exception err)
            {
                MessageBox.Show("清理:" + txtWebPath.Text + "权限错误");
                LogInfo.SendLogInfo(err.Message);
            }
            // Shown after errors as well.
            MessageBox.Show("设置完成.");
        }
       

    }
}
