/*
 * Manages MySQL databases and accounts on the local server. Each administrative method builds a
 * short list of GRANT, CREATE, DROP or SET PASSWORD statements, escapes names with QuoteName and
 * values with QuoteValue, and runs the list through MySqlHelper.ExecuteTransQuery on CONN_STR. Any
 * exception becomes a returned message string instead of being thrown. Backup and restore instead
 * build a mysqldump or mysql command line with QuoteArg and hand it to cmd.exe through StartCmd.
 * Size limits live in an XML register that RegisterDbInXml and RemoveDbInXml rewrite in full on
 * each call, and sizes are read either from a data folder on disk or from INFORMATION_SCHEMA.
 */
using System;
using System.Data;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
namespace VHost
{
    public class MySQLDB
    {
        /// <summary>
        /// Connection used by every SQL-running method except test; the one-argument constructor
        /// replaces it for the whole instance.
        /// </summary>
        private string CONN_STR = "Data Source=localhost;User ID=root;Password=your_password;DataBase=mysql";


        public MySQLDB()
        {
        }

        public MySQLDB(string connStr)
        {
            CONN_STR = connStr;
        }

        #region 创建数据库,删除数据库,创建用户 

        /// <summary>
        /// The four statements run in order in one ExecuteTransQuery call, so the first failing one
        /// ends the call and the catch returns its message together with the stack trace.
        /// </summary>
        public string CreatDb(string DbName, string UserName, string Pwd)
        {
            string result = "";
            try
            {

                ArrayList alist = new ArrayList();
                alist.Add("CREATE DATABASE " + QuoteName(DbName));
                // If the account already exists, this statement throws after CREATE DATABASE has
                // run; MySQL commits CREATE implicitly, so the new database stays although an
                // error is returned.
                alist.Add("CREATE USER '" + QuoteValue(UserName) + "'@localhost IDENTIFIED BY '" + QuoteValue(Pwd) + "' ");
                alist.Add("grant ALL PRIVILEGES on " + QuoteName(DbName) + ".* to '" + QuoteValue(UserName) + "'@localhost  identified by '" + QuoteValue(Pwd) + "'");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "创建数据库成功";

            }
            catch (Exception err)
            {
                result = "创建数据库错误:" + err.Message + err.StackTrace;
            }
            return result;
        }
        //修改数据库大小
        public string ModifyDbSize(string databasename, int dbmaxsize)
        {
            string result = "";

            try
            {
                // The database name is also used as the account name here. A failed grant is
                // reported after the size is registered.
                string grant = SetDbWrite(databasename, databasename);
                RemoveDbInXml(databasename);
                RegisterDbInXml(databasename, databasename, dbmaxsize);
                // Success is reported only when SetDbWrite returned exactly its success text, so
                // that text and this comparison must change together.
                result = "修改数据库大小" + databasename + (grant == "添加权限成功" ? "成功" : "错误" + grant);
            }
            catch (Exception err)
            {
                result = "修改数据库大小" + databasename + "错误" + err.Message;
            }

            return result;
        }

        /// <summary>
        /// Runs the account, grant and flush steps of CreatDb without creating the database.
        /// </summary>
        public string AddDbUser(string DbName, string UserName, string Pwd)
        {
            string result = "";
            try
            {

                ArrayList alist = new ArrayList();
                alist.Add("CREATE USER '" + QuoteValue(UserName) + "'@localhost IDENTIFIED BY '" + QuoteValue(Pwd) + "' ");
                alist.Add("grant ALL PRIVILEGES on " + QuoteName(DbName) + ".* to '" + QuoteValue(UserName) + "'@localhost  identified by '" + QuoteValue(Pwd) + "'");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "创建数据库用户成功";

            }
            catch (Exception err)
            {
                result = "创建数据库用户错误:" + err.Message + err.StackTrace;
            }
            return result;
        }


        public string PermitOutVisitor(string DbName, string UserName, string Pwd)
        {
             string result = "";
            try
            {

                ArrayList alist = new ArrayList();
                // The host '%' matches any client host, so this grant applies to a different
                // account from the localhost one; WITH GRANT OPTION also lets the user pass these
                // rights on.
                alist.Add("grant ALL PRIVILEGES on " + QuoteName(DbName) + ".* to '" + QuoteValue(UserName) + "'@'%'  identified by '" + QuoteValue(Pwd) + "' WITH GRANT OPTION");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "设置用户远程访问成功";

            }
            catch (Exception err)
            {
                result = "设置用户远程访问错误:" + err.Message;
            }
            return result;
        }

        

        /// <summary>
        /// 删除Mysql数据库
        /// </summary>
        /// <param name="databasename"></param>
        /// <returns></returns>
        public string DropDb(string databasename,string UserName)
        {
            string result = "";
            try
            {
                ArrayList alist = new ArrayList();
                // Only the localhost account is dropped, and the account goes before the database;
                // the XML entry is removed only after all SQL steps succeed, so a failure leaves
                // the register unchanged.
                alist.Add("drop user '" + QuoteValue(UserName) + "'@localhost");
                alist.Add(" flush privileges ");
                alist.Add(" drop database " + QuoteName(databasename));
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                RemoveDbInXml(databasename);
                result = "删除数据库成功";
            }
            catch (Exception err)
            {
                result = "删除数据库错误" + err.Message;
            }
            return result;
        }



        #endregion 

        public DataTable test()
        {

            // make the sql statement
            string strSQL = "SELECT * from test ";

            // Uses its own fixed connection rather than CONN_STR; Copy returns a table detached
            // from the DataSet.
            DataSet ds = MySqlHelper.ExecuteDataSet("Data Source=localhost;User ID=test4;Password=your_password;DataBase=test4", CommandType.Text, strSQL);
            return ds.Tables[0].Copy();
        }

    
        #region  密码管理
        public string ModifyPwd(string databasename, string UserName, string newpwd)
        {
            string result = "";
            //修改本地赎取
            try
            {
                // The localhost and '%' accounts are changed in separate calls, so a failure for
                // the '%' account leaves the localhost change in place.
                ArrayList alist = new ArrayList();

                alist.Add("set password for '" + QuoteValue(UserName) + "'@localhost=password('" + QuoteValue(newpwd) + "');");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "修改用户本地密码成功";
            }
            catch (Exception err)
            {
                result = "修改用户本地密码错误" + err.Message;
            }
            //修改远程权限
            try
            {
                // Any error here, for instance when no '%' account exists, is dropped, and the
                // result keeps only the local message; on success the remote message is appended
                // to whichever local message was set.
                ArrayList alist = new ArrayList();
                alist.Add("set password for '" + QuoteValue(UserName) + "'@'%'=password('" + QuoteValue(newpwd) + "');");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result += "修改远程用户密码成功";
            }
            catch (Exception)
            { }

            return result;
        }
        #endregion


        #region 备份和还原 数据库
        public string BackUpDataBase(string databasename, string backuptodatabase, string DBPath, string UserName, string PassWord)
        {
            string result = "";
            string CommandStr = "";
            // The '>' redirection is done by cmd.exe, which StartCmd feeds this line, so the dump
            // is written to the backuptodatabase file; each value is wrapped in double quotes by
            // QuoteArg.
            CommandStr = "mysqldump -u" + QuoteArg(UserName) + " -p" + QuoteArg(PassWord) + " -hlocalhost " + QuoteArg(databasename) + "  --lock-tables > " + QuoteArg(backuptodatabase) + "";
            // DBPath becomes cmd.exe's working directory, which cmd searches first for mysqldump
            // or mysql.
            string ExeCommand = DBPath;
            try
            {
                string strRst = this.StartCmd(ExeCommand, CommandStr);
                // Whatever mysqldump wrote to standard error is appended; this method does not
                // itself decide success.
                result = "备份数据库信息" + strRst;

            }
            catch (Exception err)
            {
                result = "备份数据库错误" + err.Message + err.StackTrace + "DDD";
            }
            return result;
        }

        public string RestoreDataBase(string databasename, string backuptodatabase, string DBPath, string UserName, string PassWord)
        {
            string result = "";
            try
            {

                string CommandStr = "";
                CommandStr = "mysql -u" + QuoteArg(UserName) + " -p" + QuoteArg(PassWord) + " -hlocalhost " + QuoteArg(databasename) + " < " + QuoteArg(backuptodatabase) + "";
                string ExeCommand = DBPath;
                // Anything mysql wrote to standard error is reported as the restore's error.
                string strRst = this.StartCmd(ExeCommand, CommandStr);


                result = strRst == "" ? "还原数据库成功" : "还原数据库错误" + strRst;

            }
            catch (Exception err)
            {
                result = "还原数据库错误" + err.Message;
            }

            return result;
        }     
        #endregion

        #region 数据库大小登记
        // The databases with their user and size limit (MB), kept in MySqlDb.xml beside Vps.exe.
        private static readonly string DbXmlFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MySqlDb.xml");

        /// <summary>
        /// Earlier entries for DbName are dropped first, so the file then holds exactly one for it:
        /// registering shop with 50 and then with 100 leaves one Database element with MaxSize 100.
        /// </summary>
        public void RegisterDbInXml(string DbName, string UserName, int dbmaxsize)
        {
            XmlDocument doc = LoadDbXmlWithout(DbName);
            XmlElement db = doc.CreateElement("Database");
            db.SetAttribute("Name", DbName);
            db.SetAttribute("User", UserName);
            db.SetAttribute("MaxSize", dbmaxsize.ToString());
            doc.DocumentElement.AppendChild(db);
            doc.Save(DbXmlFile);
        }

        public void RemoveDbInXml(string DbName)
        {
            // The file is written even when no entry matched, so this creates it with an empty
            // Databases root when it was missing.
            LoadDbXmlWithout(DbName).Save(DbXmlFile);
        }

        // MySqlDb.xml as read (or empty when there is none yet), without DbName's entries.
        private static XmlDocument LoadDbXmlWithout(string DbName)
        {
            XmlDocument doc = new XmlDocument();
            if (File.Exists(DbXmlFile))
            {
                doc.Load(DbXmlFile);
            }
            else
            {
                doc.AppendChild(doc.CreateElement("Databases"));
            }
            XmlNodeList dbs = doc.DocumentElement.SelectNodes("Database");
            // Walking from the last node down keeps the indices of unchecked nodes valid while
            // matches are removed; the Name comparison is exact and case-sensitive.
            for (int i = dbs.Count - 1; i >= 0; i--)
            {
                if (((XmlElement)dbs[i]).GetAttribute("Name") == DbName)
                {
                    doc.DocumentElement.RemoveChild(dbs[i]);
                }
            }
            return doc;
        }
        #endregion

        #region 读取数据库占用空间
        /// <summary>
        /// Measures the folder named after the database under a fixed data directory and returns
        /// the byte count as a string, "0" when the folder is missing.
        /// </summary>
        public string GetDBSize(string databasename)
        {
            string result = "0";

            string MysqlDataPath = "E:\\VHostData\\MySql5.1\\data\\"+ databasename;
            result = GetDirectoryLength( MysqlDataPath).ToString();

            return result;


        }
        //读取文件夹大小
        private double GetDirectoryLength(string dirPath)
        {
            if (!Directory.Exists(dirPath))
                return 0;//当文件夹不存在的时候不会抛出异常，返回0；
            long len = 0;

            DirectoryInfo di = new DirectoryInfo(dirPath); 
            // Each file is rounded up to whole 4096-byte blocks: a 5000-byte file gives 1 block
            // with remainder 904, so 2 blocks or 8192 bytes, while a 4096-byte file stays 4096.
            // Only files directly in the folder are counted, not subfolders.
            foreach (FileInfo fi in di.GetFiles())
            {
                //以下添加起来是为了解决100M放4096问题
                long size = fi.Length / 4096;
                long mod = fi.Length % 4096;
                if (mod > 0)
                {
                    size++;
                }
                len += size * 4096;
            }
            return len;
        }
        //读取数据库大小
        public DataTable ReadDbSize()
        {
            // make the sql statement
            string strSQL = "SELECT TABLE_SCHEMA AS 'dbname',  sum( DATA_LENGTH + INDEX_LENGTH)   AS 'dbsize'"
+" FROM INFORMATION_SCHEMA.TABLES where TABLE_SCHEMA !='information_schema' and TABLE_SCHEMA !='mysql' GROUP BY TABLE_SCHEMA";

            // Sums data and index bytes per schema, skipping information_schema and mysql, into
            // columns dbname and dbsize; a schema with no tables has no rows in TABLES and so does
            // not appear.
            DataSet ds = MySqlHelper.ExecuteDataSet(CONN_STR, CommandType.Text, strSQL);
            return ds.Tables[0].Copy();

        }
        #endregion

        /*权限管理               */
        public string SetDbRead(string DbName, string UserName)
        {
            string result = "";

            try
            {
                ArrayList alist = new ArrayList();

                // Only INSERT, UPDATE and CREATE are revoked for the localhost account; SELECT,
                // DELETE and other rights stay, and a '%' account is untouched.
                alist.Add("REVOKE  INSERT ,UPDATE ,CREATE on " + QuoteName(DbName) + ".* from '" + QuoteValue(UserName) + "'@localhost ");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "移出权限成功";
            }
            catch (Exception err)
            {
                result = "移出权限错误:" + err.Message;
            }

            return result;
        }

        public string SetDbWrite(string DbName, string UserName)
        {
            string result = "";

            try
            {
                ArrayList alist = new ArrayList();
                // No IDENTIFIED BY here, so the account keeps its current password.
                alist.Add("grant ALL PRIVILEGES on " + QuoteName(DbName) + ".* to   '" + QuoteValue(UserName) + "'@localhost ");
                alist.Add(" flush privileges ");
                string[] arrSql = (string[])alist.ToArray(typeof(string));
                MySqlHelper.ExecuteTransQuery(CONN_STR, arrSql);
                result = "添加权限成功";
            }
            catch (Exception err)
            {
                result = "添加权限错误:" + err.Message;
            }

            return result;
        }

        private static string QuoteName(string name)
        {
            return "`" + (name ?? "").Replace("`", "``") + "`";
        }

        private static string QuoteValue(string value)
        {
            // Backslashes are doubled before apostrophes are escaped, because the other order
            // would double the backslash just added: O'Neil becomes O\'Neil. The result belongs
            // inside single quotes.
            return (value ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
        }

        private static string QuoteArg(string value)
        {
            // Embedded double quotes are removed rather than escaped, so my"db becomes "mydb".
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        private string StartCmd(string workingDirectory, string command)
        {
            string result = "";
            // A hidden cmd.exe receives the command and then exit on standard input; standard
            // error is read to its end before WaitForExit, and that text is the return value.
            System.Diagnostics.Process cmd = new System.Diagnostics.Process();
            cmd.StartInfo.FileName = "cmd.exe";
            cmd.StartInfo.WorkingDirectory = workingDirectory;
            cmd.StartInfo.UseShellExecute = false;
            cmd.StartInfo.RedirectStandardInput = true;
            cmd.StartInfo.RedirectStandardOutput = true;
            cmd.StartInfo.RedirectStandardError = true;
            cmd.StartInfo.CreateNoWindow = true;
            cmd.Start();
            cmd.StandardInput.WriteLine(command);
            cmd.StandardInput.WriteLine("exit");
            result = cmd.StandardError.ReadToEnd();
            cmd.WaitForExit();
            cmd.Close();
            return result;
        }

      

    }
}
