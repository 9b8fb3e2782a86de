// Stand-in for Microsoft SQL Server, wire side: a TDS 7.4 listener on 127.0.0.1 that answers PRELOGIN
// (no encryption), checks LOGIN7 against the logins Engine keeps, and takes SQL batches, RPC calls and
// transaction requests from Mono's SqlClient. Start: mono SqlServer.exe --port 1433 --sa-password PASSWORD
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main(string[] args)
        {
            int port = 1433;
            string sa = null;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                if (args[i] == "--sa-password") sa = args[i + 1];
            }
            if (sa == null) throw new ArgumentException("usage: mono SqlServer.exe --port 1433 --sa-password PASSWORD");
            Engine engine = new Engine(sa);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
            while (true)
            {
                Session s = new Session(engine, listener.AcceptTcpClient());
                new Thread(s.Run) { IsBackground = true }.Start();
            }
        }
    }

    /// <summary>One client connection: its login, current database and open transaction.</summary>
    class Session
    {
        public string Login, Db, LoginDb;
        public List<Action> Tran;
        readonly Engine eng;
        readonly TcpClient client;
        readonly Stream net;
        byte packetId;

        public Session(Engine e, TcpClient c) { eng = e; client = c; net = c.GetStream(); }

        public void Run()
        {
            try
            {
                byte type, status;
                byte[] d;
                while ((d = Read(out type, out status)) != null)
                {
                    Tokens t = new Tokens();
                    if ((status & 0x08) != 0 && Login != null) lock (eng) { eng.Rollback(this, false); Db = LoginDb; }
                    if (type == 0x12) t.PreLogin();
                    else if (type == 0x10) { if (!LogIn(d, t)) { Send(t); break; } }
                    else if (type == 0x01) lock (eng) new Sql(eng, this, Text(d, Headers(d))).Batch(t);
                    else if (type == 0x03) lock (eng) Rpc(d, t);
                    else if (type == 0x0E) lock (eng) TranRequest(d, t);
                    else t.Error(new SqlErr(4002, "The incoming tabular data stream (TDS) protocol stream is incorrect.", 16), 0xFD, 0);
                    Send(t);
                }
            }
            catch (IOException) { }
            finally
            {
                lock (eng) eng.Rollback(this, false);
                client.Close();
            }
        }

        byte[] Read(out byte type, out byte status)
        {
            MemoryStream m = new MemoryStream();
            byte[] h = new byte[8];
            type = status = 0;
            do
            {
                if (!Fill(h)) return null;
                type = h[0];
                status |= h[1];
                byte[] b = new byte[((h[2] << 8) | h[3]) - 8];
                if (!Fill(b)) return null;
                m.Write(b, 0, b.Length);
            } while ((h[1] & 1) == 0);
            return m.ToArray();
        }

        bool Fill(byte[] b)
        {
            for (int got = 0, n; got < b.Length; got += n)
                if ((n = net.Read(b, got, b.Length - got)) <= 0) return false;
            return true;
        }

        void Send(Tokens t)
        {
            byte[] all = t.M.ToArray();
            int at = 0;
            do
            {
                int n = Math.Min(4088, all.Length - at);
                byte[] p = new byte[n + 8];
                p[0] = 4;
                p[1] = (byte)(at + n == all.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8);
                p[3] = (byte)(n + 8);
                // In this stub, bytes 4 and 5 of every header, the SPID, stay zero; SQL Server
                // puts the session's process id there.
                p[6] = ++packetId;
                Array.Copy(all, at, p, 8, n);
                net.Write(p, 0, p.Length);
                at += n;
            } while (at < all.Length);
        }

        static int Headers(byte[] d) { return BitConverter.ToInt32(d, 0); }

        static string Text(byte[] d, int at) { return Encoding.Unicode.GetString(d, at, d.Length - at); }

        static string Field(byte[] d, int at)
        {
            return Encoding.Unicode.GetString(d, BitConverter.ToUInt16(d, at), BitConverter.ToUInt16(d, at + 2) * 2);
        }

        bool LogIn(byte[] d, Tokens t)
        {
            string user = Field(d, 40);
            byte[] pw = new byte[BitConverter.ToUInt16(d, 46) * 2];
            for (int i = 0; i < pw.Length; i++)
            {
                int b = d[BitConverter.ToUInt16(d, 44) + i] ^ 0xA5;
                pw[i] = (byte)((b << 4 | b >> 4) & 0xFF);
            }
            try
            {
                lock (eng) Db = LoginDb = eng.LogIn(user, Encoding.Unicode.GetString(pw), Field(d, 68));
            }
            catch (SqlErr e)
            {
                t.Error(e, 0xFD, 0);
                return false;
            }
            Login = user;
            t.Env(1, Tokens.BStr(Db), Tokens.BStr("master"));
            t.Env(7, Tokens.Collation(), new byte[1]);
            t.Env(4, Tokens.BStr("4096"), Tokens.BStr("4096"));
            t.LoginAck();
            t.Done(0xFD, 0, 0, 0);
            return true;
        }

        void Rpc(byte[] d, Tokens t)
        {
            int at = Headers(d), n = BitConverter.ToUInt16(d, at);
            string proc = Encoding.Unicode.GetString(d, at + 2, n * 2);
            at += 4 + n * 2;
            List<KeyValuePair<string, object>> args = new List<KeyValuePair<string, object>>();
            try
            {
                while (at < d.Length)
                {
                    string name = Encoding.Unicode.GetString(d, at + 1, d[at] * 2);
                    at += 1 + d[at] * 2 + 1;
                    byte ty = d[at++];
                    // VarChar (0xA7, code page 936) and NVarChar (0xE7): max length, collation, length, bytes.
                    if (ty != 0xA7 && ty != 0xE7) throw new SqlErr(8016, "The stand-in takes only varchar and nvarchar parameters.", 16);
                    int len = BitConverter.ToUInt16(d, at + 7);
                    at += 9;
                    args.Add(new KeyValuePair<string, object>(name, len == 0xFFFF ? null : (ty == 0xA7 ? Encoding.GetEncoding(936) : Encoding.Unicode).GetString(d, at, len)));
                    at += len == 0xFFFF ? 0 : len;
                }
                new Sql(eng, this, proc).Rpc(args);
                t.ReturnStatus(0);
                t.Done(0xFE, 0, 0xE0, 0);
            }
            catch (Exception e)
            {
                // Any failure that is not a SqlErr is reported as error 50000 with the exception's
                // message; SQL Server would raise its own error number for the cause.
                t.Error(e as SqlErr ?? Engine.Err(50000, e.Message), 0xFE, 0);
            }
        }

        void TranRequest(byte[] d, Tokens t)
        {
            int kind = BitConverter.ToUInt16(d, Headers(d));
            byte[] desc = BitConverter.GetBytes(GetHashCode() * 1000L + 1);
            byte[] tran = new byte[9];
            tran[0] = 8;
            Array.Copy(desc, 0, tran, 1, 8);
            if (kind == 5)
            {
                Tran = Tran ?? new List<Action>();
                t.Env(8, tran, new byte[1]);
            }
            else if (Tran == null)
            {
                t.Error(new SqlErr(kind == 7 ? 3902 : 3903, "The " + (kind == 7 ? "COMMIT" : "ROLLBACK") + " TRANSACTION request has no corresponding BEGIN TRANSACTION.", 16), 0xFD, 0);
                return;
            }
            else
            {
                eng.Rollback(this, kind == 7);
                t.Env((byte)(kind == 7 ? 9 : 10), new byte[1], tran);
            }
            t.Done(0xFD, 0, 0, 0);
        }
    }

    /// <summary>An error the server reports with an ERROR token; the client raises it as SqlException.</summary>
    class SqlErr : Exception
    {
        public readonly int Number;
        public readonly byte Class;
        public SqlErr(int number, string message, byte cls) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>A result set: column names, their types (string, int or double) and rows.</summary>
    class Result
    {
        public string[] Cols;
        public Type[] Types;
        public List<object[]> Rows = new List<object[]>();
    }

    /// <summary>Writes the tokens of one server response.</summary>
    class Tokens
    {
        public readonly MemoryStream M = new MemoryStream();
        readonly BinaryWriter w;

        public Tokens() { w = new BinaryWriter(M); }

        public static byte[] BStr(string s)
        {
            byte[] b = new byte[1 + s.Length * 2];
            b[0] = (byte)s.Length;
            Encoding.Unicode.GetBytes(s, 0, s.Length, b, 1);
            return b;
        }

        // Chinese_PRC_CI_AS: LCID 0x0804, case-insensitive, code page 936 for varchar.
        public static byte[] Collation() { return new byte[] { 5, 0x04, 0x08, 0xD0, 0x00, 0x00 }; }

        void UsStr(string s) { w.Write((ushort)s.Length); w.Write(Encoding.Unicode.GetBytes(s)); }

        int Begin(byte token) { w.Write(token); w.Write((ushort)0); return (int)M.Position; }

        void End(int at)
        {
            long end = M.Position;
            M.Position = at - 2;
            w.Write((ushort)(end - at));
            M.Position = end;
        }

        public void PreLogin()
        {
            // VERSION at offset 11 (6 bytes), ENCRYPTION at 17 (1 byte: 2 = not supported), terminator.
            w.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 11, 0, 0, 0, 0, 0, 2 });
        }

        public void Env(byte type, byte[] newValue, byte[] oldValue)
        {
            int at = Begin(0xE3);
            w.Write(type);
            w.Write(newValue);
            w.Write(oldValue);
            End(at);
        }

        public void LoginAck()
        {
            int at = Begin(0xAD);
            w.Write(new byte[] { 1, 0x74, 0, 0, 4 });
            w.Write(BStr("Microsoft SQL Server"));
            w.Write(new byte[] { 11, 0, 0, 0 });
            End(at);
        }

        public void Done(byte token, int status, int cmd, long count)
        {
            w.Write(token);
            w.Write((ushort)status);
            w.Write((ushort)cmd);
            w.Write(count);
        }

        public void ReturnStatus(int value) { w.Write((byte)0x79); w.Write(value); }

        /// <summary>An ERROR token followed by a DONE (or DONEPROC) marked as error.</summary>
        public void Error(SqlErr e, byte doneToken, int more)
        {
            int at = Begin(0xAA);
            w.Write(e.Number);
            w.Write((byte)1);
            w.Write(e.Class);
            UsStr(e.Message);
            w.Write(BStr("127.0.0.1"));
            // In this stub, the procedure name is always empty and the line number written next is
            // always 1; SQL Server fills in the procedure and the batch or procedure line where
            // the error was raised.
            w.Write(BStr(""));
            w.Write(1);
            End(at);
            Done(doneToken, 0x02 | more, 0, 0);
        }

        public void Rows(Result r)
        {
            w.Write((byte)0x81);
            w.Write((ushort)r.Cols.Length);
            for (int i = 0; i < r.Cols.Length; i++)
            {
                w.Write(0);
                w.Write((ushort)1);
                if (r.Types[i] == typeof(string)) { w.Write((byte)0xE7); w.Write((ushort)8000); w.Write(Collation(), 1, 5); }
                else w.Write(r.Types[i] == typeof(double) ? new byte[] { 0x6D, 8 } : new byte[] { 0x26, 4 });
                w.Write(BStr(r.Cols[i]));
            }
            foreach (object[] row in r.Rows)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++)
                {
                    if (r.Types[i] == typeof(string)) { w.Write((ushort)(row[i].ToString().Length * 2)); w.Write(Encoding.Unicode.GetBytes(row[i].ToString())); }
                    else if (r.Types[i] == typeof(double)) { w.Write((byte)8); w.Write(Convert.ToDouble(row[i])); }
                    else { w.Write((byte)4); w.Write(Convert.ToInt32(row[i])); }
                }
            }
        }
    }
}
