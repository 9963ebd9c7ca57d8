/*
 * Runs one command-line verb against the logging or setup helpers and prints what each call
 * returns, so the helpers can be tried by hand. The first argument picks the verb and the
 * remaining arguments are passed on by position. Only the exit verb starts a Windows Forms message
 * loop; the other verbs run and return straight away.
 */
using System;
using System.Windows.Forms;

namespace mpxxSetup
{
    static class Program
    {
        /// <summary>
        /// 示例：每个命令调用一个方法，并打印其返回值
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The first argument selects the command, and each case reads its own further
            // arguments from args[1] onward.
            switch (args[0])
            {
                case "log":
                    // When a third argument is given it is passed as the log name; otherwise the
                    // one-argument overload is used.
                    if (args.Length > 2) Class_Log.WriteLogFile(args[1], args[2]);
                    else Class_Log.WriteLogFile(args[1]);
                    break;
                case "purge":
                    if (args.Length > 1) Class_Log.DeleteLogFile(args[1]);
                    else Class_Log.DeleteLogFile();
                    break;
                case "clear":
                    Class_Setup.unPath = args[1];
                    Console.WriteLine(Class_Setup.DelectDir(Class_Setup.unPath));
                    break;
                case "set":
                    Console.WriteLine(Class_Setup.SetConfigValue(args[1], args[2]));
                    break;
                case "get":
                    Console.WriteLine(Class_Setup.GetConfigValue(args[1]));
                    break;
                case "exit":
                    // Exit is hooked to Shown so it runs only once a message loop and a visible
                    // form exist; Application.Run blocks until that form closes, so the line after
                    // it prints only then.
                    Form form = new Form();
                    form.Shown += (sender, e) => Class_Setup.Exit();
                    Application.Run(form);
                    Console.WriteLine("Application.Run ended");
                    break;
            }
        }
    }
}
