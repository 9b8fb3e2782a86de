/*
 * Reads the name, user and password boxes and stops with a prompt when the name is empty;
 * otherwise MySQLDB creates the database and user. A size that parses as a whole number is
 * registered and added to the message, the checkbox adds access from other hosts, and every result
 * shows in one box.
 */
using System;
using System.Windows.Forms;
using VHost;

namespace Vps
{
    /// <summary>
    /// 添加MYSQL数据库: creates the database with its user, registers its size limit and, when
    /// checked, lets the user in from other hosts.
    /// </summary>
    public partial class UserControl3 : UserControl
    {
        public UserControl3()
        {
            InitializeComponent();
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string dbName = txtDbName.Text.Trim();
            string userName = txtUserName.Text.Trim();
            string pwd = txtPassword.Text.Trim();
            if (dbName == "")
            {
                MessageBox.Show("请输入数据库名");
                return;
            }
            MySQLDB mysql = new MySQLDB(new MySqlConfig().getConn());
            string strMsg = mysql.CreatDb(dbName, userName, pwd);
            int dbSize;
            // An empty or non-numeric size skips registration without any prompt.
            if (int.TryParse(txtDbSize.Text.Trim(), out dbSize))
            {
                mysql.RegisterDbInXml(dbName, userName, dbSize);
                strMsg += "\r\n数据库大小:" + dbSize + "M";
            }
            if (chkOutVisitor.Checked)
            {
                strMsg += "\r\n" + mysql.PermitOutVisitor(dbName, userName, pwd);
            }
            MessageBox.Show(strMsg);
        }
    }
}
