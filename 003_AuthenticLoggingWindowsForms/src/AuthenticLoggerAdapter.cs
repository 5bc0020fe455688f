/*
 * Keeps one process-wide log-analysis window shared by every logger of this kind. Each new logger
 * joins a static list; the first one starts an STA background thread that builds the window from
 * that list and runs its message loop, and later ones go straight to the live window. Static flags
 * coordinate start-up and shutdown, and each logged entry is forwarded to the running window.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace Authentic.Logging.Windows.Forms
{
    /// <summary>
    /// A Common.Logging adapter for logging with Authentic logs ...
    /// </summary>
    public class AuthenticLoggerAdapter : AuthenticLogger
    {
        #region VARIABLES       

        /// <summary>
        /// Set before the window thread starts and cleared once the window exists, so constructors
        /// that run in between start no second thread.
        /// </summary>
        private static bool _isStarting = false;
        private static bool _isExiting = false;
        private static bool _isRunning = false;
        private static LogAnalysisDialog LogAnalysisDialog;
        private static Thread LogAnalysisThread;
        
        #endregion
        #region CONSTRUCTEURS

        private static List<AuthenticLogger> listLogger = new List<AuthenticLogger>();
        private static Object syncObj = new Object();

        public AuthenticLoggerAdapter(string loggerName) : base(loggerName)
        {
            bool append = true;

            // Under the lock, as other constructors and the window thread read and change the list.
            lock (syncObj)
            {
                foreach (AuthenticLogger logger in listLogger)
                {
                    if (Name.Equals(logger.Name))
                        append = false;
                }

                if (append)
                    listLogger.Add(this);
            }

            if (LogAnalysisDialog == null && (!_isStarting || _isRunning))
            {
                // Re-checked under the lock so that constructors racing past the outer test start
                // only one thread.
                lock (syncObj)
                {
                    if (LogAnalysisDialog == null && (!_isStarting || _isRunning))
                    {
                        _isStarting = true;
                        LogAnalysisThread = new Thread(RunLogAnalysisDialog);
                        LogAnalysisThread.IsBackground = true;
                        // Windows Forms needs an STA thread for its message loop.
                        LogAnalysisThread.SetApartmentState(ApartmentState.STA);
                        LogAnalysisThread.Start();
                    }
                }
            }
            else if (LogAnalysisDialog != null)
            {
                // While the window is still starting, the logger is only in the list, which the
                // window receives when it is built.
                lock (syncObj)
                    LogAnalysisDialog.AddLogger(this);
            }
        }
        #endregion
        #region METHODES

        public void RunLogAnalysisDialog()
        {
            if (LogAnalysisDialog == null)
            {
                bool run = false;

                lock (syncObj)
                {
                    if (LogAnalysisDialog == null)
                    {
                        run = true;
                        LogAnalysisDialog = new LogAnalysisDialog(listLogger);

                        _isRunning = true;
                        _isStarting = false;
                        
                        LogAnalysisDialog.FormClosed += LogAnalysisDialog_FormClosed;
                        LogAnalysisDialog.FormClosing += LogAnalysisDialog_FormClosing;
                        LogAnalysisDialog.VisibleChanged += LogAnalysisDialog_VisibleChanged;
                    }
                }

                // Runs outside the lock so the lock isn't held for the whole message loop, which
                // ends only when the form closes.
                if (run)
                    Application.Run(LogAnalysisDialog);
            }
        }

        /// <param name="sender">The event sender</param>
        /// <param name="evt">EventArgs</param>        
        public void LogAnalysisDialog_VisibleChanged(Object sender, EventArgs evt)
        {
            LogAnalysisDialog form = sender as LogAnalysisDialog;

            // While the window is visible, the thread is foreground and keeps the application
            // alive; once hidden, it no longer blocks exit.
            LogAnalysisThread.IsBackground = !form.Visible;
        }

        /// <param name="sender">The event sender</param>
        /// <param name="evt">EventArgs</param>        
        public void LogAnalysisDialog_FormClosing(Object sender, FormClosingEventArgs evt)
        {
            if (!_isExiting)
            {
                // Closing is cancelled and the form hidden, so the window and its thread survive
                // for later logs.
                evt.Cancel = true;

                LogAnalysisDialog form = sender as LogAnalysisDialog;
                form.Visible = false;
            }
        }

        /// <param name="sender">The event sender</param>
        /// <param name="evt">EventArgs</param>
        public void LogAnalysisDialog_FormClosed(Object sender, FormClosedEventArgs evt)
        {
            _isRunning = false;

            // With the field null and _isStarting false, the next constructed logger starts a
            // fresh window thread.
            LogAnalysisDialog = null;
        }

        protected override void OnLog(Log log)
        {
            base.OnLog(log);

            // The base has already written the entry; the window misses it while absent, starting
            // or closed.
            if (LogAnalysisDialog != null && _isRunning && !_isExiting)
                LogAnalysisDialog.AddLog(log);
        }

        #endregion
    }
}
