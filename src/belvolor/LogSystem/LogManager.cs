/*
 * Keeps one shared in-memory log in sb. The first logging call, or WriteLogToFile, seeds sb with
 * the lines of log.txt under persistentDataPath. Each OnLog, OnLogWarning and OnLogError call
 * echoes the message to the Unity console at its level and appends it with a CRLF. Nothing reaches
 * disk until WriteLogToFile rewrites the whole file from sb. All state is static, so every caller
 * shares one buffer.
 */
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace belvolor.LogSystem
{
    /// <summary>
    /// 日志管理器
    /// 写日志
    /// </summary>
    public class LogManager
    {
        private static bool m_IsLog = true; //是否启用日志
        private static bool isAndroid = false;

        public static string logFile = "log.txt";
        public static string path = Application.persistentDataPath + "/" + logFile;
        public static StringBuilder sb = new StringBuilder();

        /// <summary>
        /// 初始化log日志
        /// </summary>
        public static void InitLog()
        {
            if (File.Exists(path))
            {
                // The file is read only while sb is empty, so old lines are loaded once. Once a
                // message has been appended, later calls skip the read.
                if (sb.Length > 0) return;
                StreamReader strR = new StreamReader(path, Encoding.Default);
                string tempStr;
                while ((tempStr = strR.ReadLine()) != null)
                {
                    // ReadLine drops each line's break, so every loaded line is re-terminated with
                    // CRLF whatever the file originally used.
                    sb.Append(tempStr + "\r\n");
                }
                strR.Close();
                strR.Dispose();
            }
        }

        /// <summary>
        /// 正常输出
        /// </summary>
        public static void OnLog(string msg, bool savelog = true)
        {
            if (m_IsLog == true)
            {
                InitLog();

                Debug.Log(msg);
                sb.Append(msg + "\r\n");
            }
        }

        public static void WriteLogToFile()
        {
            // FileMode.Create replaces the whole file with sb, which InitLog has given the old
            // file's lines. WriteLine adds one more line break at the end.
            InitLog();
            FileStream fs1 = new FileStream(path, FileMode.Create);
            StreamWriter sw = new StreamWriter(fs1, Encoding.Default);
            sw.WriteLine(sb.ToString());
            sw.Flush();

            sw.Close();
            fs1.Close();
        }

        /// <summary>
        /// 警告输出
        /// </summary>
        public static void OnLogWarning(string msg, bool savelog = true)
        {
            if (m_IsLog == true)
            {
                InitLog();

                Debug.LogWarning(msg);
                sb.Append(msg + "\r\n");
            }

        }

        /// <summary>
        /// 错误输出
        /// </summary>
        public static void OnLogError(string msg, bool savelog = true)
        {
            if (m_IsLog == true)
            {
                InitLog();

                Debug.LogError(msg);
                sb.Append(msg + "\r\n");
            }

        }
    }
}
