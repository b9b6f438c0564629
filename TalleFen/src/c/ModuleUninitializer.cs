/*
 * Keeps one process-wide stack of EventHandler callbacks and runs them when the app domain unloads
 * or the process exits. The static constructor creates the lock and the single instance, and that
 * instance's constructor subscribes SingletonDomainUnload to both events. AddHandler pushes
 * callbacks under the same lock that the unload path takes, so registration and execution never
 * overlap.
 */
namespace c
{
    class ModuleUninitializer : global::System.Collections.Stack
    {
	    [global::System.Security.SecurityCriticalAttribute]
        static ModuleUninitializer()
        {
            @lock = new object();
            _ModuleUninitializer = new ModuleUninitializer();
        }

        [global::System.Security.SecuritySafeCriticalAttribute]
        private ModuleUninitializer()
        {
            // One delegate is attached to both DomainUnload and ProcessExit, so whichever event
            // fires invokes the same handler list.
            global::System.EventHandler value = new global::System.EventHandler(SingletonDomainUnload);
            global::System.AppDomain.CurrentDomain.DomainUnload += value;
            global::System.AppDomain.CurrentDomain.ProcessExit += value;
        }
	    
        [global::System.Security.SecurityCriticalAttribute]
        [global::System.Runtime.ConstrainedExecution.PrePrepareMethodAttribute]
        void SingletonDomainUnload(object source, global::System.EventArgs arguments)
        {
            // flag becomes true only once Monitor.Enter actually acquires the lock, so the finally
            // block releases the lock only if it was taken.
            bool flag = false;
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                global::System.Threading.Monitor.Enter(@lock, ref flag);
                {
                    // Stack enumeration starts at the top, so handlers run in reverse order of
                    // registration and the one added last runs first; each receives the original
                    // event's source and arguments.
                    global::System.Collections.IEnumerator enumerator = GetEnumerator();
                    try
                    {
                        while (enumerator.MoveNext())
                        {
                            ((global::System.EventHandler)enumerator.Current).Invoke(source, arguments);
                        }
                    }
                    finally
                    {
                        global::System.IDisposable disposable = enumerator as global::System.IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                }
            }
            finally
            {
                if (flag)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }

        
        }

        [global::System.Security.SecuritySafeCriticalAttribute]
        internal void AddHandler(global::System.EventHandler handler)
        {
            bool flag = false;
            global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
            try
            {
                global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareConstrainedRegions();
                {
                    global::System.Threading.Monitor.Enter(@lock, ref flag);
                    // Prepares the handler ahead of time so it can be invoked from the constrained
                    // region during shutdown.
                    global::System.Runtime.CompilerServices.RuntimeHelpers.PrepareDelegate(handler);
                    Push(handler);
                }
            }
            finally
            {
                if (flag)
                {
                    global::System.Threading.Monitor.Exit(@lock);
                }
            }
        }

	    static object @lock;
        internal static ModuleUninitializer _ModuleUninitializer;
    }
}
