/*
 * Starts the Windows Forms application. Exception handlers are attached first and detached when
 * the application exits, and MainForm runs the message loop. Unhandled exceptions from the UI
 * thread and from other threads are all passed to ErrorHelper.AddException.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Dradavex.Common;
using Dradavex.Logging;

namespace Dradavex.Hope.Launcher
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Log.Debug("Before all");
            // The handlers go in before any form exists, because SetUnhandledExceptionMode throws
            // once a window has been created.
            RegisterOnUnhandledExceptionsEvent();

            Log.Debug("Unregister Exception handling");
            // The delegate is attached here but runs only when the application exits.
            Application.ApplicationExit += delegate { UnregisterOnUnhandledExceptionsEvent(); };

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Log.Debug("Open form");
            Application.Run(new MainForm());
        }

        static void RegisterOnUnhandledExceptionsEvent()
        {
            Log.Debug("Register Exception handling");
            Application.ThreadException += Application_ThreadException;
            // CatchException sends UI-thread exceptions to ThreadException instead of ending the
            // process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;
        }

        static void UnregisterOnUnhandledExceptionsEvent()
        {
            Application.ThreadException -= Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
        }

        static void CurrentDomain_UnhandledException(object sender, System.UnhandledExceptionEventArgs e)
        {
            // ExceptionObject need not be an Exception, in which case the as cast passes null.
            ErrorHelper.AddException(e.ExceptionObject as System.Exception);
        }

        static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
        {
            ErrorHelper.AddException(e.Exception);
        }
    }
}
