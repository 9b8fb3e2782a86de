using System;
using System.Collections;
using System.Collections.Generic;
using System.DirectoryServices;
using System.Reflection;
using System.Net;
using System.Data;
using System.Diagnostics;

namespace Vps
{
    /// <summary>
    /// Has no fields, so any instance can call any method in any order; every call reads the
    /// metabase fresh and sees changes committed by earlier calls.
    /// </summary>
    public class WebAdmin
    {
        /// <summary>
        /// Creates a site and its root virtual directory and returns the new numeric site id as a
        /// string. htWebSite and htVirDir map metabase property names to values. GrantIP, when
        /// given, limits root access to that address plus the local ones.
        /// </summary>
        public string CreateWebSite(Hashtable htWebSite, Hashtable htVirDir, string GrantIP)
        {
            // The W3SVC node lists sites as children named by numeric id, next to non-site
            // children such as filters, so each child's SchemaClassName is checked before its name
            // is used.
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");

            //找到最大可用编号
            int MaxId = 1;
            int iTemp;
            // The new id is one more than the highest existing site id, not the first gap. For
            // example, sites 1, 3 and 7 give 8, and no sites at all leave MaxId at 1.
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    // Site names are parsed as integers. A site child with a non-numeric name
                    // makes Convert.ToInt32 throw, and the method stops before anything is
                    // created.
                    iTemp = Convert.ToInt32(Child.Name);
                    if (iTemp >= MaxId)
                    {
                        MaxId = iTemp + 1;
                    }
                }
            }

            //新建站点
            DirectoryEntry NewSite = Iis.Children.Add(MaxId.ToString(), "IIsWebServer");
            // The new site key is committed before any property is set. The properties assigned
            // below are saved by the second CommitChanges after the logging settings.
            NewSite.CommitChanges();
            // Each Hashtable key is used verbatim as a metabase property name. The fixed logging
            // values set after this loop override any caller value for LogFileLocaltimeRollover or
            // LogExtFileFlags.
            foreach (DictionaryEntry itemWebSite in htWebSite)
            {
                NewSite.Properties[itemWebSite.Key.ToString()].Value = itemWebSite.Value;
            }
            NewSite.Properties["LogFileLocaltimeRollover"].Value = true;
            // SetAllWebSiteLog writes this same flag value to every site, so the two methods give
            // new and existing sites matching log settings.
            NewSite.Properties["LogExtFileFlags"].Value = 29575;
            // These Put calls go through the ADSI object's own interface for the individual
            // extended-log field switches. They follow the LogExtFileFlags assignment, and the
            // CommitChanges below saves both kinds of change.
            NewSite.Invoke("Put", new object[] { "LogExtFileDate", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileTime", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileClientIp", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileUriStem", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileBytesSent", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileBytesRecv", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileTimeTaken", true });
            NewSite.Invoke("Put", new object[] { "LogExtFileReferer", true });
            NewSite.CommitChanges();

            //新建虚拟目录
            DirectoryEntry NewVirDir = NewSite.Children.Add("root", "IIsWebVirtualDir");
            // The root virtual directory is named "root". Every lookup elsewhere in this class
            // finds it by comparing the lower-cased child name with that text.
            NewVirDir.CommitChanges();
            // The caller's root properties are applied first. AccessFlags, AppIsolated and AppRoot
            // are then overwritten, so values passed for those three keys in htVirDir have no
            // effect.
            foreach (DictionaryEntry itemVirDir in htVirDir)
            {
                NewVirDir.Properties[itemVirDir.Key.ToString()].Value = itemVirDir.Value;
            }

            // 0x201 is 513 in decimal, the value GetAllWebAccessFlags treats as the expected one;
            // sites created here are not listed there.
            NewVirDir.Properties["AccessFlags"].Value = 0x201;
            NewVirDir.Properties["AppIsolated"].Value = "2";
            // AppRoot is built from the id chosen above and marks the root as the site's
            // application. For example, id 8 gives "/LM/W3SVC/8/Root".
            NewVirDir.Properties["AppRoot"].Value = "/LM/W3SVC/" + MaxId.ToString() + "/Root";
            // IP restriction is applied only for a non-null, non-empty GrantIP. Otherwise the root
            // inherits whatever IPSecurity setting is above it.
            if (GrantIP != null && GrantIP != "")
            {
                //授权IP
                //授权自身IP
                IPHostEntry IpEntry = Dns.Resolve(Dns.GetHostName());
                // The machine's own address is the first entry that DNS returns for the host name.
                // It goes into the grant list so the server can still reach the site.
                IPAddress localAddr = IpEntry.AddressList[0];
                // IPSecurity holds a COM object with no typed wrapper, so its GrantByDefault and
                // IPGrant properties are set by reflection with BindingFlags.SetProperty. The
                // modified object is then assigned back to the property so that CommitChanges
                // saves it.
                Type objSecurity = NewVirDir.Properties["IPSecurity"][0].GetType();
                object objIPSecurityMem = NewVirDir.Properties["IPSecurity"][0];
                // With GrantByDefault false, only these three addresses are granted: the caller's
                // GrantIP, the local address found above, and loopback.
                object[] args = { GrantIP, localAddr.ToString(), "127.0.0.1" };
                objSecurity.InvokeMember("GrantByDefault", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, objIPSecurityMem, new object[] { false });
                objSecurity.InvokeMember("IPGrant", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, objIPSecurityMem, new object[] { args });
                NewVirDir.Properties["IPSecurity"].Value = objIPSecurityMem;
            }
            NewVirDir.CommitChanges();

            // The id returned is the metabase key of the new site, such as "8". It is the same
            // value that appears in the AppRoot path.
            return MaxId.ToString();
        }

        /// <summary>
        /// Returns the physical Path of the root directory of the site whose ServerComment equals a
        /// fixed name, or "" when no such site or root exists. The outer loop does not stop at a
        /// match, so if several sites carry that name, the last one wins.
        /// </summary>
        public string GetWebRootDir()
        {
            string WebRootDir = "";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == "默认网站")
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            WebRootDir = VirDir.Properties["Path"].Value.ToString();
                            break;
                        }
                    }
                }
            }
            return WebRootDir;
        }

        /// <summary>
        /// Builds a comma-separated summary of one site, matched exactly by ServerComment. The
        /// fields are anonymous user, anonymous password, root path, AppPoolId, host headers joined
        /// by ";", four script flags joined by ";", ServerState, and DefaultDoc. A site that is not
        /// found, or that has no root, yields "".
        /// </summary>
        public string GetWebInfo(string WebSiteName)
        {
            string WebInfo = "";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            WebInfo += VirDir.Properties["AnonymousUserName"].Value.ToString() + ",";
                            WebInfo += VirDir.Properties["AnonymousUserPass"].Value.ToString() + ",";
                            WebInfo += VirDir.Properties["Path"].Value.ToString() + ",";
                            WebInfo += VirDir.Properties["AppPoolId"].Value.ToString() + ",";

                            if (Child.Properties["serverbindings"].Value.GetType().ToString() == "System.String")
                            {
                                WebInfo += Child.Properties["serverbindings"].Value.ToString().Split(':')[2] + ";";
                            }
                            else
                            {
                                foreach (object item in (object[])Child.Properties["serverbindings"].Value)
                                {
                                    WebInfo += item.ToString().Split(':')[2] + ";";
                                }
                            }
                            // This removes the ";" after the last host header, so ";a.com;b.com;"
                            // style trailing separators never reach the result. The "," that
                            // follows then starts the next field.
                            WebInfo = WebInfo.Substring(0, WebInfo.Length - 1);
                            WebInfo += ",";
                            object[] ScriptMaps;
                            // ScriptMaps has the same string-or-array shape as serverbindings. A
                            // single string is wrapped into a one-element array so the loop below
                            // handles both cases.
                            if (VirDir.Properties["ScriptMaps"].Value.GetType().ToString() == "System.String")
                            {
                                ScriptMaps = new object[] { VirDir.Properties["ScriptMaps"].Value };
                            }
                            else
                            {
                                ScriptMaps = (object[])VirDir.Properties["ScriptMaps"].Value;
                            }
                            string ASP = "0";
                            string PHP = "0";
                            string DotNet11 = "0";
                            string DotNet20 = "0";
                            // Each flag becomes "1" when any script-map entry contains its marker
                            // text anywhere: asp.dll, php, or one of the two framework version
                            // folder names. An entry can set more than one flag.
                            foreach (object item in ScriptMaps)
                            {
                                if (item.ToString().IndexOf("asp.dll") >= 0)
                                {
                                    ASP = "1";
                                }
                                if (item.ToString().IndexOf("php") >= 0)
                                {
                                    PHP = "1";
                                }
                                if (item.ToString().IndexOf("v1.1.4322") >= 0)
                                {
                                    DotNet11 = "1";
                                }
                                if (item.ToString().IndexOf("v2.0.50727") >= 0)
                                {
                                    DotNet20 = "1";
                                }
                            }
                            // ServerState is read from the site node, not the root directory, and
                            // is passed through as its numeric text.
                            string ServerState = Child.Properties["ServerState"].Value.ToString();
                            string DefaultDoc = Child.Properties["DefaultDoc"].Value.ToString();
                            // DefaultDoc is itself a comma-separated list, so its commas become
                            // semicolons to keep the record's comma fields aligned. For example,
                            // "index.htm,default.aspx" becomes "index.htm;default.aspx".
                            DefaultDoc = DefaultDoc.Replace(",", ";");
                            WebInfo = WebInfo + ASP + ";" + PHP + ";" + DotNet11 + ";" + DotNet20 + "," + ServerState + "," + DefaultDoc;

                            break;
                        }
                    }
                }
            }
            return WebInfo;
        }
        /// <summary>
        /// Gives every site the same log rollover and extended-log flag values that CreateWebSite
        /// sets, committing each site in turn. It returns a message containing the count of sites
        /// updated. If an exception occurs, it returns the exception message instead, and sites
        /// committed before the failure keep the new values.
        /// </summary>
        public string SetAllWebSiteLog()
        {
            string returnstr = "";
            try
            {
                int endint = 0;
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer")
                    {
                        Child.Properties["LogFileLocaltimeRollover"].Value = true;
                        Child.Properties["LogExtFileFlags"].Value = 29575;
                        Child.CommitChanges();
                        endint++;
                    }
                }
                returnstr = "设置了" + endint + "个网站的日志属性";
            }
            catch (Exception e)
            {
                returnstr = e.Message;
            }
            return returnstr;
        }
        /// <summary>
        /// Sets the deny list on the root of each site whose ServerComment equals WebSiteName,
        /// creating the root when it is missing. A non-empty list replaces the deny entries, a null
        /// list installs a single fixed entry, and an empty array changes no IP setting. The same
        /// fixed success text is returned whether or not any site matched.
        /// </summary>
        public string DenyIP(string WebSiteName, object[] DenyIPList)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                // The loop does not break after a match, so every site with this exact
                // ServerComment gets the same deny list.
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //如果不存在根目录，就新建一个
                    if (VirDir == null)
                    {
                        VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                        VirDir.CommitChanges();
                    }
                    if (DenyIPList != null)
                    {
                        //屏蔽用户指定IP
                        if (DenyIPList.Length > 0)
                        {
                            // As in CreateWebSite, the IPSecurity COM object is read from the
                            // first value, changed through reflection, and written back before the
                            // commit.
                            Type objSecurity = VirDir.Properties["IPSecurity"][0].GetType();
                            object objIPSecurityMem = VirDir.Properties["IPSecurity"][0];
                            // The caller's entries are copied element by element into a new
                            // object[]. That copy is what is passed as the single argument to the
                            // IPDeny setter.
                            object[] ClassList = new object[DenyIPList.Length];
                            for (int i = 0; i < DenyIPList.Length; i++)
                            {
                                ClassList[i] = DenyIPList[i];
                            }
                            // A deny list only matters when everything else is granted.
                            // GrantByDefault is therefore read through GetProperty and set to true
                            // only when it is currently false.
                            bool grantByDefault = (bool)(objSecurity.InvokeMember("GrantByDefault",
                                BindingFlags.NonPublic |
                                BindingFlags.Instance |
                                BindingFlags.Public |
                                BindingFlags.DeclaredOnly |
                                BindingFlags.GetProperty, null, objIPSecurityMem, null));
                            if (grantByDefault != true)
                            {
                                objSecurity.InvokeMember("GrantByDefault",
                                    BindingFlags.SetProperty | BindingFlags.Public |
                                    BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                                    BindingFlags.Instance, null, objIPSecurityMem, new object[] { true });
                            }
                            objSecurity.InvokeMember("IPDeny",
                                BindingFlags.SetProperty | BindingFlags.Public |
                                BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                                BindingFlags.Instance, null, objIPSecurityMem, new object[] { ClassList });
                            // The changed security object is stored back as the first value of the
                            // property. The CommitChanges after both branches saves it.
                            VirDir.Properties["IPSecurity"][0] = objIPSecurityMem;
                        }
                    }
                    else
                    {
                        //不屏蔽任何IP
                        Type objSecurity = VirDir.Properties["IPSecurity"][0].GetType();
                        // When DenyIPList is null, the same GrantByDefault handling runs, and then
                        // the deny list is replaced as a whole. Any earlier per-address entries
                        // are dropped.
                        object objIPSecurityMem = VirDir.Properties["IPSecurity"][0];
                        bool grantByDefault = (bool)(objSecurity.InvokeMember("GrantByDefault",
                            BindingFlags.NonPublic |
                            BindingFlags.Instance |
                            BindingFlags.Public |
                            BindingFlags.DeclaredOnly |
                            BindingFlags.GetProperty, null, objIPSecurityMem, null));
                        if (grantByDefault != true)
                        {
                            objSecurity.InvokeMember("GrantByDefault",
                                BindingFlags.SetProperty | BindingFlags.Public |
                                BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                                BindingFlags.Instance, null, objIPSecurityMem, new object[] { true });
                        }
                        object[] ClassList = new object[] { "0.0.0.0" };
                        objSecurity.InvokeMember("IPDeny",
                            BindingFlags.SetProperty | BindingFlags.Public |
                            BindingFlags.DeclaredOnly | BindingFlags.NonPublic |
                            BindingFlags.Instance, null, objIPSecurityMem, new object[] { ClassList });
                        VirDir.Properties["IPSecurity"][0] = objIPSecurityMem;
                    }
                    // The commit runs for every matching site, including the empty-array case
                    // where nothing on the root was changed.
                    VirDir.CommitChanges();
                }
            }
            return "修改成功";
        }
        /// <summary>
        /// Restricts the root of each site whose ServerComment equals WebSiteName to a fixed grant
        /// list headed by GrantIP. It always returns true. Unlike DenyIP, this method does not
        /// create a missing root before using it.
        /// </summary>
        public bool ModifyWebSiteIP(string GrantIP, string WebSiteName)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //授权IP
                    if (GrantIP != null && GrantIP != "")
                    {
                        IPHostEntry IpEntry = Dns.Resolve(Dns.GetHostName());
                        IPAddress localAddr = IpEntry.AddressList[0];
                        Type objSecurity = VirDir.Properties["IPSecurity"][0].GetType();
                        object objIPSecurityMem = VirDir.Properties["IPSecurity"][0];
                        // IPGrant entries may be a single address or an "address,mask" pair. The
                        // third entry here is of the pair form and grants a whole network.
                        object[] args = { GrantIP, "127.0.0.1", "203.0.113.0,255.255.255.0" };
                        // Turning GrantByDefault off makes the grant list the only allowed
                        // sources. It is set before IPGrant, and then the object is stored back on
                        // the property so the commit saves it.
                        objSecurity.InvokeMember("GrantByDefault", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, objIPSecurityMem, new object[] { false });
                        objSecurity.InvokeMember("IPGrant", BindingFlags.SetProperty | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, objIPSecurityMem, new object[] { args });
                        VirDir.Properties["IPSecurity"].Value = objIPSecurityMem;
                    }
                    VirDir.CommitChanges();
                }
            }
            return true;
        }
        /// <summary>
        /// Applies caller-supplied property maps to every site whose ServerComment equals
        /// WebSiteName exactly. The site properties are committed first, then the root properties,
        /// and the root is created if it is missing. It always returns true, even when no site
        /// matched.
        /// </summary>
        public bool ModifyWebSite(Hashtable htWebSite, Hashtable htVirDir, string WebSiteName)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    //更新站点属性
                    foreach (DictionaryEntry itemWebSite in htWebSite)
                    {
                        Child.Properties[itemWebSite.Key.ToString()].Value = itemWebSite.Value;
                    }
                    Child.CommitChanges();

                    // The root is looked up only after the site commit, so the site-level change
                    // is saved even if the root update later throws.
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //如果不存在根目录，就新建一个
                    if (VirDir == null)
                    {
                        VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                        VirDir.CommitChanges();
                    }
                    //更新虚拟目录属性
                    foreach (DictionaryEntry itemVirDir in htVirDir)
                    {
                        VirDir.Properties[itemVirDir.Key.ToString()].Value = itemVirDir.Value;
                    }
                    VirDir.CommitChanges();
                }
            }
            return true;
        }
        /// <summary>
        /// Changes MaxConnections on every site whose ServerComment matches exactly. Tag "sub"
        /// subtracts ConnectNum with a floor of 0, and "add" adds it. Any other tag sets the limit
        /// to ConnectNum. Tag is compared case-insensitively.
        /// </summary>
        public bool ModifySiteConnects(int ConnectNum, string WebSiteName, string Tag)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    // Convert.ToInt32 turns the stored value into a number. A missing value gives
                    // 0, so "add" starts from zero.
                    int current = Convert.ToInt32(Child.Properties["MaxConnections"].Value);
                    int newConnects = ConnectNum;
                    // With current 100: sub 30 gives 70; sub 150 or sub 100 gives 0, because only
                    // current greater than ConnectNum subtracts; add 20 gives 120; any other tag
                    // with 50 gives 50.
                    if (Tag.ToLower() == "sub")
                    {
                        if (current > ConnectNum)
                        {
                            newConnects = current - ConnectNum;
                        }
                        else
                        {
                            newConnects = 0;
                        }
                    }
                    if (Tag.ToLower() == "add")
                    {
                        newConnects = current + ConnectNum;
                    }
                    Child.Properties["MaxConnections"].Value = newConnects;

                    Child.CommitChanges();
                }
            }

            return true;
        }
        /// <summary>
        /// Merges custom error pages into the HttpErrors list of each site whose ServerComment
        /// equals WebSiteName. htPage maps a status code to a complete replacement entry in the
        /// same comma-separated form as the stored entries. Matched keys are removed from the
        /// caller's Hashtable, so the same Hashtable cannot be reused for a second site. The method
        /// returns fixed success text regardless of whether a site matched.
        /// </summary>
        public string ModifySiteErrPage(string WebSiteName, Hashtable htPage)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    // HttpErrors must come back as object[]. Each element is one entry such as
                    // "404,*,FILE,C:\err\404.htm", which has code, subcode, type and target
                    // fields.
                    object[] SiteErrs = (object[])Child.Properties["HttpErrors"].Value;
                    string errPages = "";
                    // Each HttpErrors entry is a comma-separated record. Its first field is the
                    // status code matched against the htPage keys, and keys are trimmed first. An
                    // entry with no comma throws on fields[1].
                    foreach (string s in SiteErrs)
                    {
                        string[] fields = s.Split(',');
                        bool replaced = false;
                        // Only entries whose subcode field is "*" are candidates for replacement.
                        // Entries for specific subcodes, such as "401,1,...", are always kept
                        // unchanged.
                        if (fields[1] == "*")
                        {
                            foreach (DictionaryEntry key in htPage)
                            {
                                string code = key.Key.ToString();
                                string page = key.Value.ToString();
                                // For stored "404,*,FILE,C:\old.htm" and an htPage entry "404 " →
                                // "404,*,URL,/err.aspx", the key trims to "404" and matches. The
                                // stored entry is then replaced by "404,*,URL,/err.aspx".
                                if (fields[0] == code.Trim())
                                {
                                    errPages += ";" + page;
                                    replaced = true;
                                    // The key is removed so it replaces at most one entry and is
                                    // not appended again below. The break right after the removal
                                    // stops the enumeration before the changed Hashtable's
                                    // enumerator is advanced again.
                                    htPage.Remove(key.Key);
                                    break;
                                }
                            }
                        }
                        // Unmatched entries keep their original text and position in the list.
                        if (!replaced)
                        {
                            errPages += ";" + s;
                        }
                    }
                    // Any code that matched no "*" entry is added as a new entry at the end, in
                    // the Hashtable's unspecified order.
                    foreach (DictionaryEntry key in htPage)
                    {
                        errPages += ";" + key.Value.ToString();
                    }
                    // This drops the leading ";" that every append adds. If HttpErrors and htPage
                    // were both empty, errPages would be "" and Substring(1, -1) would throw.
                    errPages = errPages.Substring(1, errPages.Length - 1);
                    // The list is rebuilt by splitting on ";". This relies on no entry containing
                    // a semicolon; one that did would be cut into separate array elements.
                    string[] newErrs = errPages.Split(';');
                    Child.Properties["HttpErrors"].Value = newErrs;
                    Child.CommitChanges();

                }
            }
            return "修改成功";
        }
        /// <summary>
        /// Runs the same HttpErrors merge as ModifySiteErrPage, but on the W3SVC node itself rather
        /// than on a site. It also removes matched keys from the caller's Hashtable. It returns
        /// "ok" on success, or a prefixed exception message when any step fails.
        /// </summary>
        public string ModifyBootSiteErrPage(Hashtable htPage)
        {
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                // This reads the service-level list, the one that sites without their own
                // HttpErrors value inherit from.
                object[] SiteErrs = (object[])Iis.Properties["HttpErrors"].Value;
                string errPages = "";
                foreach (string s in SiteErrs)
                {
                    string[] fields = s.Split(',');
                    bool replaced = false;
                    if (fields[1] == "*")
                    {
                        foreach (DictionaryEntry key in htPage)
                        {
                            string code = key.Key.ToString();
                            string page = key.Value.ToString();
                            if (fields[0] == code.Trim())
                            {
                                errPages += ";" + page;
                                replaced = true;
                                htPage.Remove(key.Key);
                                break;
                            }
                        }
                    }
                    if (!replaced)
                    {
                        errPages += ";" + s;
                    }
                }
                foreach (DictionaryEntry key in htPage)
                {
                    errPages += ";" + key.Value.ToString();
                }
                errPages = errPages.Substring(1, errPages.Length - 1);
                string[] newErrs = errPages.Split(';');
                Iis.Properties["HttpErrors"].Value = newErrs;
                Iis.CommitChanges();
                return "ok";
            }
            catch (Exception e)
            {
                return "错误" + e.Message;
            }
        }
        /// <summary>
        /// This applies the error-page merge to every site. Each site works from its own copy of
        /// htPage, so a page that replaces an entry on one site is offered to every site.
        /// </summary>
        public string ModifyAllSiteErrPage(Hashtable htPage)
        {
            // count tallies sites whose list was committed. errstr collects, for each failing
            // site, its ServerComment run together with the exception message.
            int count = 0;
            string errstr = "";
            // Unlike ModifySiteErrPage, this scans every site without a name filter, and a failure
            // on one site does not stop the others.
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    try
                    {
                        // A shallow clone is enough, because the merge only removes keys from its
                        // Hashtable and never changes the values.
                        Hashtable sitePage = (Hashtable)htPage.Clone();
                        object[] SiteErrs = (object[])Child.Properties["HttpErrors"].Value;
                        string errPages = "";
                        foreach (string s in SiteErrs)
                        {
                            string[] fields = s.Split(',');
                            bool replaced = false;
                            if (fields[1] == "*")
                            {
                                foreach (DictionaryEntry key in sitePage)
                                {
                                    string code = key.Key.ToString();
                                    string page = key.Value.ToString();
                                    if (fields[0] == code.Trim())
                                    {
                                        errPages += ";" + page;
                                        replaced = true;
                                        sitePage.Remove(key.Key);
                                        break;
                                    }
                                }
                            }
                            if (!replaced)
                            {
                                errPages += ";" + s;
                            }
                        }
                        foreach (DictionaryEntry key in sitePage)
                        {
                            errPages += ";" + key.Value.ToString();
                        }
                        errPages = errPages.Substring(1, errPages.Length - 1);
                        string[] newErrs = errPages.Split(';');
                        Child.Properties["HttpErrors"].Value = newErrs;
                        Child.CommitChanges();
                        count++;
                    }
                    catch (Exception e)
                    {
                        // The result puts the error text first and the success count last. For
                        // example, with no failures and twelve sites it is just "12".
                        errstr = errstr + Child.Properties["servercomment"].Value.ToString() + e.Message;
                    }
                }
            }
            return errstr + count.ToString();
        }
        /// <summary>
        /// Returns MaxConnections of the first site whose ServerComment matches exactly, or 0 when
        /// none matches. ModifySiteConnects changes the same value.
        /// </summary>
        public int GetSiteConnects(string WebSiteName)
        {
            int conncount = 0;
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    conncount = Convert.ToInt32(Child.Properties["MaxConnections"].Value);
                    break;
                }
            }
            return conncount;
        }
        /// <summary>
        /// Works under the root of each site whose ServerComment matches case-insensitively, and
        /// returns a status text. The initial text survives only when no site with a root matched.
        /// When IsQuXiao is true, it recreates a directory node for Path with AccessFlags 1. When
        /// it is false, it deletes the node found by walking Path.
        /// </summary>
        public string ModifyDirAuth(string WebSiteName, string Path, bool IsQuXiao)
        {
            string flagvalue = "没有处理";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == WebSiteName.ToLower())
                {
                    foreach (DirectoryEntry root in Child.Children)
                    {
                        // Each site's children are scanned for "root", and only that child is
                        // worked on. Other virtual directories of the site are left alone.
                        if (root.Name.ToLower() == "root")
                        {
                            if (IsQuXiao)
                            {
                                // Split always returns at least one element, so the removal step
                                // always runs. For "img/a" it removes an existing root child named
                                // "img", matched case-sensitively, before the new node is added.
                                string[] paths = Path.Split('/');
                                if (paths.Length > 0)
                                {
                                    string PathStr = paths[0];
                                    foreach (DirectoryEntry child in root.Children)
                                    {
                                        if (child.Name == PathStr)
                                        {
                                            root.Children.Remove(child);
                                            break;
                                        }
                                    }

                                }
                                // The node is added under root with the whole Path as its name, so
                                // "img/a" is passed as one name. Before the commit, its Path is
                                // set to the full ADsPath of that location under this site.
                                DirectoryEntry dir = root.Children.Add(Path, "IIsWebDirectory");
                                dir.Path = "IIS://localhost/W3SVC/" + Child.Name + "/root/" + Path;
                                dir.CommitChanges();

                                // AccessFlags is written after the node exists and is saved by a
                                // second commit. Its value 1 replaces any value the node inherits.
                                dir.Properties["AccessFlags"][0] = 1;
                                dir.CommitChanges();
                                flagvalue = "处理成功";
                            }
                            else
                            {
                                // For "img/a" the walk goes from root to child "img", then to its
                                // child "a". parent then holds "img", and "a" is removed from it.
                                string[] paths = Path.Split('/');
                                int pi = 0;
                                DirectoryEntry dir = root;
                                DirectoryEntry parent = root;
                                // This walks the segments one level at a time. parent ends up as the
                                // parent of the last node that was looked up. If a segment is
                                // missing, the walk stops with dir null and nothing is removed.
                                for (; pi < paths.Length && dir != null; pi++)
                                {
                                    parent = dir;
                                    dir = getNextEn(dir, paths[pi]);
                                }
                                // When any segment is missing, dir is null and nothing is removed,
                                // but the same success text is still returned.
                                if (dir != null)
                                {
                                    parent.Children.Remove(dir);
                                }
                                flagvalue = "处理成功";
                            }
                        }
                    }
                }
            }

            return flagvalue;
        }
        /// <summary>
        /// Returns the direct child of parent whose Name equals Name exactly, matched
        /// case-sensitively, or null when there is none. Only one level is searched, so
        /// ModifyDirAuth calls it once per path segment.
        /// </summary>
        private DirectoryEntry getNextEn(DirectoryEntry parent, string Name)
        {
            DirectoryEntry found = null;
            foreach (DirectoryEntry child in parent.Children)
            {
                if (child.Name == Name)
                {
                    found = child; break;
                }
            }
            return found;
        }
        /// <summary>
        /// Works like ModifyWebSite, but matches ServerComment against UserName case-insensitively.
        /// It saves site properties, then creates the root if needed, then saves root properties,
        /// for every matching site. It always returns true.
        /// </summary>
        public bool ModifyWebSiteByUserName(Hashtable htWebSite, Hashtable htVirDir, string UserName)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                {
                    //更新站点属性
                    foreach (DictionaryEntry itemWebSite in htWebSite)
                    {
                        Child.Properties[itemWebSite.Key.ToString()].Value = itemWebSite.Value;
                    }

                    Child.CommitChanges();

                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //如果不存在根目录，就新建一个
                    if (VirDir == null)
                    {
                        VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                        VirDir.CommitChanges();
                    }
                    //更新虚拟目录属性
                    foreach (DictionaryEntry itemVirDir in htVirDir)
                    {
                        VirDir.Properties[itemVirDir.Key.ToString()].Value = itemVirDir.Value;
                    }
                    VirDir.CommitChanges();
                }
            }
            return true;
        }
        /// <summary>
        /// Returns the host header of the first binding of the first site whose ServerComment
        /// matches case-insensitively. It returns "" when no site matches or when any step throws,
        /// for example a binding with fewer than three colon-separated fields.
        /// </summary>
        public string GetWebSiteDomainName(string webSiteName)
        {
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == webSiteName.ToLower())
                    {
                        string dninfo = Child.Properties["serverbindings"][0].ToString();
                        string dn = dninfo.Split(':')[2];
                        return dn;
                    }
                }
                return "";
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Lists each site that has a root as "|ServerComment^AppPoolId", concatenated. For
        /// example, "|Site1^Pool1|Site2^DefaultAppPool". The result starts with "|", and it is ""
        /// when no site has a root.
        /// </summary>
        public string GetAllAppPool()
        {
            string flag = "";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            string AppPoolId = VirDirTemp.Properties["AppPoolId"].Value.ToString();
                            flag = flag + "|" + Child.Properties["servercomment"].Value.ToString() + "^" + AppPoolId;
                            break;
                        }
                    }
                }
            }
            return flag;
        }
        /// <summary>
        /// Reports sites whose first child has an AccessFlags value other than "513", as
        /// "ServerComment:value;" lines separated by CRLF. Only the first child of each site is
        /// examined, because the outer loop ends after one pass whether or not that child is root.
        /// </summary>
        public string GetAllWebAccessFlags()
        {
            string flagvalue = "";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    foreach (DirectoryEntry en in Child.Children)
                    {
                        // The property names are scanned so that AccessFlags is read only when the
                        // node has it. A first child without the property produces no line.
                        foreach (string pname in en.Properties.PropertyNames)
                        {
                            if (pname == "AccessFlags")
                            {
                                string accessflag = en.Properties[pname][0].ToString();
                                // 513 is the value that CreateWebSite writes as 0x201, so sites
                                // created by it are not listed.
                                if (accessflag.Trim() != "513")
                                {
                                    flagvalue = flagvalue + Child.Properties["servercomment"].Value.ToString() + ":" + accessflag + ";\r\n";
                                }
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return flagvalue;
        }
        /// <summary>
        /// Returns the root AppPoolId of the first case-insensitive match, wrapped as
        /// "&lt;AppPoolId&gt;Pool1&lt;/AppPoolId&gt;". It returns "" when no match has a root or
        /// when reading throws. A matching site without a root does not stop the search, because
        /// the break only happens when a root was found.
        /// </summary>
        public string GetWebSitePoolId(string WebSiteName)
        {
            string poolid = "";
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == WebSiteName.ToLower())
                    {
                        DirectoryEntry VirDir = null;
                        foreach (DirectoryEntry VirDirTemp in Child.Children)
                        {
                            if (VirDirTemp.Name.ToLower() == "root")
                            {
                                VirDir = VirDirTemp;
                                break;
                            }
                        }
                        if (VirDir != null)
                        {
                            poolid = VirDir.Properties["AppPoolId"][0].ToString();
                            poolid = "<AppPoolId>" + poolid + "</AppPoolId>";
                            break;
                        }
                    }
                }
                return poolid;
            }
            catch (Exception)
            {
                return "";
            }
        }
        /// <summary>
        /// Returns the lower-cased ServerComment of every site whose root AppPoolId contains
        /// AppPoolId, compared case-insensitively as a substring. It returns null instead of a list
        /// when any read throws.
        /// </summary>
        public ArrayList GetWebSiteName(string AppPoolId)
        {
            try
            {
                ArrayList arrSite = new ArrayList();
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer")
                    {
                        DirectoryEntry VirDir = null;
                        foreach (DirectoryEntry VirDirTemp in Child.Children)
                        {
                            if (VirDirTemp.Name.ToLower() == "root")
                            {
                                VirDir = VirDirTemp;
                                break;
                            }
                        }
                        // Because this is a substring test, "pool1" selects sites in "Pool1" and
                        // also in "Pool10". An empty AppPoolId selects every site with a root.
                        if (VirDir != null && VirDir.Properties["AppPoolId"][0].ToString().ToLower().IndexOf(AppPoolId.ToLower()) >= 0)
                        {
                            arrSite.Add(Child.Properties["servercomment"].Value.ToString().ToLower());
                        }
                    }
                }
                return arrSite;
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the ServerComment of each site whose root script maps contain the text v, each
        /// followed by ";". It adds and commits a root directory on any site that lacks one, so
        /// calling it can change the metabase.
        /// </summary>
        public string GetSiteNetVertion(string v)
        {
            string siteName = "";
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //如果不存在根目录，就新建一个
                    if (VirDir == null)
                    {
                        VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                        VirDir.CommitChanges();
                    }
                    try
                    {
                        // The cast to object[] fails when ScriptMaps holds a single string. In
                        // that case the catch below repeats the test on the string form of the
                        // value.
                        object[] Key = (object[])VirDir.Properties["ScriptMaps"].Value;

                        foreach (object item in Key)
                        {
                            // IndexOf(v) > 0 counts only text found after the first character. A
                            // site is listed once, however many entries match, because the loop
                            // breaks on the first hit.
                            if (item.ToString().IndexOf(v) > 0)
                            {
                                siteName = siteName + Child.Properties["servercomment"].Value.ToString() + ";";
                                break;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        string KeyValue = VirDir.Properties["ScriptMaps"].Value.ToString();
                        if (KeyValue.IndexOf(v) > 0)
                        {
                            siteName = siteName + Child.Properties["servercomment"].Value.ToString() + ";";
                        }
                    }
                }
            }
            return siteName;
        }

        /// <summary>
        /// 该函数处理脚本映射里面的内容。
        /// </summary>
        /// <param name="ScriptMapsList"></param>
        /// <param name="UserName"></param>
        /// <param name="bPermit"></param>
        /// <returns></returns>
        public bool PermitDownloadFile(string[] ScriptMapsList, string UserName, bool bPermit)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                {
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            break;
                        }
                    }
                    //如果不存在根目录，就新建一个
                    if (VirDir == null)
                    {
                        VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                        VirDir.CommitChanges();
                    }
                    string newScriptMaps = "";

                    //处理脚本映射

                    object[] Key = (object[])VirDir.Properties["ScriptMaps"].Value;


                    // The current entries are joined with "|" and then split again into
                    // OldKeyValueList. This relies on no entry containing "|", since such an entry
                    // would be cut into pieces.
                    string OldKeyValue = "";
                    foreach (object item in Key)
                    {
                        if (OldKeyValue == "")
                        {
                            OldKeyValue = item.ToString();
                        }
                        else
                        {
                            OldKeyValue = OldKeyValue + "|" + item.ToString();
                        }
                    }
                    string[] OldKeyValueList = OldKeyValue.Split('|');
                    //permit
                    if (bPermit == false)
                    {
                        //不允许该文件类型
                        foreach (string oldKeyItem in OldKeyValueList)
                        {
                            // Entries are compared after trimming and lower-casing on both sides,
                            // so ".ASP ,x" and ".asp,x" count as the same. Each old entry survives
                            // unless it matches some listed entry, and blank entries are dropped.
                            bool IsFind = false;
                            foreach (string keys in ScriptMapsList)
                            {
                                if (oldKeyItem.Trim().ToLower() == keys.Trim().ToLower())
                                {
                                    IsFind = true;
                                    break;
                                }
                            }
                            if (!IsFind && oldKeyItem.Trim() != "")
                            {
                                if (newScriptMaps == "")
                                {
                                    newScriptMaps = oldKeyItem;
                                }
                                else
                                {
                                    newScriptMaps = newScriptMaps + "|" + oldKeyItem;
                                }
                            }
                        }
                    }
                    else
                    {
                        //允许该文件类型，执行脚本
                        foreach (string keys in ScriptMapsList)
                        {
                            // New entries that are already present, by the same trimmed,
                            // case-insensitive comparison, are skipped so they are not duplicated.
                            // The rest go first, in ScriptMapsList order.
                            bool IsFind = false;
                            foreach (string oldKeyItem in OldKeyValueList)
                            {
                                if (oldKeyItem.Trim().ToLower() == keys.Trim().ToLower())
                                {
                                    IsFind = true;
                                    break;
                                }
                            }

                            if (!IsFind)
                            {
                                if (newScriptMaps == "")
                                {
                                    newScriptMaps = keys;
                                }
                                else
                                {
                                    newScriptMaps = newScriptMaps + "|" + keys;
                                }
                            }
                        }
                        //兼容之前的脚本
                        foreach (string oldKeyItem in OldKeyValueList)
                        {
                            // After the new entries, every old entry is appended in its original
                            // order. A blank old entry is kept only when it would be the first
                            // item of the result.
                            if (newScriptMaps == "")
                            {
                                newScriptMaps = oldKeyItem;
                            }
                            else
                            {
                                if (oldKeyItem.Trim() != "")
                                {
                                    newScriptMaps = newScriptMaps + "|" + oldKeyItem;
                                }
                            }
                        }
                    }

                    // The "|" string is split back into an array for the multi-valued property. An
                    // empty result becomes a one-element array holding "".
                    VirDir.Properties["ScriptMaps"].Value = newScriptMaps.Split('|');
                    VirDir.CommitChanges();
                }
            }
            return true;
        }
        /// <summary>
        /// Replaces the first value of DefaultDoc on the W3SVC node itself with the given text,
        /// typically a comma-separated document list. It returns "" on success, or a prefixed full
        /// exception text when it fails.
        /// </summary>
        public string SetAllSiteDoc(string DefaultDoc)
        {
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                string strdoc = "";
                foreach (System.DirectoryServices.PropertyValueCollection s in Iis.Properties)
                {
                    strdoc = strdoc + s.PropertyName + "\n";
                }
                Iis.Properties["DefaultDoc"][0] = DefaultDoc;
                Iis.CommitChanges();
                return "";
            }
            catch (Exception e)
            {
                return "错误" + e.ToString();
            }
        }
        /// <summary>
        /// Removes every site whose ServerComment equals webSiteName exactly. It returns true if at
        /// least one site was removed. The loop does not break after a removal.
        /// </summary>
        public bool RemoveWebSite(string webSiteName)
        {
            bool result = false;
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");

            string str = "";

            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {
                    string appPoolId = Child.Properties["AppPoolId"][0].ToString();
                }
                // Matching is exact and case-sensitive, unlike RemoveWebSiteByUser, which
                // lower-cases both sides.
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == webSiteName)
                {
                    str = "";
                    foreach (System.DirectoryServices.PropertyValueCollection s in Child.Properties)
                    {
                        str = str + s.PropertyName + ":" + s.Value + "\n";
                    }
                    str = str + "\n\n";
                    foreach (DirectoryEntry virdir in Child.Children)
                    {
                        foreach (System.DirectoryServices.PropertyValueCollection s in virdir.Properties)
                        {
                            str = str + s.PropertyName + ":" + s.Value + "\n";
                        }
                    }
                    // The removal goes through the parent's Children collection, so the site node
                    // and everything under it leaves the metabase.
                    Iis.Children.Remove(Child);
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Walks the children of one fixed site's root directory and reads the Name of those whose
        /// class is IIsWebDir; nothing is returned or changed.
        /// </summary>
        public void test()
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC/669806/root");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebDir")
                {
                    string path = Child.Name;
                }
            }
        }

        /// <summary>
        /// Removes each ISAPI filter whose FilterPath contains the file name at the end of Path,
        /// and deletes that filter's name from FilterLoadOrder on the IIsFilters node. The change
        /// is saved with SetInfo, and any exception is thrown again to the caller.
        /// </summary>
        public void ClearFilterWithIIS(string Path)
        {
            try
            {
                DirectoryEntry iisObj = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry item in iisObj.Children)
                {
                    if (item.SchemaClassName == "IIsFilters")
                    {
                        foreach (DirectoryEntry filter in item.Children)
                        {
                            // The file name is the last backslash-separated part of Path. For
                            // example, "C:\f\x.dll" gives "x.dll".
                            string[] pathArr = Path.Split(new char[] { '\\' });
                            string ASAFilter = pathArr[pathArr.Length - 1];
                            string FilterPath = filter.Properties["FilterPath"][0].ToString();
                            string FilterName = filter.Name.ToString();

                            // IndexOf > 0 requires the file name to appear after the first
                            // character of FilterPath. A full path such as "C:\f\x.dll" satisfies
                            // this.
                            if (FilterPath.IndexOf(ASAFilter) > 0)
                            {
                                item.Children.Remove(filter);
                                // FilterLoadOrder is a comma-separated list of filter names. Every
                                // occurrence equal to the removed filter's name is dropped, and
                                // the rest keep their order. For example, "a,x,b" without x
                                // becomes "a,b".
                                string cutFilters = item.Properties["FilterLoadOrder"][0].ToString();
                                string[] CutFilterArr = cutFilters.Split(',');
                                string newfilters = "";
                                foreach (string filterName in CutFilterArr)
                                {
                                    if (filterName != FilterName)
                                    {
                                        newfilters = newfilters + "," + filterName;
                                    }
                                }
                                // Each kept name was prefixed with ",", so Substring(1) removes
                                // only the first comma. When nothing was kept, the list becomes
                                // "".
                                if (newfilters.Length > 0)
                                {
                                    newfilters = newfilters.Substring(1);
                                }
                                item.Properties["FilterLoadOrder"][0] = newfilters;
                                item.Invoke("SetInfo", new object[0]);

                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        /// <summary>
        /// Registers an ISAPI filter under each IIsFilters node whose FilterLoadOrder is non-empty.
        /// It appends FilterName to the load order when needed and creates an IIsFilter child with
        /// the given path and description. If any step throws after the filter was created, that
        /// filter is deleted and the exception is thrown again.
        /// </summary>
        public void RegisterFilterWithIIS(string Path, string FilterName)
        {
            DirectoryEntry filters = null;
            DirectoryEntry newFilter = null;

            try
            {
                DirectoryEntry iisObj = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry item in iisObj.Children)
                {
                    if (item.SchemaClassName == "IIsFilters")
                    {
                        filters = item;
                        string loadOrder = filters.Properties["FilterLoadOrder"][0].ToString();

                        // A node with an empty load order is skipped entirely, so no filter is
                        // created there.
                        if (loadOrder != string.Empty)
                        {
                            // The presence test is a substring match. A load order "a,xy"
                            // therefore already counts as containing "x", and "x" is not appended.
                            // Otherwise "a,b" becomes "a,b,x".
                            int index = loadOrder.IndexOf(FilterName);
                            if (index < 0)
                            {
                                loadOrder += ",";
                                loadOrder += FilterName;

                                filters.Properties["FilterLoadOrder"][0] = loadOrder;
                                filters.Invoke("SetInfo", new object[0]);
                            }

                            // The filter is created through the ADSI Create method and saved with
                            // its own SetInfo. Its path and description are set before that save.
                            newFilter = (DirectoryEntry)filters.Invoke("Create", new object[] { "IIsFilter", FilterName });
                            newFilter.Properties["FilterPath"][0] = Path;
                            newFilter.Properties["FilterDescription"][0] = FilterName;
                            newFilter.Invoke("SetInfo", null);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // newFilter is non-null only after Create succeeded, so the cleanup removes only a
                // filter that this call made.
                if (newFilter != null)
                {
                    newFilter.Invoke("Delete", null);
                }

                throw ex;
            }
        }
        /// <summary>
        /// Removes the first site whose ServerComment matches UserName case-insensitively, together
        /// with everything under it. It returns true when a site was removed and false when none
        /// matched.
        /// </summary>
        public bool RemoveWebSiteByUser(string UserName)
        {
            bool result = false;
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                {
                    string str = "";
                    foreach (string pp in Child.Properties.PropertyNames)
                    {
                        PropertyValueCollection pvc = Child.Properties[pp];
                        for (int i = 0; i < pvc.Count; i++)
                        {
                            str = str + pp + "[ " + i + "]   = " + pvc[i] + "\n";
                        }
                    }
                    str = str + "\r\n\r\n\r\n\r\n\r\n\r\n\r\n";
                    foreach (DirectoryEntry virdir in Child.Children)
                    {
                        foreach (string pp in virdir.Properties.PropertyNames)
                        {
                            PropertyValueCollection pvc = virdir.Properties[pp];
                            for (int i = 0; i < pvc.Count; i++)
                            {
                                str = str + pp + "[ " + i + "]   = " + pvc[i] + "\n";
                            }
                        }
                    }
                    Iis.Children.Remove(Child);
                    result = true;

                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Invokes the ADSI Start method on the first site whose ServerComment matches
        /// case-insensitively. It returns a success text, the initial not-found text, or an error
        /// text carrying the exception message.
        /// </summary>
        public string StartWebSite(string UserName)
        {
            string Flag = "未找到站点";
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                    {
                        Child.Invoke("Start", new object[0]);
                        Flag = "恢复成功";
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                Flag = "恢复站点错误，原因：" + e.Message;
            }
            return Flag;
        }
        /// <summary>
        /// Works like StartWebSite but invokes Stop, with its own success text. On failure it
        /// returns the exception message.
        /// </summary>
        public string StopWebSite(string UserName)
        {
            string Flag = "未找到站点";
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                    {
                        Child.Invoke("Stop", new object[0]);
                        Flag = "停止成功";
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                Flag = "恢复站点错误，原因：" + e.Message;
            }
            return Flag;
        }
        public string tempStopWebSite(string UserName, string url)
        {
            string Flag = "未找到站点";
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                    {
                        DirectoryEntry VirDir = null;
                        foreach (DirectoryEntry VirDirTemp in Child.Children)
                        {
                            if (VirDirTemp.Name.ToLower() == "root")
                            {
                                VirDir = VirDirTemp;
                                break;
                            }
                        }
                        //如果不存在根目录，就新建一个
                        if (VirDir == null)
                        {
                            VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                            VirDir.CommitChanges();
                        }
                        // EXACT_DESTINATION makes IIS send clients to url as written, without
                        // appending the originally requested path.
                        VirDir.Properties["HttpRedirect"].Value = url + ", EXACT_DESTINATION";
                        VirDir.CommitChanges();
                        Flag = "暂停成功";
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                Flag = "暂停站点错误，原因：" + e.Message;
            }
            return Flag;
        }
        /// <summary>
        /// Reverses tempStopWebSite by clearing the root's HttpRedirect on the first
        /// case-insensitive match, so the site serves its own content again.
        /// </summary>
        public string tempStopWebSiteResetlimit(string UserName, string url)
        {
            string Flag = "未找到站点";
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
                foreach (DirectoryEntry Child in Iis.Children)
                {
                    if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString().ToLower() == UserName.ToLower())
                    {
                        DirectoryEntry VirDir = null;
                        foreach (DirectoryEntry VirDirTemp in Child.Children)
                        {
                            if (VirDirTemp.Name.ToLower() == "root")
                            {
                                VirDir = VirDirTemp;
                                break;
                            }
                        }
                        //如果不存在根目录，就新建一个
                        if (VirDir == null)
                        {
                            VirDir = Child.Children.Add("root", "IIsWebVirtualDir");
                            VirDir.CommitChanges();
                        }
                        // Assigning null clears the value set on this node.
                        VirDir.Properties["HttpRedirect"].Value = null;
                        VirDir.CommitChanges();
                        Flag = "从定向中恢复成功";
                        break;
                    }
                }
            }
            catch (System.Exception e)
            {
                Flag = "从定向中恢复错误，原因：" + e.Message;
            }
            return Flag;
        }

        private static void SetMimeTypeProperty(string metabasePath, string newExtension, string newMimeType)
        {
            Console.WriteLine("\nAdding {1}->{2} to the MimeMap property at {0}:", metabasePath, newExtension, newMimeType);
        }

        /// <summary>
        /// Writes newValue as the first value of a property at a metabase path, and reports each
        /// step on the console instead of returning a result. The write happens only when the
        /// runtime type name of the new value equals that of the current value. For example, an
        /// Int32 cannot replace a String.
        /// </summary>
        private static void SetSingleProperty(string metabasePath, string propertyName, object newValue)
        {
            System.DirectoryServices.DirectoryEntry entry;
            System.DirectoryServices.PropertyValueCollection thePropertyColl;
            string oldType;
            string newType;

            Console.WriteLine("\nSetting single property at {0}/{1} to {2} ({3}):", metabasePath, propertyName, newValue, newValue.GetType().ToString());
            try
            {
                // Use for local machine
                entry = new System.DirectoryServices.DirectoryEntry(metabasePath);
                thePropertyColl = entry.Properties[propertyName];
                // Reading the current value's type requires the property to already have a value.
                // Otherwise GetType throws, and the catch below prints the failure.
                oldType = thePropertyColl.Value.GetType().ToString();
                newType = newValue.GetType().ToString();
                Console.WriteLine(" Old value of {0} is {1} ({2})", propertyName, thePropertyColl.Value, oldType);
                if (newType == oldType)
                {
                    entry.Properties[propertyName][0] = newValue;
                    entry.CommitChanges();
                    System.Console.WriteLine("Done");
                }
                else
                {
                    System.Console.WriteLine(" Failed in SetSingleProperty; type of new value does not match property");
                }
            }
            catch (Exception e)
            {
                // The exception message is compared to a fixed HRESULT text so that a missing
                // property is reported separately from other failures.
                if ("HRESULT 0x80005006" == e.Message)
                {
                    System.Console.WriteLine(" Property {0} does not exist at {1}", propertyName, metabasePath);
                }
                else
                {
                    System.Console.WriteLine("Failed in SetSingleProperty with the following exception: \n{0}", e.Message);
                }
            }
        }
        /// <summary>
        /// Enables three web service extensions on the W3SVC node by name and saves them with
        /// SetInfo. Any failure is ignored, and the caller gets no indication of it.
        /// </summary>
        public void PermitWebService()
        {
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");

                Iis.Invoke("EnableWebServiceExtension", new object[] { "ASP.NET v1.1.4322" });
                Iis.Invoke("EnableWebServiceExtension", new object[] { "ASP.NET v2.0.50727" });
                Iis.Invoke("EnableWebServiceExtension", new object[] { "ASP" });

                Iis.Invoke("SetInfo");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Like PermitWebService, but enables only the two ASP.NET extensions, and failures are
        /// ignored the same way.
        /// </summary>
        public void PermitAspNetService()
        {
            try
            {
                DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");

                Iis.Invoke("EnableWebServiceExtension", new object[] { "ASP.NET v1.1.4322" });
                Iis.Invoke("EnableWebServiceExtension", new object[] { "ASP.NET v2.0.50727" });

                Iis.Invoke("SetInfo");
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Creates or recreates a virtual directory under the root of a site found by a fixed
        /// ServerComment, falling back to site 1. Empty arguments get default values. It returns ""
        /// on success, or a prefixed full exception text when it fails.
        /// </summary>
        public string CreatVirDir(string _virtualDirName, string _physicalPath, string _appPool)
        {
            try
            {
                int _siteId = 2;
                _siteId = GetSiteID("默认站点", "localhost");
                // GetSiteID returns 0 both when no site matches and when the lookup fails, and
                // either case falls back to site id 1.
                if (_siteId == 0)
                {
                    _siteId = 1;
                }
                if (_virtualDirName == "")
                {
                    _virtualDirName = "Monitor";
                }
                if (_appPool == "")
                {
                    _appPool = "DefaultAppPool";
                }
                string appRoot = "IIS://localhost/W3SVC/" + _siteId + "/ROOT";
                string virtualDirName = _virtualDirName;
                string physicalPath = _physicalPath;
                if (physicalPath == "")
                {
                    physicalPath = "D:\\VirtualHost\\";
                }
                // Any existing child with the same name, matched case-sensitively, is deleted
                // through the ADSI Delete method using its own class name. A failed delete is
                // ignored, so the Add below then runs with the old node still there.
                DirectoryEntry findDir = new DirectoryEntry(appRoot);
                foreach (DirectoryEntry iDirectoryEntry in findDir.Children)
                {
                    if (iDirectoryEntry.Name == _virtualDirName)
                    {
                        try
                        {
                            findDir.Invoke("Delete", new string[] { iDirectoryEntry.SchemaClassName, _virtualDirName });
                            findDir.CommitChanges();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                DirectoryEntry vDir = findDir.Children.Add(virtualDirName, "IIsWebVirtualDir");
                vDir.Properties["Path"][0] = physicalPath;

                // AppCreate with true makes the new directory an application root before its other
                // properties are set. The properties and the application setting are all saved by
                // the single CommitChanges.
                vDir.Invoke("AppCreate", new object[] { true });

                vDir.Properties["AccessRead"][0] = true;
                vDir.Properties["ContentIndexed"][0] = true;
                vDir.Properties["DefaultDoc"][0] = "index.aspx,Default.aspx";
                vDir.Properties["AppFriendlyName"][0] = _virtualDirName;
                vDir.Properties["AccessScript"][0] = true;
                vDir.Properties["AppIsolated"][0] = "1";
                vDir.Properties["DontLog"][0] = true;

                // AuthFlags 1 goes with the anonymous account copied on the next lines.
                vDir.Properties["AuthFlags"][0] = 1;
                // The directory runs as the anonymous account its site has.
                vDir.Properties["AnonymousUserName"][0] = findDir.Properties["AnonymousUserName"].Value;
                vDir.Properties["AnonymousUserPass"][0] = findDir.Properties["AnonymousUserPass"].Value;
                // An empty _appPool was replaced by "DefaultAppPool" above, so the directory
                // always gets a pool name.
                vDir.Properties["AppPoolId"][0] = _appPool;
                vDir.CommitChanges();
                return "";
            }
            catch (Exception e)
            {
                return "错误" + e.ToString();
            }
        }

        /// <summary>
        /// Looks up a site id by ServerComment on the named server's W3SVC. It returns 0 when
        /// nothing matches or when reading the children throws.
        /// </summary>
        private int GetSiteID(string webSiteName, string serverIP)
        {
            int id = 0;
            DirectoryEntry site;
            string str;
            try
            {
                site = new DirectoryEntry("IIS://" + serverIP + "/W3SVC");
                foreach (DirectoryEntry el in site.Children)
                {
                    // 查找说明（ServerComment）与网站名称相同的站点
                    str = Convert.ToString(el.Properties["ServerComment"].Value);

                    if (webSiteName == str)
                    {
                        // The first child whose ServerComment matches gives the id. A child
                        // without ServerComment is passed over; a non-numeric name goes to the
                        // catch and returns 0.
                        id = Convert.ToInt32(el.Name);
                        return id;
                    }
                    str = "";
                }

            }
            catch
            {
                id = 0;
            }
            return id;
        }

        /// <summary>
        /// Returns one DataTable row per site that has a root directory. The columns hold
        /// ServerComment, ServerState, anonymous user and password, AppPoolId, root path, and host
        /// headers joined by ";". All columns are typed as strings. Sites without a root are left
        /// out.
        /// </summary>
        public DataTable GetAllWebName()
        {
            DataTable dt = new DataTable("myTable");//临时表名
            dt.Columns.Add("网站名称", Type.GetType("System.String"));
            dt.Columns.Add("网站状态", Type.GetType("System.String"));
            dt.Columns.Add("用户名", Type.GetType("System.String"));
            dt.Columns.Add("密码", Type.GetType("System.String"));
            dt.Columns.Add("程序池", Type.GetType("System.String"));
            dt.Columns.Add("路径", Type.GetType("System.String"));
            dt.Columns.Add("域名", Type.GetType("System.String"));
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {

                    string str = "";
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            DataRow dr = dt.NewRow();
                            dr["网站名称"] = Child.Properties["servercomment"].Value.ToString();
                            dr["网站状态"] = Child.Properties["ServerState"].Value.ToString();
                            dr["用户名"] = VirDir.Properties["AnonymousUserName"].Value.ToString();
                            dr["密码"] = VirDir.Properties["AnonymousUserPass"].Value.ToString();
                            dr["程序池"] = VirDir.Properties["AppPoolId"].Value.ToString();
                            dr["路径"] = VirDir.Properties["Path"].Value.ToString();

                            // serverbindings may be a single string or an object[]. In both cases
                            // the host header is the third colon-separated field of each binding.
                            if (Child.Properties["serverbindings"].Value.GetType().ToString() == "System.String")
                            {
                                str = str + Child.Properties["serverbindings"].Value.ToString().Split(':')[2] + ";";
                            }
                            else
                            {
                                foreach (object item in (object[])Child.Properties["serverbindings"].Value)
                                {
                                    str = str + item.ToString().Split(':')[2] + ";";
                                }
                            }
                            str = str.Substring(0, str.Length - 1);
                            dr["域名"] = str;

                            dt.Rows.Add(dr);
                            break;
                        }
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// Maps each site's id (its metabase key) to a string. The string is ServerComment followed
        /// directly, with no separator, by the same user, password, path, pool and host fields that
        /// GetWebInfo starts with, ending in ",". For example, id "3" might map to
        /// "Site3IUSR_X,pass,D:\s3,Pool3,a.com;b.com,". A site without a root maps to its
        /// ServerComment alone.
        /// </summary>
        public Hashtable GetAllWebNameAndId()
        {
            Hashtable ht = new Hashtable();
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer")
                {

                    string str = Child.Properties["servercomment"].Value.ToString();
                    DirectoryEntry VirDir = null;
                    foreach (DirectoryEntry VirDirTemp in Child.Children)
                    {
                        if (VirDirTemp.Name.ToLower() == "root")
                        {
                            VirDir = VirDirTemp;
                            str = str + VirDir.Properties["AnonymousUserName"].Value.ToString() + ",";
                            str = str + VirDir.Properties["AnonymousUserPass"].Value.ToString() + ",";
                            str = str + VirDir.Properties["Path"].Value.ToString() + ",";
                            str = str + VirDir.Properties["AppPoolId"].Value.ToString() + ",";

                            if (Child.Properties["serverbindings"].Value.GetType().ToString() == "System.String")
                            {
                                str = str + Child.Properties["serverbindings"].Value.ToString().Split(':')[2] + ";";
                            }
                            else
                            {
                                foreach (object item in (object[])Child.Properties["serverbindings"].Value)
                                {
                                    str = str + item.ToString().Split(':')[2] + ";";
                                }
                            }
                            // The last ";" is trimmed and a "," added, so every full value ends
                            // with a comma.
                            str = str.Substring(0, str.Length - 1);
                            str = str + ",";

                            break;
                        }
                    }
                    ht.Add(Child.Name, str);
                }
            }
            return ht;
        }
        /// <summary>
        /// Registers ASP.NET scripts on the first site whose ServerComment matches exactly by
        /// running aspnet_regiis with -s W3SVC/id. The tool comes from the 1.1 or the 2.0 framework
        /// folder under %windir%, chosen by IsV1. It returns a success text with the site path and
        /// the tool's output, an error text, or a not-found text.
        /// </summary>
        public string ModifySiteNetVertion1(string WebSiteName, bool IsV1)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    string aspnet_regiisPath;
                    if (IsV1)
                    {
                        aspnet_regiisPath = System.Environment.GetEnvironmentVariable(
                        "windir") + "\\" +
                        @"Microsoft.NET\Framework\v1.1.4322\aspnet_regiis.exe";
                    }
                    else
                    {
                        aspnet_regiisPath = System.Environment.GetEnvironmentVariable(
                        "windir") + "\\" +
                        @"Microsoft.NET\Framework\v2.0.50727\aspnet_regiis.exe";
                    }
                    try
                    {
                        string txtResult = "";
                        ProcessStartInfo regiisInfo = new ProcessStartInfo(aspnet_regiisPath);
                        // For site id 3 the argument becomes " -s W3SVC/3", which applies the
                        // scripts to that site and the nodes below it.
                        string siteID = "W3SVC/" + Child.Name;
                        regiisInfo.Arguments = " -s " + siteID;

                        //不显示程序窗口
                        regiisInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        // Redirecting the output streams requires UseShellExecute to be false.
                        // CreateNoWindow keeps the tool from opening a console.
                        regiisInfo.UseShellExecute = false;
                        regiisInfo.CreateNoWindow = true;
                        regiisInfo.RedirectStandardOutput = true;
                        regiisInfo.RedirectStandardError = true;
                        Process Proc = new Process();

                        Proc.StartInfo = regiisInfo;
                        Proc.Start();
                        // Standard output is read to the end before WaitForExit, so the child
                        // cannot block on a full output pipe while this method waits for it to
                        // exit.
                        txtResult = Proc.StandardOutput.ReadToEnd();
                        Proc.WaitForExit();
                        // Any text on standard error is treated as failure, even if the tool
                        // exited normally. It is thrown and then returned as the error text.
                        string txtError = Proc.StandardError.ReadToEnd();
                        if (txtError != string.Empty)
                        {
                            throw new Exception(txtError);
                        }

                        return "版本切换成功" + siteID + txtResult;

                    }
                    catch (System.Exception e)
                    {
                        return "版本切换错误:" + e.Message;
                    }
                }
            }
            return "没有找到站点：" + WebSiteName;
        }
        /// <summary>
        /// Creates a virtual directory named VirDirName, pointing at Path, under the ROOT of the
        /// first site whose ServerComment matches exactly. It then applies the htVirDir properties.
        /// It returns a success text, or a not-found text when no site matches.
        /// </summary>
        public string CreatVirDir(Hashtable htWebSite, Hashtable htVirDir, string WebSiteName, string VirDirName, string Path)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {

                    DirectoryEntry findDir = new DirectoryEntry("IIS://localhost/W3SVC/" + Child.Name + "/ROOT");
                    foreach (DirectoryEntry iDirectoryEntry in findDir.Children)
                    {
                        // Existing children are matched without regard to case and deleted through
                        // ADSI Delete. A failed delete is ignored.
                        if (iDirectoryEntry.Name.ToLower() == VirDirName.ToLower())
                        {
                            try
                            {
                                findDir.Invoke("Delete", new string[] { iDirectoryEntry.SchemaClassName, VirDirName });
                                findDir.CommitChanges();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    DirectoryEntry vDir = findDir.Children.Add(VirDirName, "IIsWebVirtualDir");
                    vDir.Properties["Path"][0] = Path;

                    // AppCreate makes the new directory an application root. The caller's
                    // properties are then applied on top and saved together by the single commit.
                    vDir.Invoke("AppCreate", new object[] { true });
                    foreach (DictionaryEntry itemVirDir in htVirDir)
                    {
                        vDir.Properties[itemVirDir.Key.ToString()].Value = itemVirDir.Value;
                    }
                    vDir.CommitChanges();

                    return "创建虚拟成功";

                }
            }
            return "未找到网站";
        }

        /// <summary>
        /// Removes the first child of the site's ROOT whose name equals VirDirName. It returns
        /// success text right after the first removal, or a not-found text if no site or directory
        /// matched.
        /// </summary>
        public string DelVirDir(string WebSiteName, string VirDirName)
        {
            DirectoryEntry Iis = new DirectoryEntry("IIS://localhost/W3SVC");
            foreach (DirectoryEntry Child in Iis.Children)
            {
                if (Child.SchemaClassName == "IIsWebServer" && Child.Properties["servercomment"].Value.ToString() == WebSiteName)
                {
                    DirectoryEntry root = new DirectoryEntry("IIS://localhost/W3SVC/" + Child.Name + "/ROOT");
                    foreach (DirectoryEntry virdir in root.Children)
                    {
                        // The name match is case-sensitive. Virtual directories are children of
                        // root, where CreatVirDir makes them.
                        if (virdir.Name == VirDirName)
                        {
                            root.Children.Remove(virdir);
                            return "删除成功！";
                        }

                    }
                }
            }
            return "未找到虚拟目录";
        }
    }
}
