using System;
using System.Collections;
using System.Data;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;

namespace Vps.Tests
{
    /// <summary>The IIS and account jobs of WebAdmin and UserAdmin, on the ADSI stand-in's tree.</summary>
    public class WebAdminTests
    {
        /// <summary>
        /// Site n lives at W3svc/n, and its root directory lives at W3svc/n/ROOT.
        /// </summary>
        public const string W3svc = "IIS://localhost/W3SVC";
        readonly WebAdmin web = new WebAdmin();

        /// <summary>
        /// xUnit builds a new instance for each test, so this reset runs before every test and no
        /// site leaks from one test into the next.
        /// </summary>
        public WebAdminTests()
        {
            ResetTree();
        }

        /// <summary>Starts from the seed tree: a fresh IIS with only site 1 默认网站.</summary>
        public static void ResetTree()
        {
            // VPS_ADSI_TREE overrides the tree file's location. File.Delete does nothing when the
            // file is missing, so a first run with no tree still works.
            File.Delete(Environment.GetEnvironmentVariable("VPS_ADSI_TREE") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AdsiTree.xml"));
        }

        /// <summary>
        /// With a non-null grantIP the root gets a grant list and GrantByDefault is false. With
        /// null the root grants by default. Returns the new site id as a string.
        /// </summary>
        internal static string NewSite(string name, string grantIP = null)
        {
            Hashtable site = new Hashtable { { "ServerComment", name }, { "ServerBindings", new object[] { ":80:" + name + ".example.com", ":80:www." + name + ".example.com" } } };
            Hashtable root = new Hashtable { { "Path", "/srv/" + name }, { "AnonymousUserName", name }, { "AnonymousUserPass", "pw" } };
            return new WebAdmin().CreateWebSite(site, root, grantIP);
        }

        /// <summary>
        /// Gives null for a property the node does not hold, which the redirect test relies on.
        /// </summary>
        public static object Value(string path, string property)
        {
            return new DirectoryEntry(path).Properties[property].Value;
        }

        [Fact]
        public void CreateWebSiteTakesTheNextIdWithRootAndGrantList()
        {
            // Ids count up from the seed site 1, so the first new site gets "2" and the next gets
            // "3".
            Assert.Equal("2", NewSite("alpha", "198.51.100.7"));
            Assert.Equal("3", NewSite("beta"));
            Assert.Equal("/LM/W3SVC/2/Root", Value(W3svc + "/2/ROOT", "AppRoot"));
            IPSecurity security = (IPSecurity)Value(W3svc + "/2/ROOT", "IPSecurity");
            Assert.False(security.GrantByDefault);
            Assert.Equal(3, security.IPGrant.Length);
            Assert.Equal("198.51.100.7", security.IPGrant[0]);
            Assert.Equal("127.0.0.1", security.IPGrant[2]);
            Assert.True(((IPSecurity)Value(W3svc + "/3/ROOT", "IPSecurity")).GrantByDefault);
        }

        [Fact]
        public void SitesAreReadBack()
        {
            NewSite("alpha");
            // GetWebInfo joins the anonymous user, password, path, app pool, the binding hosts
            // (joined by ';'), the ';'-joined flags, a "2" field and the default documents, all
            // with commas.
            Assert.Equal("alpha,pw,/srv/alpha,DefaultAppPool,alpha.example.com;www.alpha.example.com,1;0;0;1,2,Default.htm;Default.asp;index.htm;Default.aspx", web.GetWebInfo("alpha"));
            Assert.Equal(new object[] { "alpha", "2", "alpha", "pw", "DefaultAppPool", "/srv/alpha", "alpha.example.com;www.alpha.example.com" }, web.GetAllWebName().Rows[1].ItemArray);
            // GetAllWebNameAndId keys by id, and its value is the site name followed by the same
            // fields without the document list.
            Assert.Equal("alphaalpha,pw,/srv/alpha,DefaultAppPool,alpha.example.com;www.alpha.example.com,", web.GetAllWebNameAndId()["2"]);
            Assert.Equal(@"C:\Inetpub\wwwroot", web.GetWebRootDir());
            // Name lookups ignore case, and only the first binding's host is returned.
            Assert.Equal("alpha.example.com", web.GetWebSiteDomainName("ALPHA"));
            Assert.Equal("|默认网站^DefaultAppPool|alpha^DefaultAppPool", web.GetAllAppPool());
            Assert.Equal("<AppPoolId>DefaultAppPool</AppPoolId>", web.GetWebSitePoolId("alpha"));
            Assert.Equal(new object[] { "默认网站", "alpha" }, web.GetWebSiteName("defaultapppool").ToArray());
            // Stays empty until some site has AccessFlags set explicitly.
            Assert.Equal("", web.GetAllWebAccessFlags());
            Assert.Equal("默认网站;alpha;", web.GetSiteNetVertion("v2.0.50727"));
            // A new site starts with 1000 connections.
            Assert.Equal(1000, web.GetSiteConnects("alpha"));

            // Unknown names give an empty string, or 0 for connections, rather than throwing.
            Assert.Equal("", web.GetWebInfo("nosuch"));
            Assert.Equal("", web.GetWebSiteDomainName("nosuch"));
            Assert.Equal("", web.GetWebSitePoolId("nosuch"));
            Assert.Equal(0, web.GetSiteConnects("nosuch"));
        }

        [Fact]
        public void SitesAreModified()
        {
            NewSite("alpha");
            // Only the keys passed are written: the bindings go on the site node and AccessFlags
            // on the root.
            web.ModifyWebSite(new Hashtable { { "ServerBindings", ":80:new.example.com" } }, new Hashtable { { "AccessFlags", 1 } }, "alpha");
            Assert.Equal("new.example.com", web.GetWebSiteDomainName("alpha"));
            // After this, alpha is the only site with explicit AccessFlags, so the list has
            // exactly one "name:flags;" line ending in CRLF.
            Assert.Equal("alpha:1;\r\n", web.GetAllWebAccessFlags());
            // Finds the site by anonymous user name, ignoring case, and changes only the password.
            web.ModifyWebSiteByUserName(new Hashtable(), new Hashtable { { "AnonymousUserPass", "pw2" } }, "ALPHA");
            Assert.StartsWith("alpha,pw2,", web.GetWebInfo("alpha"));

            web.ModifyWebSiteIP("198.51.100.7", "alpha");
            Assert.Equal(new object[] { "198.51.100.7", "127.0.0.1", "203.0.113.0,255.255.255.0" }, ((IPSecurity)Value(W3svc + "/2/ROOT", "IPSecurity")).IPGrant);
            Assert.Equal("修改成功", web.DenyIP("alpha", new object[] { "203.0.113.9", "203.0.113.10" }));
            IPSecurity security = (IPSecurity)Value(W3svc + "/2/ROOT", "IPSecurity");
            // Denying switches the root to grant by default.
            Assert.True(security.GrantByDefault);
            Assert.Equal(new object[] { "203.0.113.9", "203.0.113.10" }, security.IPDeny);
            web.DenyIP("alpha", null);
            Assert.Equal(new object[] { "0.0.0.0" }, ((IPSecurity)Value(W3svc + "/2/ROOT", "IPSecurity")).IPDeny);

            // The mode string ignores case. From 1000: add 200 gives 1200, sub 300 gives 900, sub
            // 5000 stops at 0, and set 50 gives 50.
            web.ModifySiteConnects(200, "alpha", "add");
            Assert.Equal(1200, web.GetSiteConnects("alpha"));
            web.ModifySiteConnects(300, "alpha", "SUB");
            Assert.Equal(900, web.GetSiteConnects("alpha"));
            web.ModifySiteConnects(5000, "alpha", "sub");
            Assert.Equal(0, web.GetSiteConnects("alpha"));
            web.ModifySiteConnects(50, "alpha", "set");
            Assert.Equal(50, web.GetSiteConnects("alpha"));
            // Only the named site changes; the seed site keeps 1000.
            Assert.Equal(1000, web.GetSiteConnects("默认网站"));
        }

        [Fact]
        public void ErrorPagesAreSetForASiteTheServiceAndAllSites()
        {
            NewSite("alpha");
            Assert.Equal("修改成功", web.ModifySiteErrPage("alpha", new Hashtable { { "404", "404,*,FILE,/srv/404.htm" } }));
            // The site's own HttpErrors list is read at W3svc/2, not at its ROOT.
            object[] errors = (object[])Value(W3svc + "/2", "HttpErrors");
            Assert.Equal(26, errors.Length);
            Assert.Contains("404,*,FILE,/srv/404.htm", errors);
            // The new 404 entry replaces the default 404 entry rather than being added beside it.
            Assert.DoesNotContain(@"404,*,FILE,C:\WINDOWS\help\iisHelp\common\404.htm", errors);
            // Writes to the service node itself.
            Assert.Equal("ok", web.ModifyBootSiteErrPage(new Hashtable { { "500", "500,*,FILE,/srv/500.htm" } }));
            Assert.Contains("500,*,FILE,/srv/500.htm", (object[])Value(W3svc, "HttpErrors"));
            // Every site gets the new 405 page in place of its own, and keeps its other entries.
            object[][] before = { (object[])Value(W3svc + "/1", "HttpErrors"), errors };
            // Returns the number of sites changed as a string, here the seed site and alpha.
            Assert.Equal("2", web.ModifyAllSiteErrPage(new Hashtable { { "405", "405,*,URL,/e405.htm" } }));
            // The expected list is each site's previous list with only its 405 entry swapped,
            // which checks that order and all other entries are kept.
            for (int i = 0; i < 2; i++)
                Assert.Equal(before[i].Select(e => ((string)e).StartsWith("405,") ? "405,*,URL,/e405.htm" : e), (object[])Value(W3svc + "/" + (i + 1), "HttpErrors"));
        }

        [Fact]
        public void DirAuthIsSetOnASubDirectoryAndLifted()
        {
            NewSite("alpha");
            // Turning protection on creates root/upload/img with AccessFlags 1. Turning it off
            // deletes that node and leaves upload with no children.
            Assert.Equal("处理成功", web.ModifyDirAuth("ALPHA", "upload/img", true));
            Assert.Equal(1, Value(W3svc + "/2/root/upload/img", "AccessFlags"));
            Assert.Equal("处理成功", web.ModifyDirAuth("alpha", "upload/img", false));
            Assert.Empty(new DirectoryEntry(W3svc + "/2/root/upload").Children.Cast<object>());
            // An unknown site returns a message instead of throwing.
            Assert.Equal("没有处理", web.ModifyDirAuth("nosuch", "upload", true));
        }

        [Fact]
        public void DefaultDocAndLogAreSetForAllSites()
        {
            NewSite("alpha");
            // Returns an empty string on success, and the comma-separated names become the
            // ';'-joined document list.
            Assert.Equal("", web.SetAllSiteDoc("index.php,index.htm"));
            Assert.EndsWith(",index.php;index.htm", web.GetWebInfo("alpha"));
            // The message counts both sites.
            Assert.Equal("设置了2个网站的日志属性", web.SetAllWebSiteLog());
            Assert.Equal(29575, Value(W3svc + "/1", "LogExtFileFlags"));
        }

        [Fact]
        public void ScriptMapsAreAllowedAndDenied()
        {
            NewSite("alpha");
            // Allowing the .php map sets the second access flag from 0 to 1. Denying it, with the
            // extension given in a different case, clears that flag again.
            Assert.True(web.PermitDownloadFile(new[] { ".php,/opt/php/php5isapi.dll,5" }, "ALPHA", true));
            Assert.Contains(",1;1;0;1,", web.GetWebInfo("alpha"));
            Assert.True(web.PermitDownloadFile(new[] { ".PHP,/opt/php/php5isapi.dll,5", @".asa,C:\WINDOWS\system32\inetsrv\asp.dll,5,GET,HEAD,POST,TRACE" }, "alpha", false));
            Assert.Contains(",1;0;0;1,", web.GetWebInfo("alpha"));
            // The map list keeps 18 entries after the deny call.
            Assert.Equal(18, ((object[])Value(W3svc + "/2/ROOT", "ScriptMaps")).Length);
        }

        [Fact]
        public void NetVersionIsSwitchedByAspnetRegiis()
        {
            NewSite("alpha");
            // The success message carries the site's W3SVC/2 path. After the switch, only alpha
            // reports v1.1.4322.
            Assert.StartsWith("版本切换成功W3SVC/2", web.ModifySiteNetVertion1("alpha", true));
            Assert.Equal("alpha;", web.GetSiteNetVertion("v1.1.4322"));
            Assert.Equal("默认网站;", web.GetSiteNetVertion("v2.0.50727"));
            Assert.Equal("没有找到站点：nosuch", web.ModifySiteNetVertion1("nosuch", true));
        }

        [Fact]
        public void VirtualDirectoriesAreMadeAndDeleted()
        {
            NewSite("alpha");
            // The three-argument form adds the directory under site 1's ROOT and gives it the
            // IUSR_<machine> anonymous user.
            Assert.Equal("", web.CreatVirDir("Monitor", "/srv/monitor", ""));
            Assert.Equal("/LM/W3SVC/1/ROOT/Monitor", Value(W3svc + "/1/ROOT/Monitor", "AppRoot"));
            Assert.Equal("IUSR_" + Environment.MachineName, Value(W3svc + "/1/ROOT/Monitor", "AnonymousUserName"));
            Assert.Equal("创建虚拟成功", web.CreatVirDir(new Hashtable(), new Hashtable { { "AccessFlags", 1 } }, "alpha", "files", "/srv/old"));
            // Directory names ignore case, so the second call overwrites the /srv/old path with
            // /srv/files.
            Assert.Equal("创建虚拟成功", web.CreatVirDir(new Hashtable(), new Hashtable(), "alpha", "FILES", "/srv/files"));
            Assert.Equal("/srv/files", Value(W3svc + "/2/ROOT/files", "Path"));
            Assert.Equal("删除成功！", web.DelVirDir("alpha", "FILES"));
            // Deleting a second time gives the not-found message rather than throwing.
            Assert.Equal("未找到虚拟目录", web.DelVirDir("alpha", "FILES"));
            Assert.Equal("未找到网站", web.CreatVirDir(new Hashtable(), new Hashtable(), "nosuch", "files", "/srv/files"));
        }

        [Fact]
        public void FiltersAreRegisteredAndCleared()
        {
            web.RegisterFilterWithIIS(@"C:\filters\rewrite.dll", "rewrite");
            // The filter name is appended after sspifilt in the load order, and a child node holds
            // its path.
            Assert.Equal("sspifilt,rewrite", Value(W3svc + "/Filters", "FilterLoadOrder"));
            Assert.Equal(@"C:\filters\rewrite.dll", Value(W3svc + "/Filters/rewrite", "FilterPath"));
            // Registering the same name twice throws COMException.
            Assert.Throws<COMException>(() => web.RegisterFilterWithIIS(@"C:\filters\rewrite.dll", "rewrite"));
            // Clearing by DLL path removes both the load-order entry and the child node.
            web.ClearFilterWithIIS(@"C:\filters\rewrite.dll");
            Assert.Equal("sspifilt", Value(W3svc + "/Filters", "FilterLoadOrder"));
            Assert.Equal(new[] { "sspifilt" }, new DirectoryEntry(W3svc + "/Filters").Children.Cast<DirectoryEntry>().Select(e => e.Name));
        }

        [Fact]
        public void WebServiceExtensionsAreEnabled()
        {
            web.PermitAspNetService();
            // Both ASP.NET versions are enabled, and PermitWebService then appends ASP after them.
            Assert.Equal(new object[] { "ASP.NET v1.1.4322", "ASP.NET v2.0.50727" }, Value(W3svc, "EnabledWebServiceExtensions"));
            web.PermitWebService();
            Assert.Equal(new object[] { "ASP.NET v1.1.4322", "ASP.NET v2.0.50727", "ASP" }, Value(W3svc, "EnabledWebServiceExtensions"));
        }

        [Fact]
        public void SitesAreStoppedStartedPausedAndResumed()
        {
            NewSite("alpha");
            Assert.Equal("停止成功", web.StopWebSite("ALPHA"));
            // The 网站状态 column reads 4 after a stop and 2 after a start.
            Assert.Equal("4", web.GetAllWebName().Rows[1]["网站状态"]);
            Assert.Equal("恢复成功", web.StartWebSite("alpha"));
            Assert.Equal("2", web.GetAllWebName().Rows[1]["网站状态"]);
            Assert.Equal("暂停成功", web.tempStopWebSite("alpha", "http://example.com/paused"));
            // A pause writes the target URL with ", EXACT_DESTINATION" as the root's redirect. The
            // reset removes the redirect entirely.
            Assert.Equal("http://example.com/paused, EXACT_DESTINATION", Value(W3svc + "/2/ROOT", "HttpRedirect"));
            Assert.Equal("从定向中恢复成功", web.tempStopWebSiteResetlimit("alpha", ""));
            Assert.Null(Value(W3svc + "/2/ROOT", "HttpRedirect"));
            Assert.Equal("未找到站点", web.StopWebSite("nosuch"));
            Assert.Equal("未找到站点", web.tempStopWebSite("nosuch", "http://example.com/paused"));
        }

        [Fact]
        public void SitesAreRemoved()
        {
            NewSite("alpha");
            NewSite("beta");
            Assert.True(web.RemoveWebSite("alpha"));
            // RemoveWebSiteByUser finds the site by anonymous user name, ignoring case.
            Assert.True(web.RemoveWebSiteByUser("BETA"));
            Assert.Equal(new[] { "默认网站" }, web.GetAllWebName().Rows.Cast<DataRow>().Select(r => r["网站名称"]));
            // Removing a missing site returns false instead of throwing.
            Assert.False(web.RemoveWebSite("alpha"));
        }

        [Fact]
        public void UsersAndGroupsAreAddedAndRemoved()
        {
            UserAdmin users = new UserAdmin();
            string machine = "WinNT://" + Environment.MachineName;
            // Adds the user, creates the group if needed and makes the user a member. User and
            // group lookups ignore case.
            Assert.Equal("添加用户成功", users.AddUser("alpha", "pw1", "webUsers", "site alpha", "/srv/alpha"));
            Assert.True(users.IsHasUser("ALPHA"));
            Assert.True(users.IsHasGroup("webusers"));
            Assert.Equal(machine + "/alpha", Value(machine + "/webUsers", "Members"));
            object password = Value(machine + "/alpha", "PasswordHash");
            users.UpdateUserPassword("alpha", "pw2");
            // Updating the password changes the stored hash.
            Assert.NotEqual(password, Value(machine + "/alpha", "PasswordHash"));
            Assert.Equal("删除用户成功", users.RemoveUser("alpha"));
            Assert.False(users.IsHasUser("alpha"));
            // Removing the user also drops it from the group's members.
            Assert.Null(Value(machine + "/webUsers", "Members"));

            users.AddGroup("ftpUsers", "FTP");
            Assert.True(users.IsHasGroup("FTPUSERS"));
            users.RemoveGroup("ftpUsers");
            Assert.False(users.IsHasGroup("ftpUsers"));
            // Removing a group that no longer exists throws COMException.
            Assert.Throws<COMException>(() => users.RemoveGroup("ftpUsers"));
        }
    }
}
