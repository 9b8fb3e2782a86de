/*
 * Creates folders with Directory.CreateDirectory and edits folder access lists by running
 * cacls.exe with arguments built from a path and a user name. Both rights methods go through
 * Cacls, which starts cacls.exe without a window, waits for it to exit and returns its standard
 * output followed by its standard error.
 */
using System.Diagnostics;
using System.IO;

namespace VHost
{
    /// <summary>
    /// 文件夹和它的权限。Folder rights are Windows' own, so they are set through cacls.exe, and
    /// each call returns what cacls printed.
    /// </summary>
    public class DirectoryAdmin
    {
        public void CreateDir(string path)
        {
            Directory.CreateDirectory(path);
        }

        //移出用户对文件夹的权限
        public string DelPathUser(string path, string user)
        {
            // /e edits the existing access list instead of replacing it, and /r revokes every
            // right the user has there. The path is quoted so a folder with spaces stays one
            // argument.
            return Cacls("\"" + path + "\" /e /r " + user);
        }

        //给用户文件夹的只读权限
        public string AddDirReadOnly(string path, string user)
        {
            return Cacls("\"" + path + "\" /e /g " + user + ":R");
        }

        private string Cacls(string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("cacls.exe", arguments);
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            using (Process proc = Process.Start(info))
            {
                // Both streams are read to their end before WaitForExit.
                string result = proc.StandardOutput.ReadToEnd() + proc.StandardError.ReadToEnd();
                proc.WaitForExit();
                return result;
            }
        }
    }
}
