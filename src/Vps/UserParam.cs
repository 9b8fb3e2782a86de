/*
 * Reads SQL Server and MySQL settings from the DbMsSqlConfig and DbMySqlConfig tables through
 * EasyAccess and returns a connection string, a data path or a backup path. Every public getter
 * runs its own SELECT, takes only the first row, and returns an empty string when the table is
 * empty or anything throws. Callers therefore cannot tell a missing row from a failed query. The
 * two classes differ only in their table and in the shape of the connection string they build.
 * Each class's null-safe ToString turns missing column values into empty text.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using System.Data.SqlClient;


namespace Vps
{
    class MsSqlConfig
    {
        public MsSqlConfig()
        {

        }

        public string getConn()
        {
            
            string strConn;
            try
            {
                string str = "Select * from DbMsSqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    // The loop returns on its first pass, so only the first row is ever used.
                    foreach (DataRow dr in dt.Rows)
                    {
                        // With DBServer db1, RootDbName main, RootUser admin and RootPw pw this
                        // gives Data Source=db1;Initial Catalog=main;User ID=admin;Password=pw,
                        // the SqlClient form that the MsSQLDB string constructor takes.
                        strConn = "Data Source="+ ToString(dr["DBServer"]) + ";Initial Catalog=" + ToString(dr["RootDbName"]) + ";User ID=" + ToString(dr["RootUser"]) + ";Password=" + ToString(dr["RootPw"]) + "";
                        return strConn;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a missing table or column, collapses into the same empty
                // string as an empty table.
                return "";
            }
            return "";
        }

        /// <summary>
        /// 得到数据路径
        /// </summary>
        /// <returns></returns>
        public string getDataPath()
        {

            string dbPath;
            try
            {
                string str = "Select * from DbMsSqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The column is returned as stored, with no trimming or check that the
                        // path exists.
                        dbPath = ToString(dr["DBDataPath"]);
                        return dbPath;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 得到备份路径
        /// </summary>
        /// <returns></returns>
        public string getDataBakePath()
        {

            string dbBakePath;
            try
            {
                string str = "Select * from DbMsSqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dbBakePath = ToString(dr["DBDataBakePath"]);
                        return dbBakePath;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// Null database values arrive as DBNull.Value rather than null; DBNull.ToString returns an
        /// empty string, so both cases yield empty text.
        /// </summary>
        private string ToString(Object o)
        {
            if (o == null) return "";
            return o.ToString();
        }
    }

    class MySqlConfig
    {
        public MySqlConfig()
        {

        }

        public string getConn()
        {

            string strConn;
            try
            {
                string str = "Select * from DbMySqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Uses the same columns as MsSqlConfig.getConn but puts the database under
                        // the DataBase key at the end: Data Source=db1;User
                        // ID=admin;Password=pw;DataBase=main.
                        strConn = "Data Source=" + ToString(dr["DBServer"]) + ";User ID=" + ToString(dr["RootUser"]) + ";Password=" + ToString(dr["RootPw"]) + ";DataBase=" + ToString(dr["RootDbName"]) + "";
                        return strConn;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 得到数据路径
        /// </summary>
        /// <returns></returns>
        public string getDataPath()
        {

            string dbPath;
            try
            {
                string str = "Select * from DbMySqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        dbPath = ToString(dr["DBDataPath"]);
                        return dbPath;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        /// <summary>
        /// 得到备份路径
        /// </summary>
        /// <returns></returns>
        public string getDataBakePath()
        {

            string dbBakePath;
            try
            {
                string str = "Select * from DbMySqlConfig";
                EasyAccess eAccess = new EasyAccess();
                DataTable dt = eAccess.ExecuteDataTable(str);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // As in the other getters, a row whose column holds DBNull gives an empty
                        // path, the same result as no row at all.
                        dbBakePath = ToString(dr["DBDataBakePath"]);
                        return dbBakePath;
                    }
                }
            }
            catch (Exception)
            {
                return "";
            }
            return "";
        }

        private string ToString(Object o)
        {
            if (o == null) return "";
            return o.ToString();
        }
    }

}
