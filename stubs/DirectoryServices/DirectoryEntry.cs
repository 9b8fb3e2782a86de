// Stand-in for System.DirectoryServices over the ADSI providers IIS:// and WinNT://, which Linux
// cannot have (Mono's assembly speaks LDAP only). It holds the members WebAdmin and UserAdmin call,
// on the tree of entries in Tree.cs. Names, class names and paths match without case; a property
// an entry lacks is read from its nearest ancestor, as the metabase inherits; changes to an entry
// are kept until CommitChanges (or Invoke SetInfo) writes them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;

namespace System.DirectoryServices
{
    public class DirectoryEntry : IDisposable
    {
        string newClass;
        PropertyCollection properties;

        public DirectoryEntry(string path)
        {
            Path = path;
        }

        internal DirectoryEntry(string path, string schemaClassName)
        {
            Path = path;
            newClass = schemaClassName;
        }

        public string Path { get; set; }

        public string Name
        {
            get { return Tree.Split(Path).Last(); }
        }

        public string SchemaClassName
        {
            get { return newClass ?? (string)Tree.Get(Path).Attribute("Class"); }
        }

        public DirectoryEntries Children
        {
            get { return new DirectoryEntries(this); }
        }

        public PropertyCollection Properties
        {
            get { return properties ?? (properties = new PropertyCollection(this)); }
        }

        /// <summary>Makes the entry if it is new and writes its changed properties to the tree file.</summary>
        public void CommitChanges()
        {
            XElement node;
            if (newClass == null)
            {
                node = Tree.Get(Path);
            }
            else
            {
                if (Tree.Find(Path, false) != null)
                {
                    throw new Runtime.InteropServices.COMException("The object already exists: " + Path, unchecked((int)0x80071392));
                }
                node = Tree.Make(Path, newClass);
                newClass = null;
            }
            foreach (PropertyValueCollection values in Properties.Changed)
            {
                Tree.Write(node, values.PropertyName, values.List.ToArray());
                values.IsChanged = false;
            }
            Tree.Save();
        }

        public object Invoke(string methodName, params object[] args)
        {
            switch (methodName.ToLowerInvariant())
            {
                case "put":
                    Properties[(string)args[0]].Value = args[1];
                    return null;
                case "setpassword":
                    // Stores a SHA-256 hash in a property that reaches the file only on commit,
                    // whereas ADSI's SetPassword changes the account's password directly.
                    Properties["PasswordHash"].Value = Convert.ToBase64String(SHA256.Create().ComputeHash(Encoding.UTF8.GetBytes((string)args[0])));
                    return null;
                case "add":
                    Properties["Members"].Add(args[0]);
                    CommitChanges();
                    return null;
                case "start":
                case "stop":
                    // Only records ServerState and commits it; unlike IIS's Start and Stop, no
                    // site is actually started or stopped.
                    Properties["ServerState"].Value = methodName.ToLowerInvariant() == "start" ? 2 : 4;
                    CommitChanges();
                    return null;
                case "setinfo":
                    CommitChanges();
                    return null;
                case "create":
                    return Children.Add((string)args[1], (string)args[0]);
                case "delete":
                    if (args == null || args.Length == 0)
                    {
                        // With no arguments the entry deletes itself, as ADSI's DeleteObject does.
                        if (newClass != null)
                        {
                            throw Tree.NoSuchObject(Path);
                        }
                        Tree.Get(Path).Remove();
                        Tree.Save();
                    }
                    else
                    {
                        Children.Remove(Children.Find((string)args[1], (string)args[0]));
                    }
                    return null;
                case "appcreate":
                    Properties["AppRoot"].Value = "/LM/" + string.Join("/", Tree.Split(Path).Skip(2));
                    Properties["AppIsolated"].Value = (bool)args[0] ? 0 : 1;
                    return null;
                case "enablewebserviceextension":
                    PropertyValueCollection enabled = Properties["EnabledWebServiceExtensions"];
                    if (!enabled.List.Contains(args[0]))
                    {
                        enabled.Add(args[0]);
                    }
                    return null;
            }
            // Only the methods listed above are handled, and any other name throws here; the
            // framework instead passes every name through to the ADSI object.
            throw new NotSupportedException("Invoke " + methodName);
        }

        /// <summary>
        /// Does nothing, whereas the framework's Dispose releases the underlying ADSI object.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class DirectoryEntries : IEnumerable
    {
        readonly DirectoryEntry parent;

        internal DirectoryEntries(DirectoryEntry parent)
        {
            this.parent = parent;
        }

        /// <summary>Enumerates a snapshot, so callers may remove entries while they go.</summary>
        public IEnumerator GetEnumerator()
        {
            return Tree.Get(parent.Path).Elements("Entry").Select(e => new DirectoryEntry(parent.Path + "/" + (string)e.Attribute("Name"))).ToList().GetEnumerator();
        }

        /// <summary>A new child, which exists once committed.</summary>
        public DirectoryEntry Add(string name, string schemaClassName)
        {
            return new DirectoryEntry(parent.Path + "/" + name, schemaClassName);
        }

        public DirectoryEntry Find(string name, string schemaClassName)
        {
            XElement child = Tree.Child(Tree.Get(parent.Path), name, schemaClassName);
            if (child == null)
            {
                throw Tree.NoSuchObject(parent.Path + "/" + name);
            }
            return new DirectoryEntry(parent.Path + "/" + (string)child.Attribute("Name"));
        }

        /// <summary>Removes the entry, and a removed account from the groups it was a member of.</summary>
        public void Remove(DirectoryEntry entry)
        {
            XElement node = Tree.Get(entry.Path);
            node.Parent.Descendants("V").Where(v => Tree.Same((string)v.Parent.Attribute("Name"), "Members") && Tree.Same(v.Value, entry.Path)).Remove();
            node.Remove();
            Tree.Save();
        }
    }

    public class PropertyCollection : IEnumerable
    {
        readonly DirectoryEntry entry;
        readonly Dictionary<string, PropertyValueCollection> read = new Dictionary<string, PropertyValueCollection>(StringComparer.OrdinalIgnoreCase);

        internal PropertyCollection(DirectoryEntry entry)
        {
            this.entry = entry;
        }

        public PropertyValueCollection this[string propertyName]
        {
            get
            {
                PropertyValueCollection values;
                if (!read.TryGetValue(propertyName, out values))
                {
                    values = new PropertyValueCollection(propertyName, Tree.Read(Tree.Find(entry.Path, true), propertyName));
                    read.Add(propertyName, values);
                }
                return values;
            }
        }

        /// <summary>The names set on the entry itself, not those it inherits.</summary>
        public ICollection PropertyNames
        {
            get
            {
                XElement node = Tree.Find(entry.Path, false);
                IEnumerable<string> own = node == null ? new string[0] : node.Elements("Prop").Select(p => (string)p.Attribute("Name"));
                return own.Concat(Changed.Select(v => v.PropertyName)).Distinct(StringComparer.OrdinalIgnoreCase).Where(n => this[n].Count > 0).ToList();
            }
        }

        internal IEnumerable<PropertyValueCollection> Changed
        {
            get { return read.Values.Where(v => v.IsChanged).ToList(); }
        }

        public IEnumerator GetEnumerator()
        {
            return PropertyNames.Cast<string>().Select(n => this[n]).GetEnumerator();
        }
    }

    public class PropertyValueCollection
    {
        internal readonly List<object> List;
        internal bool IsChanged;

        internal PropertyValueCollection(string propertyName, object[] values)
        {
            PropertyName = propertyName;
            List = new List<object>(values);
        }

        public string PropertyName { get; private set; }

        public int Count
        {
            get { return List.Count; }
        }

        /// <summary>One value as itself, several as an object[], none as null.</summary>
        public object Value
        {
            get { return List.Count == 0 ? null : List.Count == 1 ? List[0] : List.ToArray(); }
            set
            {
                List.Clear();
                if (value is Array)
                {
                    List.AddRange(((Array)value).Cast<object>());
                }
                else if (value != null)
                {
                    List.Add(value);
                }
                IsChanged = true;
            }
        }

        /// <summary>Setting the index just past the end adds a value.</summary>
        public object this[int index]
        {
            get { return List[index]; }
            set
            {
                // The framework's PropertyValueCollection throws when setting at an index equal to
                // Count; this collection appends instead.
                if (index == List.Count)
                {
                    List.Add(value);
                }
                else
                {
                    List[index] = value;
                }
                IsChanged = true;
            }
        }

        public int Add(object value)
        {
            List.Add(value);
            IsChanged = true;
            return List.Count - 1;
        }
    }
}
