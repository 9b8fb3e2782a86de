/*
 * Handles SQL Server database administration through methods that return status strings: creating
 * and dropping a database together with its login, resizing, taking it offline and online, backup,
 * restore, log shrinking and password changes. Most instance methods share the one SqlConnection
 * built by the string constructor. They open it before their command and usually close it again
 * whether the command succeeds or fails, so calls must not overlap and most expect the connection
 * to be closed on entry. Failures are mostly caught and returned as Chinese status text with the
 * exception message appended, while GetTableBySql, test and ExecuteTransQuery rethrow. Database
 * and login names pass through QuoteName and QuoteLiteral before they are spliced into T-SQL.
 */
using System;
using System.Data;
using System.Data.SqlClient;


namespace Vps
{
	/// <summary>
    /// 功能描述：数据库相关操作类
    /// </summary>
    public class MsSQLDB
	{
        //连接对象
		private SqlConnection conn;
        //连接字符串
        private string CONN_STR="";

        //构造函数
        public MsSQLDB()
        {
        	
        }
        //构造函数
        public MsSQLDB(string connStr)
        {
            CONN_STR=connStr;
            // The parameterless constructor leaves conn null, so every instance method that uses
            // the shared connection needs this constructor to have run first.
            conn = new SqlConnection(connStr);
        }

        //把名称包成方括号标识符
        private static string QuoteName(string name)
        {
            // Doubles any closing bracket so the name stays one identifier: a]b becomes [a]]b],
            // and null becomes [].
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        //转义字符串常量中的单引号
        private static string QuoteLiteral(string value)
        {
            // Only doubles single quotes and adds no surrounding quotes, so callers write the
            // N'...' around it themselves: O'Brien becomes O''Brien.
            return (value ?? "").Replace("'", "''");
        }

        //检查能否正确链接到数据库
        public static string CheckState(string connString)
        {
            string  isOk="";
            try
            {
                // Opens a throwaway connection; a failed open lands in the catch, so the result is
                // the fixed success text, the exception message, or an empty string if Open
                // returned without reaching the Open state.
                SqlConnection l_conn = new SqlConnection(connString);
                l_conn.Open();
                if (l_conn.State == ConnectionState.Open)
                {
                    isOk="能够正确连接数据库";
                }
                l_conn.Close();
            }
            catch (Exception e)
            {
                isOk =e.Message ;
            }
            return isOk;
        }
 
        
        //检查能否正确链接到数据库
        public static bool CheckState1(string connString)
        {
            // Runs the same test reduced to a bool; any exception, including a malformed
            // connection string rejected by the constructor, yields false.
            try
            {
                //调函数时，检查数据库连接
                SqlConnection l_conn = new SqlConnection(connString);
                //打开连接
                l_conn.Open();
                l_conn.Close();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        
	    /// <summary>
	    /// 建立数据库
	    /// </summary>
        /// <param name="databasename">数据库名</param>
        /// <param name="UserName">用户名</param>
        /// <param name="pwd">密码</param>
        /// <param name="dbpath">路径</param>
        /// <param name="dbmaxsize">数据库mdf的大小</param>
        /// <param name="logmaxsize">ldf的大小</param>
        /// <returns></returns>
        public string CreateDb(string databasename,string UserName,string pwd, string dbpath, int dbmaxsize, int logmaxsize)
		{
            string outstr = "";
            // Callers pass megabytes and CREATE DATABASE below is given kilobytes, so 100 becomes
            // 102400KB.
            dbmaxsize = dbmaxsize * 1024;
            logmaxsize = logmaxsize * 1024;
            SqlCommand cmd = conn.CreateCommand();
            // Opened outside the try, so a failed open, or conn already being open, throws to the
            // caller instead of returning text.
            conn.Open();

            // The files go to dbpath\name.mdf and dbpath\name_log.ldf, and the logical data file
            // is named after the database, which ModifyDbSize relies on. SQL Server rejects a
            // MAXSIZE below SIZE, so dbmaxsize 2 (2048KB, under 3072KB) ends in the catch.
            cmd.CommandText = "CREATE DATABASE " + QuoteName(databasename) + " ON  PRIMARY  ( " +
                            "NAME = N'" + QuoteLiteral(databasename) + "', " +
                            "FILENAME = N'" + QuoteLiteral(dbpath) + @"\" + QuoteLiteral(databasename) + ".mdf' , " +
                            "SIZE = 3072KB , " +
                            "MAXSIZE = " + dbmaxsize + "KB , " +
                            "FILEGROWTH = 1024KB ) " +
                            "LOG ON  ( " +
                            "NAME = N'" + QuoteLiteral(databasename) + "_log', " +
                            "FILENAME = N'" + QuoteLiteral(dbpath) + @"\" + QuoteLiteral(databasename) + "_log.ldf' , " +
                            "SIZE = 1024KB , " +
                            "MAXSIZE = " + logmaxsize + "KB , " +
                            "FILEGROWTH = 10%)";
			
            try
            {
            	   cmd.ExecuteNonQuery();
	               cmd.CommandText = " ALTER DATABASE " + QuoteName(databasename) + " SET RECOVERY SIMPLE ";//------------sql2005的日志清零在这个地方，
		           
	               cmd.ExecuteNonQuery();
                   // Closed before AddUser, which reopens the connection only when it finds it
                   // closed.
                   conn.Close();
	               // AddUser reports failure in its return value, which follows the success text.
	               string addUser = AddUser(databasename, UserName, pwd);
				   outstr= ("创建" + databasename + "成功") + (addUser == "添加用户成功" ? "" : addUser);			   
            }
            catch(Exception e)
            {
                // Either statement failing lands here; if CREATE succeeded but ALTER failed, the
                // database exists even though the text reports an error.
                conn.Close();
                 outstr=("创建" + databasename + "错误" + e.Message);			   
            }
            return outstr;

		}
        /// <summary>
        /// 修改数据库大小
        /// </summary>
        /// <param name="databasename"></param>
        /// <param name="dbmaxsize"></param>
        /// <returns></returns>
        public string ModifyDbSize(string databasename,int dbmaxsize)
        {
            string returnmessage = "";
            SqlCommand cmd = conn.CreateCommand();
            conn.Open();
            // A MAXSIZE with no unit suffix is read by SQL Server as megabytes, unlike CreateDb,
            // which converts to KB. The file targeted is the one whose logical name equals the
            // database name, as CreateDb names its data file.
            cmd.CommandText = @"Alter DATABASE " + QuoteName(databasename) + " Modify File ( Name=" + QuoteName(databasename) + "  ,Maxsize="+dbmaxsize+" );";
            try
            {
                cmd.ExecuteNonQuery();
                conn.Close();
                returnmessage = ("修改数据库大小" + databasename + "成功");
            }
            catch (Exception e)
            {
                conn.Close();
                returnmessage = ("修改数据库大小" + databasename + "错误" + e.Message);
            }
            return returnmessage ;
        }
        /// <summary>
        /// 查询测试
        /// </summary>
        /// <returns></returns>
        public DataTable test()
        {
            string sqlcmd = @"SELECT * from test ";
            // Uses its own fixed connection rather than conn, so the shared connection's state is
            // untouched.
            SqlConnection myConnection = new SqlConnection("Data Source=localhost;Initial Catalog=test5;User ID=test5;Password=YOUR_PASSWORD");
              
            
            try
            {
                myConnection.Open();

                SqlDataAdapter adapter = new SqlDataAdapter(sqlcmd, myConnection);
                DataSet ds = new DataSet();

                SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
                adapter.Fill(ds);
                myConnection.Close();
                // Copy returns a separate table holding the rows; the finally closes the
                // connection if Fill threw before the Close above.
                return ds.Tables[0].Copy();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                //关闭连接
                if (myConnection.State == ConnectionState.Open)
                {
                    myConnection.Close();
                }
            }
        }
        /// <summary>
        /// 删除数据库
        /// </summary>
        /// <param name="databasename">数据库名称</param>
        /// <param name="UserName">用户名</param>
        /// <returns>删除结果信息</returns>
        public string DropDb(string databasename, string UserName)
        {
            string outstr = "";

            // Runs before conn.Open below, because DropUser opens and closes conn itself. Its
            // result is discarded, so the database drop goes ahead even if removing the user
            // failed.
            DropUser(databasename ,UserName);
            SqlCommand cmd = conn.CreateCommand();
            conn.Open();
            // SINGLE_USER WITH ROLLBACK IMMEDIATE disconnects other sessions and rolls back their
            // open transactions, so they cannot block DROP DATABASE.
            cmd.CommandText = "ALTER DATABASE " + QuoteName(databasename) + " SET SINGLE_USER with ROLLBACK IMMEDIATE  ;  DROP DATABASE "+QuoteName(databasename)+" ";
            try
            {
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = "删除成功";
            }
            catch(Exception e)
            {
                conn.Close();
                outstr ="删除错误" + e.Message;
            }
            return outstr;
        }
        /// <summary>
        /// 修改密码
        /// </summary>
        /// <param name="databasename">库名</param>
        /// <param name="UserName">用户名</param>
        /// <param name="newpwd">新密码</param>
        /// <returns>修改结果信息</returns>
        public string ModifyPwd( string databasename,string UserName, string newpwd)
        {
            string outstr = "";
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                conn.Open();
                // sp_password takes the old password, the new password and the login. NULL for the
                // old one skips the old-password check, which SQL Server allows only for callers
                // permitted to alter any login.
                cmd.CommandText = "EXEC sp_password   NULL, N'" + QuoteLiteral(newpwd) + "', N'" + QuoteLiteral(UserName) + "' ;  ";
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = "修改密码成功";
            }
            catch (Exception e)
            {
                conn.Close();
                outstr ="修改密码错误" + e.Message;
            }
            return outstr;
        }
        /// <summary>
        /// 数据库脱机
        /// </summary>
        /// <param name="databasename"></param>
        /// <returns></returns>
        public string DBOffline(string databasename)
        {
            string outstr = "";
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                conn.Open();
                // Forces other sessions out first so SET OFFLINE does not wait on them; the
                // database stays in SINGLE_USER afterwards.
                cmd.CommandText = "alter database "+QuoteName(databasename)+" SET SINGLE_USER with ROLLBACK IMMEDIATE  \r\nalter database "+QuoteName(databasename)+"  \r\nset   offline ";
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = "数据库脱机成功";
                
                return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr = "数据库脱机错误" + e.Message;
            }
            return outstr;
        }
        /// <summary>
        /// 数据库联机
        /// </summary>
        /// <param name="databasename"></param>
        /// <returns></returns>
        public string DBOnline(string databasename)
        {
            string outstr = "";
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                conn.Open();
                // The database comes online first, as an offline one takes no access mode, and is
                // then put back to multi_user, undoing the SINGLE_USER state that DBOffline leaves.
                cmd.CommandText = "alter database " + QuoteName(databasename) + "  \r\nset   online    \r\nalter database " + QuoteName(databasename) + " SET SINGLE_USER with ROLLBACK IMMEDIATE \r\nalter database " + QuoteName(databasename) + "  \r\nset   multi_user  ";
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = "数据库联机成功";
                
                return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr = "数据库联机错误" + e.Message;
            }
            return outstr;


        }


        /// <summary>
        /// 得到数据库大小
        /// </summary>
        /// <returns></returns>
        public string GetDBSize(string databasename)
        {
            string outstr = "";
            // sysfiles reports size in 8 KB pages, so the factor 8192/1024 = 8 turns pages into
            // KB: 384 pages gives 3072. Trim runs before the try, so a null name throws to the
            // caller rather than returning text.
            string sqlCmd="select convert(float,size) * (8192.0/1024.0) from "+QuoteName(databasename.Trim())+".dbo.sysfiles ";
            try
            {
               DataTable dbSize = GetTableBySql(sqlCmd);
               // sysfiles has one row per file and only the first row is read, so the figure
               // covers that one file. If no rows come back, Rows[0] throws and the catch returns
               // text starting with 0.
               outstr = dbSize.Rows[0][0].ToString();
               return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr = "0错误" + e.Message;
            }
            return outstr;

        }

        /// <summary>
        /// 备份数据库
        /// </summary>
        /// <param name="databasename">要备份的数据库名</param>
        /// <param name="backuptodatabase">备份文件路径</param>
        /// <returns></returns>
        public string BackUpDataBase(string databasename, string backuptodatabase)
        {
            string SQLStr;
            SqlCommand myMasterComm;
                           
            SqlParameter param = new SqlParameter();
            
            // Opened outside every try; the three commands below share this connection and it is
            // closed only at the BACKUP step.
            conn.Open();
            //检查该物理备份设备是否已存在.如果存在，则先删除
            SQLStr = "sp_dropdevice";
            myMasterComm = new SqlCommand(SQLStr, conn);
            myMasterComm.CommandType = CommandType.StoredProcedure;
            // The parameter is declared as sysname, NVarChar(128), so the whole name is sent.
            param = myMasterComm.Parameters.Add("@logicalname", SqlDbType.NVarChar, 128);
            param.Direction = ParameterDirection.Input;
            param.Value = databasename;
            try
            {
                // A failure here is ignored, since on the first backup of a database no device
                // with that name exists yet.
                myMasterComm.ExecuteNonQuery();
            }
            catch
            {
              
            }

            //在服务器上为该物理备份设备(定义路径和文件名)构造一个逻辑备份设备名
            SQLStr = "sp_addumpdevice";
            myMasterComm = new SqlCommand(SQLStr, conn);
            myMasterComm.CommandType = CommandType.StoredProcedure;
            param = myMasterComm.Parameters.Add("@devtype", SqlDbType.VarChar, 20);
            param.Direction = ParameterDirection.Input;
            param.Value = @"disk";
            param = myMasterComm.Parameters.Add("@logicalname", SqlDbType.NVarChar, 128);
            param.Direction = ParameterDirection.Input;
            param.Value = databasename;
            param = myMasterComm.Parameters.Add("@physicalname", SqlDbType.NVarChar, 260);
            param.Direction = ParameterDirection.Input;
            param.Value = backuptodatabase;
            try
            {
                
                // Errors are ignored here too; if the device could not be added, the BACKUP below
                // fails and reports it.
                myMasterComm.ExecuteNonQuery();
            }
            catch (Exception)
            {
            }

            //备份数据库至已存在的备份设备上
            SQLStr = "BACKUP DATABASE " + QuoteName(databasename) + " TO " + QuoteName(databasename) + " WITH INIT";
            // The device carries the database's name, so the TO target matches the logical name
            // registered above. WITH INIT overwrites earlier backup sets on the device instead of
            // appending.
            myMasterComm = new SqlCommand(SQLStr, conn);
            myMasterComm.CommandType = CommandType.Text;
            try
            {
                myMasterComm.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                conn.Close();
                return "错误"+err.Message;
            }
            conn.Close();
            return "成功";




        }

        /// <summary>
        /// 恢复数据库
        /// </summary>
        /// <param name="databasename">要恢复的数据库名</param>
        /// <param name="databasefile">数据库文件路径</param>
        /// <param name="dbpath">mdf路径</param>
        /// <returns></returns>
        public string RestoreDataBase(string databasename,string databasefile,string dbpath,string User)
        {
            string outstr = "";
            // Called before conn.Open because GetTableBySql opens and closes conn itself and would
            // fail on an open connection. FILELISTONLY gives one row per file with the logical
            // name first, so row 0 is taken as data and row 1 as log. A backup with fewer than two
            // files throws here, outside any try.
            DataTable dbmdfFile = GetTableBySql("restore filelistonly from disk='" + QuoteLiteral(databasefile) + "' ");
            string mdfname = dbmdfFile.Rows[0][0].ToString();
            string ldfname = dbmdfFile.Rows[1][0].ToString();
           
            // WITH REPLACE overwrites any existing database of that name; the MOVE clauses put the
            // files at the same dbpath\name.mdf and name_log.ldf paths CreateDb uses.
            string SQLStr = "ALTER DATABASE "+QuoteName(databasename)+" SET SINGLE_USER with ROLLBACK IMMEDIATE  ; RESTORE DATABASE " + QuoteName(databasename) + "  FROM DISK = '" + QuoteLiteral(databasefile) + "'  WITH REPLACE,  MOVE '" + QuoteLiteral(mdfname) + "' TO '" + QuoteLiteral(dbpath) + @"\" + QuoteLiteral(databasename) + ".mdf',  MOVE '" + QuoteLiteral(ldfname) + "' TO '" + QuoteLiteral(dbpath) + @"\" + QuoteLiteral(databasename) + "_log.ldf'   ";
            SqlCommand myMasterComm = new SqlCommand(SQLStr, conn);
            myMasterComm.CommandType = CommandType.Text;

            conn.Open();
            try
            {
            	
                myMasterComm.ExecuteNonQuery();//恢复读出数据库
            	outstr = "恢复成功";
            }
            catch(Exception e)
            {
                outstr="恢复错误" + e.Message;
            }

            // Each later step runs even if the one before failed, and its text is appended: all
            // three succeeding gives 恢复成功重新分配权限成功重新设置数据库OWner成功.
            try
            {
                myMasterComm.CommandText = " exec   "+QuoteName(databasename)+".dbo.sp_grantdbaccess  N'"+QuoteLiteral(User)+"', N'"+QuoteLiteral(User)+"'";
                myMasterComm.ExecuteNonQuery();//重新授权该用户访问刚导入的数据文件权限
                outstr = outstr + "重新分配权限成功";
            }
            catch(Exception e)
            {
                outstr = outstr + "重新分配权限错误" + e.Message;
            }

            try
            {
                myMasterComm.CommandText = "exec   " + QuoteName(databasename) + ".dbo.sp_addrolemember   N'db_owner','" + QuoteLiteral(User) + "'";
                myMasterComm.ExecuteNonQuery();//重新设置该用户为db_owner（数据库拥有者）
                outstr = outstr + "重新设置数据库OWner成功";
            }
            catch(Exception e)
            {
                outstr = outstr + "重新设置数据库OWner错误" + e.Message;
            }
            // Reached on every path once the restore step starts, since each step catches its own
            // exception.
            conn.Close();
            return outstr;
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="strconn"></param>
        private void init(string strconn)
        {

            // Replaces the shared connection; whatever conn held before is not closed here.
            conn = new SqlConnection(strconn);
        }

        /// <summary>
        /// 清日志
        /// </summary>
        /// <param name="databasename"></param>
        /// <returns></returns>
        public string DropLog(string databasename)
        {
            string outstr = "";
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                conn.Open();
                // The three steps run as plain statements. A failure at any step jumps to the
                // catch and reports the whole operation as failed.
                cmd.CommandText = "DUMP TRANSACTION " + QuoteName(databasename) + " WITH NO_LOG ;  BACKUP LOG " + QuoteName(databasename) + "  WITH NO_LOG ;  DBCC SHRINKDATABASE(" + QuoteName(databasename) + ") ;  ";
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = "清空日志成功";
                return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr ="清空日志错误" + e.Message;
            }
            return outstr;



        }

        /// <summary>
        /// 添加用户
        /// </summary>
        /// <param name="databasename">库名</param>
        /// <param name="UserName">用户名</param>
        /// <param name="pwd">密码</param>
        /// <returns>添加结果信息</returns>
        public string AddUser(string databasename, string UserName, string pwd)
        {
            string outstr = "";
            
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                // Opens only when closed, so it works both when called on its own and when
                // CreateDb calls it after its own Close.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
                // Prefixing the sp_ procedures with the database runs them in that database, so
                // the user and its db_owner membership land in databasename. sp_addlogin's third
                // argument makes databasename the login's default database.
                cmd.CommandText =
                                        "exec " + QuoteName(databasename) + ".dbo.sp_addlogin   N'" + QuoteLiteral(UserName) + "','" + QuoteLiteral(pwd) + "','" + QuoteLiteral(databasename) + "'  \r\n" +
                                        "exec " + QuoteName(databasename) + ".dbo.sp_grantdbaccess  N'" + QuoteLiteral(UserName) + "', N'" + QuoteLiteral(UserName) + "'  \r\n" +
                                        "exec " + QuoteName(databasename) + ".dbo.sp_addrolemember   N'db_owner','" + QuoteLiteral(UserName) + "'   ";
                cmd.ExecuteNonQuery();
                conn.Close();
 
                // CreateDb compares its result against this exact text to decide what to append,
                // so the two must stay in step.
                outstr = ("添加用户成功");
                return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr = ("添加用户错误" + e.Message);
            }
            return outstr;
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="databasename">库名</param>
        /// <param name="UserName">用户名</param>
        /// <returns>删除结果信息</returns>
        public string DropUser(string databasename, string UserName)
        {
            string outstr = "";
            try
            {
                SqlCommand cmd = conn.CreateCommand();
                // Opens unconditionally, so conn must be closed on entry; DropDb ensures this by
                // calling here before opening it.
                conn.Open();
                // The database user is dropped before the login it maps to.
                cmd.CommandText = "exec " + QuoteName(databasename) + ".dbo.sp_dropuser    '" + QuoteLiteral(UserName) + "'    exec " + QuoteName(databasename) + ".dbo.sp_droplogin  '" + QuoteLiteral(UserName) + "'  ";
                cmd.ExecuteNonQuery();
                conn.Close();
                outstr = ("删除成功");
                return outstr;
            }
            catch (Exception e)
            {
                conn.Close();
                outstr = ("删除错误" + e.Message);
            }
            return outstr;
        }


        /// <summary>  
        /// 执行多条SQL语句，实现任务  
        /// </summary>  
        /// <param name="connString">连接字符串</param> 
        /// <param name="arrSql">在同一事务中依次执行的SQL语句</param> 
        public static bool ExecuteTransQuery(string connString, string[] arrSql)
        {
            // Uses its own connection, which lets it be static and leaves the shared conn alone.
            using (SqlConnection conn = new SqlConnection(connString))
            {
                conn.Open();
                using (SqlTransaction trans = conn.BeginTransaction())
                {
                    SqlCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    try
                    {
                        // Statements run in array order inside one transaction. The first failure
                        // rolls back every earlier one and rethrows, so true means everything
                        // committed. An empty array commits nothing and still returns true.
                        foreach (string strsql in arrSql)
                        {
                            cmd.CommandText = strsql;
                            cmd.ExecuteNonQuery();
                        }
                        trans.Commit();
                        conn.Close();
                    }
                    catch (Exception e)
                    {
                        trans.Rollback();
                        conn.Close();
                        throw e;
                    }
                    finally
                    {
                        conn.Close();
                    }
                }
            }
            return true;
        }

        #region 得到   DataTable
        /// <summary>
        /// 传入脚本sqlcommand 返回表
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns>返回DataTable</returns>
        public DataTable GetTableBySql(string strSQL)
        {
            try
            {
                // Opens the shared connection, so conn must be closed on entry; the finally closes
                // it whether Fill succeeds or throws.
                conn.Open();

                SqlDataAdapter adapter = new SqlDataAdapter(strSQL, conn);
                DataSet ds = new DataSet();

                SqlCommandBuilder builder = new SqlCommandBuilder(adapter);
                adapter.Fill(ds);
                conn.Close();
                // Only the first result set is returned; a statement yielding no result set leaves
                // the DataSet without tables, and Tables[0] then throws.
                return ds.Tables[0].Copy();
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                //关闭连接
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }
        #endregion

        public string test1()
        {
            int i = 1000;

            // The pool limit is set to the same count as the connections about to be opened, so
            // all of them can be held open at once.
            string connStr = "Data Source=203.0.113.3,1456;Initial Catalog=sample_db;User ID=sample_user;Password=YOUR_PASSWORD;Connect Timeout=30;max pool size=" + i;
            int k = 0;
            SqlConnection[] myconn = new SqlConnection[i];

            try
            {
                for (int j = 0; j < i; j++)
                {
                    myconn[j] = new SqlConnection(connStr);
                }


                // Each connection stays open until every one has opened, to see how many the
                // server accepts at the same time.
                for (int j = 0; j < i; j++)
                {
                    // k is set only after Open succeeds, so it holds the index of the last
                    // connection opened: a failure at j = 500 returns the message followed by 499.
                    // A failure at j = 0 also gives 0.
                    myconn[j].Open(); k = j;
                }


                for (int j = 0; j < i; j++)
                {
                    myconn[j].Close();
                }
            }
            catch (Exception er)
            {
                // Close on a connection that never opened does nothing, so every entry is closed
                // regardless of where opening stopped.
                for (int j = 0; j < i; j++)
                {
                    myconn[j].Close();
                }
                return er.Message + k;

            }
            return "chenggong";
        }
    }
}
