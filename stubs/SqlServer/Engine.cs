// Stand-in for Microsoft SQL Server, server side: what the server keeps (databases with their data and
// log files, recovery model, user access, online state, users and role members; logins; backup devices)
// and the work of each statement MsSQLDB sends. State lives in memory; the data (.mdf, the catalog as
// text), log (.ldf, one line per logged change) and backup files are written where the statements say.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    class DbFile
    {
        public string Name, Path;
        public bool Log;
        public long Size, Max; // KB; Max -1 is unlimited
    }

    class Database
    {
        public string Name, Recovery = "FULL", Access = "MULTI_USER";
        public bool Online = true;
        public int Id;
        public List<DbFile> Files = new List<DbFile>();
        public Dictionary<string, string> Users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public HashSet<string> Members = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The catalog as text: the content of the .mdf and of a backup set.</summary>
        public string Save()
        {
            StringBuilder b = new StringBuilder("database\t" + Name + "\t" + Recovery + "\n");
            foreach (DbFile f in Files) b.Append(string.Join("\t", "file", f.Log ? "L" : "D", f.Name, f.Path, f.Size, f.Max) + "\n");
            foreach (KeyValuePair<string, string> u in Users) b.Append("user\t" + u.Key + "\t" + u.Value + "\n");
            foreach (string m in Members) b.Append("member\t" + m + "\n");
            return b.ToString();
        }

        /// <summary>Reads the first backup set of a file written by Save.</summary>
        public static Database Load(string text)
        {
            Database d = null;
            foreach (string[] f in text.Split('\n').Select(l => l.Split('\t')))
            {
                if (f[0] == "database" && d != null) break;
                if (f[0] == "database") d = new Database { Name = f[1], Recovery = f[2] };
                if (f[0] == "file") d.Files.Add(new DbFile { Log = f[1] == "L", Name = f[2], Path = f[3], Size = long.Parse(f[4]), Max = long.Parse(f[5]) });
                if (f[0] == "user") d.Users[f[1]] = f[2];
                if (f[0] == "member") d.Members.Add(f[1] + "\t" + f[2]);
            }
            return d;
        }
    }

    class Engine
    {
        static readonly StringComparer CI = StringComparer.OrdinalIgnoreCase;
        static readonly string[] Roles = { "db_owner", "db_accessadmin", "db_securityadmin", "db_ddladmin", "db_backupoperator", "db_datareader", "db_datawriter", "db_denydatareader", "db_denydatawriter" };
        readonly Dictionary<string, Database> dbs = new Dictionary<string, Database>(CI);
        readonly Dictionary<string, string[]> logins = new Dictionary<string, string[]>(CI); // name -> password, default database
        readonly Dictionary<string, string> devices = new Dictionary<string, string>(CI); // logical name -> physical path
        int ids;

        public Engine(string saPassword)
        {
            logins["sa"] = new[] { saPassword, "master" };
            // Only master exists when the engine starts, unlike SQL Server, which also comes with
            // the model, msdb and tempdb databases.
            dbs["master"] = new Database { Name = "master", Recovery = "SIMPLE", Id = ++ids };
        }

        public static SqlErr Err(int number, string message) { return new SqlErr(number, message, 16); }

        static string Local(string path) { return System.IO.Path.GetFullPath(path.Replace('\\', '/')); }

        public string LogIn(string user, string password, string db)
        {
            string[] l;
            Database d;
            if (!logins.TryGetValue(user, out l) || l[0] != password) throw new SqlErr(18456, "Login failed for user '" + user + "'.", 14);
            if (db == "") db = l[1];
            if (!dbs.TryGetValue(db, out d) || !d.Online || !(CI.Equals(user, "sa") || d.Name == "master" || d.Users.Values.Contains(user, CI)))
                throw new SqlErr(4060, "Cannot open database \"" + db + "\" requested by the login. The login failed.", 11);
            return d.Name;
        }

        public void Rollback(Session s, bool commit)
        {
            if (s.Tran != null && !commit)
                for (int i = s.Tran.Count - 1; i >= 0; i--) s.Tran[i]();
            s.Tran = null;
        }

        /// <summary>Applies a change and, inside a transaction, keeps its undo for a rollback.</summary>
        void Change(Session s, Database d, string line, Action apply, Action undo)
        {
            apply();
            if (s.Tran != null) s.Tran.Add(() => { undo(); Write(d); });
            Write(d);
            Log(d, line);
        }

        void Write(Database d)
        {
            if (d != null && d.Files.Count > 0) File.WriteAllText(Local(d.Files[0].Path), d.Save());
        }

        void Log(Database d, string line)
        {
            if (d != null && d.Files.Count > 0) File.AppendAllText(Local(d.Files.First(f => f.Log).Path), line + "\n");
        }

        static void NotInTran(Session s, string what)
        {
            if (s.Tran != null) throw Err(226, what + " statement not allowed within multi-statement transaction.");
        }

        public Database Open(string name)
        {
            Database d;
            if (!dbs.TryGetValue(name ?? "", out d)) throw Err(911, "Database '" + name + "' does not exist. Make sure that the name is entered correctly.");
            if (!d.Online) throw new SqlErr(942, "Database '" + name + "' cannot be opened because it is offline.", 14);
            return d;
        }

        Database Find(string name)
        {
            Database d;
            if (!dbs.TryGetValue(name, out d)) throw new SqlErr(5011, "User does not have permission to alter database '" + name + "', the database does not exist, or the database is not in a state that allows access checks.", 14);
            return d;
        }

        void Attach(Database d, string line)
        {
            d.Id = ++ids;
            dbs[d.Name] = d;
            Write(d);
            File.WriteAllText(Local(d.Files.First(f => f.Log).Path), line + "\n");
        }

        void Detach(Database d)
        {
            foreach (DbFile f in d.Files) File.Delete(Local(f.Path));
            dbs.Remove(d.Name);
        }

        public void Create(Session s, string name, List<DbFile> files)
        {
            NotInTran(s, "CREATE DATABASE");
            if (dbs.ContainsKey(name)) throw Err(1801, "Database '" + name + "' already exists. Choose a different database name.");
            // Here both a data file and a log file must be listed with NAME and FILENAME, while
            // SQL Server accepts CREATE DATABASE without a file list and picks default names and
            // paths.
            if (!files.Any(f => f.Log) || !files.Any(f => !f.Log) || files.Any(f => f.Name == null || f.Path == null))
                throw Err(5170, "The stand-in needs NAME and FILENAME of the data file (ON) and of the log file (LOG ON).");
            foreach (DbFile f in files)
            {
                if (File.Exists(Local(f.Path))) throw Err(5170, "Cannot create file '" + f.Path + "' because it already exists. Change the file path or the file name, and retry the operation.");
                if (!Directory.Exists(System.IO.Path.GetDirectoryName(Local(f.Path)))) throw Err(5133, "Directory lookup for the file \"" + f.Path + "\" failed with the operating system error 3(The system cannot find the path specified.).");
                if (f.Max != -1 && f.Size > f.Max) throw Err(1836, "MAXSIZE cannot be less than SIZE for file '" + f.Name + "'.");
            }
            Attach(new Database { Name = name, Files = files }, "CREATE DATABASE");
        }

        public void Alter(Session s, string name, string option)
        {
            NotInTran(s, "ALTER DATABASE");
            Database d = Find(name);
            // Options other than ONLINE, OFFLINE and the *_USER access modes are all stored as the
            // recovery model, whereas SQL Server handles each of its many other SET options
            // separately.
            if (option == "ONLINE" || option == "OFFLINE") d.Online = option == "ONLINE";
            else if (!d.Online) Open(name); // an offline database takes no other option: error 942
            else if (option.EndsWith("_USER")) d.Access = option;
            else d.Recovery = option;
            Write(d);
            Log(d, "ALTER DATABASE SET " + option);
        }

        public void ModifyFile(Session s, string name, DbFile spec)
        {
            NotInTran(s, "ALTER DATABASE");
            Database d = Find(name);
            DbFile f = d.Files.FirstOrDefault(x => CI.Equals(x.Name, spec.Name));
            if (f == null) throw Err(5041, "MODIFY FILE failed. File '" + spec.Name + "' does not exist.");
            long size = spec.Size != long.MinValue ? spec.Size : f.Size, max = spec.Max != long.MinValue ? spec.Max : f.Max;
            if (max != -1 && size > max) throw Err(5040, "MODIFY FILE failed. Size is greater than MAXSIZE.");
            f.Size = size;
            f.Max = max;
            Write(d);
            Log(d, "ALTER DATABASE MODIFY FILE " + f.Name);
        }

        public void Drop(Session s, string name)
        {
            NotInTran(s, "DROP DATABASE");
            Database d;
            if (!dbs.TryGetValue(name, out d)) throw Err(3701, "Cannot drop the database '" + name + "', because it does not exist or you do not have permission.");
            if (d.Name == "master") throw Err(3708, "Cannot drop the database 'master' because it is a system database.");
            // The files are deleted even for an offline database, whereas SQL Server leaves the
            // disk files of an offline database in place when it is dropped.
            Detach(d);
        }

        public void Proc(Session s, Database d, string proc, string[] a)
        {
            string who = a[0];
            string[] login;
            if (proc == "sp_addlogin")
            {
                if (logins.ContainsKey(who)) throw Err(15025, "The server principal '" + who + "' already exists.");
                string defdb = a[2] ?? "master";
                if (!dbs.ContainsKey(defdb)) throw Err(15010, "The database '" + defdb + "' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
                Change(s, null, null, () => logins[who] = new[] { a[1] ?? "", defdb }, () => logins.Remove(who));
            }
            else if (proc == "sp_droplogin")
            {
                if (who == null || !logins.TryGetValue(who, out login) || CI.Equals(who, "sa")) throw Err(15151, "Cannot drop the login '" + who + "', because it does not exist or you do not have permission.");
                if (dbs.Values.Any(x => x.Users.Values.Contains(who, CI))) throw Err(15175, "Login '" + who + "' is aliased or mapped to a user in one or more database(s). Drop the user or alias before dropping the login.");
                Change(s, null, null, () => logins.Remove(who), () => logins[who] = login);
            }
            else if (proc == "sp_password")
            {
                string name = a[2] ?? s.Login;
                if (!logins.TryGetValue(name, out login)) throw Err(15007, "'" + name + "' is not a valid login or you do not have permission.");
                if (who != null && who != login[0]) throw Err(15211, "Old (current) password incorrect for user. The password was not changed.");
                string old = login[0];
                Change(s, null, null, () => login[0] = a[1] ?? "", () => login[0] = old);
            }
            else if (proc == "sp_grantdbaccess")
            {
                if (who == null || !logins.ContainsKey(who)) throw Err(15007, "'" + who + "' is not a valid login or you do not have permission.");
                string user = a[1] ?? who;
                if (d.Users.ContainsKey(user)) throw Err(15023, "User, group, or role '" + user + "' already exists in the current database.");
                Change(s, d, "GRANT ACCESS " + user, () => d.Users[user] = who, () => d.Users.Remove(user));
            }
            else if (proc == "sp_dropuser")
            {
                string was;
                if (who == null || !d.Users.TryGetValue(who, out was)) throw Err(15008, "User '" + who + "' does not exist in the current database.");
                List<string> roles = d.Members.Where(m => m.EndsWith("\t" + who, StringComparison.OrdinalIgnoreCase)).ToList();
                Change(s, d, "DROP USER " + who, () => { d.Users.Remove(who); d.Members.ExceptWith(roles); }, () => { d.Users[who] = was; d.Members.UnionWith(roles); });
            }
            else if (proc == "sp_addrolemember")
            {
                // Only the nine fixed database roles are known, unlike SQL Server, which also
                // accepts roles created in the database.
                if (!Roles.Contains(who, CI)) throw Err(15014, "The role '" + who + "' does not exist in the current database.");
                if (a[1] == null || !d.Users.ContainsKey(a[1])) throw Err(15410, "User or role '" + a[1] + "' does not exist in this database.");
                string member = who.ToLower() + "\t" + a[1];
                if (!d.Members.Contains(member)) Change(s, d, "ADD MEMBER " + member, () => d.Members.Add(member), () => d.Members.Remove(member));
            }
            else if (proc == "sp_addumpdevice")
            {
                // The first argument, the device type, is not read here, while SQL Server checks
                // it.
                string dev = a[1] ?? "";
                if (devices.ContainsKey(dev)) throw Err(15026, "Logical device '" + dev + "' already exists.");
                Change(s, null, null, () => devices[dev] = a[2], () => devices.Remove(dev));
            }
            else if (proc == "sp_dropdevice")
            {
                string path;
                if (who == null || !devices.TryGetValue(who, out path)) throw Err(15012, "The device '" + who + "' does not exist in sysdevices.");
                Change(s, null, null, () => devices.Remove(who), () => devices[who] = path);
            }
        }

        /// <summary>Rows of master.dbo.sysdatabases or of a database's sysfiles (sizes in 8 KB pages).</summary>
        public List<Dictionary<string, object>> Table(Session s, string[] from)
        {
            string[] cols;
            List<Dictionary<string, object>> rows = new List<Dictionary<string, object>>();
            string table = from == null ? "" : from[from.Length - 1].ToLower();
            if (from == null)
            {
                cols = new string[0];
                rows.Add(new Dictionary<string, object>());
            }
            else if (table == "sysdatabases")
            {
                // Just three columns are given, whereas SQL Server's sysdatabases also has others
                // such as crdate, cmptlevel and filename.
                cols = new[] { "name", "dbid", "status" };
                foreach (Database d in dbs.Values.OrderBy(x => x.Id))
                    rows.Add(Row(cols, d.Name, (long)d.Id, (d.Online ? 0L : 512) + (d.Access == "SINGLE_USER" ? 4096 : 0) + (d.Recovery == "SIMPLE" ? 8 : 0)));
            }
            else if (table == "sysfiles")
            {
                // SQL Server's sysfiles also has groupid, growth and perf, which are left out
                // here.
                cols = new[] { "fileid", "name", "filename", "size", "maxsize", "status" };
                Database d = Open(from.Length > 2 && from[0] != "" ? from[0] : s.Db);
                for (int i = 0; i < d.Files.Count; i++)
                {
                    DbFile f = d.Files[i];
                    rows.Add(Row(cols, i + 1L, f.Name, f.Path, f.Size / 8, f.Max == -1 ? -1 : f.Max / 8, f.Log ? 0x42L : 0x2));
                }
            }
            else throw Err(208, "Invalid object name '" + string.Join(".", from) + "'.");
            return rows;
        }

        static Dictionary<string, object> Row(string[] cols, params object[] values)
        {
            Dictionary<string, object> row = new Dictionary<string, object>(CI);
            for (int i = 0; i < cols.Length; i++) row[cols[i]] = values[i];
            return row;
        }

        string BackupPath(string[] target)
        {
            string path = target[1];
            if (target[0] != null && !devices.TryGetValue(target[0], out path))
                throw Err(3206, "Backup device '" + target[0] + "' does not exist.");
            return path;
        }

        public void Backup(Session s, string name, string[] target, bool init)
        {
            NotInTran(s, "BACKUP");
            Database d = Open(name);
            string path = BackupPath(target);
            if (init) File.WriteAllText(Local(path), d.Save());
            else File.AppendAllText(Local(path), d.Save());
        }

        Database ReadBackup(string[] source)
        {
            string path = BackupPath(source);
            if (!File.Exists(Local(path))) throw Err(3201, "Cannot open backup device '" + path + "'. Operating system error 2(The system cannot find the file specified.).");
            try
            {
                // Load reads only the first backup set, so a set appended by a backup without INIT
                // cannot be restored here, whereas SQL Server chooses the set with FILE = n.
                return Database.Load(File.ReadAllText(Local(path))) ?? throw new FormatException();
            }
            catch (Exception)
            {
                throw Err(3241, "The media family on device '" + path + "' is incorrectly formed. SQL Server cannot process this media family.");
            }
        }

        public Result FileList(string[] source)
        {
            // SQL Server's RESTORE FILELISTONLY gives many more columns, such as FileGroupName,
            // Size and MaxSize, while only these three are returned here.
            Result r = new Result { Cols = new[] { "LogicalName", "PhysicalName", "Type" }, Types = new[] { typeof(string), typeof(string), typeof(string) } };
            foreach (DbFile f in ReadBackup(source).Files) r.Rows.Add(new object[] { f.Name, f.Path, f.Log ? "L" : "D" });
            return r;
        }

        public void Restore(Session s, string name, string[] source, bool replace, List<string[]> moves)
        {
            NotInTran(s, "RESTORE");
            Database b = ReadBackup(source), old;
            dbs.TryGetValue(name, out old);
            if (old != null && !replace && !CI.Equals(old.Name, b.Name)) throw Err(3154, "The backup set holds a backup of a database other than the existing '" + name + "' database.");
            foreach (DbFile f in b.Files)
            {
                string[] move = moves.FirstOrDefault(m => CI.Equals(m[0], f.Name));
                if (move != null) f.Path = move[1];
            }
            if (old != null) Detach(old);
            b.Name = name;
            Attach(b, "RESTORE DATABASE");
        }

        /// <summary>DUMP TRANSACTION / BACKUP LOG ... WITH NO_LOG: the log's records are dropped.</summary>
        public void TruncateLog(Session s, string name)
        {
            NotInTran(s, "BACKUP LOG");
            File.WriteAllText(Local(Open(name).Files.First(f => f.Log).Path), "");
        }
    }
}
