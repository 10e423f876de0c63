/*
 * Base for background helpers that report progress and completion to subscribers on the main
 * window's UI thread. Progress drops reports while the shared model has no live window or is
 * exiting, and otherwise calls handlers directly or through Invoke. Complete sets the complete
 * flag and, when someone listens, blocks the calling thread until the window exists or the model
 * exits, then raises OnComplete the same way.
 */
using DalraTra.Classes.Data;
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Utils;
using Microsoft.Win32;
using System;
using System.Windows.Forms;

namespace DalraTra.Classes.Helpers
{
    public class HelperBase
    {
        // Events
        internal delegate void ProgressHandler(double progress, string text);
        internal event ProgressHandler? OnProgress;
        internal delegate void CompleteHandler();
        internal event CompleteHandler? OnComplete;
        /// <summary>
        /// Shared singleton model; supplies the window and the exit flag checked before each
        /// notification.
        /// </summary>
        internal DalraTra.Classes.Model.Model _model = DalraTra.Classes.Model.Model.GetInstance();

        // Properties
        internal object _lock = new object();

        // Locals
        private bool _complete = false;
        public bool complete
        {
            get { return _complete; }
        }

        // Id
        public Guid id = Guid.NewGuid();

        // Executor
        public void Execute()
        {

        }

        // Send progress
        internal void Progress(double progress, string text)
        {
            if (OnProgress != null && _model!.window != null && !_model.window.IsDisposed && !_model.exit)
            {
                if (_model.window.InvokeRequired)
                {
                    // Invoke blocks this worker thread until the handler has run on the UI thread.
                    _model.window.Invoke((MethodInvoker)delegate { OnProgress(progress, text); });
                }
                else
                {
                    OnProgress(progress, text);
                }
            }
        }

        // Send complete
        internal void Complete()
        {
            // Set before any waiting, so the complete property reads true even when the
            // notification is dropped.
            _complete = true;

            if (OnComplete != null)
            {
                // Wait until the view has completed loading
                while (_model.window == null && !_model.exit)
                {
                    // Polls every 250 ms; if the model exits first, the loop ends and the event is
                    // not raised.
                    System.Threading.Thread.Sleep(250);
                }

                if (_model.window != null && !_model.window.IsDisposed && !_model.exit)
                {
                    if (_model.window.InvokeRequired)
                    {
                        object[] myArg = new object[] { };
                        _model.window.Invoke((MethodInvoker)delegate { OnComplete?.Invoke(); }, myArg);
                    }
                    else
                    {
                        OnComplete();
                    }
                }
            }
        }
    }
}
