/*
 * Runs a fixed pool of worker threads that drain a shared first-in, first-out list of optimisation
 * tasks. Each worker takes a task under _queueLock and parses its HTML report into task.result. It
 * then runs CalcResult, copies the profit, shrinks the result and passes the task to
 * HelperMT4Optimisation.ResultProcessed. Producers check SpaceAvailable before calling AddResult,
 * and Stop or the model's exit flag ends the workers.
 */
using DalraTra.Classes.Helpers;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes
{
    public class ResultProcessingQueue
    {
        private List<Thread> _threads = new List<Thread>();
        private object _queueLock = new Object();
        private List<ObjMT4OptimisationTask> _queue = new List<ObjMT4OptimisationTask>();
        private int _threadCnt = 4;
        private bool _exit = false;
        private HelperMT4Optimisation _helperMT4Optimisation;
        /// <summary>
        /// Counts tasks taken off the queue but not yet handed back, and is changed only while
        /// holding _queueLock.
        /// </summary>
        private int _activeCount = 0;
        private Model.Model _model = Model.Model.GetInstance();

        public ResultProcessingQueue(int threads, HelperMT4Optimisation helper)
        {
            _helperMT4Optimisation = helper;
            _threadCnt = threads;

            for (int i = 0; i < _threadCnt; i++)
            {
                // Workers start inside the constructor, so the queue is polled as soon as the
                // object exists.
                Thread thread = new Thread(() => ProcessQueue());
                _threads.Add(thread);
                thread.Start();
            }
        }

        private void ProcessQueue()
        {
            // A worker checks the exit flags only between tasks, so a task it has already dequeued
            // is finished before the thread ends.
            while (!_exit && !_model.exit)
            {
                ObjMT4OptimisationTask? task = null;
                lock (_queueLock)
                {
                    if (_queue.Count > 0)
                    {
                        task = _queue[0];
                        _queue.RemoveAt(0);
                        _activeCount++;
                    }
                }

                if (task != null)
                {
                    DebugTimer timer = new DebugTimer();
                    timer.StartSegment("M1");
                    task.result = GeneralUtils.GetResultsFromReportString(task.html, task.result);
                    timer.StopSegment("M1");

                    timer.StartSegment("M2");

                    //Save memory by clearing unneeded html report
                    task.html = "";
                    task.result.CalcResult(task.priceData, task.tickValue, task.accountBalance, task.accountMargin, task.commission, task.endDate);
                    timer.StopSegment("M2");

                    timer.StartSegment("M3");
                    task.profit = task.result.profit;
                    task.result.Shrink();
                    timer.StopSegment("M3");

                    timer.StartSegment("M4");
                    _helperMT4Optimisation.ResultProcessed(task);
                    timer.StopSegment("M4");

                    lock (_queueLock)
                    {
                        _activeCount--;
                    }

                    task = null;
                }
                else
                {
                    // When the queue is empty the worker sleeps 250 ms, which is how long it can
                    // take an idle worker to notice a new task or Stop.
                    Thread.Sleep(250);
                }
            }
        }

        public bool SpaceAvailable()
        {
            // With 4 threads this stays true while 8 or fewer tasks wait, so a caller that checks
            // before each add can grow the backlog to 9.
            return _queue.Count <= (_threadCnt * 2);
        }

        public void Stop()
        {
            _exit = true;
        }

        public void AddResult(ObjMT4OptimisationTask task)
        {
            lock (_queueLock)
            {
                _queue.Add(task);
            }
        }
    }
}
