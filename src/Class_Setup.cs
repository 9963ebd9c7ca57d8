/*
 * Installer helpers: two static paths shared across the program, emptying a directory, a
 * confirm-before-quit prompt, and reading and writing appSettings in the executable's own
 * configuration file. Both config methods open the file anew, so a value saved by SetConfigValue
 * is seen by the next GetConfigValue.
 */
using System.IO;
using System.Windows.Forms;
using System.Configuration;

namespace mpxxSetup
{
    public static class Class_Setup
    {
        /// <summary>
        /// Plain static storage with no checks; both stay null until a caller sets them.
        /// </summary>
        private static string path;
        private static string unpath;
        public static string Path
        {
            set { path = value; }
            get { return path; }
        }
        public static string unPath
        {
            set { unpath = value; }
            get { return unpath; }
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="srcPath"></param>
        /// <returns></returns>
        public static bool DelectDir(string srcPath)
        {
            // Empties srcPath but keeps the folder itself: subfolders are removed recursively and
            // files one by one. Any IO error propagates, and true is returned whenever the loop
            // finishes.
            DirectoryInfo dir = new DirectoryInfo(srcPath);
            FileSystemInfo[] fileinfo = dir.GetFileSystemInfos();  //返回目录中所有文件和子目录
            foreach (FileSystemInfo i in fileinfo)
            {
                if (i is DirectoryInfo)     //判断是否文件夹
                {
                    DirectoryInfo subdir = new DirectoryInfo(i.FullName);
                    subdir.Delete(true);          //删除子目录和文件
                }
                else
                {
                    File.Delete(i.FullName);      //删除指定文件
                }
            }

            return true;
        }
        /// <summary>
        /// 退出安装
        /// </summary>
        public static void Exit()
        {
            DialogResult dr = MessageBox.Show("确定要取消吗?", "取消安装", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            if (dr == DialogResult.OK)//如果点击“确定”按钮
            {
                // Only OK ends the application; Cancel returns and setup continues.
                Application.Exit();
            }
            else//如果点击“取消”按钮
            {
            }
        }
        public static bool SetConfigValue(string key, string value)
        {
            try
            {
                //To open the configuration on the bin   
                Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                //Settings  
                if (config.AppSettings.Settings[key] != null)
                    config.AppSettings.Settings[key].Value = value;
                else
                    config.AppSettings.Settings.Add(key, value);
                // Modified mode saves only changed settings, and RefreshSection drops the cached
                // section so later AppSettings reads see the new value. Any exception yields false
                // instead of throwing.
                config.Save(ConfigurationSaveMode.Modified);
                ConfigurationManager.RefreshSection("appSettings");
                return true;
            }
            catch
            {
                return false;
            }
        }
        public static string GetConfigValue(string key)
        {
            //To open the configuration on the bin   
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // A missing key returns an empty string, which callers cannot tell apart from a key
            // stored with an empty value.
            if (config.AppSettings.Settings[key] != null)
                return config.AppSettings.Settings[key].Value;
            else return string.Empty;
        }
    }
}
