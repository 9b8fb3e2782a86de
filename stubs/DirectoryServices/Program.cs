// Stand-in for aspnet_regiis.exe -s W3SVC/<id>: the scripts in stubs/windir run this with mono as
// "System.DirectoryServices.dll <their framework folder> -s W3SVC/<id>". It puts the ASP.NET script
// maps of that site's root on the framework version the folder is named after.
using System.Linq;

namespace System.DirectoryServices
{
    static class Program
    {
        static int Main(string[] args)
        {
            string version = IO.Path.GetFileName(args[0].TrimEnd('/', '\\'));
            int s = Array.IndexOf(args, "-s");
            if (s < 0 || s + 1 >= args.Length)
            {
                Console.Error.WriteLine("用法: aspnet_regiis.exe -s W3SVC/<id>");
                return 1;
            }
            try
            {
                string path = "IIS://localhost/" + args[s + 1] + "/ROOT";
                Tree.Get(path);
                DirectoryEntry root = new DirectoryEntry(path);
                string isapi = Environment.GetEnvironmentVariable("windir") + @"\Microsoft.NET\Framework\" + version + @"\aspnet_isapi.dll";
                PropertyValueCollection maps = root.Properties["ScriptMaps"];
                maps.Value = maps.List.Where(m => m.ToString().IndexOf("aspnet_isapi.dll", StringComparison.OrdinalIgnoreCase) < 0)
                    .Concat(".asax .ascx .ashx .asmx .aspx .axd .config .cs .vb .rem .soap".Split(' ').Select(ext => ext + "," + isapi + ",1,GET,HEAD,POST,DEBUG"))
                    .ToArray();
                root.CommitChanges();
                Console.WriteLine("ASP.NET (" + version + ") 已安装到 " + args[s + 1] + "/ROOT。");
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
