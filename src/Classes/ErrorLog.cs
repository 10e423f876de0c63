/*
 * Queues error reports and posts them, oldest first and one at a time, to the service's
 * error_log.php in the background. LogError adds an entry under lockObject and starts a
 * thread-pool worker only if none is running. ProcessLogQueue drains the queue, taking each entry
 * under the lock but sending it outside the lock. It clears isProcessing under the same lock once
 * the queue is empty, so an entry added at that moment starts a new worker instead of being left
 * waiting. Entries are dropped without notice when serviceLocation is empty or the upload throws a
 * WebException.
 */
using DalraTra.Classes.Model;
using System.Net;
using System.Collections.Specialized;

namespace DalraTra.Classes
{
    public class ErrorLog
    {
        /// <summary>
        /// Each property is sent as the form field of the matching name.
        /// </summary>
        private class LogEntry
        {
            public string Trace { get; set; }
            public string Exception { get; set; }
            public string InternalException { get; set; }
        }


        private static readonly List<LogEntry> logQueue = new List<LogEntry>();
        private static readonly object lockObject = new object();
        /// <summary>
        /// True while a worker is draining the queue; it is read and written only under lockObject.
        /// </summary>
        private static bool isProcessing = false;

        public static void LogError(string trace, string exception, string internalException)
        {
            LogEntry logEntry = new LogEntry
            {
                Trace = trace,
                Exception = exception,
                InternalException = internalException
            };

            lock (lockObject)
            {
                logQueue.Add(logEntry);

                // At most one worker runs at a time, which keeps reports in the order they were
                // logged.
                if (!isProcessing)
                {
                    isProcessing = true;
                    ThreadPool.QueueUserWorkItem(ProcessLogQueue);
                }
            }
        }

        private static void ProcessLogQueue(object state)
        {
            while (true)
            {
                LogEntry logEntry = null;

                lock (lockObject)
                {
                    if (logQueue.Any())
                    {
                        logEntry = logQueue[0];
                        // Oldest first; RemoveAt(0) shifts the remaining entries down.
                        logQueue.RemoveAt(0);
                    }
                    else
                    {
                        isProcessing = false;
                        break;
                    }
                }

                if (logEntry != null)
                {
                    SendLogToServer(logEntry);
                }
            }
        }

        private static void SendLogToServer(LogEntry logEntry)
        {
            // serviceLocation is read when the entry is sent, so entries logged before it is set
            // still go out if it has been set by then.
            Model.Model _model = Model.Model.GetInstance();
            if (_model.serviceLocation != "")
            {
                // The URL is built by plain concatenation, so serviceLocation must end with a
                // separator.
                string url = _model.serviceLocation + "error_log.php";
                using (WebClient webClient = new WebClient())
                {
                    byte[] plainTextBytes = System.Text.Encoding.ASCII.GetBytes("SERVICE_USER:SERVICE_PASSWORD");
                    string base64 = Convert.ToBase64String(plainTextBytes);
                    webClient.Headers[HttpRequestHeader.Authorization] = string.Format("Basic {0}", base64);

                    NameValueCollection data = new NameValueCollection
                    {
                        { "trace", logEntry.Trace },
                        { "exception", logEntry.Exception },
                        { "internalException", logEntry.InternalException }
                    };

                    // Only WebException is caught. A failed send is not retried, and it is not
                    // reported through LogError, so a broken endpoint cannot keep refilling the
                    // queue.
                    try
                    {
                        webClient.UploadValues(url, data);
                    }
                    catch (WebException)
                    {
                        // ignore exceptions
                    }
                }
            }
        }
    }
}
