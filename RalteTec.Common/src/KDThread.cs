using System;
using System.Threading;

namespace RalteTec.Common
{
    /// <summary>
    /// 带名称的线程，线程内未处理的异常写到控制台而不结束程序；默认是后台线程，不让程序在窗口关闭后继续运行
    /// </summary>
    public class KDThread
    {
        private readonly Thread thread;

        public KDThread(ThreadStart start, string name = null, bool isBackground = true)
        {
            thread = new Thread(() =>
            {
                // ThreadAbortException is not logged, and the runtime raises it again after its
                // catch.
                try
                {
                    start();
                }
                catch (ThreadAbortException)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine("KDThread " + name + ": " + ex);
                }
            });
            thread.Name = name;
            // A background thread does not keep the process running once all foreground threads
            // end.
            thread.IsBackground = isBackground;
        }

        public bool IsBackground
        {
            get => thread.IsBackground;
            set => thread.IsBackground = value;
        }

        public void Start()
        {
            // A thread can start only once. A second call throws ThreadStateException.
            thread.Start();
        }
    }
}
