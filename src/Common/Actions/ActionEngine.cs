using System;
using System.ComponentModel;

namespace Dradavex.Actions
{
    /// <summary>
    /// Runs work off the calling (UI) thread and hands its result to the callback on the caller's
    /// thread, so the callback may touch controls. An exception of the work surfaces there too.
    /// </summary>
    public static class ActionEngine
    {
        public static void Execute<T>(Func<T> work, Action<T> completed = null)
        {
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) => e.Result = work();
            worker.RunWorkerCompleted += (s, e) =>
            {
                // Reading Result rethrows an exception the work raised.
                var result = (T)e.Result;
                if (completed != null) completed(result);
            };
            worker.RunWorkerAsync();
        }
    }
}
