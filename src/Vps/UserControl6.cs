/*
 * Edits the MySQL root settings kept in the DbMySqlConfig table, read and written through
 * EasyAccess. On load, LoadFunction fills the text boxes from the first row and sets hasConfig
 * when a row exists; saveData then updates when hasConfig is true, inserts otherwise, and reloads
 * afterwards. Both change buttons first run ModifyPw, which sends the user and password in the
 * boxes to MySQLDB over the connection string from MySqlConfig. The test button checks the
 * connection string box as typed with MySqlHelper.CheckState.
 */
namespace Vps
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using VHost;

    public partial class UserControl6 : UserControl
    {
        private Button btnModifyPw;
        private Button btnSave;
        private Button btnSelDataPath;
        private Button btnSelPath;
        private Button btnTest;
        private IContainer components;
        private FolderBrowserDialog folderBrowserDialog1;
        /// <summary>
        /// Set to true only by LoadFunction when the config table has a row, and never reset; it
        /// picks update over insert in saveData.
        /// </summary>
        private bool hasConfig;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Label label6;
        private Label label8;
        private TextBox txtConnStr;
        private TextBox txtDataBakePath;
        private TextBox txtDataPath;
        private TextBox txtMysqlDb;
        private TextBox txtMySqlServer;
        private TextBox txtRootPw;
        private TextBox txtRootUser;

        public UserControl6()
        {
            this.InitializeComponent();
        }

        private void btnModifyPw_Click(object sender, EventArgs e)
        {
            string str = this.ModifyPw();
            // The new password is stored only when the server took it.
            if (str.StartsWith("修改用户本地密码成功"))
            {
                str = str + this.saveData();
            }
            MessageBox.Show(str);
        }

        /// <summary>
        /// Unlike the password button, this saves the settings even when the password change fails;
        /// both results are joined into one message.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            string str = "";
            str = this.ModifyPw();
            str = str + this.saveData();
            MessageBox.Show(str);
        }

        private void btnSelDataPath_Click(object sender, EventArgs e)
        {
            // On cancel the box keeps its path.
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                this.txtDataPath.Text = this.folderBrowserDialog1.SelectedPath;
        }

        private void btnSelPath_Click(object sender, EventArgs e)
        {
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                this.txtDataBakePath.Text = this.folderBrowserDialog1.SelectedPath;
        }

        /// <summary>
        /// Checks the connection string box as it stands, which may differ from the saved settings
        /// until LoadFunction rebuilds it.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            string connStr = this.txtConnStr.Text;
            string result = MySqlHelper.CheckState(connStr);
            MessageBox.Show(result);
        }

        private void LoadFunction()
        {
            try
            {
                string sql = "Select * from DbMySqlConfig";
                EasyAccess access = new EasyAccess();
                DataTable table = access.ExecuteDataTable(sql);
                if (table.Rows.Count > 0)
                {
                    this.hasConfig = true;
                    // Only the first row is read; the break leaves the loop after it. On any
                    // exception the boxes and hasConfig keep their earlier values.
                    foreach (DataRow row in table.Rows)
                    {
                        this.txtRootUser.Text = this.ToString(row["RootUser"]);
                        this.txtRootPw.Text = this.ToString(row["RootPw"]);
                        this.txtMysqlDb.Text = this.ToString(row["RootDbName"]);
                        this.txtMySqlServer.Text = this.ToString(row["DBServer"]);
                        this.txtDataPath.Text = this.ToString(row["DBDataPath"]);
                        this.txtDataBakePath.Text = this.ToString(row["DBDataBakePath"]);
                        // Example: DBServer localhost, RootUser root and RootDbName mysql give
                        // "Data Source=localhost;User ID=root;Password=" plus the stored password
                        // and ";DataBase=mysql".
                        this.txtConnStr.Text = "Data Source=" + this.ToString(row["DBServer"]) + ";User ID=" + this.ToString(row["RootUser"]) + ";Password=" + this.ToString(row["RootPw"]) + ";DataBase=" + this.ToString(row["RootDbName"]);
                        break;
                    }
                }
            }
            catch (Exception)
            {
                MessageBox.Show("查询数据错误");
            }
        }

        /// <summary>
        /// User name and password are trimmed, the database name is not. The connection comes from
        /// MySqlConfig, not from the boxes, and an exception's message becomes the returned text
        /// for the caller to show.
        /// </summary>
        private string ModifyPw()
        {
            string str = "";
            string userName = this.txtRootUser.Text.Trim();
            string newPassWord = this.txtRootPw.Text.Trim();
            string dbname = this.txtMysqlDb.Text;
            try
            {
                MySqlConfig config = new MySqlConfig();
                string connstring = config.getConn();
                MySQLDB mysql = new MySQLDB(connstring);
                str = mysql.ModifyPwd(dbname, userName, newPassWord);
            }
            catch (Exception exception)
            {
                str = exception.Message;
            }
            return str;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal: O'Brien
        /// becomes O''Brien. Null gives an empty string.
        /// </summary>
        private static string SqlQuote(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }

        private string saveData()
        {
            string str = "";
            string sql = "";
            string rootUser = SqlQuote(this.txtRootUser.Text);
            string rootPw = SqlQuote(this.txtRootPw.Text);
            string rootDbName = SqlQuote(this.txtMysqlDb.Text);
            string dbServer = SqlQuote(this.txtMySqlServer.Text);
            string dataPath = SqlQuote(this.txtDataPath.Text);
            string dataBakePath = SqlQuote(this.txtDataBakePath.Text);
            EasyAccess access = new EasyAccess();
            try
            {
                if (this.hasConfig)
                {
                    // With no WHERE clause this writes the same values into every row of the
                    // table.
                    sql = "update    DbMySqlConfig  set RootUser='" + rootUser + "',RootPw='" + rootPw + "',RootDbName='" + rootDbName + "',DBServer='" + dbServer + "',DBDataPath='" + dataPath + "',DBDataBakePath='" + dataBakePath + "'   ";
                    access.ExecuteNonQuery(sql);
                    str = "修改配置成功";
                }
                else
                {
                    sql = "insert into DbMySqlConfig (RootUser,RootPw,RootDbName,DBServer,DBDataPath,DBDataBakePath)  values ('" + rootUser + "','" + rootPw + "','" + rootDbName + "','" + dbServer + "','" + dataPath + "','" + dataBakePath + "')  ";
                    access.ExecuteNonQuery(sql);
                    str = "添加配置成功";
                }
            }
            catch (Exception)
            {
                // A failed write returns before the reload, so the boxes and hasConfig stay as
                // they were.
                return "记录access数据错误";
            }
            // Reloading after a first insert sets hasConfig, so the next save updates that row
            // instead of inserting another.
            this.LoadFunction();
            return str;
        }

        private void UserControl6_Load(object sender, EventArgs e)
        {
            this.LoadFunction();
        }

        /// <summary>
        /// Database fields come back as DBNull rather than null; DBNull.ToString() gives an empty
        /// string, so both cases end as "".
        /// </summary>
        private string ToString(object o)
        {
            if (o == null)
            {
                return "";
            }
            return o.ToString();
        }
    }
}
