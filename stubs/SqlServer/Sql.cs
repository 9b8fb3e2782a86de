// Stand-in for Microsoft SQL Server, language side: reads a batch (or an RPC call) in the forms MsSQLDB
// sends and hands each statement to Engine. The whole batch is read first, so a syntax error runs
// nothing; an error in one statement is reported and the following statements still run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Item = System.Func<System.Collections.Generic.Dictionary<string, object>, object>;

namespace SqlServerStandIn
{
    class Sql
    {
        class Tok { public char K; public string T; } // K: s string, q [name], n number, w word, p symbol

        static readonly Regex Lex = new Regex(@"\s+|--[^\n]*|(N?'(?:[^']|'')*')|(\[(?:[^\]]|\]\])*\])|(\d+(?:\.\d+)?(?:KB|MB|GB)?)(?!\w)|([@#\w]+)|(.)", RegexOptions.IgnoreCase);
        static readonly string[] Starts = { "CREATE", "ALTER", "DROP", "EXEC", "EXECUTE", "SELECT", "BACKUP", "RESTORE", "DUMP", "DBCC" };
        static readonly string[] Options = { "SIMPLE", "FULL", "BULK_LOGGED", "SINGLE_USER", "MULTI_USER", "OFFLINE", "ONLINE" };
        static readonly Dictionary<string, string[]> Procs = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "sp_addlogin", new[] { "@loginame", "@passwd", "@defdb" } },
            { "sp_droplogin", new[] { "@loginame" } },
            { "sp_password", new[] { "@old", "@new", "@loginame" } },
            { "sp_grantdbaccess", new[] { "@loginame", "@name_in_db" } },
            { "sp_dropuser", new[] { "@name_in_db" } },
            { "sp_addrolemember", new[] { "@rolename", "@membername" } },
            { "sp_addumpdevice", new[] { "@devtype", "@logicalname", "@physicalname" } },
            { "sp_dropdevice", new[] { "@logicalname", "@delfile" } },
        };
        readonly Engine e;
        readonly Session s;
        readonly List<Tok> toks = new List<Tok>();
        int p;

        public Sql(Engine engine, Session session, string text)
        {
            e = engine;
            s = session;
            foreach (Match m in Lex.Matches(text))
                for (int g = 1; g <= 5; g++)
                    if (m.Groups[g].Success)
                    {
                        string v = m.Value;
                        if (g == 1) v = v.Substring(v.IndexOf('\'') + 1, v.Length - v.IndexOf('\'') - 2).Replace("''", "'");
                        if (g == 2) v = v.Substring(1, v.Length - 2).Replace("]]", "]");
                        toks.Add(new Tok { K = "sqnwp"[g - 1], T = v });
                    }
        }

        public void Batch(Tokens t)
        {
            List<Func<Result>> run = new List<Func<Result>>();
            try
            {
                while (p < toks.Count) if (!Kw(";")) run.Add(Statement());
            }
            catch (Exception x)
            {
                t.Error(x as SqlErr ?? Syntax(), 0xFD, 0);
                return;
            }
            for (int i = 0; i < run.Count; i++)
            {
                int more = i < run.Count - 1 ? 1 : 0;
                try
                {
                    Result r = run[i]();
                    if (r == null) t.Done(0xFD, more, 0, 0);
                    else
                    {
                        t.Rows(r);
                        t.Done(0xFD, 0x10 | more, 0xC1, r.Rows.Count);
                    }
                }
                catch (Exception x)
                {
                    t.Error(x as SqlErr ?? Engine.Err(50000, x.Message), 0xFD, more);
                }
            }
            if (run.Count == 0) t.Done(0xFD, 0, 0, 0);
        }

        /// <summary>An RPC call: the text given to the constructor is the procedure's name.</summary>
        public void Rpc(List<KeyValuePair<string, object>> args) { Call(Name(), args); }

        Tok Peek { get { return p < toks.Count ? toks[p] : null; } }

        bool Is(string w) { return Peek != null && "nwp".Contains(Peek.K) && string.Equals(Peek.T, w, StringComparison.OrdinalIgnoreCase); }

        bool Kw(string w)
        {
            if (!Is(w)) return false;
            p++;
            return true;
        }

        void Need(string w) { if (!Kw(w)) throw Syntax(); }

        SqlErr Syntax() { return new SqlErr(102, "Incorrect syntax near '" + (Peek == null ? "end of batch" : Peek.T) + "'.", 15); }

        string Ident()
        {
            if (Peek == null || (Peek.K != 'w' && Peek.K != 'q')) throw Syntax();
            return toks[p++].T;
        }

        string[] Name()
        {
            List<string> parts = new List<string> { Ident() };
            while (Kw(".")) parts.Add(Is(".") ? "" : Ident());
            return parts.ToArray();
        }

        /// <summary>A literal, a bare word or NULL.</summary>
        string Str()
        {
            if (Peek == null || Peek.K == 'p') throw Syntax();
            return Kw("NULL") ? null : toks[p++].T;
        }

        /// <summary>A size in KB: 3072KB, 100 (MB when no unit), 2GB or UNLIMITED (-1).</summary>
        long Kb()
        {
            if (Kw("UNLIMITED")) return -1;
            if (Peek == null || Peek.K != 'n') throw Syntax();
            Match m = Regex.Match(toks[p++].T.ToUpper(), @"^([\d.]+)(\D*)$");
            string unit = m.Groups[2].Value;
            return (long)(double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture) * (unit == "KB" ? 1 : unit == "GB" ? 1 << 20 : 1024));
        }

        Func<Result> Statement()
        {
            if (Kw("EXEC") || Kw("EXECUTE")) return Starts.Any(Is) ? throw Syntax() : Exec();
            if (Kw("CREATE"))
            {
                Need("DATABASE");
                string name = Ident();
                List<DbFile> files = new List<DbFile>();
                if (Kw("ON"))
                {
                    Kw("PRIMARY");
                    do files.Add(Spec(new DbFile { Size = 1024, Max = -1 })); while (Kw(","));
                }
                if (Kw("LOG"))
                {
                    Need("ON");
                    do files.Add(Spec(new DbFile { Log = true, Size = 1024, Max = -1 })); while (Kw(","));
                }
                return () => { e.Create(s, name, files); return null; };
            }
            if (Kw("ALTER")) return Alter();
            if (Kw("DROP"))
            {
                Need("DATABASE");
                List<string> names = new List<string>();
                do names.Add(Ident()); while (Kw(","));
                return () => { names.ForEach(n => e.Drop(s, n)); return null; };
            }
            if (Kw("SELECT")) return Select();
            if (Kw("BACKUP"))
            {
                if (Kw("LOG")) return TruncateLog();
                Need("DATABASE");
                string name = Ident();
                Need("TO");
                string[] target = Target();
                Dictionary<string, string> with = With(null);
                return () => { e.Backup(s, name, target, with.ContainsKey("INIT") || with.ContainsKey("FORMAT")); return null; };
            }
            if (Kw("RESTORE"))
            {
                if (Kw("FILELISTONLY"))
                {
                    Need("FROM");
                    string[] source = Target();
                    return () => e.FileList(source);
                }
                Need("DATABASE");
                string name = Ident();
                Need("FROM");
                string[] from = Target();
                List<string[]> moves = new List<string[]>();
                Dictionary<string, string> with = With(moves);
                return () => { e.Restore(s, name, from, with.ContainsKey("REPLACE"), moves); return null; };
            }
            if (Kw("DUMP"))
            {
                Need("TRANSACTION");
                return TruncateLog();
            }
            if (Kw("DBCC"))
            {
                Need("SHRINKDATABASE");
                Need("(");
                string name = Str();
                Need(")");
                // Files here never grow past the size they were given, so there is no space to release.
                return () => { e.Open(name); return null; };
            }
            if (p == 0 && Peek.K != 'p') return Exec();
            throw Syntax();
        }

        Func<Result> TruncateLog()
        {
            string name = Ident();
            Need("WITH");
            if (!Kw("NO_LOG")) Need("TRUNCATE_ONLY");
            return () => { e.TruncateLog(s, name); return null; };
        }

        Func<Result> Alter()
        {
            Need("DATABASE");
            string name = Ident();
            if (Kw("MODIFY"))
            {
                Need("FILE");
                DbFile spec = Spec(new DbFile { Size = long.MinValue, Max = long.MinValue });
                return () => { e.ModifyFile(s, name, spec); return null; };
            }
            Need("SET");
            Kw("RECOVERY");
            string option = Ident().ToUpper();
            if (!Options.Contains(option)) { p--; throw Syntax(); }
            if (Kw("WITH") && !Kw("NO_WAIT"))
            {
                Need("ROLLBACK");
                Need("IMMEDIATE");
            }
            return () => { e.Alter(s, name, option); return null; };
        }

        /// <summary>( NAME = ..., FILENAME = ..., SIZE = ..., MAXSIZE = ..., FILEGROWTH = ... )</summary>
        DbFile Spec(DbFile f)
        {
            Need("(");
            do
            {
                string key = Ident().ToUpper();
                Need("=");
                if (key == "NAME") f.Name = Str();
                else if (key == "FILENAME") f.Path = Str();
                else if (key == "SIZE") f.Size = Kb();
                else if (key == "MAXSIZE") f.Max = Kb();
                else if (key == "FILEGROWTH" && Str() != null) Kw("%"); // files here do not grow
                else throw Syntax();
            } while (Kw(","));
            Need(")");
            return f;
        }

        /// <summary>A backup device's name, or DISK = 'path': { device, path }.</summary>
        string[] Target()
        {
            // This stub takes only a device name or DISK = 'path'; SQL Server also accepts TAPE
            // and URL targets.
            if (!Kw("DISK")) return new[] { Ident(), null };
            Need("=");
            return new[] { null, Str() };
        }

        Dictionary<string, string> With(List<string[]> moves)
        {
            Dictionary<string, string> with = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (Kw("WITH"))
                do
                {
                    if (moves != null && Kw("MOVE"))
                    {
                        string from = Str();
                        Need("TO");
                        moves.Add(new[] { from, Str() });
                    }
                    else with[Ident()] = Kw("=") ? Str() : "";
                } while (Kw(","));
            return with;
        }

        Func<Result> Exec()
        {
            string[] name = Name();
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            if (Peek != null && Peek.K != 'p' && !Starts.Any(Is))
                do args.Add(new KeyValuePair<string, object>(null, Str())); while (Kw(","));
            return () => { Call(name, args); return null; };
        }

        void Call(string[] name, List<KeyValuePair<string, object>> args)
        {
            string proc = name[name.Length - 1];
            string[] sig;
            // In this stub, only the procedures listed in Procs exist, so any other name, system
            // procedures included, gives error 2812 where SQL Server would run it.
            if (!Procs.TryGetValue(proc, out sig)) throw Engine.Err(2812, "Could not find stored procedure '" + string.Join(".", name) + "'.");
            string[] a = new string[sig.Length];
            for (int i = 0; i < args.Count; i++)
            {
                int at = args[i].Key == null ? i : Array.FindIndex(sig, x => x.Equals(args[i].Key, StringComparison.OrdinalIgnoreCase));
                if (at < 0 || at >= sig.Length) throw Engine.Err(8144, "Procedure or function " + proc + " has too many arguments specified.");
                a[at] = args[i].Value == null ? null : args[i].Value.ToString();
            }
            e.Proc(s, e.Open(name.Length > 2 && name[0] != "" ? name[0] : s.Db), proc.ToLower(), a);
        }

        Func<Result> Select()
        {
            List<string> names = new List<string>();
            List<Item> items = new List<Item>();
            do
            {
                int at = p;
                items.Add(Expr());
                names.Add(p == at + 1 && "wq".Contains(toks[at].K) ? toks[at].T : "");
            } while (Kw(","));
            string[] from = Kw("FROM") ? Name() : null;
            return () =>
            {
                var rows = e.Table(s, from);
                Result r = new Result { Cols = names.ToArray() };
                // Column types come from the first row's values, and an empty result gets int for
                // every column; SQL Server takes them from the expressions' types, so an empty or
                // mixed result can be typed differently there.
                r.Types = items.Select(x => rows.Count == 0 ? 0L : x(rows[0])).Select(v => v is string ? typeof(string) : v is double ? typeof(double) : typeof(int)).ToArray();
                foreach (Dictionary<string, object> row in rows) r.Rows.Add(items.Select(x => x(row)).ToArray());
                return r;
            };
        }

        /// <summary>Terms joined by * / + - from left to right; brackets group.</summary>
        Item Expr()
        {
            Item left = Term();
            // Unlike SQL Server, * and / bind no tighter than + and - here: 1 + 2 * 3 gives 9 in
            // this stub and 7 in SQL Server.
            while (Peek != null && Peek.K == 'p' && "*/+-".Contains(Peek.T))
            {
                char op = toks[p++].T[0];
                Item l = left, r = Term();
                left = row => Arith(op, l(row), r(row));
            }
            return left;
        }

        Item Term()
        {
            if (Kw("("))
            {
                Item inner = Expr();
                Need(")");
                return inner;
            }
            if (Kw("CONVERT"))
            {
                Need("(");
                string type = Ident().ToLower();
                if (type != "float" && type != "int") throw Engine.Err(243, "Type " + type + " is not a defined system type.");
                Need(",");
                Item x = Expr();
                Need(")");
                // CONVERT(int, ...) yields a 64-bit value here and rounds as Convert.ToInt64 does
                // (3.7 gives 4, 2.5 gives 2), whereas SQL Server truncates toward zero into a
                // 32-bit int (3.7 gives 3).
                return row => type == "float" ? Convert.ToDouble(x(row)) : (object)Convert.ToInt64(x(row));
            }
            Tok t = Peek;
            if (t == null || t.K == 'p') throw Syntax();
            p++;
            if (t.K == 's') return row => t.T;
            if (t.K == 'n')
            {
                object v = t.T.Contains(".") ? (object)double.Parse(t.T, CultureInfo.InvariantCulture) : long.Parse(t.T);
                return row => v;
            }
            return row =>
            {
                object v;
                if (!row.TryGetValue(t.T, out v)) throw Engine.Err(207, "Invalid column name '" + t.T + "'.");
                return v;
            };
        }

        static object Arith(char op, object a, object b)
        {
            if (a is long && b is long)
            {
                long i = (long)a, j = (long)b;
                // Integer division by zero throws DivideByZeroException, which Batch reports as
                // error 50000, and float division by zero gives infinity; SQL Server raises error
                // 8134 in both cases.
                return op == '*' ? i * j : op == '/' ? i / j : op == '+' ? i + j : i - j;
            }
            double x = Convert.ToDouble(a), y = Convert.ToDouble(b);
            return op == '*' ? x * y : op == '/' ? x / y : op == '+' ? x + y : x - y;
        }
    }
}
