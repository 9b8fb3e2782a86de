/*
 * Runs SQL against a SQLite file beside the executable. Every call opens its own connection and
 * disposes it before returning. Open builds the tables from the schema script only when the
 * database file did not exist yet, so whichever method runs first on a new machine creates the
 * schema. ExecuteDataTable copies a query result into a DataTable, and ExecuteNonQuery binds
 * positional parameters and returns the affected row count.
 */
using System;
using System.Data;
using System.IO;
using Microsoft.Data.Sqlite;

namespace Vps
{
    /// <summary>
    /// 本地配置数据库。No Access/Jet engine can be had here, so the same SQL goes to a SQLite file
    /// beside Vps.exe, made from EasyAccess.sql on first use.
    /// </summary>
    public class EasyAccess
    {
        static readonly string DbFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "VpsConfig.db");
        static readonly string SchemaFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EasyAccess.sql");

        private SqliteConnection Open()
        {
            // This check comes before conn.Open(), which creates an empty file. Checking
            // afterwards would always find the file, and the schema script would never run.
            bool isNew = !File.Exists(DbFile);
            SqliteConnection conn = new SqliteConnection("Data Source=" + DbFile);
            conn.Open();
            if (isNew)
            {
                // The whole script is sent as one command text.
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(SchemaFile), conn))
                {
                    cmd.ExecuteNonQuery();
                }
            }
            return conn;
        }

        public DataTable ExecuteDataTable(string sql)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            using (SqliteDataReader reader = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // Every column is typed object, so each cell keeps whatever value the provider
                    // returned. A query with no rows still yields its columns.
                    dt.Columns.Add(reader.GetName(i), typeof(object));
                }
                while (reader.Read())
                {
                    object[] values = new object[reader.FieldCount];
                    reader.GetValues(values);
                    dt.Rows.Add(values);
                }
                return dt;
            }
        }

        /// <summary>Runs a statement; values, if any, go in as @p0, @p1, ... in order.</summary>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
            using (SqliteCommand cmd = new SqliteCommand(sql, conn))
            {
                // values[0] binds to @p0, values[1] to @p1, and so on. With no values, nothing is
                // bound.
                for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
