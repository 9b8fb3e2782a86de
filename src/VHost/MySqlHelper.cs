using System;
using System.Data;
using MySql.Data.MySqlClient;
using System.Windows.Forms;
namespace VHost
{
    /// <summary>
    /// Static wrappers; each call opens its own connection from the given string and does not share
    /// it.
    /// </summary>
    internal class MySqlHelper
    {
        public static readonly string CONN_STR = "Data Source=127.0.0.1;User ID=root;Password=your_password;DataBase=test";
        public MySqlHelper()
        {
        }

        /// <summary>
        /// 检测能否通过连接加载数据库
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static string CheckState(string connString)
        {
            // Returns a fixed success text or the exception message, never throws.
            String strResult = "";
            try
            {
                MySqlConnection conn = new MySqlConnection(connString);
                conn.Open();
                conn.Close();
                strResult = "能够正确连接数据库";
            }
            catch (System.Exception ex)
            {
                strResult = ex.Message;
            }
            return strResult;
        }

        /// <summary>
        /// 检测能否通过连接加载数据库
        /// </summary>
        /// <param name="connectionString"></param>
        /// <returns></returns>
        public static bool CheckState1(string connString)
        {

            try
            {
                MySqlConnection conn = new MySqlConnection(connString);
                conn.Open();
                conn.Close();

                return true;
            }
            catch (System.Exception)
            {

                return false;
            }

        }

        /// <summary>
        /// 为执行命令准备参数
        /// </summary>
        /// <param name="cmd">SqlCommand 命令</param>
        /// <param name="conn">已经存在的数据库连接</param>
        /// <param name="trans">数据库事物处理</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="cmdParms">执行命令所需的sql语句对应参数</param>
        /// <returns></returns>
        public static void PrepareCommand(MySqlCommand cmd, MySqlConnection conn, MySqlTransaction trans, CommandType cmdType, string cmdText, MySqlParameter[] cmdParms)
        {
            // Opens the connection only if needed, so an open connection passed by the caller is
            // reused. Parameters are appended, so a command must be cleared before it is prepared
            // again.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            if (cmdParms != null)
            {
                foreach (MySqlParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }


        /// <summary>
        /// 执行MySqlCommand
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="cmdParameters">执行命令所需的sql语句对应参数</param>
        /// <returns>MySQLDataReader</returns>
        public static MySqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParms)
        {
            MySqlCommand cmd = new MySqlCommand();
            MySqlConnection conn = new MySqlConnection(connString);
            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // CloseConnection ties the connection's lifetime to the reader: the caller must
                // close or dispose the reader, or the connection stays open. On failure the
                // connection is closed here before rethrowing.
                MySqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // Detaches the parameters once the command has run.
                cmd.Parameters.Clear();
                return reader;
            }
            catch
            {
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行MySqlCommand
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>MySQLDataReader</returns>
        public static MySqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText)
        {
            // The cast selects the params overload with no parameters; PrepareCommand skips a null
            // array.
            return ExecuteReader(connString, cmdType, cmdText, (MySqlParameter[])null);
        }

       
        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParameters)
        {
            MySqlCommand cmd = new MySqlCommand();

            using (MySqlConnection conn = new MySqlConnection(connString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParameters);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }

        /// <summary>
        /// 事务方式执行多条sql语句
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="arrSql">sql语句数组</param>
        /// <returns>返回bool类型</returns>
        public static bool ExecuteTransQuery(string connString, string[] arrSql)
        {
            // All statements share one connection and transaction. The first failing statement
            // stops the rest, rolls back and rethrows. An empty array commits nothing and returns
            // true. The method returns true or throws, never false. Statements MySQL commits
            // implicitly, such as CREATE and DROP, are not undone by the rollback.
            // Allow User Variables keeps 'user'@localhost from being read as the parameter @localhost.
            MySqlConnection conn = new MySqlConnection(connString + ";Allow User Variables=True");
            conn.Open();
            MySqlTransaction transaction = conn.BeginTransaction();
            MySqlCommand thisCommand = conn.CreateCommand();
            thisCommand.Transaction = transaction;
            try
            {
                foreach (string s in arrSql)
                {
                    thisCommand.CommandText = s;
                    thisCommand.ExecuteNonQuery();
                }
                transaction.Commit();
                conn.Close();
            }
            catch (Exception err)
            {
                transaction.Rollback();
                conn.Close();
                throw err;
            }
            finally
            {
                // Close on an already closed connection does nothing, so the earlier calls are
                // harmless.
                conn.Close();
            }
            return true;
        }
        /// <summary>
        /// 执行一个MySqlCommand 返回影响行数
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>返回影响行数</returns>
        public static int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText)
        {
            return ExecuteNonQuery(connString, cmdType, cmdText, (MySqlParameter[])null);
        }

        /// <summary>
        /// 执行一个MySqlCommand 返回首号码
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="cmdParameters">执行命令所需的sql语句对应参数</param>
        /// <returns>返回整型数据首号码</returns>
        public static string ExecuteScalar(string connString, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParameters)
        {
            MySqlCommand cmd = new MySqlCommand();

            using (MySqlConnection conn = new MySqlConnection(connString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParameters);
                // ExecuteScalar returns null when there are no rows, and ToString then throws; a
                // database NULL gives an empty string.
                return cmd.ExecuteScalar().ToString();
            }
        }

        /// <summary>
        /// 执行一个MySqlCommand 返回首号码
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>返回整型数据首号码</returns>
        public static string ExecuteScalar(string connString, CommandType cmdType, string cmdText)
        {
            return ExecuteScalar(connString, cmdType, cmdText, (MySqlParameter[])null);
        }

        /// <summary>
        /// 返回一个DataSet 对象
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <param name="cmdParameters">执行命令所需的sql语句对应参数</param>
        /// <returns>返回一个DataSet对象</returns>
        public static DataSet ExecuteDataSet(string connString, CommandType cmdType, string cmdText, params MySqlParameter[] cmdParameters)
        {
            MySqlCommand cmd = new MySqlCommand();
            using (MySqlConnection conn = new MySqlConnection(connString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParameters);
                // The adapter finds the connection already open and leaves it open; the using
                // block closes it.
                MySqlDataAdapter da = new MySqlDataAdapter(cmd);
                DataSet ds = new DataSet();
                da.Fill(ds);
                cmd.Parameters.Clear();
                return ds;
            }
        }

        /// <summary>
        /// 返回一个DataSet 对象
        /// </summary>
        /// <param name="connString">数据库连接字符串</param>
        /// <param name="cmdType">SqlCommand命令类型 (存储过程, T-SQL语句, 等等。)</param>
        /// <param name="cmdText">存储过程名称或者T-SQL语句</param>
        /// <returns>返回一个DataSet对象</returns>
        public static DataSet ExecuteDataSet(string connString, CommandType cmdType, string cmdText)
        {
            return ExecuteDataSet(connString, cmdType, cmdText, (MySqlParameter[])null);
        }



    }
}
