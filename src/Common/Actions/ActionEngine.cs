using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Dradavex.Actions
{
    /// <summary>
    /// Runs work off the calling (UI) thread and hands its result to the callback on the caller's
    /// thread, so the callback may touch controls. An exception of the work goes to the UI thread's
    /// exception handler (Application.ThreadException) instead.
    /// </summary>
    public static class ActionEngine
    {
        public static void Execute<T>(Func<T> work, Action<T> completed = null)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) => e.Result = work();
            worker.RunWorkerCompleted += (s, e) =>
            {
                // An exception the work raised goes to the UI thread's exception handler, as one
                // thrown here would on .NET (Mono drops it).
                if (e.Error != null)
                {
                    Application.OnThreadException(e.Error);
                    return;
                }
                var result = (T)e.Result;
                if (completed != null) completed(result);
            };
            worker.RunWorkerAsync();
        }
    }
}
