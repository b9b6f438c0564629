/*
 * Runs one-shot delayed callbacks, one background thread per ThreadId. KDThreadRun records a
 * parameter object and the thread under the model's id. Each thread polls until TimeSecond seconds
 * have passed, then invokes KDPaletteUtil.OnThreadEnd followed by KDThreadCancel on the dispatcher
 * of the thread that called KDThreadRun. KDThreadCancel raises Exit, aborts the thread and removes
 * both dictionary entries, whether it is called from that callback or earlier by other code.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace RalteTec.WpfForm.HelpToolClass
{
    public class GKDThread
    {
        /// <summary>
        /// 全局只有一个实例的实现
        /// </summary>
        private static GKDThread instance = new GKDThread();
        public static GKDThread Instance
        {
            get { return instance; }
        }

        private GKDThread()
        {
        }


        #region 全局的变量
        /// <summary>
        /// 记录每个数据单元对应的线程任务的参数
        /// </summary>
        private Dictionary<String, GKDThreadParam> cacheDict = new Dictionary<string, GKDThreadParam>();

        /// <summary>
        /// 记录当前数据单元对应的线程任务
        /// </summary>
        private Dictionary<String, Thread> cacheThread = new Dictionary<string, Thread>();
        #endregion

        #region 全局的方法
        /// <summary>
        /// 线程开始的方法
        /// </summary>
        /// <param name="model"></param>
        public void KDThreadRun(TalleFen.KDThreadModel model)
        {
            // 1.构造线程执行的属性
            GKDThreadParam param = new GKDThreadParam()
            {
                ThreadModel = model,
                Exit = false
            };
            // 2.存储线程属性
            cacheDict[model.ThreadId] = param;
            // 3.开启线程（后台线程，使用线程），
            Thread thread = new Thread(param.CustomThreadRun);
            // A background thread, so a pending task does not keep the process alive at exit.
            thread.IsBackground = true;
            // Reusing an id overwrites both entries; the earlier thread keeps its own param object
            // and can still fire.
            cacheThread[model.ThreadId] = thread;
            thread.Start();
        }

        /// <summary>
        /// 线程停止执行的方法
        /// </summary>
        /// <param name="model"></param>
        public void KDThreadCancel(TalleFen.KDThreadModel model)
        {
            // An unknown or already cancelled id leaves both dictionaries untouched, because each
            // lookup is guarded.
            if (cacheDict.ContainsKey(model.ThreadId))
            {
                GKDThreadParam param = cacheDict[model.ThreadId];
                if (param != null)
                {
                    param.Exit = true;
                }
                cacheDict.Remove(model.ThreadId);
            }
            if (cacheThread.ContainsKey(model.ThreadId))
            {
                Thread thread = cacheThread[model.ThreadId];
                if (thread != null)
                {
                    // Abort also ends a thread that is still in its polling loop. When this runs
                    // from the Dispatcher callback, it targets the worker that is waiting inside
                    // Dispatcher.Invoke.
                    thread.Abort();
                }
                cacheThread.Remove(model.ThreadId);
            }
        }
        #endregion

        #region 自定义添加全局线程的属性的类
        /// <summary>
        /// 自定义线程属性内部类
        /// </summary>
        private class GKDThreadParam : DispatcherObject
        {
            // 线程数据体
            public TalleFen.KDThreadModel ThreadModel;
            // 线程是否跳出循环，进行线程的销毁
            public bool Exit;
            // 线程执行的过程
            public void CustomThreadRun()
            {
                // 获取当前的系统时间，用于计算线程持续的时间
                DateTime start = DateTime.Now;
                // The loop spins without sleeping until the delay passes or Exit is set. Example:
                // with TimeSecond 5 it fires on the first pass at least 5 seconds after start;
                // with 0 or less it fires on the very first pass.
                while (!Exit)
                {
                    // 线程循环开始执行，比较当前时间减去上次开始的时间，是否大于线程执行间隔的时间 并且线程没有跳出循环
                    if ((DateTime.Now.Subtract(start).TotalSeconds >= ThreadModel.TimeSecond) && !Exit)
                    {
                        try
                        {
                            // Dispatcher belongs to the thread that constructed this param, so the
                            // callback and the dictionary changes in KDThreadCancel run there
                            // rather than on the worker.
                            Dispatcher.Invoke(
                            new Action(() =>
                            {
                                // 自定义的函数，进入线程后执行的方法
                                KDPaletteUtil.OnThreadEnd(ThreadModel);
                                // 函数执行结束，主动销毁线程
                                GKDThread.Instance.KDThreadCancel(ThreadModel);
                            }
                                ));
                        }
                        catch
                        {
                          
                        }
                        // Leaves after one firing, even when Invoke threw and the exception was
                        // swallowed.
                        break;
                    }
                }
            }
        }
        #endregion
    }
}
