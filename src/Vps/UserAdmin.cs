/*
 * Manages local Windows accounts and groups through the WinNT directory provider of the running
 * machine. Every method opens its own root entry from PATH and disposes it, so no directory state
 * is shared between calls. AddUser builds on IsHasGroup and AddGroup: it commits the new account,
 * creates the named group when absent, then adds the account to it by directory path. Lookups walk
 * the machine's children one by one, while RemoveGroup and AddUser reach a group directly with
 * Find.
 */
using System.DirectoryServices;

namespace Vps
{
    #region IIS 用户管理
    public class UserAdmin
    {
        static readonly string PATH = "WinNT://" + System.Environment.MachineName;
        public UserAdmin()
        {
        }

        /// <summary>
        /// 确定是否存在用户
        /// </summary>
        /// <param name="username">用户名</param>
        /// <returns>是/否</returns>
        public bool IsHasUser(string username)
        {
            bool returnvalue = false;
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                // Each child is disposed by the using as the loop moves on, and break still
                // disposes the matching one. Any child with the name counts, whatever its schema
                // class, compared without regard to case.
                foreach (DirectoryEntry child in dir.Children)
                using (child)
                {
                    if (child.Name.ToLower() == username.ToLower())
                    {
                        returnvalue = true;
                        break;
                    }
                }
            }
            return returnvalue;
        }

        /// <summary>
        /// 添加webUsers用户
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="password">密码</param>
        /// <param name="group">用户组名</param>
        /// <param name="description">备注</param>
        /// <param name="path">主目录(对该用户可访问</param>
        /// <returns>添加成功</returns>
        public string AddUser(string username, string password, string group, string description, string path)
        {
            string ret = "添加用户";
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                // Children.Add only stages the new entry; nothing exists on the machine until
                // CommitChanges below.
                using (DirectoryEntry child = dir.Children.Add(username, "User"))
                {
                    child.Properties["FullName"].Add(username);
                    child.Properties["HomeDirectory"].Add(path);
                    child.Invoke("SetPassword", new object[] { password });
                    child.Invoke("Put", new object[] { "Description", description });
                    child.Invoke("Put", new object[] { "UserFlags", 0x10201 });
                    // The account is committed before any group work, so the path passed below
                    // names an existing account.
                    child.CommitChanges();
                    // A missing group is created with its own name as description, so the Find
                    // below can locate it; Find throws when no such group exists.
                    if (!(this.IsHasGroup(group)))
                    {
                        AddGroup(group, group);
                    }
                    // The group's ADSI Add takes the member's ADsPath, which is why child.Path is
                    // passed rather than the name.
                    using (DirectoryEntry grp = dir.Children.Find(group, "Group"))
                        grp.Invoke("Add", new object[] { child.Path.ToString() });
                }
            }
            // Failures above surface as exceptions, so this text is reached only when every step
            // went through.
            ret += "成功";
            return ret;
        }

        /// <summary>
        /// 更新用户密码
        /// </summary>
        /// <param name="username">用户名</param>
        /// <param name="newpassword">新密码</param>
        public void UpdateUserPassword(string username, string newpassword)
        {
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                foreach (DirectoryEntry child in dir.Children)
                using (child)
                {
                    // Unlike IsHasUser, the name must match case for case, and only entries of
                    // schema class User are changed; if none matches, nothing happens.
                    if ((child.SchemaClassName == "User") && (child.Name == username))
                    {
                        child.Invoke("SetPassword", new object[] { newpassword });
                        child.CommitChanges();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 删除用户
        /// </summary>
        /// <param name="username">用户名</param>
        public string RemoveUser(string username)
        {
            string ret = "删除用户";
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                foreach (DirectoryEntry child in dir.Children)
                using (child)
                {
                    if ((child.SchemaClassName == "User") && (child.Name == username))
                    {
                        // Removing from Children while enumerating it is followed at once by
                        // break, so the loop never moves on over the changed collection.
                        dir.Children.Remove(child);
                        break;
                    }
                }
            }
            // The same text comes back whether or not a matching user was found; only an exception
            // stops it.
            ret = "删除用户成功";
            return ret;
            
        }

        /// <summary>
        /// 增加用户组
        /// </summary>
        /// <param name="groupName">组名</param>
        /// <param name="description">说明</param>
        public void AddGroup(string groupName,string description)
        {
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                using (DirectoryEntry child = dir.Children.Add(groupName, "group"))
                {
                    child.Invoke("Put", new object[] { "Description", description });
                    child.CommitChanges();
                }
            }
        }

        /// <summary>
        /// 删除用户组
        /// </summary>
        /// <param name="groupName">用户组名</param>
        public void RemoveGroup(string groupName)
        {
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                // Find throws rather than returning null when the group is absent, so a missing
                // group ends in an exception.
                using (DirectoryEntry child = dir.Children.Find(groupName, "Group"))
                {
                    dir.Children.Remove(child);
                }
            }
        }

        /// <summary>
        /// 确认用户组是否存在
        /// </summary>
        /// <param name="groupName">用户组名</param>
        /// <returns>是/否</returns>
        public bool IsHasGroup(string groupName)
        {
            bool returnvalue = false;
            using (DirectoryEntry dir = new DirectoryEntry(PATH))
            {
                foreach (DirectoryEntry child in dir.Children)
                using (child)
                {
                    // Only a group with this name counts, not a user or service.
                    if (child.SchemaClassName.ToLower() == "group" && child.Name.ToLower() == groupName.ToLower())
                    {
                        returnvalue = true;
                        break;
                    }
                }
            }
            return returnvalue;
        }
        /// <summary>
        /// Returns the constant "ok" and touches no directory entry.
        /// </summary>
        public string Send()
        {
            return "ok";
        }
    }
    #endregion 
}
