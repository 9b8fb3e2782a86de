// Stand-in for the store behind ADSI: the IIS metabase and the machine's accounts, kept as one tree
// of entries in an XML file. The file is the setting VPS_ADSI_TREE (AdsiTree.xml beside the entry
// program by default), made from AdsiSeed.xml when missing, read at first use and again whenever
// another process (aspnet_regiis.exe) has written it.
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.DirectoryServices
{
    static class Tree
    {
        static readonly string FileName = Environment.GetEnvironmentVariable("VPS_ADSI_TREE") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdsiTree.xml");
        // Where this assembly was loaded from, also when a test runner runs a shadow copy of it.
        static readonly string Dll = new Uri(typeof(Tree).Assembly.CodeBase).LocalPath;
        static XElement root;
        static DateTime stamp;

        static XElement Root
        {
            get
            {
                if (!File.Exists(FileName))
                {
                    string seed = Path.Combine(Path.GetDirectoryName(Dll), "AdsiSeed.xml");
                    File.WriteAllText(FileName, File.ReadAllText(seed).Replace("$MACHINE", Environment.MachineName));
                    root = null;
                }
                if (root == null || File.GetLastWriteTimeUtc(FileName) != stamp)
                {
                    // Child processes (aspnet_regiis.exe) work on the same tree through this program.
                    Environment.SetEnvironmentVariable("VPS_ADSI_TREE", FileName);
                    Environment.SetEnvironmentVariable("VPS_ADSI_DLL", Dll);
                    root = XElement.Load(FileName);
                    stamp = File.GetLastWriteTimeUtc(FileName);
                }
                return root;
            }
        }

        public static void Save()
        {
            root.Save(FileName);
            stamp = File.GetLastWriteTimeUtc(FileName);
        }

        /// <summary>"IIS://localhost/W3SVC/1" gives IIS:, localhost, W3SVC, 1.</summary>
        public static string[] Split(string path)
        {
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        public static XElement Child(XElement node, string name, string cls)
        {
            return node.Elements("Entry").FirstOrDefault(e => Same((string)e.Attribute("Name"), name) && (cls == null || Same((string)e.Attribute("Class"), cls)));
        }

        public static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The entry at path, or with nearest false null when there is none; with nearest true
        /// the deepest entry on the way to it.</summary>
        public static XElement Find(string path, bool nearest)
        {
            XElement node = Root;
            foreach (string name in Split(path))
            {
                XElement next = Child(node, name, null);
                if (next == null)
                {
                    return nearest ? node : null;
                }
                node = next;
            }
            return node;
        }

        public static XElement Get(string path)
        {
            XElement node = Find(path, false);
            if (node == null)
            {
                throw NoSuchObject(path);
            }
            return node;
        }

        public static Exception NoSuchObject(string path)
        {
            return new Runtime.InteropServices.COMException("There is no such object: " + path, unchecked((int)0x80005000));
        }

        /// <summary>The entry at path, made with class cls (and any missing entry on the way) if new.</summary>
        public static XElement Make(string path, string cls)
        {
            XElement node = Root;
            foreach (string name in Split(path))
            {
                XElement next = Child(node, name, null);
                if (next == null)
                {
                    next = new XElement("Entry", new XAttribute("Name", name), new XAttribute("Class", cls ?? ""));
                    node.Add(next);
                }
                node = next;
            }
            return node;
        }

        public static XElement Prop(XElement node, string name)
        {
            return node.Elements("Prop").FirstOrDefault(p => Same((string)p.Attribute("Name"), name));
        }

        /// <summary>The values of a property, from the entry or else its nearest ancestor holding it.</summary>
        public static object[] Read(XElement node, string name)
        {
            for (; node != null; node = node.Parent)
            {
                XElement prop = Prop(node, name);
                if (prop != null)
                {
                    return prop.Elements("V").Select(Parse).ToArray();
                }
            }
            return new object[0];
        }

        public static void Write(XElement node, string name, object[] values)
        {
            XElement prop = Prop(node, name);
            if (prop == null)
            {
                prop = new XElement("Prop", new XAttribute("Name", name));
                XElement last = node.Elements("Prop").LastOrDefault();
                if (last != null)
                {
                    last.AddAfterSelf(prop);
                }
                else
                {
                    node.AddFirst(prop);
                }
            }
            prop.ReplaceNodes(values.Select(Format));
            if (values.Length == 0)
            {
                prop.Remove();
            }
        }

        static object Parse(XElement v)
        {
            string type = (string)v.Attribute("Type");
            if (type == null)
            {
                return v.Value;
            }
            if (type == "IPSecurity")
            {
                IPSecurity security = new IPSecurity();
                security.GrantByDefault = (bool)v.Attribute("GrantByDefault");
                security.IPGrant = v.Elements("IPGrant").Select(x => (object)x.Value).ToArray();
                security.IPDeny = v.Elements("IPDeny").Select(x => (object)x.Value).ToArray();
                return security;
            }
            return Convert.ChangeType(v.Value, Type.GetType("System." + type), CultureInfo.InvariantCulture);
        }

        static XElement Format(object value)
        {
            IPSecurity security = value as IPSecurity;
            if (security != null)
            {
                return new XElement("V", new XAttribute("Type", "IPSecurity"), new XAttribute("GrantByDefault", security.GrantByDefault),
                    security.IPGrant.Select(x => new XElement("IPGrant", x)), security.IPDeny.Select(x => new XElement("IPDeny", x)));
            }
            XElement v = new XElement("V", Convert.ToString(value, CultureInfo.InvariantCulture));
            if (!(value is string))
            {
                v.Add(new XAttribute("Type", value.GetType().Name));
            }
            return v;
        }
    }

    /// <summary>Stands for the IIS IPSecurity object: who may reach a directory.</summary>
    public class IPSecurity
    {
        public bool GrantByDefault { get; set; }
        public object[] IPGrant { get; set; }
        public object[] IPDeny { get; set; }
    }
}
