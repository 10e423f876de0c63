using System.Diagnostics;
using System.Globalization;
using DalraTra.Classes.Contants;
using DalraTra.Classes.Utils;
using DalraTra.Classes.ValueObjects;

namespace DalraTra.Classes.Helpers
{
    /// <summary>
    /// Runs every combination of the expert's optimised inputs through the initialised thread
    /// terminals, one stage after another over the stage's part of the dates; a later stage runs
    /// only the combinations kept by the stage before.
    /// </summary>
    public class HelperMT4Optimisation : HelperBase
    {
        private Thread? _thread = null;
        private List<Process> _processes = new List<Process>();
        private ResultProcessingQueue? _queue;
        private ObjMT4OptimisationJob _job = new ObjMT4OptimisationJob();
        private bool _stop = false;
        private int _done = 0;
        private string _stageText = "";

        public List<ObjMT4Result> results = new List<ObjMT4Result>();

        public void Execute(string ea, ObjHistorySymbol symbol, int timeFrame, DateTime startDate, DateTime endDate)
        {
            _thread = new Thread(() => { Run(ea, symbol, timeFrame, startDate.Date, endDate.Date); });
            _thread.Start();
        }

        public void Stop()
        {
            _stop = true;
            lock (_lock)
            {
                foreach (Process p in _processes)
                {
                    try
                    {
                        p.Kill();
                    }
                    catch (Exception) { }
                }
            }
        }

        private void Run(string ea, ObjHistorySymbol symbol, int timeFrame, DateTime startDate, DateTime endDate)
        {
            string dataPath = _model.settings.dataFolder;
            List<string> threads = new List<string>();
            for (int i = 1; i <= _model.settings.mt4TesterCPUCores; i++)
            {
                if (GeneralUtils.GetDataPathForMT4(dataPath + @"\threads\thread" + i) != "")
                {
                    threads.Add(dataPath + @"\threads\thread" + i);
                }
            }

            if (!_model.settings.optimiserSkipDataUpdate && threads.Count > 0)
            {
                Progress(0, "DOWNLOADING PRICE DATA");
                new HelperTickDownload().Execute(1, symbol, startDate, endDate, false);

                Progress(0, "EXPORTING PRICE DATA");
                string server = GeneralUtils.GetAccountServerMT4(threads[0]);
                List<string> hstFolders = threads.Select(t => GeneralUtils.GetDataPathForMT4(t) + @"\history\" + server).ToList();
                HelperExportMT4 export = new HelperExportMT4();
                export.Execute(symbol, startDate, endDate, dataPath + @"\shared\history", new List<int> { timeFrame }, true, hstFolders, server, _model.settings.mt4ModelType);
                while (!export.complete && !_model.exit)
                {
                    Thread.Sleep(250);
                }
            }

            Progress(0, "LOADING PRICE DATA");
            HelperLoadTimeSeriesData load = new HelperLoadTimeSeriesData();
            load.Execute(symbol, new List<int> { TimeFrameTypes.M5 }, startDate, endDate, _model.settings.gmtOffset, false);
            List<ObjTimeSeriesBar> priceData = load.GetData(TimeFrameTypes.M5) ?? new List<ObjTimeSeriesBar>();

            List<ObjParameter> parameters = _model.mt4EASettings.LoadSettings(ea)?.ToList() ?? new List<ObjParameter>();
            List<ObjMT4OptimisationTask> tasks = GetTasks(parameters, ea);
            if (_model.settings.mt4RandomOrder)
            {
                Random random = new Random();
                tasks = tasks.OrderBy(t => random.Next()).ToList();
            }

            // The stage percentages are the numbers in the type's id, e.g. TWO_STAGE_25_75.
            List<int> stages = (OptimisationTypes.GetType(_model.settings.mt4TesterOptimisationType)?.id ?? OptimisationTypes.ONE_STAGE_100).Split('_').Skip(2).Select(int.Parse).ToList();
            _queue = new ResultProcessingQueue(threads.Count, this);
            TimeSpan span = endDate.AddDays(1) - startDate;
            int percentDone = 0;
            for (int s = 0; s < stages.Count && threads.Count > 0 && !_stop && !_model.exit; s++)
            {
                DateTime from = (startDate + TimeSpan.FromTicks(span.Ticks * percentDone / 100)).Date;
                percentDone += stages[s];
                DateTime to = (startDate + TimeSpan.FromTicks(span.Ticks * percentDone / 100)).Date.AddDays(-1);
                to = to < from ? from : to;

                ObjMT4OptimisationJob job = new ObjMT4OptimisationJob();
                foreach (ObjMT4OptimisationTask task in tasks.Where(t => t.good))
                {
                    ObjMT4OptimisationTask stageTask = new ObjMT4OptimisationTask();
                    stageTask.id = task.id;
                    stageTask.SetParameters(task.parameters);
                    stageTask.priceData = priceData;
                    stageTask.tickValue = symbol.tickValue;
                    stageTask.accountBalance = _model.settings.mt4AccountBalance;
                    stageTask.accountMargin = _model.settings.accountMargin;
                    stageTask.commission = _model.settings.accountCommission;
                    stageTask.endDate = to.AddDays(1);
                    job.tasks.Add(stageTask);
                }
                lock (_lock)
                {
                    _job = job;
                    _done = 0;
                    results = new List<ObjMT4Result>();
                    _stageText = "STAGE " + (s + 1) + "/" + stages.Count + " " + from.ToString("yyyy.MM.dd") + " - " + to.ToString("yyyy.MM.dd") + ": ";
                }
                Progress(0, _stageText + "0/" + job.tasks.Count);

                List<Thread> workers = new List<Thread>();
                for (int i = 0; i < threads.Count; i++)
                {
                    int idx = i;
                    Thread worker = new Thread(() => { RunTasks(job, threads[idx], idx + 1, ea, symbol, timeFrame, from, to); });
                    workers.Add(worker);
                    worker.Start();
                }
                while (_done < job.tasks.Count && !_stop && !_model.exit)
                {
                    Thread.Sleep(250);
                }
                workers.ForEach(w => w.Join());
                tasks = job.tasks;
            }
            _queue.Stop();
            if (!_stop)
            {
                Progress(100, _stageText + _done + "/" + _job.tasks.Count);
            }
            Complete();
        }

        /// <summary>
        /// One task after another on the thread's terminal until the job has none left.
        /// </summary>
        private void RunTasks(ObjMT4OptimisationJob job, string thread, int threadNo, string ea, ObjHistorySymbol symbol, int timeFrame, DateTime from, DateTime to)
        {
            string expert = Path.GetFileName(ea).Substring(0, Path.GetFileName(ea).Length - 4);
            string report = _model.settings.dataFolder + @"\reports\thread" + threadNo + ".htm";
            while (!_stop && !_model.exit)
            {
                ObjMT4OptimisationTask task;
                lock (job.objLock)
                {
                    if (job.pos + 1 >= job.tasks.Count)
                    {
                        return;
                    }
                    job.pos++;
                    task = job.tasks[job.pos];
                }

                GeneralUtils.DeleteFile(report);
                GeneralUtils.CreateMT4Launch(thread, GeneralUtils.GetDataPathForMT4(thread) + @"\tester", expert, symbol.nameMapping != "" ? symbol.nameMapping : symbol.name, TimeFrameTypes.FromIdx(timeFrame), _model.settings.mt4ModelType, from, to, task.parameters, _model.settings.mt4AccountBalance, _model.settings.mt4Spread, GeneralUtils.Trim(_model.settings.mt4Login1Server), GeneralUtils.Trim(_model.settings.mt4Login1Account), GeneralUtils.Trim(_model.settings.mt4Login1Password), report);

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.UseShellExecute = false;
                startInfo.WindowStyle = _model.settings.mt4HideMT4 ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal;
                startInfo.CreateNoWindow = _model.settings.mt4HideMT4;
                startInfo.FileName = thread + @"\terminal.exe";
                startInfo.Arguments = thread + @"\launch.ini";
                Process p;
                lock (_lock)
                {
                    if (_stop)
                    {
                        return;
                    }
                    p = Process.Start(startInfo);
                    _processes.Add(p);
                }
                p.WaitForExit();
                lock (_lock)
                {
                    _processes.Remove(p);
                }

                task.html = GeneralUtils.ReadFileData(report);
                task.result = new ObjMT4Result();
                task.result.id = task.id;
                task.result.thread = threadNo;
                task.result.symbol = symbol;
                task.result.timeFrame = timeFrame;
                task.result.parameters = task.parameters.ToList();
                while (!_queue.SpaceAvailable() && !_stop && !_model.exit)
                {
                    Thread.Sleep(100);
                }
                _queue.AddResult(task);
            }
        }

        /// <summary>
        /// One task per combination of the optimised INT and DECIMAL inputs: start, start + step,
        /// ... as many values as ObjParameter.GetOptimisationCount counts for the input; a drop
        /// down input takes its list's values from start on.
        /// </summary>
        public static List<ObjMT4OptimisationTask> GetTasks(List<ObjParameter> parameters, string ea)
        {
            List<ObjMT4OptimisationTask> tasks = new List<ObjMT4OptimisationTask>() { new ObjMT4OptimisationTask() };
            tasks[0].SetParameters(parameters);
            List<ObjEADropDown> dropDowns = EADropDownData.GetDropDowns(Path.GetFileName(ea));
            for (int a = 0; a < parameters.Count; a++)
            {
                ObjParameter p = parameters[a];
                long count = ObjParameter.GetOptimisationCount(new List<ObjParameter> { p }, Path.GetFileName(ea));
                List<string>? options = EADropDownData.GetDropDown(dropDowns, p.key)?.values.Select(v => v.value).ToList();
                if (options == null && p.key != null && p.key.ToLower().Contains("timeframe"))
                {
                    options = TimeFrameTypes.timeframeIdx.Select(v => v.ToString()).ToList();
                }
                double start = ConvertUtils.StringToDouble(p.start);
                double step = Math.Abs(ConvertUtils.StringToDouble(p.step)) * (ConvertUtils.StringToDouble(p.stop) < start ? -1 : 1);

                List<ObjMT4OptimisationTask> next = new List<ObjMT4OptimisationTask>();
                foreach (ObjMT4OptimisationTask task in tasks)
                {
                    for (int k = 0; k < count; k++)
                    {
                        ObjMT4OptimisationTask t = new ObjMT4OptimisationTask();
                        t.SetParameters(task.parameters);
                        if (options != null)
                        {
                            int idx = options.IndexOf(p.start) + k;
                            t.parameters[a].value = idx < 0 ? p.start : options[idx];
                        }
                        else
                        {
                            t.parameters[a].value = Math.Round(start + step * k, 8).ToString(CultureInfo.InvariantCulture);
                        }
                        next.Add(t);
                    }
                }
                if (count > 0)
                {
                    tasks = next;
                }
            }
            for (int i = 0; i < tasks.Count; i++)
            {
                tasks[i].id = i + 1;
            }
            return tasks;
        }

        /// <summary>
        /// Called by the queue's threads with the report read into the task's result.
        /// </summary>
        public void ResultProcessed(ObjMT4OptimisationTask task)
        {
            lock (_lock)
            {
                task.good = !(_model.settings.mt4DiscardBadResults && task.profit <= 0);
                if (task.good)
                {
                    results.Add(task.result);
                }
                _done++;
            }
            Progress(100.0 * _done / _job.tasks.Count, _stageText + _done + "/" + _job.tasks.Count);
        }
    }
}
