/*
 * Routes exceptions that no code caught to one error message box. Attach subscribes to the Windows
 * Forms UI-thread exception event and to the application domain's unhandled exception event.
 * Detach removes the same static handlers. Both events end in SendException, which shows the full
 * exception text under the caption CodeCounter.
 */
using System;
using System.Threading;
using System.Windows.Forms;
namespace CodeCounter.Utility
{
    /// <summary>
    /// Shows every exception that reaches the program's threads to the user, instead of letting
    /// the program end silently.
    /// </summary>
    public sealed class ExceptionManager
    {
        private ExceptionManager()
        {
        }

        public static void Attach()
        {
            System.Windows.Forms.Application.ThreadException += new ThreadExceptionEventHandler(OnThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(OnUnhandledException);
        }

        public static void Detach()
        {
            // A new delegate to the same static method equals the one that was added, so this
            // removes it. Two calls to Attach need two calls to Detach.
            System.Windows.Forms.Application.ThreadException -= new ThreadExceptionEventHandler(OnThreadException);
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(OnUnhandledException);
        }

        public static void SendException(Exception e)
        {
            MessageBox.Show(e.ToString(), "CodeCounter", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void OnThreadException(object sender, ThreadExceptionEventArgs e)
        {
            SendException(e.Exception);
        }

        private static void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            SendException(e.ExceptionObject as Exception);
        }
    }
}
