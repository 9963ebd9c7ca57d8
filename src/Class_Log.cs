/*
 * Appends timestamped lines to per-day text files under a log folder beside the executable, with
 * one subfolder per log name, and deletes day files older than a month. A static lock makes
 * concurrent writers in the process take turns. Every failure inside the writer is swallowed, so
 * logging never throws to the caller. DeleteLogFile reads each file's date back from the name
 * WriteLogFile gives it, and reports its own errors through WriteLogFile.
 */
using System;
using System.IO;

namespace mpxxSetup
{
    public class Class_Log
    {
        private static object thisLock = new object();
        public static void WriteLogFile(string input, string strFileName = "ErrLog")
        {
            try
            {
                lock (thisLock)
                {
                    string logdir = AppDomain.CurrentDomain.BaseDirectory + "\\log\\" + strFileName;
                    if (!System.IO.Directory.Exists(logdir)) System.IO.Directory.CreateDirectory(logdir);
                    // For the default name the path is BaseDirectory\log\ErrLog\ followed by the
                    // current date as yyyy-MM-dd and .txt, so each calendar day gets a new file.
                    string filepath = AppDomain.CurrentDomain.BaseDirectory + "\\log\\" + strFileName + "\\" + DateTime.Now.ToString("yyyy-MM-dd") + ".txt";
                    FileInfo info = new FileInfo(filepath);
                    if (!System.IO.File.Exists(filepath))
                    {
                        FileStream fs1 = System.IO.File.Create(filepath);
                        fs1.Close();
                        // Rebuilt after creation so the size check below reads the new empty file
                        // rather than a missing one.
                        info = new FileInfo(filepath);
                    }
                    // Once the file passes 10485760 bytes (10 MB), it is moved out to a folder named
                    // by the time of day without ':', which is created first; info still points at
                    // the original path, so the write below recreates the file.
                    if (info.Length > 10485760)
                    {
                        string movedir = AppDomain.CurrentDomain.BaseDirectory + "\\" + DateTime.Now.TimeOfDay.ToString("hhmmssfffffff");
                        System.IO.Directory.CreateDirectory(movedir);
                        File.Move(filepath, movedir + "\\" + "LogFile.txt");
                    }
                    try
                    {
                        // OpenWrite starts at offset 0 without truncating, so the seek to the end
                        // is what makes each write an append.
                        using (FileStream fs = info.OpenWrite())
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.BaseStream.Seek(0, SeekOrigin.End);
                                // Only the default log gets a dashed separator before each entry.
                                if (strFileName == "ErrLog") sw.Write("------------------------------------ \r\n ");
                                sw.Write("{0} ", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                                sw.Write(input);
                                sw.Write("\r\n");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A failed first write is retried once after 100 ms, with the text marked
                        // by a leading asterisk. If the retry fails too, the outer catch discards
                        // the error and the entry is lost.
                        System.Threading.Thread.Sleep(100);
                        using (FileStream fs = info.OpenWrite())
                        {
                            using (StreamWriter sw = new StreamWriter(fs))
                            {
                                sw.BaseStream.Seek(0, SeekOrigin.End);
                                sw.Write("\r\n ");
                                sw.Write("{0} \r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss fff"));
                                sw.Write("*" + input + "\r\n");
                                sw.Flush();
                                sw.Close();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }


        //1、获取当前系统时间，计算指定间离
        //2、读取目录下的所有日志文件
        //3、指定间离前的所有文件－删除
        public static void DeleteLogFile(string strFileName = "ErrLog")
        {
            try
            {
                // Retention in months: with 1, a file is deleted when its date at midnight is
                // earlier than this moment one month ago.
                int pubfileVal = 1;
                string filepath = AppDomain.CurrentDomain.BaseDirectory + "\\log\\" + strFileName;
                if (!System.IO.Directory.Exists(filepath)) return;
                filepath = filepath + "\\";
                System.IO.DirectoryInfo TheFolder = new System.IO.DirectoryInfo(filepath);//定义一个目录
                FileInfo[] TheFileInfo = TheFolder.GetFiles();//定义一个文件数组，存储他所有的文件信息
                foreach (FileInfo NextFile in TheFileInfo)
                {
                    //** 去掉后面的非日期字符串2017-09-18ErrLog.txt **//
                    string NameStr = System.Text.RegularExpressions.Regex.Replace(NextFile.Name, "[a-z]", "", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // Stripping letters removes the txt extension so the rest parses as the file's
                    // date. A name that does not parse throws, which ends the loop and is logged
                    // to ErrLog.
                    DateTime dt = System.Convert.ToDateTime(NameStr + " 00:00:00");
                    DateTime dt2 = DateTime.Now.AddMonths(-pubfileVal);
                    if (dt < dt2)
                    {
                        NextFile.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLogFile("删除过期日志出错：" + ex.ToString());
            }
        }

    }
}
