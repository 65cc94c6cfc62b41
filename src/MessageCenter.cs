using System;
using System.IO;

namespace DB3APIUS
{
    /// <summary>
    /// Process-wide log writer to Log/traces.log under &lt;BaseDirectory&gt;. The Log folder must already
    /// exist, or the constructor throws on File.Create.
    /// </summary>
    internal class MessageCenter
    {
        private static readonly object _lock = new object();
        
        public bool LOG_OFF = false;
        private static MessageCenter objMessageCenter=null;
        /// <summary>
        /// The lazy singleton is locked, because the first call can come from the caller or from
        /// the sender thread.
        /// </summary>
        public static MessageCenter getInstance(){
            lock (_lock) {
                if(objMessageCenter == null) {
                    objMessageCenter = new MessageCenter();
                }
            }
            return objMessageCenter;
        }

        //默认log文件名
        private string logFileName = "";

        private string logFolderName = "Log";

        private string filename = "";

        /// <summary>
        /// Only creates the file if it is missing. Existing content is kept, because Log always
        /// appends.
        /// </summary>
        public MessageCenter()
        {
            //log文件名
            logFileName = "traces.log";

            //初始化日志文件名
            filename = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, logFolderName, logFileName);

            //文件锁
            lock (_lock)
            {
                //如果当前日志文件不存在，则创建
                if (!File.Exists(filename))
                {
                    // Close is called right away so the handle is released before Log reopens the
                    // file in append mode.
                    File.Create(filename).Close();
                }
            }
        }
        /// <summary>
        /// Opens, appends one line and closes on every call. The shared lock keeps lines from
        /// different threads from interleaving. {0:u} gives a sortable UTC time stamp.
        /// </summary>
        public void Log(string tag, string message)
        {
            // Checked outside the lock, so a switch from another thread takes effect on the next
            // call.
            if (LOG_OFF == true)
            {
                return;
            }
            //文件锁
            lock (_lock)
            {

                //打开或者创建日志文件
                //默认在文件尾部添加内容
                StreamWriter sw = new StreamWriter(filename, true);

                //写入相关内容
                sw.WriteLine(String.Format("{0:u} {1} {2}", DateTime.UtcNow, tag, message));

                //刷新
                sw.Flush();

                //关闭流
                sw.Close();
            }
        }
    }
}
